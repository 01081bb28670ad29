/*
 * Runs a three-page wizard that creates or edits an image object in a label document. On load it
 * either adopts the image being edited and stores its settings in a SaveImageInfo, or adds a new
 * hidden image and copies its defaults into the ImageDescription. The label size then bounds
 * position and size. Finishing makes the image visible and writes the description back to it.
 * Cancelling restores the stored snapshot for an edit, or removes the newly added image. Both
 * paths first clear variables, variable images and temporary files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

using Dravenex.Documents;
using Dravenex.Windows;
using Dravenex.Windows.Wizard;
using Dravenex.Numbers;
using Fenritor.Wizards;

using LabelManager2;
using Label = LabelManager2.Label;
using Format = LabelManager2.Format;
using Image = LabelManager2.Image;

using Microsoft.Win32;

namespace VelreDex
{
    /// <summary>
    /// Keeps its working state in WizardData as an ImageDescription and the image being written in
    /// TargetObject; the typed properties below only cast these base-class values.
    /// </summary>
    [WizardDescription("This wizard allow to create images")]
    [WizardName("Image Wizard")]
    public class ImageWizard : Wizard
    {
        /// <summary>
        /// Pages are shown in the order they are added: selection, settings, then layout.
        /// </summary>
        public ImageWizard()
            : base()
        {
            Pages.Add(new ImageSelectionWizardPage());
            Pages.Add(new ImageSettingsWizardPage());
            Pages.Add(new ImageLayoutWizardPage());
        }

        protected override string WizardCaption
        {
            get
            {
                return Wizards.GetString("IMG_WizardCaption");
            }
        }

        protected ImageSource wizardIcon;
        protected override ImageSource WizardIcon
        {
            get
            {
                if (wizardIcon == null)
                {
                    wizardIcon = Wizards.GetImage("IcoImage.png");
                }
                return wizardIcon;
            }
        }

        private SaveImageInfo _saveImageInfo;
        public SaveImageInfo ImgInfo
        {
            get { return this._saveImageInfo; }
            set { this._saveImageInfo = value; }
        }

        public ImageDescription ImageDescription
        {
            get
            {
                // A hard cast: a WizardData of another type throws, while null gives null.
                return (ImageDescription)WizardData;
            }
            set
            {
                WizardData = value;
            }
        }

        public Image TargetImage
        {
            get
            {
                return (Image)TargetObject;
            }
            set
            {
                TargetObject = value;
            }
        }

        public Image ImageToEdit
        {
            get
            {
                // Null both when nothing is being edited and when the edited object is not an
                // Image; OnLoad treats either case as creating a new image.
                return ObjectToEdit as Image;
            }
        }

        /// <summary>
        /// Takes a snapshot of every setting the wizard may change so that RestoreImageInfo can
        /// undo them on cancel. For a fixed image whose file is missing, the original picture is
        /// first written back under its file name. Any exception in that step is ignored, so the
        /// snapshot is still taken.
        /// </summary>
        protected void StoreImageInfo(LabelManager2.Image CsImage)
        {
            try
            {
                if (CsImage.VariableName.Length == 0)
                {
                    FileInfo fleInfo = new FileInfo(CsImage.FileName);
                    if (!fleInfo.Exists)
                    {
                        CsImage.WriteOriginalFile(CsImage.FileName);
                    }
                }
            }
            catch (Exception)
            {
            }
            ImgInfo = new SaveImageInfo();
            ImgInfo.Rotation = CsImage.Rotation;
            ImgInfo.Left = CsImage.Left;
            ImgInfo.Top = CsImage.Top;
            ImgInfo.Width = CsImage.Width;
            ImgInfo.Height = CsImage.Height;
            ImgInfo.Brightness = CsImage.Brightness;
            ImgInfo.Contrast = CsImage.Contrast;
            // Property 524 is read and stored as Gamma, and each property object is released as
            // soon as its value is copied.
            DocObjectProperty prp = (DocObjectProperty)CsImage.GetPropertyID(524);
            ImgInfo.Gamma = (int)prp.Value;
            Marshal.ReleaseComObject(prp);
            ImgInfo.Negative = CsImage.Negative;
            ImgInfo.HorzFlip = CsImage.HorzFlip;
            ImgInfo.VertFlip = CsImage.VertFlip;
            prp = (DocObjectProperty)CsImage.GetPropertyID(532);
            // The filter sits in the upper 16 bits of the property value; for example 0x00030000
            // shifted right by 16 gives filter 3.
            ImgInfo.ImFilter = (ImageDescription.ImageFilter)((int)prp.Value >> 16);
            Marshal.ReleaseComObject(prp);
            // A non-empty variable name marks a variable-bound image, stored with the name as its
            // value; otherwise the fixed data is stored.
            if (CsImage.VariableName.Length > 0)
            {
                ImgInfo.Data = ObjectData.enumObjectDataSource.Variable;
                ImgInfo.Value = CsImage.VariableName;
            }
            else
            {
                ImgInfo.Data = ObjectData.enumObjectDataSource.Fixed;
                ImgInfo.Value = CsImage.Data;
            }
            ImgInfo.Ratio = CsImage.Ratio;
            ImgInfo.NumColors = CsImage.NumColors;
            ImgInfo.ColorReduction = CsImage.Method;
            ImgInfo.DefaultFormat = CsImage.DefaultFormat;
            ImgInfo.DefaultFolder = CsImage.FolderName;
            ImgInfo.IsDefaultFolder = CsImage.DefaultFolder;
        }

        /// <summary>
        /// Writes the snapshot back onto the image. The data branch mirrors StoreImageInfo: fixed
        /// data clears the variable name, while a variable source sets the name and refreshes the
        /// image.
        /// </summary>
        protected void RestoreImageInfo(LabelManager2.Image CsImage)
        {
            CsImage.Rotation = ImgInfo.Rotation;
            CsImage.Left = ImgInfo.Left;
            CsImage.Top = ImgInfo.Top;
            CsImage.Width = ImgInfo.Width;
            CsImage.Height = ImgInfo.Height;
            CsImage.Ratio = ImgInfo.Ratio;
            CsImage.Brightness = ImgInfo.Brightness;
            CsImage.Contrast = ImgInfo.Contrast;
            DocObjectProperty prp = (DocObjectProperty)CsImage.GetPropertyID(524);
            prp.Value = ImgInfo.Gamma;
            Marshal.ReleaseComObject(prp);
            CsImage.Negative = ImgInfo.Negative;
            CsImage.HorzFlip = ImgInfo.HorzFlip;
            CsImage.VertFlip = ImgInfo.VertFlip;
            prp = (DocObjectProperty)CsImage.GetPropertyID(532);
            // Rebuilds the packed value by shifting the filter into the upper 16 bits and OR-ing
            // IF_Normal into the lower bits, the reverse of the shift in StoreImageInfo.
            prp.Value = (LabelManager2.EnumImageFilter)((int)ImgInfo.ImFilter << 16 | (int)LabelManager2.EnumImageFilter.IF_Normal);
            Marshal.ReleaseComObject(prp);
            CsImage.NumColors = ImgInfo.NumColors;
            CsImage.Method = ImgInfo.ColorReduction;
            if (ImgInfo.Data == ObjectData.enumObjectDataSource.Fixed)
            {
                CsImage.Data = ImgInfo.Value;
                CsImage.VariableName = string.Empty;
            }
            else
            {
                CsImage.VariableName = ImgInfo.Value;
                CsImage.Refresh();
            }
            CsImage.DefaultFormat = ImgInfo.DefaultFormat;
            CsImage.FolderName = ImgInfo.DefaultFolder;
            CsImage.DefaultFolder = ImgInfo.IsDefaultFolder;
        }

        /// <summary>
        /// Order matters here. The target image must be set before GetLabelingDocumentSize copies
        /// it into the description and sets the size limits. The clamping of the passed-in position
        /// below relies on those limits.
        /// </summary>
        protected override void OnLoad()
        {
            this.ImageDescription = new ImageDescription(this);

            if(ImageToEdit != null)
            {
                this.TargetImage = this.ImageToEdit;
                this.Window.WizardCaption = Wizards.GetString("IMG_WizardCaptionEdit");
                StoreImageInfo(this.TargetImage);
            }
            else
            {
                CreateTargetImage();
            }
   

            GetLabelingDocumentSize();

            if (this.ImageToEdit == null)
            {
                // Only a new image takes the passed-in position. Both coordinates must be present,
                // and each is capped at its descriptor's maximum, so an x of 5000 with a maximum
                // of 3000 becomes 3000.
                object xPosition = this.objects["xPosition"];
                object yPosition = this.objects["yPosition"];
                if (xPosition != null && yPosition != null)
                {
                    this.ImageDescription.Left = Math.Min((int)xPosition, this.ImageDescription.LocationLeftDescriptor.Maximum);
                    this.ImageDescription.Top = Math.Min((int)yPosition, this.ImageDescription.LocationTopDescriptor.Maximum);
                }
            }

            base.OnLoad();
        }

        /// <summary>
        /// Skipped entirely when the wizard is preloaded. Otherwise the label width and height
        /// update the position and size descriptors before the target image's values are read into
        /// the description.
        /// </summary>
        private void GetLabelingDocumentSize()
        {
            if (!this.PreloadWizard)
            {
                Format format = this.Document.Format;
                this.ImageDescription.UpdatePositionSizeDescriptors(format.LabelWidth, format.LabelHeight);
                Marshal.ReleaseComObject(format);
                this.ImageDescription.TargetImageToDescription(this.TargetImage);
            }
        }

        /// <summary>
        /// Adds a hidden image to the document so the wizard can edit it live. It becomes visible
        /// only in OnFinished and is removed by name in OnCancel. Nothing happens when there is no
        /// document, which leaves TargetImage unset.
        /// </summary>
        private void CreateTargetImage()
        {
            LabelManager2.Document LMDoc = Document;
            if (LMDoc != null)
            {
                DocObjects LMDocObj = LMDoc.DocObjects;
                Images CsImages = LMDocObj.Images;
                Image CsImage = CsImages.Add("Image0");
                CsImage.Visible = false;
                TargetImage = CsImage;
                this.ImageDescription.DefaultFormat = CsImage.DefaultFormat;
                // The image's rotation is divided by 10 for the description, so 900 becomes 90.
                this.ImageDescription.Rotation = CsImage.Rotation / 10;
                this.ImageDescription.MirrorX = CsImage.HorzFlip == 0 ? false : true;
                this.ImageDescription.MirrorY = CsImage.VertFlip == 0 ? false : true;
                this.ImageDescription.Negative = CsImage.Negative == 0 ? false : true;
                this.ImageDescription.NumberColors = CsImage.NumColors;
                this.ImageDescription.StretchMode = (ImageDescription.ImageStretchMode)CsImage.Ratio;
                // Only method codes 0, 1, 2, 4 and 8 are mapped; any other code leaves
                // ColorReduction at its existing value.
                if (CsImage.Method == 0)
                {
                    this.ImageDescription.ColorReduction = ImageDescription.ImageColorReduction.None;
                }
                else if (CsImage.Method == 1)
                {
                    this.ImageDescription.ColorReduction = ImageDescription.ImageColorReduction.Bayer;
                }
                else if (CsImage.Method == 2)
                {
                    this.ImageDescription.ColorReduction = ImageDescription.ImageColorReduction.Burkes;
                }
                else if (CsImage.Method == 4)
                {
                    this.ImageDescription.ColorReduction = ImageDescription.ImageColorReduction.Floyd;
                }
                else if (CsImage.Method == 8)
                {
                    this.ImageDescription.ColorReduction = ImageDescription.ImageColorReduction.Grayscale;
                }
                this.ImageDescription.Brightness = CsImage.Brightness;
                this.ImageDescription.Contrast = CsImage.Contrast;
                DocObjectProperty prp = (DocObjectProperty)CsImage.GetPropertyID(524);
                try
                {
                    this.ImageDescription.Gamma = (int)prp.Value;
                }
                catch (Exception)
                {
                    // If property 524 cannot be read as an int, Gamma falls back to 10; the
                    // property object is released in either case.
                    this.ImageDescription.Gamma = 10;
                }
                finally
                {
                    Marshal.ReleaseComObject(prp);
                }
                prp = (DocObjectProperty)CsImage.GetPropertyID(532);
                this.ImageDescription.Filter = (ImageDescription.ImageFilter)((int)prp.Value >> 16);
                Marshal.ReleaseComObject(prp);
                // The defaults just read are pushed back, so the new image and the description
                // start out matching.
                this.ImageDescription.DescriptionToTargetImage(CsImage);
                Marshal.ReleaseComObject(CsImages);
                Marshal.ReleaseComObject(LMDocObj);
            }
        }

        protected void ClearUnusedResources()
        {
            // Called from both OnFinished and OnCancel, so variables, variable images and
            // temporary files are cleared however the wizard ends.
            ImageDescription.Data.ClearVariableTypeArrImages();
            ImageDescription.Data.ClearVariables();
            this.ImageDescription.DeleteAllTempFiles();
        }
        

        protected override void OnFinished()
        {
            base.OnFinished();

            this.ClearUnusedResources();

            if (this.TargetImage != null)
            {
                // The image created hidden in CreateTargetImage is shown only now, and the final
                // description is written to it.
                this.TargetImage.Visible = true;
                this.ImageDescription.DescriptionToTargetImage(this.TargetImage );
            }
        }

        protected override void OnCancel()
        {
            base.OnCancel();

            this.ClearUnusedResources();
            // An edited image gets its snapshot restored; a new image is removed from the document
            // instead, since it was added only for the wizard.
            if (this.ImageToEdit != null)
            {
                this.RestoreImageInfo(this.TargetImage);
            }
            else
            {
                LabelManager2.Document LMDoc = Document;
                if (Document != null)
                {
                    DocObjects LMDocObj = LMDoc.DocObjects;
                    Images CsImages = LMDocObj.Images;
                    if (this.TargetImage != null)
                    {
                        CsImages.Remove(this.TargetImage.Name);
                    }
                    Marshal.ReleaseComObject(CsImages);
                    Marshal.ReleaseComObject(LMDocObj);
                }
            }
        }

    }

    /// <summary>
    /// Holds the image settings captured by StoreImageInfo and replayed by RestoreImageInfo. Int
    /// flags such as Negative, HorzFlip and IsDefaultFolder keep the image's raw values unchanged.
    /// </summary>
    public class SaveImageInfo
    {
        public SaveImageInfo() { }
        public int Rotation { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public short Brightness { get; set; }
        public short Contrast { get; set; }
        public int Gamma { get; set; }
        public int Negative { get; set; }
        public int HorzFlip { get; set; }
        public int VertFlip { get; set; }
        public ImageDescription.ImageFilter ImFilter { get; set; }
        public ObjectData.enumObjectDataSource Data { get; set; }
        public string Value { get; set; }
        public short Ratio { get; set; }
        public int NumColors { get; set; }
        public int ColorReduction { get; set; }
        public string DefaultFormat { get; set; }
        public string DefaultFolder { get; set; }
        public int IsDefaultFolder { get; set; }
    }
}
