/*
 * Form-control descriptors push stored settings and contents onto WinForms PictureBox, Label and
 * LinkLabel controls and read user edits back. Contents are either fixed text or a variable name.
 * In Design mode the name is shown; in Execution mode the variable's value is shown and written
 * back. FormPreviewBox builds a background bitmap, then gets a document preview from
 * FormDatas.Connection on a ThreadInfo worker thread that calls GetDocumentSize and
 * GetDocumentPreview by reflection. DrawPreview then scales and rotates that preview onto a copy
 * of the background, and ImageStretch fits an image into a fixed size without distorting it.
 */
using FormDataNameSpace;
using PropertyDescriptorNameSpace;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;


#pragma warning disable 1591
namespace FormDescriptorNameSpace
{
    [Dependencies("Reference=Variable, Property=FormImage, Update=UpdateFormControl")]
    public class FormPictureBox: FormDescriptorNameSpace.FormControl
    {
        /// <summary>
        /// Created in the constructor, so the update methods use it without a null check unless a
        /// caller sets FormImage to null.
        /// </summary>
        private FormDataNameSpace.FormImage formImage;

        public FormPictureBox()
        {
            formImage = new FormDataNameSpace.FormImage();
        }

        [System.ComponentModel.DefaultValue(typeof(FormDataNameSpace.FormImage), "Empty")]
        [PropertyOrder(55)]
        public FormDataNameSpace.FormImage FormImage
        {
            get
            {
                return formImage;
            }
            set
            {
                formImage = value;
            }
        }

        [System.ComponentModel.Browsable(false)]   // Not serialized
        public new FormFont FormFont
        {
            get
            {
                return base.FormFont;
            }
            set
            {
                base.FormFont = value;
            }
        }
        

        /// <summary>
        /// Control must be a PictureBox. The previous image is disposed before it is replaced, so
        /// each update frees the old bitmap's GDI resources instead of leaving them to
        /// finalization.
        /// </summary>
        public override void UpdateControlWithFormControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {
            base.UpdateControlWithFormControl(Form, Control);

            // Image
            if (((System.Windows.Forms.PictureBox)Control).Image != null)
                ((System.Windows.Forms.PictureBox)Control).Image.Dispose();
            ((System.Windows.Forms.PictureBox)Control).Image = formImage.GetStretchAlignImage(Form,Control.Width,Control.Height,Control.BackColor);

        }

    }



    [Dependencies("Reference=Variable, Property=FormImage, Update=UpdateFormControl")]
  
    public class FormLabel : FormDescriptorNameSpace.FormControl
    {
        private FormDataNameSpace.FormImage formImage;
        private System.Drawing.ContentAlignment textAlignment;

        public FormLabel()
        {
            formImage = new FormDataNameSpace.FormImage();
            // MiddleLeft is the starting alignment; each UpdateControlWithFormControl applies it
            // to Label.TextAlign.
            textAlignment = System.Drawing.ContentAlignment.MiddleLeft;
        }

        [PropertyOrder(55)]
        [System.ComponentModel.DefaultValue(typeof(FormDataNameSpace.FormImage), "Empty")]
        public FormDataNameSpace.FormImage FormImage
        {
            get
            {
                return formImage;
            }
            set
            {
                formImage = value;
            }
        }

