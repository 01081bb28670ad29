/*
 * FolderSettings is a named folder whose path is normalized as it is assigned, and
 * FolderSettingsCollection is a typed list of them with lookup by name. Because the normalization
 * sits in the Path setter, it also runs when XmlSerializer fills these objects from a settings
 * file.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;

using System.Runtime.InteropServices;


namespace FormDataNameSpace
{
  public class FolderSettings 
  { 
    private string name;
    private string description;
    private string path;

    const int CSIDL_COMMON_DOCUMENTS = 0x002e; // Dossier pour les documents en "Commun"   

    [ DllImport ( "Shell32.dll" ) ]

    private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, 

      System.Text.StringBuilder
      lpszPath, 

      int nFolder, bool fCreate);



    public string Name
    {
      get {return name;}
      set {name = value;}
    }
  

    public string Description
    {
      get {return description;}
      set {description = value;}
    }


    public string Path
    {
      get {return path;}
      // Every %COMMON_DOCUMENTS% token is replaced, then a trailing backslash is ensured, so
      // "%COMMON_DOCUMENTS%\Forms" becomes the common documents path followed by "\Forms\".
      set {path = value;

        System.Text.StringBuilder szPath = new System.Text.StringBuilder(260); 


        // The common documents folder, as SHGetSpecialFolderPath(CSIDL_COMMON_DOCUMENTS) gives it
        // on Windows; where it has none the placeholder is replaced with an empty string.
        szPath.Append(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments));


        path =path.Replace("%COMMON_DOCUMENTS%",szPath.ToString());
      
        if(!path.EndsWith(@"\")) path += @"\";
      }
    }
  }


  /// <summary>
  /// Summary description for FolderSettingsCollection.
  /// </summary>
  public class FolderSettingsCollection : CollectionBase
  {
    public FolderSettings this[int index]
    {
      get { return ((FolderSettings)List[index]); } 
      set { List[index] = value; }
    }

    /// <summary>
    /// Names are compared with case-sensitive string equality. Reading gives the first match or
    /// null; writing replaces every entry with that name and adds nothing when none matches.
    /// </summary>
    public FolderSettings this[string Name]
    {
      get 
      { 
        for(int i = 0; i < List.Count; i++)
          if(((FolderSettings) List[i]).Name == Name)
            return ((FolderSettings)List[i]); 
        return null;
      } 
      set
      { 
        for(int i = 0; i < List.Count; i++)
          if(((FolderSettings) List[i]).Name == Name)
            List[i] = value; 
      }
    }

    /// <summary>
    /// Duplicates are allowed, and the returned value is the new entry's index.
    /// </summary>
    public int Add(FolderSettings value) 
    { 
      return List.Add(value); 
    }

    public int IndexOf(FolderSettings value) 
    { 
      return List.IndexOf(value); 
    } 

    public void Insert(int index, FolderSettings value) 
    { 
      List.Insert(index, value); 
    }  

    public void Remove(FolderSettings value) 
    { 
      List.Remove(value); 
    }
  }
}
