/*
 * Lists the names of the files in a folder, filtered by a wildcard pattern, as list items. Update
 * forces the FileSelect into folder mode before resolving it against the given form.
 * GetFullItemValue joins an item back onto that same folder to give a full path.
 */
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;

using Microsoft.Win32;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for DirectoryListDatas.
  /// </summary>

  public class DirectoryListDatas : TypeOfListDatas
  {
    private FileSelect folder;
    private string  filter ;

    public DirectoryListDatas()
    {
      // The default pattern matches every file.
      filter = "*.*";
      folder = new FileSelect();
    }

    [PropertyDescriptorNameSpace.PropertyOrder(10)]
    public FileSelect Folder
    {
      get {return folder;}
      set {folder  = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(20)]
    public string Filter
    {
      get {return filter;}
      set {filter = value;}
    }

    public override void Update(Object Form)
    {
      folder.Mode = FileSelect.enumMode.Folder;
      Folder.DefaultFolderName = "Label";

      internalItems = RetrieveListFiles(Form);
    }


    public override string GetFullItemValue(object Form, string itemValue)
    {
      string s = folder.GetFullPathName(Form);
      
      // A separator is added only when missing, so "C:\Data" and "C:\Data\" both give
      // "C:\Data\a.txt" for item "a.txt". With no folder path, the item comes back unchanged.
      if(s != null)
        if(s.Substring(s.Length-1, 1) != @"\")
          s += @"\";
      s += itemValue;
      return s;
    }


    private string[] RetrieveListFiles(Object Form)
    {
      if(folder != null)
      {  
        string s = folder.GetFullPathName(Form);
        
        if(s != null)
        {
          try
          {
            DirectoryInfo dir = new DirectoryInfo(s);
            // Returns names only, without the folder, and only for files directly in the folder; a
            // missing folder or any exception gives null.
            if(dir.Exists) 
            {
              FileInfo[] files = dir.GetFiles(filter);
              String[] filenames = new String[files.GetLength(0)];
              
              int i = 0;
              foreach(FileInfo file in files)
              {
                filenames.SetValue(file.Name, i);
                i++;
              }
              return(filenames);
            }
          }
          catch(Exception)
          {
          }
        }
      }
      return null;
    }
  }
}
