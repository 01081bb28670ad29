/*
 * Persists user interface settings as XML in a fixed subfolder of the common application data
 * folder, and creates that folder on construction. The three public settings objects are what
 * XmlSerializer writes and reads; the private folder path is not serialized. LoadAppSettings
 * replaces those three objects with the ones read from DMan.config.xml and fills in a default
 * directory, and SaveAppSettings writes the whole object back over the same file.
 */
using System;
using Dravenex.Database;
using System.Windows.Forms ;
using System.IO;
using System.Xml.Serialization;


namespace PribeVex
{
    /// <summary>
    /// The class to serialize the user interface settings
    /// </summary>
    /// 
    public class ApplicationSettings
    {
        public FormDManNetSettings DManNetSettings = new FormDManNetSettings();
        public PreferencesSettings PreferencesSettings = new PreferencesSettings();
        public FormPrintSettings PrintSettings = new FormPrintSettings();
        private string folder = "";

        public ApplicationSettings()
        {
            folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\OBTETRA\\DMan\\";

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Each save overwrites the file, since append is false; a failure is reported in a message
        /// box and nothing is thrown.
        /// </summary>
        public void SaveAppSettings()
        {
            StreamWriter sw = null;
            XmlSerializer serializer = null;

            try
            {
                serializer = new XmlSerializer(typeof(ApplicationSettings)); ;
                sw = new StreamWriter(folder + "\\DMan.config.xml", false);
                serializer.Serialize(sw, this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        public bool LoadAppSettings()
        {
            XmlSerializer serializer = null;
            FileStream fs = null;
            bool bLoaded = false;

            try
            {
                serializer = new XmlSerializer(typeof(ApplicationSettings));
                FileInfo fi = new FileInfo(folder + "\\DMan.config.xml");
                if (fi.Exists)
                {
                    fs = fi.OpenRead();
                    
                    // Deserializing builds a separate instance, whose constructor also runs, and
                    // only its three settings objects are copied onto this one.
                    ApplicationSettings I = (ApplicationSettings)serializer.Deserialize(fs);
                    DManNetSettings = I.DManNetSettings;
                    PrintSettings = I.PrintSettings;
                    PreferencesSettings = I.PreferencesSettings;

                    bLoaded = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // This runs whether or not the file was read, so a missing file or a read error still
            // leaves defaultDirectory set to the user's documents folder.
            if (DManNetSettings.defaultDirectory == null)
            {
                DManNetSettings.defaultDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }

            // True only when the file existed and was read without error.
            return bLoaded;
        }
    }
}
