/*
 * Holds a text object's settings for the Text wizard and copies them both ways with the host Text
 * object. Setters notify only on real changes. The colour setters also put a new colour into the
 * palette, and TextValue is mirrored into Data while the data source is fixed.
 * DescriptionToTargetText writes position, paragraph, colours and data, and writes the font only
 * when a font name is set; TargetTextToDescription reads everything except the font. The alignment
 * list is built in the constructor after the font exists, so whether justify is offered depends on
 * the font at that moment.
 */
using System;
using System.Windows.Media;
using Dravenex.Windows;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// View of a text object for the Text wizard: its data, font, paragraph settings, colours and
    /// position. Rotation is in degrees here and in tenths of a degree on the host object.
    /// </summary>
    public class TextDescription : ObjectDescription
    {
        private string _textValue = string.Empty;
        private enumAlignment _align;
        private int _rotation;
        private int _lineSpacing;
        private bool _isWordWrap;
        private bool _isFitToFrame;
        /// <summary>
        /// A white background and black text until values are read from the host.
        /// </summary>
        private Color _backColor = Colors.White;
        private Color _textColor = Colors.Black;
        private FontDescription _font;
        private GenericItemData<enumAlignment>[] _allAlignments;

        public TextDescription(Wizard wizard)
            : base(wizard)
        {
            _font = new FontDescription(wizard);
            // The font is created first because CreateAllAlignments checks it for a printer font.
            _allAlignments = CreateAllAlignments();
        }

        public FontDescription Font
        {
            get { return _font; }
        }

        /// <summary>
        /// The fixed text; setting it makes it the data's value while the data is fixed.
        /// </summary>
        public string TextValue
        {
            get { return _textValue; }
            set
            {
                if (_textValue != value)
                {
                    _textValue = value;
                    // With a variable source the text is kept here, but Data keeps the variable
                    // name.
                    if (Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                        Data.Value = value;
                    OnPropertyChanged("TextValue");
                }
            }
        }

        public enumAlignment Align
        {
            get { return _align; }
            set { if (_align != value) { _align = value; OnPropertyChanged("Align"); } }
        }

        public int Rotation
        {
            get { return _rotation; }
            set { if (_rotation != value) { _rotation = value; OnPropertyChanged("Rotation"); } }
        }

        public int LineSpacing
        {
            get { return _lineSpacing; }
            set { if (_lineSpacing != value) { _lineSpacing = value; OnPropertyChanged("LineSpacing"); } }
        }

        public bool IsWordWrap
        {
            get { return _isWordWrap; }
            set { if (_isWordWrap != value) { _isWordWrap = value; OnPropertyChanged("IsWordWrap"); } }
        }

        public bool IsFitToFrame
        {
            get { return _isFitToFrame; }
            set { if (_isFitToFrame != value) { _isFitToFrame = value; OnPropertyChanged("IsFitToFrame"); } }
        }

        public Color BackColor
        {
            get { return _backColor; }
            // EnsureColorInPalette runs before the notice, so the colour is already in the palette
            // when bound controls react.
            set { if (_backColor != value) { _backColor = value; EnsureColorInPalette(value); OnPropertyChanged("BackColor"); } }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set { if (_textColor != value) { _textColor = value; EnsureColorInPalette(value); OnPropertyChanged("TextColor"); } }
        }

        public GenericItemData<enumAlignment>[] AllAlignments
        {
            get { return _allAlignments; }
            // Always notifies, even when the same array is assigned again.
            set { _allAlignments = value; OnPropertyChanged("AllAlignments"); }
        }

        /// <summary>
        /// Left, centre and right; justified only for a system font, printer fonts cannot justify.
        /// </summary>
        public GenericItemData<enumAlignment>[] CreateAllAlignments()
        {
            GenericItemData<enumAlignment>[] all = new GenericItemData<enumAlignment>[]
            {
                new GenericItemData<enumAlignment>(Wizards.GetString("TXT_AlignLeft"), enumAlignment.lppAlignLeft, Wizards.GetImage("IcoAlignLeft.png")),
                new GenericItemData<enumAlignment>(Wizards.GetString("TXT_AlignCenter"), enumAlignment.lppAlignCenter, Wizards.GetImage("IcoAlignCenter.png")),
                new GenericItemData<enumAlignment>(Wizards.GetString("TXT_AlignRight"), enumAlignment.lppAlignRight, Wizards.GetImage("IcoAlignRight.png")),
                new GenericItemData<enumAlignment>(Wizards.GetString("TXT_AlignJustify"), enumAlignment.lppAlignJustify, Wizards.GetImage("IcoAlignJustify.png")),
            };
            // Array.Resize keeps the first three items, so justify must stay last for only it to
            // be dropped.
            if (_font != null && _font.IsPrinter)
                Array.Resize(ref all, 3);
            return all;
        }

        public void ClearAllAlignmentsImages()
        {
            // Only the icons are cleared; the items and their texts stay.
            if (_allAlignments != null)
            {
                foreach (GenericItemData<enumAlignment> item in _allAlignments)
                    item.Icon = null;
            }
        }

        /// <summary>
        /// Writes the description into the host text object.
        /// </summary>
        public void DescriptionToTargetText(Text text)
        {
            text.Left = Left;
            text.Top = Top;
            text.Alignment = Align;
            // Degrees become tenths, so 45 is written as 450.
            text.Rotation = Rotation * 10;
            text.LineSpacing = LineSpacing;
            text.WordWrap = IsWordWrap ? 1 : 0;
            text.FitToFrame = IsFitToFrame ? 1 : 0;
            // Colours are converted by ColorToCs into the host's colour value.
            text.BackColor = ColorToCs(BackColor);
            text.ForeColor = ColorToCs(TextColor);
            // A variable source empties the fixed value before binding the variable, and a fixed
            // source clears the variable first, so after this call the host text never keeps both.
            if (Data.DataSource == ObjectData.enumObjectDataSource.Variable)
            {
                text.Value = string.Empty;
                text.VariableName = Data.Value;
                text.Refresh();
            }
            else
            {
                text.VariableName = string.Empty;
                text.Value = TextValue;
            }

            // The font is written only when a font name has been chosen; otherwise the host keeps
            // its own font.
            IFontDisp fnt = text.Font;
            if (fnt != null && !string.IsNullOrEmpty(Font.Name))
            {
                fnt.Name = Font.Name;
                fnt.IsDevice = Font.IsDevice;
                // Height goes in as the font size and Width as the width ratio.
                fnt.Size = (decimal)Font.Height;
                fnt.WidthRatio = Font.Width;
                fnt.Bold = Font.Bold;
                fnt.Italic = Font.Italic;
                fnt.Underline = Font.Underline;
                Marshal.ReleaseComObject(fnt);
            }
        }

        /// <summary>
        /// Reads the host text object into the description.
        /// </summary>
        public void TargetTextToDescription(Text text)
        {
            Left = text.Left;
            Top = text.Top;
            Align = text.Alignment;
            // Integer division truncates, so 455 tenths reads back as 45 degrees.
            Rotation = text.Rotation / 10;
            LineSpacing = text.LineSpacing;
            IsWordWrap = text.WordWrap != 0;
            IsFitToFrame = text.FitToFrame != 0;
            // Going through the setters also adds these colours to the palette.
            BackColor = ColorFromCs(text.BackColor);
            TextColor = ColorFromCs(text.ForeColor);
            // The data is read first, so the fixed check below sees the host object's source.
            TargetDataToDescription(text.VariableName, text.Value);
            // Only a fixed source copies the host value into TextValue; with a variable, TextValue
            // keeps what it had.
            if (Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                TextValue = text.Value;
        }
    }
}
