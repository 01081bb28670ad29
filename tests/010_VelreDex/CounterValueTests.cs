using System;
using LabelManager2;
using VelreDex;
using Xunit;

namespace Tests.VelreDexTests
{
    /// <summary>
    /// Counter values of the Variable wizard in each base (VelreDex.CounterValue), the part of
    /// 010 that loads without WPF.
    /// </summary>
    public class CounterValueTests
    {
        [Theory]
        [InlineData(enumCounterBase.TKX_CNT_BASE_HEXADECIMAL, "ff", 255, "FF")]
        [InlineData(enumCounterBase.TKX_CNT_BASE_BINARY, "-+101", -5, "-101")]
        [InlineData(enumCounterBase.TKX_CNT_BASE_HEXAALPHA, "1a", 26, "1A")]
        public void ParsesAndWritesInItsBase(enumCounterBase counterBase, string text, int value, string written)
        {
            var counter = new CounterValue(counterBase, text);
            Assert.Equal((decimal)value, counter.NumericValue);
            Assert.Equal(written, counter.ToString());
        }

        [Fact]
        public void CustomSymbolsKeepTheirCase()
        {
            var counter = new CounterValue(enumCounterBase.TKX_CNT_BASE_CUSTOM, "ba", "abc");
            Assert.Equal(3m, counter.NumericValue);
            Assert.True(counter.IsValidChar('c'));
            Assert.False(counter.IsValidChar('C'));
            Assert.Equal("bb", new CounterValue(enumCounterBase.TKX_CNT_BASE_CUSTOM, 4m, "abc").ToString());
        }

        [Fact]
        public void ACharacterOutsideTheBaseIsRefused()
        {
            Assert.Throws<FormatException>(() => new CounterValue(enumCounterBase.TKX_CNT_BASE_OCTAL, "18"));
            Assert.False(new CounterValue(enumCounterBase.TKX_CNT_BASE_OCTAL, "7").IsValidChar('8'));
        }
    }

    /// <summary>
    /// The wizards' culture follows the host's language (VelreDex.FenritorKInfoClass).
    /// </summary>
    public class CultureByLanguageTests
    {
        [Theory]
        [InlineData(enumLanguage.enLanguageGerman, "de")]
        [InlineData(enumLanguage.lpEnglish, "en")]
        public void CultureOfTheHostLanguage(enumLanguage language, string culture)
        {
            Assert.Equal(culture, FenritorKInfoClass.GetCultureInfo(language).Name);
        }
    }
}
