/*
 * Describes an image by its file, an alignment and a stretch mode, and renders it into a box of a
 * given size. The instance methods resolve the file path against a form, load the image and pass
 * it to the static methods. GetStretchImage scales the image by the chosen mode.
 * GetStretchAlignImage also places that scaled image on a canvas of exactly the box size, filled
 * with the background color. Each image returned is newly created, and the loaded source is
 * disposed before returning.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace FormDataNameSpace
{
  /// <summary>
  /// Summary description for FormImage.
  /// </summary>

  [Editor(typeof(PropertyDescriptorNameSpace.ImageEditor), typeof(System.Drawing.Design.UITypeEditor)), 
    TypeConverter(typeof(PropertyDescriptorNameSpace.FormImageConverter))]
  public class FormImage
  {
    #region Data members

    /// <summary>
    /// OriginSize keeps the source size, Stretch fills the box exactly, and KeepRatioStretch scales
    /// uniformly to fit inside the box.
    /// </summary>
    public enum StretchModeType {OriginSize, KeepRatioStretch, Stretch}


    private FileSelect    fileName;
    private ContentAlignment alignment;
    private StretchModeType  stretchMode;

    #endregion

    #region Constructors

    public FormImage()
    {
      this.FileName = new FileSelect();
      this.alignment = ContentAlignment.TopCenter;
      this.stretchMode = FormImage.StretchModeType.OriginSize;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// RefreshProperties.All makes the property grid re-read all properties when the file changes.
    /// </summary>
    [ RefreshProperties(RefreshProperties.All),
      PropertyDescriptorNameSpace.PropertyOrder(10),
      DefaultValue(typeof(FileSelect), "Empty"),
      Editor(typeof(PropertyDescriptorNameSpace.FormImageFileEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
    public FileSelect FileName
    {
      get {return fileName;}
      set {fileName = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(20)]
    public ContentAlignment Alignment
    {
      get {return alignment;}
      set {alignment = value;}
    }

    [PropertyDescriptorNameSpace.PropertyOrder(30)]
    public StretchModeType StretchMode
    {
      get {return stretchMode;}
      set {stretchMode = value;}
    }

    #endregion

    #region public function
    public Image GetStretchImage(Object Form, int Width, int Height, Color BackColor)
    {
      Image img = null;
      // A null path returns null. An existing but unreadable file is swallowed and leaves img
      // null, so the static overload also returns null.
      string filePath = fileName.GetFullPathName(Form);
      if(filePath != null)
      {
        if(System.IO.File.Exists(filePath))
        {
          try
          { 
            img = Image.FromFile (filePath); 
          }
          catch(Exception)
          {
            // Image file not supported !
          }
        }

        Image imgret = GetStretchImage(img, Width, Height, stretchMode, BackColor);
        // The result is a separate bitmap, so the loaded image can be disposed here, which also
        // releases the file lock that Image.FromFile holds.
        if (img != null) img.Dispose();
        return(imgret);
      }
      else
        return null;
    }

    public Image GetStretchAlignImage(Object Form, int Width, int Height, Color BackColor)
    {
      Image img = null;
      string filePath = fileName.GetFullPathName(Form);
      if (filePath != null)
      {       
        // A load failure here is not caught and reaches the caller.
        if(System.IO.File.Exists(filePath))
          img = Image.FromFile (filePath);

        Image imgret = GetStretchAlignImage(img, Width, Height, stretchMode, alignment, BackColor);
        if (img != null) img.Dispose();
        return(imgret);
      }
      else
        return null;
    }

    public static Image GetStretchImage(Image Img, int Width, int Height, StretchModeType StretchMode, Color BackColor)
    {
      if(Img!=null)
      {
        Image img = null;
        int w    = Img.Width;
        int h    = Img.Height;
        int width = 0;
        int height = 0;
        double ratio = 0.0;
        double ratioW = 0.0, ratioH = 0.0;

        // For a mode outside the three cases, img stays null and null is returned.
        switch(StretchMode)
        {
          case StretchModeType.OriginSize:
            // Width and Height are ignored, and the copy keeps the source's own size.
            img = new Bitmap(Img);
            break;
          case StretchModeType.Stretch:
            width   = Width;
            height  = Height;
            img     = ResizeImage(Img, width, height, BackColor);
            break;
          case StretchModeType.KeepRatioStretch:
            ratioW = ((double) Width) / w;
            ratioH = ((double) Height)/h;
            // The smaller ratio makes the image fit both ways. A 200x100 source in a 100x100 box
            // gives ratioW 0.5, ratioH 1.0, ratio 0.5 and a 100x50 result. Math.Max keeps each
            // side at least one pixel.
            if(ratioH<ratioW) ratio = ratioH; else ratio = ratioW;
            width   = Math.Max(1, (int) (w*ratio));
            height  = Math.Max(1, (int) (h*ratio));
            img     = ResizeImage(Img, width, height, BackColor);
            break;
        }    
        return(img);
      }
      else
        return null;
    }

    public static Image GetStretchAlignImage(Image Img, int Width, int Height, StretchModeType StretchMode, ContentAlignment Alignment, Color BackColor)
    {
      // Scale the original image
      Image scaledImg = FormImage.GetStretchImage(Img, Width, Height, StretchMode, BackColor);
      
      if(scaledImg != null)
      {
        // Create a new image with the right size
        Bitmap img = new Bitmap(Width, Height);

        // fill the new image with BackgroundColor
        Graphics newGphx = Graphics.FromImage(img);
        
        // Any area the scaled image does not cover keeps this color. With OriginSize, a source
        // larger than the canvas is clipped at its edges.
        newGphx.Clear(BackColor);
        newGphx.Dispose();
               
        // Draw the image and and align it in the new image
        DrawAlignedImage(img, scaledImg, Alignment);  
        scaledImg.Dispose();

        return(img);
      }
      else
        return null;
    }
    

    /// <summary>
    /// Positions are computed separately for each axis, so a 100x50 source centered in a 100x100
    /// support lands at x 0, y 25. A source larger than the support gives negative offsets and is
    /// clipped. An Alignment value matching no case leaves that offset at 0.
    /// </summary>
    public static void DrawAlignedImage(Image imageSupport, Image imageSource, ContentAlignment Alignment)
    {
      int xPos = 0;
      int yPos = 0;

      switch(Alignment)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          xPos = 0;
          break;
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          xPos = (imageSupport.Width - imageSource.Width)/2;
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          xPos = imageSupport.Width - imageSource.Width;
          break;
      }
      switch(Alignment)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
          yPos = 0;
          break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          yPos = (imageSupport.Height - imageSource.Height)/2;
          break;
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          yPos = imageSupport.Height - imageSource.Height;
          break;
      }

      Graphics grImage = Graphics.FromImage(imageSupport);
      grImage.DrawImage(imageSource, xPos, yPos, imageSource.Width, imageSource.Height); 
      grImage.Dispose();
    }


    static Bitmap ResizeImage(Image Img, int destWidth, int destHeight, Color BackColor)
    {
      // A 24-bit format has no alpha channel, so transparent parts of the source show the
      // BackColor painted before drawing.
      Bitmap Imgdest = new Bitmap(destWidth, destHeight, PixelFormat.Format24bppRgb);
      // Copying the source resolution keeps the output's DPI the same as the source's.
      Imgdest.SetResolution(Img.HorizontalResolution, Img.VerticalResolution);

      // Graphics object associed to the new Img
      Graphics newGphx = Graphics.FromImage(Imgdest);
      newGphx.Clear(BackColor);

      newGphx.InterpolationMode = InterpolationMode.HighQualityBicubic;

      // Source and destination rectangles in pixels make the whole source scale to exactly
      // destWidth by destHeight.
      newGphx.DrawImage(Img, 
        new Rectangle(0, 0, destWidth, destHeight), 
        new Rectangle(0, 0, Img.Width, Img.Height), 
        GraphicsUnit.Pixel);

      newGphx.Dispose();
      return(Imgdest);
    }
    #endregion
  }
}
