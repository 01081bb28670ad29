/*
 * Base type for a single entry of a column, carrying a name plus its own colours and font. These
 * stay null until ColumnItemCollection fills them from the column. GetValueDisplayed returns null
 * at this level.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	[TypeConverter(typeof(ColumnItemConverter))]
    public class ColumnItem
    {
        public ColumnItem()
        {
        }

		[Browsable(false)]
		public string Name { get; set; }

		[Category("Item")]
		[PropertyOrder(10)]
		public FormColor BackColor { get; set; }

		[Category("Item")]
		[PropertyOrder(20)]
		public FormColor ForeColor { get; set; }

		[Category("Item")]
		[PropertyOrder(30)]
		[Description("Font")]
		[TypeConverter(typeof(FormFontNEConverter))]
		public FormFont Font { get; set; }

		public virtual string GetValueDisplayed (object Form)
		{
			return null;
		}
    }
}
