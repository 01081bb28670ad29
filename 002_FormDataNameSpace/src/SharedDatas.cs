/*
 * Gives the rest of the program static access to objects owned by the FormDescriptor assembly and
 * by the designer, all reached through reflection. The connection and the form settings are read
 * once from static properties of FormDescriptorNameSpace.FormDatas and then cached. The designed
 * form, its selection and its variables are looked up anew on each read by walking properties of
 * FormDesigner, which must be assigned before those lookups return anything.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for SharedDatas.
  /// </summary>
    
  public class SharedDatas
  {
    #region Data members
    static Assembly assemblyFormDescriptor;

    public static Object FormDesigner;
    
    static FormSettings formSettings;

    static VariableCollection formDesignedVariables;

    static object  connection;

    public static System.Resources.ResourceManager Resources;

    public static ActionCollection AvailableActions;

    public static ImageList imgLtIcon;
    #endregion

    #region Constructors
    static SharedDatas()
    {
      // Runs once before first use of the class. If the assembly cannot be loaded, the type
      // initializer fails and every later use of SharedDatas throws.
      assemblyFormDescriptor = System.Reflection.Assembly.Load ("FormDescriptor");
    }
    #endregion

    #region Public properties

    public static Assembly AssemblyFormDescriptor
    {
      get { return assemblyFormDescriptor; }
    }   

    public static Object Connection
    {
      get
      {        
        // The first read fetches the static FormDatas.Connection, and later reads return the
        // cached value. Assigning a non-null value skips the lookup, and assigning null makes the
        // next read fetch it again.
        if (connection == null)  
        {         
          Type type = assemblyFormDescriptor.GetType("FormDescriptorNameSpace.FormDatas");
          connection = type.GetProperty ("Connection").GetValue(null,null);         
        }
        return connection;   
      }
      set { connection = value;}
    }


    public static FormSettings FormSettings
    {
      get
      {        
        // The value is cached after the first non-null result. There is no setter, so the instance
        // stays the one that FormDatas gave.
        if (formSettings == null)  
        {         
          Type type = assemblyFormDescriptor.GetType("FormDescriptorNameSpace.FormDatas");
          PropertyInfo formSettingsProp = type.GetProperty ("FormSettings");
          formSettings = (FormSettings) formSettingsProp.GetValue (null,null);         
        }
        return formSettings;     
      }
    }


    public static Object FormDesigned
    {
      get 
      {
        // Walks FormDesigner._ActiveDocument.FormDescriptor, and a missing property or a null
        // value at any step gives null.
        if (FormDesigner != null)
        {
          PropertyInfo piActiveDocument = 
            FormDesigner.GetType().GetProperty ("_ActiveDocument");
          if (piActiveDocument != null)
          {
            Object activeDoc = piActiveDocument.GetValue(FormDesigner,null);
            if (activeDoc != null)
            {
              PropertyInfo piFormDescriptor =  activeDoc.GetType().GetProperty ("FormDescriptor");
              if (piFormDescriptor != null)
              {
                return piFormDescriptor.GetValue(activeDoc,null);
              }
            }
          }
        }
        return null;
      }
    } 


    /// <summary>
    /// Returns the first selected item. An empty selection, or a selection that is not a
    /// CollectionBase, gives null.
    /// </summary>
    public static Object FormDesignedSelection
    {
      get 
      {
        if (FormDesigner != null)
        {

          PropertyInfo piActiveDocument = 
            FormDesigner.GetType().GetProperty ("_ActiveDocument");
          if (piActiveDocument != null)
          {

            Object activeDoc = piActiveDocument.GetValue(FormDesigner,null);
            if (activeDoc != null)
            {

              PropertyInfo piView =  activeDoc.GetType().GetProperty ("View");
              if (piView != null)
              {

                Object view = piView.GetValue(activeDoc,null);

                PropertyInfo piSelection =  view.GetType().GetProperty ("Selection");
                if (piSelection != null)
                {
                  Object selection = piSelection.GetValue(view,null);

                  if (selection is CollectionBase)
                  {
                    IEnumerator enumSelection = ((CollectionBase)selection).GetEnumerator();
                    if (enumSelection.MoveNext())
                      return(enumSelection.Current);
                  }
                }
              }
            }
          }
        }
        return null;
      }
    } 


    public static VariableCollection FormDesignedVariables
    {
      get 
      {
        Object formDesigned = SharedDatas.FormDesigned;
        if (formDesigned != null)
        {
          // These steps require the designed form to expose FormDatas, and that object to expose a
          // Variables property holding a VariableCollection; otherwise reflection or the cast
          // throws.
          PropertyInfo piFormDatas = formDesigned.GetType().GetProperty ("FormDatas");
          Object formDatas = piFormDatas.GetValue(formDesigned, null);
          VariableCollection variables = (VariableCollection) 
            formDatas.GetType().GetProperty ("Variables").GetValue(formDatas,null);
          return variables;
        }
        else
          return null;
      }
    } 
 
    #endregion
  }
}
