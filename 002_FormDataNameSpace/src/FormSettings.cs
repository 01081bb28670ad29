/*
 * Keeps the application's default folders in an XML file under the common application data folder.
 * Load reads the file if it exists. Otherwise, when a connection object was supplied, it builds
 * Document, Label and Image defaults, asking the connection through reflection for the last two
 * paths, and saves them so the next Load finds the file. Only DefaultFolders reaches the XML,
 * since Connection is marked XmlIgnore, SettingsFileFound has no setter and the remaining state is
 * private fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;



namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for FormSettings.
  /// </summary>

  public class FormSettings
  {
    /// <summary>
    /// The settings file sits under the common application data folder, in the OBTETRA subfolder.
    /// </summary>
    private string FileName = "FormSettings.xml";

    private string PathName;
    private FolderSettingsCollection defaultFolders;

    /// <summary>
    /// Kept so Load can look up GetDefaultDocumentFolder and GetDefaultImageFolder on the
    /// connection by reflection.
    /// </summary>
    private Type typeConnection;

    private Object connection;

    /// <summary>
    /// Stays false until Load finds the file; a Load that finds neither the file nor a connection
    /// leaves it unchanged.
    /// </summary>
    private bool settingsFileFound;

    public FormSettings()
    {
      Init();
    }

    public FormSettings(object connection)
    {
      Init();

      if (connection != null)
        typeConnection = connection.GetType();


      this.connection = connection;
    }

    private void Init()
    {
      // The file path is fixed here as CommonApplicationData\TKI\FormSettings.xml and does not
      // change afterwards.
      string s = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)+@"\TKI\"; 
 
      PathName      = s + FileName;
      DefaultFolders  = new FolderSettingsCollection();      
    }


    [XmlIgnore()]
    public object Connection
    {
      get {return connection;}
      // As in the constructor, a null connection leaves no type.
      set
      {
        connection = value;
        typeConnection = (connection != null) ? connection.GetType() : null;
      }
    }


    public bool SettingsFileFound
    {
      get {return settingsFileFound;}
    }


    public FolderSettingsCollection DefaultFolders
    {
      get {return defaultFolders;}
      set {defaultFolders = value;}
    }

    public void Load()
    {
      if (File.Exists(PathName))
      {
        settingsFileFound = true;

        // XmlSerializer builds a second FormSettings through the parameterless constructor. Only
        // its folders are copied, so this object's connection and path are kept.
        XmlSerializer xmlSer = new XmlSerializer(typeof(FormSettings));

        // open the file for text-based FileIO
        TextReader txtReader = new StreamReader(PathName); 

        // read from disk
        FormSettings deserFormSettings = (FormSettings) xmlSer.Deserialize(txtReader); 
        txtReader.Close();

        // Copy datas
        DefaultFolders.Clear();
        foreach (FolderSettings folderSettings in deserFormSettings.DefaultFolders )
          DefaultFolders.Add(folderSettings);
      }
      else if (connection != null)
      {
        settingsFileFound = false;

        bool needToQuitTHX = false;

        FolderSettings docFolder = new FolderSettings();
        docFolder.Name = "Document";
        docFolder.Description = "Document (*.xmf)";

        string s = Assembly.GetExecutingAssembly().Location;
        // The document folder defaults to the directory holding this assembly, and the Path setter
        // adds the trailing backslash.
        docFolder.Path = System.IO.Path.GetDirectoryName(s);

        FolderSettings labelFolder = new FolderSettings();
        labelFolder.Name = "Label";
        labelFolder.Description = "Label (*.lab)";

        if (connection != null)
        {
          MethodInfo mi1 = 
            typeConnection.GetMethod("GetDefaultDocumentFolder");

          System.Diagnostics.Debug.Assert (mi1 != null);

          object folder = (mi1 != null) ? mi1.Invoke(connection,null) : null;
          // A connection without its host gives no folder; the path then stays unset.
          if (folder != null)
            labelFolder.Path = folder.ToString();
        }

        FolderSettings imageFolder = new FolderSettings();
        imageFolder.Name = "Image";
        imageFolder.Description = "Image (*.bmp,*.jpg,*.gif,*.png,*.ico,...)";
        if (connection != null)
        {

          MethodInfo mi2 = 
            typeConnection.GetMethod("GetDefaultImageFolder");

          System.Diagnostics.Debug.Assert (mi2 != null);

          object folder = (mi2 != null) ? mi2.Invoke(connection,null) : null;
          // A connection without its host gives no folder; the path then stays unset.
          if (folder != null)
            imageFolder.Path = folder.ToString();
        }
  
        // Clearing first keeps repeated Loads from accumulating duplicates; Document, Label and
        // Image are written to the file in this order.
        DefaultFolders.Clear();
        DefaultFolders.Add(docFolder);
        DefaultFolders.Add(labelFolder);
        DefaultFolders.Add(imageFolder);
        
        if (needToQuitTHX)
        {
          MethodInfo mi3 = 
            typeConnection.GetMethod("Quit");

          mi3.Invoke (connection,null);
        }


        // Saving here means later Loads read the file and skip the reflection calls.
        Save();
      }
    }

    public void Save()
    { 
      XmlSerializer xmlSer = new XmlSerializer(typeof(FormSettings));

      // Removing the file name leaves the folder path with its trailing backslash, and
      // CreateDirectory does nothing if the folder already exists.
      Directory.CreateDirectory(PathName.Substring(0, PathName.Length - FileName.Length));
      // open the file for text-based FileIO
      TextWriter txtWriter = new StreamWriter(PathName); 
      
      // write to disk
      xmlSer.Serialize(txtWriter, this); 
      txtWriter.Close();
    }
  }
}
