using System.Globalization;
using System.Resources;

namespace DorvaRen.Client.LabelComparator.Core.Localization.CoreResources
{
    /// <summary>
    /// The engine's texts: names of categories, kinds and properties, and messages.
    /// </summary>
    public class CoreResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("DorvaRen.Client.LabelComparator.Core.Localization.CoreResources.CoreResources",
                                                      typeof(CoreResources).Assembly);
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        /// <summary>Name of the RF tag item (and of its tree node).</summary>
        public static string RfTag
        {
            get { return GetText("RfTag"); }
        }

        /// <summary>The text of a key; the key itself when there is none.</summary>
        public static string GetText(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }
    }
}
