using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using LabelManager2;
using Dravenex.Windows.Wizard;
using System.Windows;
using System.Runtime.InteropServices;
using Dravenex;
using Dravenex.Numbers;

namespace VelreDex
{
    /// <summary>
    /// This wizard allow to create texts
    /// </summary>
    [WizardDescription("This wizard allow to create texts")]
    [WizardName("Text Wizard")]
    public class TextWizard : Wizard
    {
        /// <summary>
        /// Three pages, shown in the order they are added: data, font, paragraph.
        /// </summary>
        protected ImageSource wizardIcon;
        private SaveTextInfo _saveTextInfo;

        /// <summary>
        /// Text Wizzard Constructor
        /// </summary>
        public TextWizard()
        {
            Pages.Add(new TextDataWizardPage());
            Pages.Add(new TextFontWizardPage());
            Pages.Add(new TextParagraphWizardPage());
        }

        /// <summary>
        /// TextInfo of the wizard
        /// </summary>
        public SaveTextInfo TextInfo
        {
            get { return _saveTextInfo; }
            set { _saveTextInfo = value; }
        }

        /// <summary>
        /// Load Wizard Caption
        /// </summary>
        protected override string WizardCaption
        {
            get { return Wizards.GetString("TXT_WizardCaption"); }
        }

        /// <summary>
        /// TextDescription from Wizard Data
        /// </summary>
        public TextDescription TextDescription
        {
            get { return (TextDescription)WizardData; }
            set { WizardData = value; }
        }

        /// <summary>
        /// Getter/Setter for the TargetText property of wizard
        /// </summary>
        public Text TargetText
        {
            get { return (Text)TargetObject; }
            set { TargetObject = value; }
        }

        /// <summary>
        /// Getter for the TextToEdit property of wizard
        /// </summary>
        public Text TextToEdit
        {
            get { return ObjectToEdit as Text; }
        }

        /// <summary>
        /// Load the wizard icon
        /// </summary>
        protected override System.Windows.Media.ImageSource WizardIcon
        {
            get
            {
                if (wizardIcon == null)
                {
                    // Load the wizard icon
                    wizardIcon = Wizards.GetImage("IcoText.png");
                }

                return wizardIcon;
            }
        }

        /// <summary>
        /// Snapshot of an existing text taken before the wizard changes it, so that OnCancel can
        /// put it back.
        /// </summary>
        protected void StoreTextInfo(Text CsText)
        {
            // Start saving state of Text object
            TextInfo = new SaveTextInfo();

            // Store state of text properties
            TextInfo.Left = CsText.Left;
            TextInfo.Top = CsText.Top;
            TextInfo.Width = CsText.Width;
            TextInfo.Height = CsText.Height;
            TextInfo.Align = CsText.Alignment;
            TextInfo.Rotation = CsText.Rotation;
            TextInfo.LineSpacing = CsText.LineSpacing;
            TextInfo.IsWordWrap = CsText.WordWrap == 1;
            TextInfo.IsFitToFrame = CsText.FitToFrame == 1;
            TextInfo.BackColor = VelreDex.WizardData.ColorFromCs(CsText.BackColor);
            TextInfo.TextColor = VelreDex.WizardData.ColorFromCs(CsText.ForeColor);
            // Equal colours would make the text invisible, so the saved back colour becomes the
            // inverse, e.g. text 30,60,90 gives back 225,195,165 with full alpha.
            if (TextInfo.BackColor == TextInfo.TextColor)
            {
                Color inverseColor = Colors.White - TextInfo.TextColor;
                inverseColor.A = 255;
                TextInfo.BackColor = inverseColor;
            }

            // An object's data can be either variable or fixed value
            if (CsText.VariableName.Length > 0)
            {
                TextInfo.Data = ObjectData.enumObjectDataSource.Variable;
                TextInfo.Value = CsText.VariableName;
            }
            else
            {
                TextInfo.Data = ObjectData.enumObjectDataSource.Fixed;
                TextInfo.Value = CsText.Value;
            }

            IFontDisp fnt = CsText.Font;
            TextInfo.FontName = fnt.Name;
            TextInfo.IsFontDevice = fnt.IsDevice;
            // Font size is rounded to one decimal, e.g. 10.25 becomes 10.2 or 10.3, so an exact
            // original size may not come back on cancel.
            TextInfo.FontHeight = (float)Math.Round(fnt.Size, 1);
            TextInfo.FontWidth = fnt.WidthRatio;
            TextInfo.Bold = fnt.Bold;
            TextInfo.Italic = fnt.Italic;
            TextInfo.Underline = fnt.Underline;
            // The font is released right away to drop the COM reference taken by the getter.
            Marshal.ReleaseComObject(fnt); // Release the object Font
        }

