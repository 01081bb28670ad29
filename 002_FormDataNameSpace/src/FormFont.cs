/*
 * Keeps a font's face name, size, unit and four style flags as plain fields, so it can be
 * serialized and edited property by property, and builds a System.Drawing.Font from them on
 * request. SetFont reads the same settings back from an existing Font. A Font passed through
 * SetFont and then GetFont therefore comes out with the same face, size, unit and style.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for FormFont.
  /// </summary>
  
  [Editor(typeof(PropertyDescriptorNameSpace.FormFontEditor), typeof(System.Drawing.Design.UITypeEditor)), 
    TypeConverter(typeof(PropertyDescriptorNameSpace.FormFontConverter))]
  [Description ("Font")]
  public class FormFont
  {
    #region Data members

    private string              name;
    private float               size;
    private GraphicsUnit        unit;
    private bool                bold;
    private bool                italic;
    private bool                underline;
    private bool                strikeout;


    #endregion

    #region Constructors
    public FormFont()
    {

    }

    public FormFont (    
      string Name, 
      float Size, GraphicsUnit Unit, 
      bool Bold, 
      bool Italic, 
      bool Underline, 
      bool Strikeout)
    {
      this.name = Name;
      this.size = Size; 
      this.unit = Unit; 
      this.bold= Bold; 
      this.italic = Italic; 
      this.underline = Underline; 
      this.strikeout= Strikeout; 
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// RefreshProperties.All makes the grid re-read every property after the name changes. The name
    /// list and its editor come from System.Drawing's font name converter and editor.
    /// </summary>
    [PropertyDescriptorNameSpace.PropertyOrder(10), 
      RefreshProperties(RefreshProperties.All),    
      TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter)), 
      Editor(typeof(System.Drawing.Design.FontNameEditor), typeof(UITypeEditor))]
    public string Name
    {
      get { return name; }
      set { name = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(20)]
    public float Size
    {
      get{ return size;}
      set{ size = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(30), 
      TypeConverter(typeof(System.Drawing.FontConverter.FontUnitConverter))]
    public GraphicsUnit Unit
    {
      get{ return unit;}
      set{ unit = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(40)]
    public bool Bold
    {
      get{ return bold;}
      set{ bold = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(50)]
    public bool Italic
    {
      get{ return italic;}
      set{ italic = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(60)]
    public bool Underline
    {
      get{ return underline;}
      set{ underline = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(70)]
    public bool Strikeout
    {
      get{ return strikeout;}
      set{ strikeout = value;}
    }
    #endregion

    #region public function
    public Font GetFont()
    {
      // Each set flag is OR-ed in, so bold and italic together give FontStyle.Bold |
      // FontStyle.Italic.
      FontStyle fs = FontStyle.Regular;
      if (bold) fs |= FontStyle.Bold;
      if (italic) fs |= FontStyle.Italic;
      if (underline) fs |= FontStyle.Underline;
      if (strikeout) fs |= FontStyle.Strikeout;

      // A size of zero, which is the default for a new FormFont, or a negative size gives null
      // instead of a Font, so callers must handle null.
      if (size > 0.0)
      {
        // Each call creates a new Font, which the caller owns and must dispose.
        Font ft = new Font(name, size, fs, unit, 0, false);
        return ft;
      }
      return null;
    }
    public void SetFont(Font Font)
    {
      // A null font leaves every field unchanged.
      if(Font != null)
      {
        name    = Font.Name;
        size    = Font.Size;
        unit    = Font.Unit;
        bold    = Font.Bold;
        italic  = Font.Italic;
        underline =Font.Underline;
        strikeout = Font.Strikeout;
      }
    }

    public FormFont Clone()
    {
      // All fields are value types or strings, so the copy shares nothing mutable with the
      // original.
      FormFont fontclone = new FormFont(name, size, unit, bold, italic, underline, strikeout);
      return fontclone;
    }
    #endregion
  }
}
