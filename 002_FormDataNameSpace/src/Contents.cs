/*
 * Models a field's contents as a kind selector plus a value object whose concrete class matches
 * that kind. The value is literal text, a variable name, or a database source described by
 * connection, table, field and request. Assigning Type discards the current value, creates a new
 * empty instance of the matching subclass and then raises Changed, so listeners see the new
 * object. The XmlInclude attributes let the XML serializer write and read the three subclasses
 * through the base-typed Value property. ContentsCollection is a typed list of Contents built on
 * CollectionBase.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using PropertyDescriptorNameSpace;

 

namespace FormDataNameSpace
{
	//
	//
	//
	// Contents
	//	
	//
	//
	//

	#region Contents
	[
	XmlInclude(typeof(FixedContents)),
	XmlInclude(typeof(VariableContents)),
	XmlInclude(typeof(DataBaseContents)),
	TypeConverterAttribute(typeof(ContentsConverter)),
	Description("Contents")
	]
	public class Contents
	{
		public enum TypeContents 
		{ 
			Fixed = 0x0, Variable = 0x1, Database = 0x2 
		};
		public delegate void ContentsEventHandler();

		public event ContentsEventHandler Changed;

		/// <summary>
		/// Starts as Fixed, matching the FixedContents the constructor creates, so a new instance
		/// is consistent before Type is ever set.
		/// </summary>
		TypeContents type = TypeContents.Fixed;
		TypeOfContents val;

		#region Constructors
		
		public Contents() 
		{
			this.val = new FixedContents();
		}

		#endregion

		#region Public Properties

		[
		DescriptionAttribute("ContentsType"),
		TypeConverterAttribute(typeof(ContentsTypeConverter)),
		PropertyOrder(10),
		RefreshProperties(RefreshProperties.All)
		]
		public TypeContents Type
		{
			get { return type; }
			set
			{ 
				type = value; 
				// There is no equality check: assigning the current kind again still replaces the
				// value with a fresh empty instance and raises Changed. A number outside the three
				// enum members leaves Value null.
				val = null;
				if(type == TypeContents.Fixed)
					Value = new FixedContents();
				else	
					if(type == TypeContents.Variable)
					Value = new VariableContents();
				else
					if(type == TypeContents.Database)
					Value = new DataBaseContents();
				if(Changed != null)
					Changed();
			}
		}

		[
		PropertyOrder(20)
		]
		public TypeOfContents Value
		{
			get { return val; }
			// Setting Value directly leaves type as it is, so the caller keeps the kind and the
			// concrete class in step.
			set { val = value; }

		}
		#endregion


	}
	#endregion


	//
	//
	//
	// TypeOfContents
	//	
	//
	//
	//

	#region TypeOfContents

	[
	DescriptionAttribute("Contents Value"),
	TypeConverterAttribute(typeof(ContentsValueConverter)),
	EditorAttribute(typeof(ContentsValueEditor), 
	typeof(System.Drawing.Design.UITypeEditor))
	]
	public class TypeOfContents
	{

		#region Constructors
		public TypeOfContents()
		{
		}
		#endregion

	}
	#endregion

	#region FixedContents
	public class FixedContents : TypeOfContents
	{
		string text;

		#region Constructors

		public FixedContents()
		{
		}

		#endregion

		#region Public Properties
		[
		PropertyOrder(10)
		]
		public string Text
		{
			get { return text; }
			set { text = value; }

		}
		#endregion 


	}

	#endregion

	#region VariableContents
	public class VariableContents : TypeOfContents
	{
		string variableName;


		#region Constructors

		public VariableContents()
		{
		}
		#endregion

		#region Public Properties
		[
		PropertyOrder(10),
		VariableName
		]
		public string VariableName
		{
			get { return variableName; }
			set { variableName = value; }
		}
		#endregion

	}

	#endregion

	#region DataBaseContents
	[
	TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)),
	Description("Contents")
	]
	public class DataBaseContents : TypeOfContents
	{
		public enum Type 
		{ 
			Numeric = 0x0, String = 0x1, Object = 0x2
		};

		DataBaseConnection connection;
		
		string tableName, fieldName, requeste;
		Type type;

		#region Constructors
		public DataBaseContents()
		{
			// Connection is non-null on a newly built instance, because the constructor always
			// assigns a new DataBaseConnection.
			Connection = new DataBaseConnection();
		}
		#endregion

		#region Public properties

		[
		TypeConverter(typeof(DbConnectionConverter))
		]
		public DataBaseConnection Connection
		{
			get
			{
				return connection;
			}
			set
			{
				connection = value;
			}
		}
		[
		TypeConverter(typeof(TableDbConverter))
		]
		public string Table
		{
			get { return tableName; }
			set { tableName = value; }
		}
		[
		TypeConverter(typeof(FieldDbConverter))
		]
		public string Table_Field
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		public string Requeste
		{
			get { return requeste; }
			set { requeste = value; }
		}
		#endregion


	}
	#endregion

	#region ContentsCollection

	/// <summary>
	/// Typed wrapper over the CollectionBase list; an index outside 0..Count-1 throws
	/// ArgumentOutOfRangeException from the inner list.
	/// </summary>
	public class ContentsCollection : CollectionBase
	{
		public Contents this[int index]
		{
			get
			{
				return (Contents) List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		public int Add(Contents value)
		{
			return List.Add(value);
		}
        
		public int IndexOf(Contents value)
		{
			return List.IndexOf(value);
		}
        
		public void Insert(int index, Contents value)
		{
			List.Insert(index, value);
		}
        
		public void Remove(Contents value)
		{
			List.Remove(value);
		}
	}
	#endregion



}
