/*
 * Holds five feature switches, all true on construction, and the file name that
 * ProductSettingsSerializer uses to store them.
 */
namespace PribeVex
{
    public class ProductSettings
    {
        public bool AllowDbConnection;
        public bool AllowDbStructure;
        public bool AllowDbEdit;
        public bool AllowDbQuery;
        public bool AllowDbPrint;

        public static string FileName = "ProductSettings.cfg";

        public ProductSettings()
        {
            AllowDbConnection = true;
            AllowDbStructure = true;
            AllowDbEdit = true;
            AllowDbQuery = true;
            AllowDbPrint = true;
        }
    }
}
