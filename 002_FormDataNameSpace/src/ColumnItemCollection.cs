/*
 * A typed list of ColumnItem objects tied to the Column that owns them. Before any item is added
 * or replaced, OnValidate fills each null colour or font with a new object that copies the
 * column's value, so filled values are not the column's own instances.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
    public class ColumnItemCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Set by the Column constructor or the Column.Items setter; the parameterless constructor
        /// leaves it null. OnValidate reads it whenever an item lacks colours or a font.
        /// </summary>
        [XmlIgnore]
        public Column Column;

        public ColumnItemCollection ()
        {
        }

		public ColumnItemCollection(Column Column)
		{
			this.Column = Column;
		}
		protected override void OnValidate (object value)
		{
			if (value is ColumnItem)
			{
				if (((ColumnItem)value).BackColor == null)
				{
					((ColumnItem)value).BackColor = new FormColor();
					((ColumnItem)value).BackColor.SetColor(this.Column.BackColor.GetColor());
				}
				if (((ColumnItem)value).ForeColor == null)
				{
					((ColumnItem)value).ForeColor = new FormColor();
					((ColumnItem)value).ForeColor.SetColor(this.Column.ForeColor.GetColor());
				}
				if (((ColumnItem)value).Font == null)
				{
					((ColumnItem)value).Font = new FormFont();
					// If the column's font gives back null, the item keeps an empty FormFont.
					System.Drawing.Font f = this.Column.Font.GetFont();
					if (f != null)
						((ColumnItem)value).Font.SetFont(f);
				}
			}
			base.OnValidate (value);
		}

        public ColumnItem this[int index]
        {
            get
            {
                return (ColumnItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(ColumnItem value)
        {
            return List.Add(value);
        }

        public int IndexOf(ColumnItem value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ColumnItem value)
        {
            List.Insert(index, value);
        }

        public void Remove(ColumnItem value)
        {
            List.Remove(value);
        }
    }
}
