/*
 * Describes one table column: its name, read-only flag, colours, font, width and list of items,
 * all edited through the property grid. The constructor gives each column fresh colour and font
 * objects, a width of 50 and an empty item collection that points back at this column.
 * OwnerColumnCollection is set by ColumnCollection when the column is inserted.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	[TypeConverter(typeof(ColumnConverter))]
	public class Column
	{
		private FormColor backColor;
		private FormColor foreColor;
		private FormFont font;
		private bool readOnly;
		private int width;
		private ColumnItemCollection items;
        private string name;

		/// <summary>
		/// Back-reference to the collection holding this column; XmlIgnore keeps it out of
		/// serialized output.
		/// </summary>
		private ColumnCollection ownerColumnCollection;

        public Column()
        {
            backColor = new FormColor();
			foreColor = new FormColor();
			font = new FormFont();
			width = 50;
			items = new ColumnItemCollection(this);
		}

		[XmlIgnore]
		[Browsable(false)]
		public ColumnCollection OwnerColumnCollection
		{
			get
			{
				return ownerColumnCollection;
			}
			set
			{
				ownerColumnCollection = value;
			}
		}

        [Category("Column")]
        [PropertyOrder(10)]
		[TypeConverter(typeof(ColumnNameConverter))]
        public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[Category("Column")]
		[Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
			}
		}

		[Category("Column")]
		[PropertyOrder(20)]
		[Editor(typeof(FormColorColumnEditor), typeof(UITypeEditor))]
		public FormColor BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}

		[Category("Column")]
		[PropertyOrder(30)]
		[Editor(typeof(FormColorColumnEditor), typeof(UITypeEditor))]
		public FormColor ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
			}
		}

		[Category("Column")]
		[PropertyOrder(40)]
		[Editor(typeof(FormFontColumnEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormFontNEConverter))]
		[Description("Font")]
		public FormFont Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		/// <summary>
		/// TypeOfTableDatas.ColumnsAutoWidth switches at run time whether Width shows in the grid,
		/// by changing this CustomBrowsable attribute.
		/// </summary>
		[Category("Column")]
		[PropertyOrder(50)]
		[CustomBrowsable(false)]
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		[Category("Column")]
		[PropertyOrder(60)]
		[Editor(typeof(InheritedCollectionEditor), typeof(UITypeEditor))]
		public ColumnItemCollection Items
		{
			get
			{
				return items;
			}
			// Reassigning the collection also points its Column field at this column.
			// ColumnItemCollection needs that field to fill in missing item colours and fonts.
			set
			{
				items = value;
				items.Column = this;
			}
		}
	}
}
