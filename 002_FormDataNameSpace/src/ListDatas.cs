/*
 * Describes where a list's items come from: a kind selector plus a TypeOfListDatas object of the
 * matching subclass. Setting Type replaces that object with a fresh one. Update passes the form on
 * to that object so it can fill InternalItems. The base class fills nothing and returns item
 * values unchanged; TextItemsListDatas copies its Items into InternalItems.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	#region ListDatas
	[
	XmlInclude(typeof(TextItemsListDatas)),
	XmlInclude(typeof(DataBaseListDatas)),
	XmlInclude(typeof(DirectoryListDatas)),
	XmlInclude(typeof(PrintersListDatas)),
	TypeConverter(typeof(ListDatasConverter)),
	Description("")
	]
	public class ListDatas
	{
		#region ListDatas Fields and Attributes
		public enum TypeLtDatas {TextItems = 0, Database, Directory, Printers};
		TypeLtDatas				type;
		TypeOfListDatas			typedDatas;
		#endregion

		#region Constructors

		public ListDatas()
		{
			// type defaults to TextItems (0), so this keeps the kind and the object in step from
			// the start.
			TypedDatas = new TextItemsListDatas();
		}

		#endregion

		#region Public Properties
		[
		PropertyOrder(10),
		TypeConverterAttribute(typeof(DatasTypeConverter)),
		CategoryAttribute("DatasType"),
		RefreshProperties(RefreshProperties.All)
		]
		public TypeLtDatas Type
		{
			get { return type; }
			set 
			{ 
				type = value; 
				// Every assignment builds a new object, even for the current kind; a number
				// outside the four members keeps the previous object because the switch has no
				// default.
				switch (type)
				{
					case TypeLtDatas.TextItems:
						TypedDatas = new TextItemsListDatas();
						break;
					case TypeLtDatas.Database:
						TypedDatas = new DataBaseListDatas();
						break;
					case TypeLtDatas.Directory:
						TypedDatas = new DirectoryListDatas();
						break;
					case TypeLtDatas.Printers:
						TypedDatas = new PrintersListDatas();
						break;
				}
			}
		}
		[
		PropertyOrder(20),
		TypeConverter(typeof(TypeOfListDatasConverter))
		]
		public TypeOfListDatas TypedDatas
		{
			get { return typedDatas; }
			set 
			{ 
				typedDatas = value; 
			}
		}
	
		#endregion
		#region Public Methods
		public void Update(object Form)
		{
			// typedDatas must be non-null; the constructor sets it, but the TypedDatas setter
			// accepts null.
			typedDatas.Update(Form);
		}


		#endregion
	}
	#endregion


	#region TypedDatas


	public class TypeOfListDatas
	{
		protected string[]	internalItems;

		#region Constructors

		public TypeOfListDatas()
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Not serialized, so it holds nothing until Update fills it.
		/// </summary>
		[
		XmlIgnore,
		Browsable(false)
		]
		public string[] InternalItems
		{
			get { return internalItems; }
			set { internalItems = value; }
		}

		#endregion
		#region Public methodes
		public virtual void Update(object Form)
		{
		}
		public virtual string GetFullItemValue(object Form, string itemValue)
		{
			return itemValue;
		}
		#endregion 
	}
	#region Text Items
	public class TextItemsListDatas : TypeOfListDatas
	{
		string[] items;

		#region Constructors

		public TextItemsListDatas()
		{
		}
		#endregion

		#region Public Properties
		[
		PropertyOrder(10),
		TypeConverter(typeof(ItemArrayConverter))
		]
		public string[] Items
		{
			get { return items; }
			set { items = value; }
		}
		#endregion 
		#region Public methodes
		public override void Update(object Form)
		{
			base.Update (Form);
			// InternalItems refers to the same array as Items, so later changes to that array's
			// elements show through both.
			internalItems = items;
		}
		#endregion
	}
	#endregion

	#endregion
}
