/*
 * Holds a flat set of settable text values: position and size, alignment, rotation, line spacing,
 * wrap and fit-to-frame flags, back and text colors, a data source kind with its value, and font
 * name, device flag, size and style flags. It has no logic or validation of its own.
 */
using System.Windows.Media;
using LabelManager2;
using Dravenex.Windows.Wizard;
namespace VelreDex
{
    public class SaveTextInfo 
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public enumAlignment Align { get; set; }
        public int Rotation { get; set; }
        public int LineSpacing { get; set; }
        public bool IsWordWrap { get; set; }
        public bool IsFitToFrame { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public ObjectData.enumObjectDataSource Data { get; set; }
        public string Value { get; set; }
        public string FontName { get; set; }
        public bool IsFontDevice { get; set; }
        public float FontHeight { get; set; }
        public int FontWidth { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }
}
