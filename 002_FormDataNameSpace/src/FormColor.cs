/*
 * Holds a color as four separate bytes so it can be edited in the property grid and serialized. It
 * converts to and from System.Drawing.Color through a packed 32-bit ARGB integer.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for FormColor.
  /// </summary>

  [Editor(typeof(PropertyDescriptorNameSpace.FormColorEditor), typeof(System.Drawing.Design.UITypeEditor)), 
    TypeConverter(typeof(PropertyDescriptorNameSpace.FormColorConverter))] 
  public class FormColor
  {
    #region Data members
    private byte alpha;
    private byte red;
    private byte green;
    private byte blue;
    #endregion

    #region Constructors

    public FormColor()
    {
    }

    public FormColor(byte A, byte R, byte G, byte B)
    {
      this.alpha = A;
      this.red = R;
      this.green = G;
      this.blue = B;
    }
    #endregion

    #region Public Properties

    public byte Alpha 
    {
      get {return(this.alpha);}
      set {this.alpha = value;}
    }
    
    public byte Red 
    {
      get {return(this.red);}
      set {this.red = value;}
    }
    
    public byte Green 
    {
      get {return(this.green);}
      set {this.green = value;}
    }
    
    public byte Blue 
    {
      get {return(this.blue);}
      set {this.blue = value;}
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Unpacks from the low byte upward, so 0x80FF4020 gives blue 0x20, green 0x40, red 0xFF and
    /// alpha 0x80. Masking each byte keeps the result right even though shifting a negative int
    /// fills with sign bits.
    /// </summary>
    public void SetComponent(int Argb)
    {
      blue  = (byte) (Argb & 0xFF);
      Argb  >>= 8;
      green = (byte) (Argb & 0xFF);
      Argb  >>= 8;
      red   = (byte) (Argb & 0xFF);
      Argb  >>= 8;
      alpha = (byte) (Argb & 0xFF);
    }

    public Color GetColor()
    {
      // Only red, green and blue are passed, so the Color returned is fully opaque whatever Alpha
      // holds.
      return Color.FromArgb(red, green, blue);
    }

    public void SetColor(Color Clr)
    {
        SetComponent(Clr.ToArgb());
    }

    public FormColor Clone()
    {
      FormColor colorclone = new FormColor(alpha, red, green, blue);
      return colorclone;
    }
    #endregion
  }
}
