/*
 * Supplies list items taken from one column of one database table. The property grid edits the
 * connection, the table and the field in that order. Update reloads the database and fills the
 * inherited item list with that column's values as strings.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;

using Microsoft.Win32;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for DataBaseListDatas.
  /// </summary>
  public class DataBaseListDatas : TypeOfListDatas
  {
    private DataBaseConnection dbConnection;
    private string table;
    private string field;


    public DataBaseListDatas()
    {
      DbConnection = new DataBaseConnection();
    }


    [PropertyDescriptorNameSpace.PropertyOrder(10)]
    public DataBaseConnection DbConnection
    {
      get {return dbConnection;}
      set {dbConnection  = value;}
    }


    [PropertyDescriptorNameSpace.PropertyOrder(20)]
    [Editor(typeof(PropertyDescriptorNameSpace.TableDbEditor), typeof(UITypeEditor))]
    public string Table
    {
      get {return table;}
      set {table  = value;}
    }


    [PropertyDescriptorNameSpace.PropertyOrder(30)]
    [TypeConverter(typeof(PropertyDescriptorNameSpace.FieldDbConverter))]
    public string Field
    {
      get {return field;}
      set {field  = value;}
    }


    public override void Update(Object Form)
    { 
      // Until both a table and a field are chosen, the item list is left as it was.
      if(table!=null && field!=null) 
           {
        dbConnection.Update();
        internalItems = dbConnection.GetFieldItems(table,field);
      }
    }  

    public string[] GetDbTablesName()
    {
      if (dbConnection!= null)
        return dbConnection.GetTablesName();
      else
        return null;
    }

    /// <summary>
    /// With no table chosen the result is null, and the database has still been loaded by
    /// GetFieldsName.
    /// </summary>
    public string[] GetDbTableFieldsName()
    {
      return dbConnection.GetFieldsName(table);
    }
  }
}
