/*
 * Converts a LabelManager2 language value into a .NET CultureInfo. It uses a fixed table of
 * culture names and falls back to English for any value the table lacks.
 */
using System.Collections.Generic;
using System.Globalization;
using LabelManager2;

namespace VelreDex
{
	public class FenritorKInfoClass
	{
        /// <summary>
        /// The table has 28 entries and is shared by all callers. It is never modified after it is
        /// initialized.
        /// </summary>
        private static readonly Dictionary<LabelManager2.enumLanguage, string> allLanguages = new Dictionary<LabelManager2.enumLanguage, string>
        {
            {LabelManager2.enumLanguage.enLanguageFrench, "fr"},
            {LabelManager2.enumLanguage.enLanguageGerman, "de"},
            {LabelManager2.enumLanguage.enLanguageItalian, "it"},
            {LabelManager2.enumLanguage.enLanguageSpanish, "es"},
            {LabelManager2.enumLanguage.enLanguageDanish, "da"},
            {LabelManager2.enumLanguage.enLanguageSwedish, "sv"},
            {LabelManager2.enumLanguage.enLanguageJapanese, "ja"},
            {LabelManager2.enumLanguage.enLanguageHungarian, "hu"},
            {LabelManager2.enumLanguage.enLanguageDutch, "nl"},
            {LabelManager2.enumLanguage.enLanguageCzech, "cs"},
            {LabelManager2.enumLanguage.enLanguageNorwegian, "no"},
            {LabelManager2.enumLanguage.enLanguageFinnish, "fi"},
            {LabelManager2.enumLanguage.enLanguagePortuguese, "pt"},
            {LabelManager2.enumLanguage.enLanguageSimplifiedChinese, "zh-CHS"},
            {LabelManager2.enumLanguage.enLanguageTraditionalChinese, "zh-CHT"},
            {LabelManager2.enumLanguage.enLanguageKorean, "ko"},
            {LabelManager2.enumLanguage.enLanguagePolish, "pl"},
            {LabelManager2.enumLanguage.enLanguageTurkish, "tr"},
            {LabelManager2.enumLanguage.enLanguageArabic, "ar"},
            {LabelManager2.enumLanguage.enLanguageHebrew, "he"},
            {LabelManager2.enumLanguage.enLanguageRussian, "ru"},
            {LabelManager2.enumLanguage.enLanguageBrazilian, "pt-BR"},
            {LabelManager2.enumLanguage.enLanguageCroatian, "hr"},
            {LabelManager2.enumLanguage.enLanguageEstonian, "et"},
            {LabelManager2.enumLanguage.enLanguageLatvian, "lv"},
            {LabelManager2.enumLanguage.enLanguageLithuanian, "lt"},
            {LabelManager2.enumLanguage.enLanguageSlovenian, "sl"},
            {LabelManager2.enumLanguage.enLanguageRomanian, "ro"}
        };

		public static CultureInfo GetCultureInfo(enumLanguage language)
		{
			// A new CultureInfo is created on each call, using the mapped name as written. For
			// example, enLanguageBrazilian gives "pt-BR", and any value missing from the table
			// gives "en".
			return new CultureInfo(allLanguages.ContainsKey(language) ? allLanguages[language] : "en");
		}
	} // class FenritorKInfoClass
} // namespace VelreDex