        protected void RestoreTextInfo(Text CsText)
        {
            // Restore state of text object:
            CsText.Left = TextInfo.Left;
            CsText.Top = TextInfo.Top;
            CsText.Alignment = TextInfo.Align;
            CsText.Rotation = TextInfo.Rotation;
            CsText.LineSpacing = TextInfo.LineSpacing;
            CsText.WordWrap = TextInfo.IsWordWrap ? 1 : 0;
            CsText.FitToFrame = TextInfo.IsFitToFrame ? 1 : 0;
            CsText.BackColor = VelreDex.WizardData.ColorToCs(TextInfo.BackColor);
            CsText.ForeColor = VelreDex.WizardData.ColorToCs(TextInfo.TextColor);

            // Restore data
            if (TextInfo.Data == ObjectData.enumObjectDataSource.Fixed)
            {
                // The variable name is cleared before the value is set, so the restored text ends
                // up holding a fixed value.
                CsText.VariableName = string.Empty;
                CsText.Value = TextInfo.Value;
            }
            else
            {
                CsText.Value = string.Empty;
                CsText.VariableName = TextInfo.Value;
                CsText.Refresh(); // This call is required to make text update its Data property
            }

            // Restore Font
            IFontDisp fnt = CsText.Font;
            fnt.Name = TextInfo.FontName;
            fnt.IsDevice = TextInfo.IsFontDevice;
            fnt.Size = (decimal)TextInfo.FontHeight;
            fnt.WidthRatio = TextInfo.FontWidth;
            fnt.Bold = TextInfo.Bold;
            fnt.Italic = TextInfo.Italic;
            fnt.Underline = TextInfo.Underline;
            Marshal.ReleaseComObject(fnt); // Release the object Font

            // Height is restored only with fit-to-frame, and width only with word wrap or
            // fit-to-frame; in the other cases the size follows from the content.
            if (TextInfo.IsFitToFrame)
            {
                CsText.Height = TextInfo.Height;
            }
            if (TextInfo.IsWordWrap || TextInfo.IsFitToFrame)
            {
                CsText.Width = TextInfo.Width;
            }
        }


        #region Override Methods

        /// <summary>
        /// Load event of the wizard
        /// </summary>
        protected override void OnLoad()
        {
            // Must be paired with the StopWatchReportIndent call at the end of OnLoad.
            Dravenex.Diagnostics.Trace.StopWatchStartIndent("TextWizard.OnLoad");

            // Create WizardData (TextDescription) now so initial properties can be set in OnLoad

            TextDescription = new TextDescription(this);

            #region EditMode

            if (TextToEdit != null)
            {
                // Setting the TargetText the one from the Doc and change the wizard caption
                // to edit caption
                TargetText = TextToEdit;
                Window.WizardCaption = Wizards.GetString("TXT_WizardCaptionEdit");
                // The snapshot is taken before any page pushes its values into the text.
                StoreTextInfo(TargetText);
            }
            else
            {
                // Create target object if it is not available
                CreateTargetText();
            }

            GetDefaultTextDescription();

            if (TextToEdit == null)
            {
                // Fill in wizard defaults:
                TextDescription.TextValue = Wizards.GetString("TXT_InitialText");

                // Optional click position from the caller; it is clamped to the maximum of the
                // position descriptor.
                object xPosition = objects["xPosition"];
                object yPosition = objects["yPosition"];
                if ((xPosition != null) && (yPosition != null))
                {
                    TextDescription.Left = Math.Min((int)xPosition, TextDescription.LocationLeftDescriptor.Maximum);
                    TextDescription.Top = Math.Min((int)yPosition, TextDescription.LocationTopDescriptor.Maximum);
                }
            }

            #endregion

            // Activate the first page
            base.OnLoad();


            Dravenex.Diagnostics.Trace.StopWatchReportIndent("TextWizard.OnLoad", "");

        }