        [PropertyOrder(70)]
        public System.Drawing.ContentAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
            }
        }

        /// <summary>
        /// Reads the control's text back into the contents. Fixed text is overwritten. A variable
        /// is written only in Execution mode, where the control shows its value, and a name with no
        /// matching variable is ignored.
        /// </summary>
        public override void UpdateContentsWithControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control)
        {
            switch (Contents.Type)
            {
                case FormDataNameSpace.Contents.TypeContents.Fixed:
                    ((FormDataNameSpace.FixedContents)Contents.Value).Text = Control.Text;
                    break;
                case FormDataNameSpace.Contents.TypeContents.Variable:
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                    {
                        string VariableName;
                        FormDataNameSpace.Variable Variable;

                        VariableName = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
                        Variable = Form.FormDatas.Variables[VariableName];
                        if (Variable != null)
                        {
                            Variable.Value = Control.Text;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the control from the contents. In Design mode a variable's name stands in for its
        /// value. In Execution mode the value is shown, and a name with no variable leaves the
        /// current text unchanged. Other run modes leave variable-bound text as it is.
        /// </summary>
        public override void UpdateControlWithContents(FormDescriptorNameSpace.FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control)
        {
            switch (Contents.Type)
            {
                case FormDataNameSpace.Contents.TypeContents.Fixed:
                    Control.Text = ((FormDataNameSpace.FixedContents)Contents.Value).Text;
                    break;
                case FormDataNameSpace.Contents.TypeContents.Variable:
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Design)
                        Control.Text = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                    {
                        string VariableName;
                        VariableName = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;

                        if (Form.FormDatas.Variables[VariableName] != null)
                            Control.Text = Form.FormDatas.Variables[VariableName].Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Control must be a Label; text alignment and image alignment are set before the stretched
        /// image is assigned.
        /// </summary>
        public override void UpdateControlWithFormControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {
            base.UpdateControlWithFormControl(Form, Control);

            // TextAlignment            
            ((System.Windows.Forms.Label)Control).TextAlign = textAlignment;

            // Image
            ((System.Windows.Forms.Label)Control).ImageAlign = formImage.Alignment;
            ((System.Windows.Forms.Label)Control).Image = FormImage.GetStretchImage(Form,Control.Width,Control.Height,Control.BackColor);

        }

    }



    [Dependencies("Reference=Variable, Property=FormImage, Update=UpdateFormControl")] 
    public class FormLinkLabel : FormDescriptorNameSpace.FormLabel
    {       
        private string navigateURL;

        public FormLinkLabel()
        {
            // A new link label starts with a blue ForeColor, changed in place through SetColor.
            ForeColor.SetColor(System.Drawing.Color.Blue);
        }

        [PropertyOrder(80)]
        public string NavigateURL
        {
            get
            {
                return navigateURL;
            }
            set
            {
                navigateURL = value;
            }
        }
        
        public override void UpdateContentsWithControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control)
        {
            switch (Contents.Type)
            {
                case FormDataNameSpace.Contents.TypeContents.Fixed:
                    ((FormDataNameSpace.FixedContents)Contents.Value).Text = Control.Text;
                    break;
                case FormDataNameSpace.Contents.TypeContents.Variable:
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                    {
                        string VariableName;
                        FormDataNameSpace.Variable Variable;

                        VariableName = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
                        Variable = Form.FormDatas.Variables[VariableName];
                        if (Variable != null)
                        {
                            Variable.Value = Control.Text;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the link colour back into ForeColor; together with UpdateControlWithFormControl
        /// this keeps ForeColor and LinkColor in step. A null control only runs the base update.
        /// </summary>
        public override void UpdateFormControlWithControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {
            base.UpdateFormControlWithControl(Form, Control);

            // LinkColor
            if (Control != null)
                ForeColor.SetColor(((System.Windows.Forms.LinkLabel)Control).LinkColor);
        }

        public override void UpdateControlWithContents(FormDescriptorNameSpace.FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control)
        {
            switch (Contents.Type)
            {
                case FormDataNameSpace.Contents.TypeContents.Fixed:
                    Control.Text = ((FormDataNameSpace.FixedContents)Contents.Value).Text;
                    break;
                case FormDataNameSpace.Contents.TypeContents.Variable:
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Design)
                        Control.Text = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
                    if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                    {
                        string VariableName;
                        VariableName = ((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
                        if (Form.FormDatas.Variables[VariableName] != null)
                            Control.Text = Form.FormDatas.Variables[VariableName].Value;
                    }
                    break;
            }
        }

        public override void UpdateControlWithFormControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {
            base.UpdateControlWithFormControl(Form, Control);

            // LinkColor
            ((System.Windows.Forms.LinkLabel)Control).LinkColor = ForeColor.GetColor();
        }
    }

    [Dependencies("Reference=AttachedLabelView, Update=UpdateFormControl")]
    public class FormPreviewBox : FormDescriptorNameSpace.FormControl
    {
        /// <summary>
        /// Worker running ThreadInfo.GetPreview; it is aborted and replaced each time a new preview
        /// is requested.
        /// </summary>
        private Thread Thread;
        private Size oldSize;

        private string oldDocName;

        /// <summary>
        /// Last preview delivered by the worker; DrawPreview composes it over imageBkgrd.
        /// </summary>
        private Image imagePreview;

        private bool showBorder;

        private int rotationAngle;

        /// <summary>
        /// Background bitmap shown by the PictureBox; DrawPreview draws on a copy, so this stays
        /// free of the preview for later redraws.
        /// </summary>
        private Image imageBkgrd;
        /// <summary>
        /// oldBackColor and oldBkgrd record the colour and the resolved background file used for
        /// imageBkgrd. Outside Design mode the background is rebuilt only when either one differs.
        /// </summary>
        private FormColor oldBackColor;
        private FormImage formImage;

        public FormPreviewBox()
        {

            showBorder = true;

            oldDocName = null;
            imagePreview = null;

            formImage = new FormImage();
        }

        [System.ComponentModel.DefaultValue(typeof(FormDataNameSpace.FormImage), "Empty")]
        [PropertyOrder(55)]
        public FormDataNameSpace.FormImage FormImage
        {
            get
            {
                return formImage;
            }
            set
            {
                formImage = value;
            }
        }


        [System.ComponentModel.Browsable(false)]   // Not serialized
        public new FormFont FormFont
        {
            get
            {
                return base.FormFont;
            }
            set
            {
                base.FormFont = value;
            }
        }

        /// <summary>
        /// Passed to GetDocumentPreview by the worker; setting the same value leaves HasChanged
        /// untouched.
        /// </summary>
        [PropertyOrder(60)]
        public bool ShowBorder
        {
            get
            {
                return showBorder;
            }
            set
            {
                if (showBorder != value)
                {
                    showBorder = value;
                    HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Degrees, applied by DrawPreview about the control's centre and converted to radians
        /// there for the size calculation.
        /// </summary>
        [PropertyOrder(70)]
        public int RotationAngle
        {
            get
            {
                return rotationAngle;
            }
            set
            {
                if (rotationAngle != value)
                {
                    rotationAngle = value;
                    HasChanged = true;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public Image ImagePreview
        {
            get
            {
                return imagePreview;
            }
            set
            {
                imagePreview = value;
            }
        }

        /// <summary>
        /// Cleared when UpdatePreview starts. It is set when the synchronous draw ends, or in the
        /// worker's finally block whether or not fetching succeeded.
        /// </summary>
        bool isPreviewDone = false;

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool IsPreviewDone
        {
            get
            {
                return isPreviewDone;
            }
            set
            {
                isPreviewDone = value;
            }
        }

        bool HasChanged = false;
        string oldBkgrd = null;

        public override void UpdateControlWithFormControl(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {

            base.UpdateControlWithFormControl(Form, Control);

            // In Design mode the background is always rebuilt; otherwise only when the resolved
            // background path or the back colour differs from the last build.
            if ((Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Design)
              ||
              !((formImage.FileName.GetFullPathName(Form)==oldBkgrd) && FormDescriptor.Equals(BackColor, oldBackColor)))
            {
                // Errors from disposing the old bitmap are ignored so the rebuild still goes on.
                if (imageBkgrd != null)
                {
                    try
                    {
                        imageBkgrd.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
                imageBkgrd = formImage.GetStretchAlignImage(Form, Control.Width, Control.Height, Control.BackColor);

                // With no image from FormImage and a positive size, a plain bitmap filled with
                // BackColor gives DrawPreview a background. With zero width or height imageBkgrd
                // stays null and DrawPreview draws nothing.
                if (imageBkgrd == null)
                    if ((Control.Width > 0) && (Control.Height > 0))
                    {
                        imageBkgrd = new Bitmap(Control.Width, Control.Height);
                        Graphics Graphics = Graphics.FromImage(imageBkgrd);
                        Graphics.Clear(BackColor.GetColor());
                        Graphics.Dispose();
                    }

                ((System.Windows.Forms.PictureBox)Control).Image = imageBkgrd;
                oldBkgrd = formImage.FileName.GetFullPathName(Form);
                // A clone is kept so a later in-place change to BackColor still shows up as a
                // difference; keeping the same reference would always pass Equals's reference
                // check.
                oldBackColor = BackColor.Clone();
            }

            UpdatePreview(Form, Control);
        }

        /// <summary>
        /// Chooses by run mode. Design and Execution fetch a new preview on a worker thread.
        /// PreviewFirstPass and any other mode abort a running worker and redraw the last preview
        /// synchronously.
        /// </summary>
        private void UpdatePreview(FormDescriptorNameSpace.FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
        {
            isPreviewDone = false;
            bool FirstPass = false;
            if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.PreviewFirstPass)
                FirstPass = false;
            else
            {
                if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                {
                    FirstPass = true;
                }
            }

            if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Design)
            {
                FirstPass = true;
            }

            if (FirstPass)
            {


                // ThreadInfo is created once and reused, so its cached document size survives
                // between updates. Connection, Form and this box are bound at that time, and only
                // Control is refreshed on each call.
                if (ThreadInfo == null)
                {
                    ThreadInfo = new ThreadInfo();
                    ThreadInfo.Connection = FormDatas.Connection;
                    ThreadInfo.FormPreviewBox = this;
                    ThreadInfo.Form = Form;
                }
                ThreadInfo.Control = Control;
                try
                {
                    // An earlier worker that is not already aborted is aborted before the new one
                    // starts; exceptions from aborting are ignored.
                    if (Thread != null)
                        if (Thread.ThreadState != ThreadState.Aborted)
                        {
                            try
                            {
                                Thread.Abort();
                            }
                            catch (Exception e)
                            {
                                string s = e.Message;
                            }
                        }
                }
                catch (Exception)
                {
                }
              
                Thread = new Thread(new ThreadStart(ThreadInfo.GetPreview));

                // Only Design and Execution reach here, so the thread gets Normal or Lowest
                // priority respectively.
                if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Design)
                    Thread.Priority = ThreadPriority.Normal;
                else if (Form.RunMode == FormDescriptorNameSpace.FormDocumentDescriptor.RunModes.Execution)
                    Thread.Priority = ThreadPriority.Lowest;
                Thread.Start();
            }
            else
            {
                try
                {
                    if (Thread != null)
                        if (Thread.ThreadState != ThreadState.Aborted)
                            Thread.Abort();
                }
                catch (Exception)
                {
                }
                // Uses whatever imagePreview is already held; the flag is set here because no
                // worker will set it.
                DrawPreview(Control);
                isPreviewDone = true;
            }

        }

        [DllImport("user32.dll")]
        public static extern int MsgWaitForMultipleObjects(
           int nCount, // number of handles in array
           Int32 pHandles, // object-handle array
           bool bWaitAll, // wait option
           int dwMilliseconds, // time-out interval
           int dwWakeMask // input-event type
           );

        ThreadInfo ThreadInfo = null;

        /// <summary>
        /// Scales the preview so that its rotated bounding box fits the control, then draws it
        /// centred on a copy of imageBkgrd. The bounding box is w·|cos a|+h·|sin a| by h·|cos
        /// a|+w·|sin a|. A 200×100 preview at 90° gives 100×200; in a 150×150 control ratioW is 1.5
        /// and ratioH 0.75, so ratio is 0.75. The unrotated thumbnail is then 150×75, which
        /// occupies 75×150 after rotation. Nothing is drawn when imagePreview or imageBkgrd is null
        /// or the control is not a PictureBox, and any exception is swallowed.
        /// </summary>
        public void DrawPreview(System.Windows.Forms.Control Control)
        {
            try
            {
                if (imagePreview != null)
                {
                    double angle = RotationAngle / 180.0 * Math.PI;

                    SizeF size = new SizeF(
                        (float)(
                        Math.Abs(imagePreview.Width * Math.Cos(angle)) +
                        Math.Abs(imagePreview.Height * Math.Sin(angle))),
                        (float)(
                        Math.Abs(imagePreview.Height * Math.Cos(angle)) +
                            Math.Abs(imagePreview.Width * Math.Sin(angle))));

                    double ratioW = 1;
                    // A zero-size side keeps the ratio at 1 instead of dividing by zero.
                    if (size.Width != 0)
                        ratioW = ((double)Control.Width) / ((double)size.Width);
                    double ratioH = 1;
                    if (size.Height != 0)
                        ratioH = ((double)Control.Height) / ((double)size.Height);

                    double ratio = Math.Min(ratioW, ratioH);

                    Size ThumbnailSize = new Size((int)(imagePreview.Width * ratio), (int)(imagePreview.Height * ratio));

                    Image ImageFixedSize = ImageStretch.FixedSize(
                        imagePreview,
                        ThumbnailSize.Width,
                        ThumbnailSize.Height,
                        Control.BackColor);

                    if ((ImageFixedSize != null) && (Control is System.Windows.Forms.PictureBox))
                    {
                        Graphics Graphics = null;
                        if (imageBkgrd != null)
                        {
                            Bitmap ImageBkgrdBitmap = new Bitmap(imageBkgrd);
                            Graphics = Graphics.FromImage(ImageBkgrdBitmap);
                            // Rotation
                            Graphics.TranslateTransform(-ImageFixedSize.Width / 2, -ImageFixedSize.Height / 2, MatrixOrder.Append);
                            Graphics.RotateTransform(RotationAngle, MatrixOrder.Append);
                            Graphics.TranslateTransform(Control.Width / 2, Control.Height / 2, MatrixOrder.Append);

                            Graphics.DrawImage(ImageFixedSize, 0, 0, ImageFixedSize.Width, ImageFixedSize.Height);
                            Graphics.Dispose();
                            ((System.Windows.Forms.PictureBox)Control).Image = ImageBkgrdBitmap;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class ThreadInfo
    {
        [DllImport("User32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC);

        [DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Index values given to GetDeviceCaps for the screen's physical width and height in
        /// millimetres; the constructor multiplies them by 100 to get hundredths of a millimetre.
        /// </summary>
        private int HORZSIZE = 4;
        private int VERTSIZE = 6;

        public object Connection;
        public System.Windows.Forms.Control Control;

        public FormPreviewBox FormPreviewBox;
        public FormDocumentDescriptor Form;

        public ThreadInfo()
        {
          if (Environment.OSVersion.Platform == PlatformID.Win32NT)
          {
           // The screen DC, obtained with a null window handle, is released right after the two
           // sizes are read.
           IntPtr hdc = GetDC(IntPtr.Zero);
           ScreenMonitorSize = new Size(GetDeviceCaps(hdc, HORZSIZE) * 100, GetDeviceCaps(hdc, VERTSIZE) * 100);            
           ReleaseDC(IntPtr.Zero, hdc);
          }
          else
           // Outside Windows there is no screen DC: the screen's size at 96 dpi, in hundredths of a millimetre.
           ScreenMonitorSize = new Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 2540 / 96, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 2540 / 96);
        }

        Size ScreenMonitorSize;
        private Size DocSize;

        private string oldDocumentName;

        public object Result;

        /// <summary>
        /// Runs on the worker thread. It looks up GetDocumentSize(string) and
        /// GetDocumentPreview(string, bool, int) on the connection's runtime type, and skips the
        /// step whose method is missing. The document size is converted to screen pixels using
        /// pixels per unit of ScreenMonitorSize, so the size is treated as being in that same unit.
        /// </summary>
        public void GetPreview()
        {
         try
         {
            System.Type Type = Connection.GetType();
            System.Reflection.MethodInfo MethodPreview = Type.GetMethod(
                "GetDocumentPreview", new Type[] { typeof(string), typeof(bool), typeof(int) });

                System.Reflection.MethodInfo MethodSize = Type.GetMethod(
                "GetDocumentSize", new Type[] { typeof(string) });
                string DocName = Form.FormDatas.AttachedLabel.GetFullPathName(Form);
                // The size is re-read only when the attached document's path changes or the cached
                // size is still empty.
                if ((oldDocumentName != DocName) || (DocSize==System.Drawing.Size.Empty))
                {
                    if (MethodSize != null)
                        DocSize = (System.Drawing.Size)MethodSize.Invoke(Connection, new object[] { DocName });
                    oldDocumentName = DocName;
                }

                // The operands are integers, so the product and division run in int before
                // conversion to double. For example 21000×1920/52000 gives 775 for a 1920-pixel
                // screen that is 520 mm wide.
                double ThumbnailWidth = DocSize.Width * System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / ScreenMonitorSize.Width;
                double ThumbnailHeight = DocSize.Height * System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / ScreenMonitorSize.Height;

                double ratioW = Control.Width / ThumbnailWidth;

                double ratioH = Control.Height / ThumbnailHeight;


                // ratio is the percentage that fits the thumbnail in the control. For a 775×1106
                // thumbnail in a 200×300 control, ratioW ≈ 0.258 and ratioH ≈ 0.271, so ratio ≈
                // 25.8 and the smaller side becomes 200 pixels.
                double ratio = 100.0 * Math.Min(ratioW, ratioH);

                // If the smaller side would be under 300 pixels, ratio is multiplied by the
                // integer floor(300/side)+1, which lifts that side to at least 300. From 200 the
                // factor is 2 and ratio becomes about 51.6, which is passed to GetDocumentPreview
                // as 51.
                if (ratio * Math.Min(ThumbnailWidth, ThumbnailHeight) / 100 < 300)
                {
                    int ratio2 = (int)(300.0 / (ratio * Math.Min(ThumbnailWidth, ThumbnailHeight) / 100) + 1);
                    ratio *= ratio2;
                }


                // The clamp can undo the 300-pixel minimum when a limit is reached.
                if (ratio > 400) ratio = 400; else if (ratio < 50) ratio = 50;


                if (MethodPreview != null)
                {

                    Image preview = (System.Drawing.Image)MethodPreview.Invoke(Connection, new object[] {
                    DocName,
                    FormPreviewBox.ShowBorder,
                    (int) ratio});

                    // Stored before drawing because DrawPreview reads imagePreview.
                    FormPreviewBox.ImagePreview = preview;
                    // DrawPreview assigns PictureBox.Image, so it is run on the control's UI thread.
                    System.Windows.Forms.Control Target = Control;
                    if (Target.InvokeRequired)
                        Target.Invoke(new System.Windows.Forms.MethodInvoker(delegate { FormPreviewBox.DrawPreview(Target); }));
                    else
                        FormPreviewBox.DrawPreview(Target);
                }
        }
        catch (Exception)
        { }
            finally
            {
                // Set even when a lookup or an invocation throws, so the flag never stays cleared
                // after a failed worker run.
                FormPreviewBox.IsPreviewDone = true;
            }            
        }
    }

    internal class ImageStretch
    {
        // keep the ratio
        public static Image FixedSize(Image image, int Width, int Height, Color BackGround)
        {

            if ((image != null) && (Width > 1) && (Height > 1))
            {

                int sourceWidth = image.Width;
                int sourceHeight = image.Height;
                int sourceX = 0;
                int sourceY = 0;
                int destX = 0;
                int destY = 0;

                double nPercent = 0;
                double nPercentW = 0;
                double nPercentH = 0;

                nPercentW = ((float)Width / (float)sourceWidth);
                nPercentH = ((float)Height / (float)sourceHeight);

                if (nPercentH < nPercentW)
                {
                    nPercent = nPercentH;
                    destX = System.Convert.ToInt16((Width - sourceWidth * nPercent) / 2);
                }
                else
                {
                    nPercent = nPercentW;
                    destY = System.Convert.ToInt16((Height - sourceHeight * nPercent) / 2);
                }

                int destWidth = (int)(sourceWidth * nPercent);
                int destHeight = (int)(sourceHeight * nPercent);

                // Format32bppRgb has no alpha channel, so the padding around the image is opaque
                // BackGround.
                Bitmap ThumbnailOrigin = new Bitmap(Width, Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                
                Graphics graphics = Graphics.FromImage(ThumbnailOrigin);
                graphics.Clear(BackGround);
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    graphics.DrawImage(image, new Rectangle(destX, destY, destWidth, destHeight),
                            new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                            GraphicsUnit.Pixel);
                    graphics.Dispose();
                    return ThumbnailOrigin;
                }
            }
            return null;
        }
    }
}
#pragma warning restore 1591
