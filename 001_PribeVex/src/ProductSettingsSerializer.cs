/*
 * Reads and writes ProductSettings as XML in a file beside this assembly, whose path is built once
 * in the static constructor.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace PribeVex
{
    public class ProductSettingsSerializer
    {
        static string PathName;
        static ProductSettingsSerializer()
        {
            string s = Assembly.GetExecutingAssembly().Location;
            // Keeps the folder of this assembly with a trailing separator, so the settings file
            // sits in the same folder as this assembly.
            s = Path.GetDirectoryName(s) + Path.DirectorySeparatorChar;
            PathName = s + ProductSettings.FileName;
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be read or parsed, so callers must
        /// handle null.
        /// </summary>
        public static ProductSettings Load()
        {
            ProductSettings ProductSettings = null;
            if (File.Exists(PathName))
                {
                try
                    {
                    XmlSerializer deserializer = new XmlSerializer(typeof(ProductSettings));
                    TextReader tr = new StreamReader(PathName);
                    // XmlSerializer builds the object through its parameterless constructor, so
                    // fields missing from the file keep their true defaults.
                    ProductSettings = (ProductSettings)deserializer.Deserialize(tr);
                    tr.Close();
                    }
                catch (Exception)
                    { }
                }
            return ProductSettings;
        }

        public static void Save(ProductSettings ProductSettings)
        {
            try
                {
                XmlSerializer serializer = new XmlSerializer(typeof(ProductSettings));
                // Any existing file is overwritten; errors are caught and ignored.
                TextWriter tw = new StreamWriter(PathName);
                serializer.Serialize(tw, ProductSettings);
                tw.Close();
                }
            catch (Exception)
                { }
        }
    }
}
