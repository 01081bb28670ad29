/*
 * Checks two helpers that need no WPF type: length conversion between inches and millimetres, and
 * the reading and writing of INI entries used for text-file schemas. Each test uses its own temp
 * INI file, which Dispose deletes.
 */
using System;
using System.IO;
using Dravenex.Numbers;
using Dravenex.Utilities;
using Xunit;

namespace Tests.Dravenex
{
    // FenritorWindows is a WPF assembly; these classes of it use no WPF type and so load under Mono.
    public class FenritorWindowsTests : IDisposable
    {
        readonly string schema = Path.Combine(Path.GetTempPath(), "fenritor-schema-" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose() { File.Delete(schema); }

        [Fact]
        public void LengthsConvertBetweenMillimetersAndInchesOtherMeasuresStay()
        {
            // as the label preview does: 1000 storage units of 0.001 in, shown in mm
            Assert.Equal(25.4, NumberConversion.Convert(1000 * 0.001, NumberMeasure.Length, LengthUnit.Inch, LengthUnit.Millimeter), 9);
            // Converting to the same unit returns the value unchanged.
            Assert.Equal(12.5, NumberConversion.Convert(12.5, NumberMeasure.Length, LengthUnit.Millimeter, LengthUnit.Millimeter));
            // Percent is not a length, so the units are ignored and 80 stays 80.
            Assert.Equal(80.0, NumberConversion.Convert(80, NumberMeasure.Percent, LengthUnit.Millimeter, LengthUnit.Inch));
        }

        [Fact]
        public void SchemaEntriesAreWrittenIntoTheirSectionAndReadBack()
        {
            // the entries DatabaseDescriptionText writes for a text file
            Win32.WriteIniString(schema, "orders.txt", "ColNameHeader", "True");
            Win32.WriteIniString(schema, "orders.txt", "Format", "Delimited(;)");
            Win32.WriteIniString(schema, "stock.txt", "Format", "CSVDelimited");
            Win32.WriteIniString(schema, "orders.txt", "Col1", "\"Order Id\" Long");
            // Section names match regardless of case, so this overwrites Format in the existing
            // orders.txt section instead of adding a section.
            Win32.WriteIniString(schema, "ORDERS.TXT", "Format", "TabDelimited");

            Assert.Equal(new[] { "orders.txt", "stock.txt" }, Win32.GetIniSections(schema));
            // Entries keep the order they were first written in; Format keeps its place after
            // being overwritten, and the section is found as Orders.txt.
            Assert.Equal(new[] { "ColNameHeader", "Format", "Col1" }, Win32.GetIniEntries(schema, "Orders.txt"));
            Assert.Equal("TabDelimited", Win32.GetIniString(schema, "orders.txt", "Format", "x"));
            Assert.Equal("\"Order Id\" Long", Win32.GetIniString(schema, "orders.txt", "COL1", "x"));
            // A missing key returns the given default.
            Assert.Equal("ANSI", Win32.GetIniString(schema, "stock.txt", "CharacterSet", "ANSI"));
        }

        [Fact]
        public void IniValuesLoseEnclosingQuotesAndCommentsAreSkipped()
        {
            // A hand-made file with a comment line, a section, a double-quoted value, a
            // commented-out key, and a key and value padded with spaces and single quotes.
            File.WriteAllText(schema, "; made by hand\r\n[a.txt]\r\nCol1=\"F1\"\r\n;Col2=Text\r\n  Name = ' x '  \r\n");

            // The commented-out Col2 is skipped, and the spaces around Name are trimmed.
            Assert.Equal(new[] { "Col1", "Name" }, Win32.GetIniEntries(schema, "a.txt"));
            Assert.Equal("F1", Win32.GetIniString(schema, "a.txt", "Col1", null));
            // Spaces outside the single quotes are trimmed, the quotes are removed, and the spaces
            // inside them are kept.
            Assert.Equal(" x ", Win32.GetIniString(schema, "a.txt", "Name", null));
            // A file that does not exist gives no sections rather than an error.
            Assert.Empty(Win32.GetIniSections(schema + ".missing"));
        }
    }
}
