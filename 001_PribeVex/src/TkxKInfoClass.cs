/*
 * Maps a numeric language code to a CultureInfo, falling back to "en-us" for any code without a
 * case. The class keeps no state, and its constructor and finalizer do nothing.
 */
using System.Windows.Forms;
using System.Globalization;

namespace PribeVex
{
	public class TkxKInfoClass
	{
		public TkxKInfoClass()
		{
		}

		public System.Globalization.CultureInfo GetCultureInfo( int language )
		{
			// Codes with no case below keep this default, for example 1, 27 or 30, as well as 0
			// and negative values.
			CultureInfo objCInfo = new CultureInfo( "en-us" );
		
			// For example, 23 gives "pt-BR", while 27 falls through and returns "en-us".
			switch (language)
			{
				case 2:   // French
					objCInfo = new CultureInfo( "fr" );
					break;
				case 3:   // German
					objCInfo = new CultureInfo( "de" );
					break;
				case 4:   // Italian
					objCInfo = new CultureInfo( "it" );
					break;
				case 5:   // Spanish
					objCInfo = new CultureInfo( "es" );
					break;
				case 6:   // Danish
					objCInfo = new CultureInfo( "da" );
					break;
				case 7:   // Swedish
					objCInfo = new CultureInfo( "sv" );
					break;
				case 8:   // Japanese
					objCInfo = new CultureInfo( "ja" );
					break;
				case 9:   // Hungarian
					objCInfo = new CultureInfo( "hu" );
					break;
				case 10:   // Dutch
					objCInfo = new CultureInfo( "nl" );
					break;
				case 11:   // Czech
					objCInfo = new CultureInfo( "cs" );
					break;
				case 12:   // Norwegian
					objCInfo = new CultureInfo( "no" );
					break;
				case 13:   // Finnish
					objCInfo = new CultureInfo( "fi" );
					break;
				case 14:   // Portuguese
					objCInfo = new CultureInfo( "pt" );
					break;
				case 15:   // Chinese Simplified
					// Each name is passed to the CultureInfo constructor as written; a name the
					// runtime does not recognise throws instead of reaching the fallback.
					objCInfo = new CultureInfo( "zh-CHS" );
					break;
				case 16:   // Chinese Traditional
					objCInfo = new CultureInfo( "zh-CHT" );
					break;
				case 17:   // Korean
					objCInfo = new CultureInfo( "ko" );
					break;
				case 18:   // Polish
					objCInfo = new CultureInfo( "pl" );
					break;
				case 19:   // Turkish
					objCInfo = new CultureInfo( "tr" );
					break;
				case 20:   // Arabic
					objCInfo = new CultureInfo( "ar" );
					break;
				case 21:   // Hebrew
					objCInfo = new CultureInfo( "he" );
					break;
				case 22:   // Russian
					objCInfo = new CultureInfo( "ru" );
					break;
				case 23:   // Portuguese (Brazil)
					objCInfo = new CultureInfo( "pt-BR" );
					break;
				// Case 28 sits before 24 to 26, but the order of cases does not affect which one
				// matches.
				case 28:   // Croatian
					objCInfo = new CultureInfo( "hr" );
					break;
				case 24:   // Estonian
					objCInfo = new CultureInfo( "et" );
					break;
				case 25:   // Latvian
					objCInfo = new CultureInfo( "lv" );
					break;
				case 26:   // Lithuanian
					objCInfo = new CultureInfo( "lt" );
					break;
				case 29:   // Slovenian
					objCInfo = new CultureInfo( "sl" );
					break;
			}

			return objCInfo;
		}

		~TkxKInfoClass()
		{
		}
	}
}
