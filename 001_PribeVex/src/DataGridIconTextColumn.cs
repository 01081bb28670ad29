/*
 * Shows, in a DataGrid column, an icon from an ImageList followed by an integer, with both held in
 * an IconTextValue for each row. Edit decides from the cursor position whether the user clicked
 * the icon or the text. A click on the icon toggles the value between 0 and 1, while a click on
 * the text opens the base TextBox shifted past the icon. Edit records the row in rowEdit and sets
 * Switch for a toggle, and Commit reads both to either just close the edit or parse the typed text
 * back into the value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PribeVex
{
    public class IconTextValue
    {
        /// <summary>
        /// Number shown as text; iImage is the ImageList index Paint draws, kept at 0 or 1 by Edit
        /// and Commit.
        /// </summary>
        public int iValue;
        public int iImage;

        public IconTextValue()
        {
            iValue = 0;
            iImage = 0;
        }

        public override string ToString()
        {
            return iValue.ToString();
        }
    }

    public class DataGridIconTextColumn : DataGridTextBoxColumn
    {
        private ImageList _icons;
        /// <summary>
        /// -1 when no edit is pending; Commit acts only for the row stored here.
        /// </summary>
        private int rowEdit;
        private bool Switch;

        public DataGridIconTextColumn(ImageList Icons)
        {
            _icons = Icons;
            rowEdit = -1;
            Switch = false;
        }

        protected override void Edit(System.Windows.Forms.CurrencyManager dataSource,
            int rowNum,
            System.Drawing.Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
            rowEdit = rowNum;

            Point p = Cursor.Position;
            Point q = new Point(p.X, Cursor.Position.Y);
            // The screen cursor position is mapped into the TextBox's client coordinates; a
            // positive X counts as a click on the text, and anything else as a click on the icon.
            Point r = TextBox.PointToClient(q);

            if (r.X > 0)
            {
                base.Edit(dataSource,
                    rowNum,
                    bounds,
                    readOnly,
                    instantText,
                    cellIsVisible);

                IconTextValue value = (IconTextValue)this.GetColumnValueAtRow(dataSource, rowNum);

                if (value != null)
                {
                    TextBox.Text = value.ToString();
                    // Moves the TextBox 16 pixels right and narrows it by the same amount, so the
                    // icon stays visible.
                    TextBox.Left += 16;
                    TextBox.Width -= 16;
                }
            }
            else
            {
                Switch = true;
                IconTextValue value = (IconTextValue)this.GetColumnValueAtRow(dataSource, rowNum);

                if (value != null)
                {
                    // Image 0 becomes value 1 with image 1, and any other image becomes value 0
                    // with image 0; for example, 5 with image 1 toggles to 0.
                    if (value.iImage == 0)
                    {
                        value.iImage = 1;
                        value.iValue = 1;
                    }
                    else
                    {
                        value.iImage = 0;
                        value.iValue = 0;
                    }

                    this.SetColumnValueAtRow(dataSource, rowNum, value);
                }
            }
        }

        protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum)
        {
            // A row other than the one Edit recorded is left unchanged and still reported as
            // committed.
            if (rowEdit == rowNum)
            {
                rowEdit = -1;

                if (Switch)
                {
                    Switch = false;
                    EndEdit();
                    TextBox.Visible = false;
                }
                else
                {
                    IconTextValue value = (IconTextValue)this.GetColumnValueAtRow(dataSource, rowNum);

                    if (value != null)
                    {
                        // Compares text forms, so unchanged text such as 7 against "7" skips
                        // parsing.
                        if (value.iValue.ToString().CompareTo(TextBox.Text) != 0)
                        {
                            // Non-numeric text is rejected and Commit returns false. Any positive value shows
                            // image 1; zero or negative shows image 0.
                            int parsed;
                            if (!int.TryParse(TextBox.Text, out parsed))
                            {
                                // rowEdit is restored so that a later Commit for this row is
                                // handled again.
                                rowEdit = rowNum;
                                return false;
                            }
                            value.iValue = parsed;
                            if (value.iValue > 0)
                            {
                                value.iImage = 1;
                                this.SetColumnValueAtRow(dataSource, rowNum, value);
                            }
                            else
                            {
                                value.iImage = 0;
                                this.SetColumnValueAtRow(dataSource, rowNum, value);
                            }
                        }
                    }
                    else
                    {
                        // A row with no value gets a default IconTextValue (0 with image 0), which Paint
                        // needs.
                        IconTextValue x = new IconTextValue();
                        this.SetColumnValueAtRow(dataSource, rowNum, x);
                    }
                    EndEdit();
                    TextBox.Visible = false;
                }
            }
            return true;
        }

        protected override void Paint(
            System.Drawing.Graphics g, System.Drawing.Rectangle Bounds,
            System.Windows.Forms.CurrencyManager dataSource, int rowNum,
            System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush,
            bool AlignToRight)
        {
            IconTextValue value = (IconTextValue)this.GetColumnValueAtRow(dataSource, rowNum);
            // A row with no value yet shows image 0. Paint assumes that the ImageList has at least as many
            // images as the largest iImage value.
            Image img = _icons.Images[value != null ? value.iImage : 0];

            // The icon gets a strip as wide as the image and as high as the cell, so DrawImage
            // stretches it to the cell height; the shrunken bounds make the base class paint the
            // text to its right.
            Rectangle r = new Rectangle(Bounds.X, Bounds.Y, img.Size.Width, Bounds.Height);
            g.FillRectangle(BackBrush, r);
            g.DrawImage(img, r);

            Bounds.X = Bounds.X + r.Width;
            Bounds.Width = Bounds.Width - r.Width;
            base.Paint(g, Bounds, dataSource, rowNum, BackBrush, ForeBrush, AlignToRight);
        }
    }
}