        private void CreateTargetText()
        {
            Document doc = Document;
            if (doc != null)
            {
                // This trick is to force Document to ignore tracking on the object created. Only the graphic view is displayed
                doc.ViewMode = enumViewMode.Graphic;

                DocObjects objs = doc.DocObjects;
                Texts texts = objs.Texts;
                Text CsText = texts.Add("Text0");

                TextDescription.Align = CsText.Alignment;
                // The object stores rotation in tenths of a degree, e.g. 900 becomes 90.
                TextDescription.Rotation = CsText.Rotation / 10;
                TextDescription.LineSpacing = CsText.LineSpacing;
                TextDescription.IsWordWrap = (CsText.WordWrap == 0 ? false : true);
                TextDescription.IsFitToFrame = (CsText.FitToFrame == 0 ? false : true);
                TextDescription.BackColor = VelreDex.WizardData.ColorFromCs(CsText.BackColor);
                TextDescription.TextColor = VelreDex.WizardData.ColorFromCs(CsText.ForeColor);

                IFontDisp fnt = CsText.Font;
                if (fnt != null)
                {
                    TextDescription.Font.Name = fnt.Name;
                    TextDescription.Font.IsDevice = fnt.IsDevice;
                    TextDescription.Font.Height = (float)Math.Round(fnt.Size, 1);
                    TextDescription.Font.Width = fnt.WidthRatio;
                    TextDescription.Font.Bold = fnt.Bold;
                    TextDescription.Font.Italic = fnt.Italic;
                    TextDescription.Font.Underline = fnt.Underline;
                    Marshal.ReleaseComObject(fnt); // Release the object Font
                }
                // Hidden while the wizard runs; OnFinished makes it visible again and OnCancel
                // removes it.
                CsText.Visible = false;

                TargetText = CsText;
                TextDescription.DescriptionToTargetText(CsText);

                Marshal.ReleaseComObject(texts);
                Marshal.ReleaseComObject(objs);
            }
        }

        /// <summary>
        /// This function fills the necessary properties of the TextDescription object
        /// using TargetText
        /// </summary>
        private void GetDefaultTextDescription()
        {
            if (TargetText != null)
            {
                Format fmt = Document.Format;

                // The label size sets the position and size ranges before the target's values are
                // read into the description.
                TextDescription.UpdatePositionSizeDescriptors(fmt.LabelWidth, fmt.LabelHeight);
                Marshal.ReleaseComObject(fmt);

                TextDescription.TargetTextToDescription(TargetText);
            }
        }

        protected void ClearUnusedResources()
        {
            TextDescription.Data.ClearVariableTypeArrImages();
            TextDescription.Data.ClearVariables();

            TextDescription.ClearAllAlignmentsImages();
        }
        /// <summary>
        /// Finished event of the wizard
        /// </summary>
        protected override void OnFinished()
        {
            // Cleared before the base call and before the result is written back.
            TextDescription.IsWizardActive = false;

            base.OnFinished();

            ClearUnusedResources();

            if (TargetText != null)
            {
                // Restore the text object visibility
                TargetText.Visible = true;
                // Send the result to the target object
                TextDescription.DescriptionToTargetText(TargetText);
            }

        }

        /// <summary>
        /// Cancel event of the wizard
        /// </summary>
        protected override void OnCancel()
        {
            TextDescription.IsWizardActive = false;

            // Call base implementation of OnCancel
            base.OnCancel();

            ClearUnusedResources();

            if (TextToEdit != null)
            {
                // Edit mode: the snapshot from StoreTextInfo is written back to the object.
                RestoreTextInfo(TargetText);
            }
            else
            {
                Document doc = Document;
                if (doc != null)
                {
                    DocObjects objs = doc.DocObjects;
                    Texts texts = objs.Texts;
                    if (TargetText != null)
                    {
                        // Create mode: the hidden temporary text is deleted by name.
                        texts.Remove(TargetText.Name);
                    }
                    Marshal.ReleaseComObject(texts);
                    Marshal.ReleaseComObject(objs);
                }
            }
        }

        #endregion
    }
}
