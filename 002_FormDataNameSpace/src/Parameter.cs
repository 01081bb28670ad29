/*
 * A Parameter is a named string value that is either fixed or, in Variable mode, the name of a
 * form variable. In Variable mode the variable's value is fetched at call time through reflection
 * on the form's FormDatas.Variables. A parameter also carries a description, a default value, a
 * value kind and extra data. ParameterCollection keeps parameters in order, finds them by name and
 * raises Changed when Add is used.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	#region Parameter
	[
		TypeConverter(typeof(ParameterConverter)),
		DescriptionAttribute("Parameter")
	]
	public class Parameter
	{
		public enum ParameterType
		{
			Fixed = 0, Variable
		};
		public enum ValueType
		{
			String = 0, Bool, FileName, Num
		};
		#region Fields and attributes
		string				name;
		string				description;
		string				value;
		string				defaultValue;
		ParameterType		type = ParameterType.Fixed ;
		ValueType			typeOfValue;
		string				extraDatas;
		#endregion

		#region Constructors

		public Parameter()
		{
		}
		/// <summary>
		/// Value and DefaultValue start equal, and Type stays Fixed.
		/// </summary>
		public Parameter(string ParamName, string Desc, string DefValue, ValueType ToV)
		{
			name = ParamName;
			description = Desc;
			value = defaultValue =  DefValue;
			typeOfValue = ToV;
		}
		/// <summary>
		/// Chosen over the ValueType overload by the enum type of the last argument; this one
		/// leaves DefaultValue null and TypeOfValue at String.
		/// </summary>
		public Parameter(string ParamName, string Desc, string ParamValue, ParameterType ValType)
		{
			name = ParamName;
			description = Desc;
			value = ParamValue;
			type = ValType;
		}

		public Parameter(string ParamName, string Desc, string DefValue, ValueType ToV, string Datas)
		{
			name = ParamName;
			description = Desc;
			value = defaultValue =  DefValue;
			typeOfValue = ToV;
			extraDatas = Datas;
		}
		#endregion

		#region Public Properties

		[
		PropertyOrder(10),
		Browsable(false),
		TypeConverter(typeof(ParameterNameConverter))
		]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Not written by the XML serializer, so a deserialized Parameter has no description until
		/// one is set.
		/// </summary>
		[
		TypeConverter(typeof(ParameterDescriptionConverter)),
		PropertyOrder(20),
		XmlIgnore
		]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		[
		PropertyOrder(30),
		RefreshProperties(RefreshProperties.All)
		]
		public ParameterType Type
		{
			get { return type; }
			set { type = value;}
		}

		[
		PropertyOrder(40),
		Browsable(false)
		]
		public string DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}

		[
		TypeConverter(typeof(ParameterValueConverter)),
		PropertyOrder(50),
		Editor(typeof(ParameterValueEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string Value
		{
			get { return value; }
			set { this.value = value; } 
		}

		[
		PropertyOrder(60),
		Browsable(false)
		]
		public ValueType TypeOfValue
		{
			get { return typeOfValue; }
			set { typeOfValue = value; }
		}

		[Browsable(false)]
		public string ExtraDatas
		{
			get { return extraDatas; }
			set { extraDatas = value; }
		}
		#endregion

		#region Public Methods
		
		/// <summary>
		/// Fixed mode returns the stored text. In Variable mode the stored text is a variable name:
		/// "Count", with a variable Count holding "5", returns "5", and an unknown name returns
		/// null. Form must expose FormDatas with a Variables property.
		/// </summary>
		public string GetCurrentValue(object Form)
		{
			if(Type == ParameterType.Fixed)
				return this.value;
			else
			{
				if(Type == ParameterType.Variable)
				{
					string Value = this.value;

					PropertyInfo formDatasInfo = Form.GetType().GetProperty("FormDatas");
					object formDatas =  formDatasInfo.GetValue(Form, null);
					VariableCollection Variables =	(VariableCollection)formDatas.GetType().GetProperty("Variables").GetValue(formDatas, null);
					Variable variable = Variables[Value];
					if(variable != null)
						return variable.Value;


				}
				return null;
			}
		}
		/// <summary>
		/// Copies name, description, default, value kind and extra data only, so the clone's Value
		/// is null and its Type is Fixed.
		/// </summary>
		public Parameter Clone()
		{
			Parameter clone = new Parameter();

			clone.Name = this.name;
			clone.Description = this.description;
			clone.DefaultValue = this.defaultValue;
			clone.TypeOfValue = this.typeOfValue;
			clone.ExtraDatas = this.extraDatas;

			return clone;
			
		}
		#endregion
	}

	#endregion

	#region ParameterCollection
	[
		TypeConverter(typeof(ParametersArrayConverter)),
		Description("Parameters"),
		Editor(typeof(ParameterCollectionEditor), typeof(UITypeEditor))
	]
	public class ParameterCollection : CollectionBase
	{
		#region Events
		public delegate void ChangeEventHandler(ParameterCollection Params);
		public event ChangeEventHandler Changed;
		#endregion

		public ParameterCollection()
		{
			
		}
		public ParameterCollection(Parameter[] Parameters)
		{
			// Each element goes through Add, so Changed would fire per element, but no handler can
			// be attached yet inside the constructor. A null array throws.
			for(int i=0; i < Parameters.GetLength(0); i++)
				Add(Parameters[i]);
			
		}
		public Parameter this[int index]
		{
			get
			{
				return (Parameter) List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Get returns the first parameter with the name, or null. Set replaces every match and
		/// adds nothing when none matches.
		/// </summary>
		public Parameter this[string Name]
		{
			get
			{
				for(int i=0; i<List.Count; i++)
				{
					if(((Parameter)List[i]).Name == Name)
						return ((Parameter)List[i]);
				}
				return null;
			}
			set
			{
				for(int i=0; i<List.Count; i++)
					if(((Parameter)List[i]).Name == Name)
						List[i] = value;
			}
		}
		public int Add(Parameter value)
		{
			// Only Add raises Changed, after the item is in the list; Insert, Remove and the
			// indexer setters do not.
			int ret = List.Add(value);
			if(Changed != null)
				Changed(this);
			return ret;
		}
        
		public int IndexOf(Parameter value)
		{
			return List.IndexOf(value);
		}
        
		public void Insert(int index, Parameter value)
		{
			List.Insert(index, value);
		}
        
		public void Remove(Parameter value)
		{
			List.Remove(value);
		}
	}

	#endregion

}
