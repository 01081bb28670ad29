// Stand-in for the label-design host's automation API (LabelManager2): the enums that the wizards
// of 010 (DorbeTor) use. Several spellings of one value are aliases of it.
namespace LabelManager2
{
    public enum enumCounterBase
    {
        cntBase10 = 0, TKX_CNT_BASE_DECIMAL = 0,
        cntBase16 = 1, TKX_CNT_BASE_HEXADECIMAL = 1,
        cntBase8 = 2, TKX_CNT_BASE_OCTAL = 2,
        cntBase2 = 3, TKX_CNT_BASE_BINARY = 3,
        cntBase26 = 4, TKX_CNT_BASE_ALPHABETICAL = 4,
        cntBase36 = 5, TKX_CNT_BASE_ALPHANUMERIC = 5,
        cntBase255 = 6, TKX_CNT_BASE_CUSTOM = 6, enumCounterBaseCustom = 6,
        TKX_CNT_BASE_HEXAALPHA = 7,
    }

    public enum enmVarCounter { vcDisabled = 0, vcbCustom = 6 }

    public enum enumThree { enumThreeNo = 0 }

    public enum enumDateType { lpComputerDate = 0, lpPrinterDate = 1, lpDatePrinter = 1 }

    public enum enumLanguage
    {
        lpEnglish = 0,
        lpFrench, lpGerman, lpItalian, lpSpanish, lpPortuguese, lpBrazilian, lpDutch, lpDanish, lpSwedish,
        lpNorwegian, lpFinnish, lpPolish, lpCzech, lpHungarian, lpRussian, lpTurkish, lpGreek, lpJapanese,
        lpKorean, lpSimplifiedChinese, lpTraditionalChinese, lpArabic, lpHebrew, lpCroatian, lpSlovenian,
        lpRomanian, lpEstonian, lpLatvian, lpLithuanian,
        enLanguageFrench = lpFrench, enLanguageGerman = lpGerman, enLanguageItalian = lpItalian,
        enLanguageSpanish = lpSpanish, enLanguagePortuguese = lpPortuguese, enLanguageBrazilian = lpBrazilian,
        enLanguageDutch = lpDutch, enLanguageDanish = lpDanish, enLanguageSwedish = lpSwedish,
        enLanguageNorwegian = lpNorwegian, enLanguageFinnish = lpFinnish, enLanguagePolish = lpPolish,
        enLanguageCzech = lpCzech, enLanguageHungarian = lpHungarian, enLanguageRussian = lpRussian,
        enLanguageTurkish = lpTurkish, enLanguageJapanese = lpJapanese,
        enLanguageKorean = lpKorean, enLanguageSimplifiedChinese = lpSimplifiedChinese,
        enLanguageTraditionalChinese = lpTraditionalChinese, enLanguageArabic = lpArabic,
        enLanguageHebrew = lpHebrew, enLanguageCroatian = lpCroatian, enLanguageSlovenian = lpSlovenian,
        enLanguageRomanian = lpRomanian, enLanguageEstonian = lpEstonian, enLanguageLatvian = lpLatvian,
        enLanguageLithuanian = lpLithuanian,
    }

    public enum enumMeasureSystem { lppaMeasureMetric = 0, lppaMeasureUs = 1 }

    public enum enumViewMode { lppViewMode1to1 = 1, Graphic = 1, enumViewObjects = 2, emPreview = 3 }

    [System.Flags]
    public enum enumFontStyle { ptStyleBold = 1, ptStyleItalic = 2, ptStyleBoldItalic = 4 }

    public enum enumPaperType { ptUserDef = 256 }

    public enum enumPaperColumns { pcNAME = 0, pcTYPE = 1, pcWIDTH = 2, pcHEIGHT = 3 }

    public enum enumReturns { returnOK = 1 }

    public enum enumBarcodeCategory { _LINEAR = 0, _STACKED = 1, _MATRIX = 2 }

    public enum enumBarcodeError { _bcerrNone = 0, _bcerrDataShort = -1, _bcerrDataLong = -2, _bcerrDataBad = -3 }

    public enum enumHRPosition { lppHRNone = 0, lppHRBelow = 1, lppHRAbove = 2, lppHRTextObject = 3 }

    public enum enumAlignment { lppAlignLeft = 0, lppAlignCenter = 1, lppAlignRight = 2, lppAlignJustify = 3 }

    public enum enumCheckMode { lppCheckNone = 0 }

    public enum EnumImageFilter { IF_Normal = 0 }
}
