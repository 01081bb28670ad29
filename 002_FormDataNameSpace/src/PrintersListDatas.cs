/*
 * Fills the list items with printer names obtained at run time through reflection.
 */
using System;
using System.Drawing.Design;
using System.Reflection;

namespace FormDataNameSpace
{
  public enum Printer {THT, Windows, THT_Windows}

  /// <summary>
  /// Summary description for PrintersListDatas.
  /// </summary>
  public class PrintersListDatas : TypeOfListDatas
  {
    private Printer printersType;

    public PrintersListDatas()
    {
    }

    [PropertyDescriptorNameSpace.PropertyOrder(10)]
    public Printer PrintersType
    {
      get {return printersType;}
      set {printersType  = value;}
    }


    public override void Update(Object Form)
    { 
      // The chain is Form.FormDatas, then the static Connection property of that object's type
      // (GetValue with a null target), then its GetPrinters method called with PrintersType. The
      // result must be a string array.
      PropertyInfo pi      = Form.GetType().GetProperty("FormDatas");

      object fd            = pi.GetValue(Form, null);
      object thCon         = fd.GetType().GetProperty("Connection").GetValue(null, null);
      MethodInfo mi        = thCon.GetType().GetMethod("GetPrinters");

      internalItems = (string[]) mi.Invoke(thCon, new object[]{printersType});
    }  
  }
}
