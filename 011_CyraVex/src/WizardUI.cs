using System;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dravenex.Diagnostics;
using VelreDex;
using CyraVex.Properties;

namespace CyraVex
{
    /// <summary>
    /// Implement IWizardUI interface
    /// </summary>
    public class WizardUI : IWizardUI
    {
        /// <summary>
        /// Gets the WPF wizard styles.
        /// </summary>
        public ResourceDictionary WizardStyles
        {
            get
            {
                Trace.StopWatchStartIndent("WizardUI.WizardStyle.get");
                // A new dictionary is built and loaded from the packed XAML on every get; nothing
                // is cached.
                Uri myUri = new Uri("/CyraVex;component/WizardStyles.xaml", UriKind.RelativeOrAbsolute);
                ResourceDictionary wizStylesDict = new ResourceDictionary();
                wizStylesDict.Source = myUri;
                Trace.StopWatchReportIndent("WizardUI.WizardStyle.get", "Getting wizard styles from UIA");
                return wizStylesDict;
            }
        }

        /// <summary>
        /// GetImage resources based on the current culture.
        /// </summary>
        /// <param name="name"> Name of the image to localize. </param>
        /// <returns> BitmapImage </returns>
        public ImageSource GetImage(string name)
        {
            // The name is added unescaped under the res folder of the assembly, so it may hold
            // subfolders.
            Uri myUri = new Uri("/CyraVex;component/res/" + name, UriKind.RelativeOrAbsolute);
            return new BitmapImage(myUri);
        }

        /// <summary>
        /// GetString from local UIA resources based on the current culture.
        /// </summary>
        /// <param name="key">The key of the string value in the resources.</param>
        /// <returns>string value</returns>
        public string GetString(string key)
        {
            // Looks up using the current thread UI culture; a missing key returns null.
            return Resources.ResourceManager.GetString(key);
        }
    }
}
