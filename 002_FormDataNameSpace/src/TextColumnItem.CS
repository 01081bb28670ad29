using System.ComponentModel;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	[TypeConverter(typeof(PropertyDescriptorNameSpace.ColumnItemConverter))]
	public class TextColumnItem : ColumnItem
	{
		//-------------------------------
		//    Constructor
		//-------------------------------
		public TextColumnItem()
		{            
		}

		//-------------------------------
		//    Attributes
		//-------------------------------
		private string text = string.Empty;
		//-------------------------------
		//    Properties
		//-------------------------------
		[PropertyOrder(40), Category("Item")]
		public string Text
		{
			get{return text;}
			set{text = value;}
		}

		//-------------------------------
		//    Methods
		//-------------------------------
		//Display the value of the item: the fixed text
		public override string GetValueDisplayed(object Form)
		{
			return text;
		}
	}
}
