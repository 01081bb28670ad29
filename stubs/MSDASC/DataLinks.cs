// Stand-in for the OLE DB Service Components type library (MSDASC) and the ADO connection
// class (ADODB): there is no Data Links dialog here, so PromptEdit leaves the connection as it is
// and answers as a dialog closed with Cancel.
namespace MSDASC
{
    public interface IDataSourceLocator
    {
        int hWnd { get; set; }
        bool PromptEdit(ref object ppADOConnection);
    }

    public interface DataLinks : IDataSourceLocator
    {
    }

    public class DataLinksClass : DataLinks
    {
        public int hWnd { get; set; }

        public bool PromptEdit(ref object ppADOConnection)
        {
            return false;
        }
    }
}

namespace ADODB
{
    public interface _Connection
    {
        string ConnectionString { get; set; }
    }

    public class ConnectionClass : _Connection
    {
        public string ConnectionString { get; set; }
    }
}
