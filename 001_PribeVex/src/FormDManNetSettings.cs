/*
 * Holds the main window's position, size and state and its default selections as public fields for
 * XmlSerializer, starting from fixed defaults.
 */
namespace PribeVex
{
    public class FormDManNetSettings
    {
        public System.Drawing.Point formLocation;
        public System.Drawing.Size formSize;
        public string defaultDirectory;
        public string defaultDatabase;
        public string defaultSchema;
        public string defaultTable;
        public string defaultQuery;
        public int CurrentView;
        public bool showIconBar;
        public System.Windows.Forms.FormWindowState WindowState;

        public FormDManNetSettings()
        {
            ResetToDefault();
        }

        /// <summary>
        /// Defaults are a 600 by 500 window at (5,5), normal state, the icon bar shown and no
        /// default selections; ApplicationSettings.LoadAppSettings fills in a null
        /// defaultDirectory.
        /// </summary>
        private void ResetToDefault()
        {
            formLocation.X = 5;
            formLocation.Y = 5;
            formSize.Height = 500;
            formSize.Width = 600;

            defaultDirectory = null;
            defaultDatabase = null;
            defaultSchema = null;
            defaultTable = null;
            defaultQuery = null;
            CurrentView = 0;
            WindowState = System.Windows.Forms.FormWindowState.Normal;
            showIconBar = true;
        }
    }
}
