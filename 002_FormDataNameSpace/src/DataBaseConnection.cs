/*
 * Wraps a Dravenex.Database.DataBase behind a name and a connection string, so that only those two
 * strings are kept when the object is XML-serialized. The live database object is rebuilt from
 * them on demand. Update creates and loads that database, and the lookup methods then read table
 * names, field names or one column's values from it. GetTablesName and GetFieldsName call Update
 * themselves. GetFieldItems reads whatever database is already loaded and gives null if there is
 * none.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using System.Xml.Serialization;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for DataConections.
  /// </summary>
  
  [Editor(typeof(PropertyDescriptorNameSpace.DbConnectionEditor), typeof(System.Drawing.Design.UITypeEditor)), 
    TypeConverter(typeof(PropertyDescriptorNameSpace.DbConnectionConverter))]
  public class DataBaseConnection
  {
    #region Data members
    private string name;
    private string connectionString;
    /// <summary>
    /// Not serialized, because the DataBase property carries XmlIgnore; Update recreates it from
    /// name and connectionString.
    /// </summary>
    private Dravenex.Database.DataBase dataBase;

    #endregion

    #region Constructors
    public DataBaseConnection()
    {

    }
    #endregion

    #region Public Properties

    [Browsable(false)]
    public string Name
    {
      get { return name;}
      set { name = value;}
    }
    
    [Browsable(false)]
    public string ConnectionString
    {
      get { return connectionString;}
      set { connectionString  = value; }
    }
    
    [Browsable(false), XmlIgnore]
    public Dravenex.Database.DataBase DataBase
    {
      get { return dataBase;}
      // Setting the database also copies its connection string, so the string that survives
      // serialization matches the object just assigned.
      set 
      { 
        dataBase= value;
        connectionString = dataBase.ConnectionString;
      }
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// Only the first call builds the database. Every call turns on views and reloads it, so table
    /// lists reflect the source at the time of the call.
    /// </summary>
    public void Update()
    {
      if(dataBase==null)
      {
        dataBase  = new Dravenex.Database.DataBase();
        // A null or equal string leaves the database's own default connection string in place.
        if(connectionString!=null && connectionString!=dataBase.ConnectionString)
          dataBase.ConnectionString = connectionString;
        dataBase.Name = name;
      }
      dataBase.ShowViews = true;
      dataBase.Load();
    }   

    private DataSet GetTable(string TableName)
    {
      if(dataBase!=null)
      {
        Dravenex.Database.Table curTable =dataBase.Tables[TableName];
        if(curTable!=null)
        {
          return curTable.CreateDataSet();
        }
      }
      return null;
    }

    public string[] GetFieldItems(string TableName, string FieldName)
    {
      DataSet dSet = GetTable(TableName);
      if(dSet != null)
      {
        // Only the first table of the set is read. An empty table yields an empty array, and an
        // unknown column yields null.
        DataTable dTab = dSet.Tables[0];
        String[] listItems = new String[dTab.Rows.Count];
        if(dTab.Columns[FieldName] != null)
        {
          for(int i = 0; i < listItems.GetLength(0); i++)
          {
            listItems[i] = dTab.Rows[i][FieldName].ToString();
          }
          return listItems;
        }
      }
      return null;
    }

    public string[] GetTablesName()
    {
      Update();
      string[] tablesName = new string[dataBase.Tables.Count];
      int i = 0;
      foreach(Dravenex.Database.Table curTab in dataBase.Tables)
      {
        tablesName[i] = curTab.Name;
        i++;
      }
      return tablesName;
    }

    public string[] GetFieldsName(string TableName)
    {
      Update();
      if(TableName!=null)
      {
        Dravenex.Database.Table curTab = dataBase.Tables[TableName];
        if(curTab!=null)
        {
          string[] fieldsName = new string[curTab.Fields.Count];
          int i = 0;
          foreach(Dravenex.Database.Field curField in curTab.Fields)
          {
            fieldsName[i] = curField.Name;
            i++;
          }
          return fieldsName;
        }
      }
      return null;
    }
    #endregion
  }
}
