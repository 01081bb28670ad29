// Stand-in for the label-design host (LabelManager2): the reader and writer of its label files.
//
// A label file of the stand-in is a plain UTF-8 text file of its own format:
//   - blank lines and lines starting with '#' are ignored;
//   - "[Section]" starts a section; "Key=Value" lines belong to the section above them;
//   - in values, "\n" stands for a line break and "\\" for a backslash;
//   - positions and sizes are in hundredths of a millimetre, angles in tenths of a degree.
// Sections:
//   [Format]                    page format: LabelWidth, LabelHeight, PageWidth, PageHeight, MarginLeft,
//                               MarginTop, RowCount, ColumnCount, HorizontalGap, VerticalGap, Portrait...
//   [Properties]                document properties: Title, Subject, Author, Keywords, Comments...
//   [Background]                background: Enabled, FileName, Printed, Stretched, Rotation, Alignment...
//   [Variable <Kind> <Name>]    a variable; Kind is Free, Counter, Date, Formula, Form, Database or
//                               TableLookup; keys: Value, and per kind Prefix, Suffix, Increment,
//                               Expression, Format...
//   [Object <Kind> <Name>]      a document object; Kind is Text, Barcode, Image, Rectangle, Line,
//                               Ellipse, RoundRectangle, Polygon, Oblique, OLEObject...; keys: Left,
//                               Top, Width, Height, Rotation, Visible, Value or VariableName, Font
//                               ("Name;Size;Style"), Symbology, FileName, ForeColor...
//   [RFTag]                     the RF tag of the label: Type and other tag settings
//   [Block <Index>]             one RF tag block: Type, Value, Access, DataSource, Lock, Verify, Format
// Names run to the end of the section line and may contain spaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LabelManager2
{
    /// <summary>
    /// Reads and writes the stand-in's label files (format above).
    /// </summary>
    internal static class LabelFile
    {
        public static void Read(Document doc, string path)
        {
            Dictionary<string, string> section = null;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    section = OpenSection(doc, line.Substring(1, line.Length - 2).Trim());
                    if (section == null)
                        throw new FormatException(string.Format("{0}({1}): unknown section {2}", path, lineNo, line));
                    continue;
                }
                int eq = line.IndexOf('=');
                if (section == null || eq <= 0)
                    throw new FormatException(string.Format("{0}({1}): expected Key=Value in a section", path, lineNo));
                section[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1).Trim());
            }
        }

        private static Dictionary<string, string> OpenSection(Document doc, string header)
        {
            string[] parts = header.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "Format": return doc.Format.Properties;
                case "Properties": return doc.DocumentProperties.Properties;
                case "Background": return doc.Background.Properties;
                case "RFTag": doc.RFTag.Present = true; return doc.RFTag.Properties;
                case "Block":
                    if (parts.Length < 2) return null;
                    doc.RFTag.Present = true;
                    return doc.RFTag.Blocks.Add(int.Parse(parts[1], CultureInfo.InvariantCulture)).Properties;
                case "Variable":
                    if (parts.Length < 3) return null;
                    return doc.Variables.Add(Variable.ParseKind(parts[1]), parts[2]).Properties;
                case "Object":
                    if (parts.Length < 3) return null;
                    return doc.DocObjects.Add(parts[1], parts[2]).Properties;
            }
            return null;
        }

        public static void Write(Document doc, string path)
        {
            var sb = new StringBuilder();
            sb.AppendLine("# label file of the label-design host stand-in");
            WriteSection(sb, "Format", doc.Format.Properties);
            WriteSection(sb, "Properties", doc.DocumentProperties.Properties);
            if (doc.Background.Properties.Count > 0) WriteSection(sb, "Background", doc.Background.Properties);
            foreach (Variable v in doc.Variables)
                WriteSection(sb, "Variable " + v.Kind + " " + v.Name, v.Properties);
            foreach (DocObject o in doc.DocObjects)
                WriteSection(sb, "Object " + o.Kind + " " + o.Name, o.Properties);
            if (doc.RFTag.Present)
            {
                WriteSection(sb, "RFTag", doc.RFTag.Properties);
                foreach (RFTagBlock b in doc.RFTag.Blocks)
                    WriteSection(sb, "Block " + b.Index.ToString(CultureInfo.InvariantCulture), b.Properties);
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        private static void WriteSection(StringBuilder sb, string header, Dictionary<string, string> values)
        {
            sb.AppendLine().Append('[').Append(header).AppendLine("]");
            foreach (KeyValuePair<string, string> pair in values)
                sb.Append(pair.Key).Append('=').AppendLine(Escape(pair.Value));
        }

        private static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n");
        }

        private static string Unescape(string value)
        {
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    sb.Append(value[i] == 'n' ? '\n' : value[i]);
                }
                else sb.Append(value[i]);
            }
            return sb.ToString();
        }
    }
}
