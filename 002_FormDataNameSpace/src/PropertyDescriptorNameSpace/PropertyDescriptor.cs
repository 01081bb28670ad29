using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Resources.Tools;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


using FormDataNameSpace;




namespace PropertyDescriptorNameSpace
{
	//--------------------------------
	//    GlobalizedPropertyAttribute
	//--------------------------------
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class GlobalizedPropertyAttribute : System.Attribute 
	{
		// Private attributes
		private string resourceName = "";
		/// <summary>
		/// Name, Description and Table are stored only. The descriptor below looks resources up by
		/// display name, not through this attribute.
		/// </summary>
		private string resourceDescription = "";
		private string resourceTable = "";

		public GlobalizedPropertyAttribute(string name) 
		{
			resourceName = name;
		}
  
		//---------------------------------
		//   Properties
		//---------------------------------
		public string Name 
		{
			get {return resourceName;}
			set {resourceName = value;}
		}
  
		public string Description
		{
			get { return resourceDescription; }
			set { resourceDescription = value; }
		}

		public string Table
		{
			get
			{
				return resourceTable;
			}
			set
			{
				resourceTable = value;
			}
		}
	}

	//-------------------------------
	//   GlobalizedPropertyDescriptor
	//-------------------------------
	public class GlobalizedPropertyDescriptor : PropertyDescriptor 
	{
		/// <summary>
		/// Wraps a descriptor and forwards every member to it, except the texts that are localized
		/// and the change notification.
		/// </summary>
		private PropertyDescriptor basePropertyDescriptor;
		// Cache the resources
		private string localizedName = string.Empty;
		private string localizedDescription = string.Empty;

		//********************ACTION*********************
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)  : 
			base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
		}
  
		public override bool CanResetValue(object component) 
		{
			return basePropertyDescriptor.CanResetValue(component);
		}
  
		public override Type ComponentType 
		{
			get
			{
				return basePropertyDescriptor.ComponentType;
			}
		}

		public override string DisplayName 
		{
			get 
			{
				string resourceKey = basePropertyDescriptor.DisplayName;
				// The display name itself is the resource key. When no entry exists, the
				// unlocalized name is used.
				string str = FormDataNameSpace.SharedDatas.Resources.GetString(resourceKey);
				localizedName = (str!=null)?str:basePropertyDescriptor.DisplayName;
				return localizedName;
			}
		}

		public override string Description 
		{
			get 
			{
				// The description key is the display name plus ".Description", for example
				// "Text.Description". A missing entry yields an empty string, never null.
				string resourceKey = basePropertyDescriptor.DisplayName + ".Description";
				string str = FormDataNameSpace.SharedDatas.Resources.GetString(resourceKey);
				localizedDescription = (str!=null)?str:"";
				return localizedDescription;
			}
		}

		public override object GetValue(object component) 
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly 
		{
			get 
			{
				return basePropertyDescriptor.IsReadOnly;
			}
		}

		public override string Name 
		{
			get 
			{
				return basePropertyDescriptor.Name;
			}
		}

		public override Type PropertyType 
		{
			get 
			{
				return basePropertyDescriptor.PropertyType;
			}
		}

		public override void ResetValue(object component) 
		{
			basePropertyDescriptor.ResetValue(component);
			// Resets and edits both raise the form's change notification, so the document is
			// marked modified either way.
			NotifyFormDocumentFromChanges();
		}

		public override bool ShouldSerializeValue(object component) 
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(object component, object value) 
		{
			// Try to set the value to the passed property.
			try 
			{
				// If the set throws, the exception is swallowed and no notification is sent, so
				// the grid shows no error.
				basePropertyDescriptor.SetValue(component, value);
				NotifyFormDocumentFromChanges();
			}
			catch (Exception) 
			{
			}
		}

		public override string Category 
		{
			get
			{
				// The category text is also a resource key, with the raw category as the fallback.
				string CatName = FormDataNameSpace.SharedDatas.Resources.GetString(base.Category);
				if(CatName != null)
				{
					return CatName;
				}
				else
				return base.Category;
				
			}
		}

		public void NotifyFormDocumentFromChanges()
		{
			// While a property changes, notify the designed form so that it can be marked as modified
			object tFormDesigned = FormDataNameSpace.SharedDatas.FormDesigned;
			if(tFormDesigned != null)
			{
				// Found by name through reflection, so any designed form with a public
				// parameterless FireChangedEvent is notified. Without one, nothing happens.
				MethodInfo FireChangedEventMethod = tFormDesigned.GetType().GetMethod("FireChangedEvent");
				if(FireChangedEventMethod != null)
				{
					FireChangedEventMethod.Invoke(tFormDesigned, null);
				}
			}
		}
	}

	//--------------------------------
	//   CustomBrowsableAttribute
	//--------------------------------
	[AttributeUsageAttribute(AttributeTargets.Property)]
	public class CustomBrowsableAttribute : System.Attribute 
	{
		public bool isBrowsable;
		public CustomBrowsableAttribute(bool Browsable)
		{
			isBrowsable = Browsable;
		}

		//-------------------------------
		//   Properties
		//-------------------------------
		public bool IsBrowsable
		{
			get {return isBrowsable;}
			set {isBrowsable = value;}
		}
	}

	//--------------------------------
	//    PropertyOrderAttribute
	//--------------------------------
	[AttributeUsageAttribute(AttributeTargets.Property)]
	public class PropertyOrderAttribute : System.Attribute
	{
		private int order;

		// Pass in the value of the attribute.
		public PropertyOrderAttribute(int order)
		{
			this.order = order;
		}

		// Make the value of this attribute accessible to the sorter.
		public int Order
		{
			get { return order; }
		}

	}

	//--------------------------------
	//    PropertyOrderComparer
	//--------------------------------
	// This implementation handles properties with no attribute and equality.
	public class PropertyOrderComparer : IComparer
	{

		public int Compare(Object Property1, Object Property2)
		{
			// Test the values and return the result.
			if (Property1 is PropertyDescriptor && Property2 is PropertyDescriptor)
			{
				// A property with no order attribute sorts after any ordered one below 99999.
				int compareOrder1 = 99999;
				int compareOrder2 = 99999;

				Attribute attr;

				// Check properties for the attribute and get value.
				attr =
					((PropertyDescriptor) Property1).Attributes
					[typeof(PropertyOrderAttribute)];
				if (attr != null)
					compareOrder1 =
						((PropertyOrderAttribute)attr).Order;
				// Check properties for the attribute and get value.
				attr =
					((PropertyDescriptor) Property2).Attributes
					[typeof(PropertyOrderAttribute)];
				if (attr != null)
					compareOrder2 =
						((PropertyOrderAttribute)attr).Order;

				// Equal orders compare as 0, so this comparer leaves the relative order of ties to
				// the sort.
				if (compareOrder1 < compareOrder2)
					return -1;
				else if (compareOrder1 == compareOrder2)
					return 0;
				else if (compareOrder1 > compareOrder2)
					return 1;
			}

			// Default return value.
			return 0;
		}
	}


	//--------------------------------
	//    PropertyOrderPair
	//--------------------------------
	// Simple helper class for managing property names and orders.
	// Used as an array to make sorting easier.
	public class PropertyOrderPair : IComparable
	{
		// Attributes
		private int order;
		private string name;

		//***********ATTRIBUTES ACCESSORS**************
		public string Name {
			get { return name; }
		}
		//*********************************************
		
		//********************ACTION*********************
		public PropertyOrderPair(string name, int order)
		{
			this.order = order;
			this.name = name;
		}

		//********************ACTION*********************
		public int CompareTo(object obj)
		{
			// Get the reference to the second property
			int otherOrder = ((PropertyOrderPair) obj).order;

			// There might be duplicate property order
			// numbers so deal with that possibility.
			if(otherOrder == order)
			{
				string otherName = ((PropertyOrderPair) obj).name;
				// Duplicate so sort by name
				return String.Compare(name, otherName) ;
			}
			else if (otherOrder > order)
			{
				// Sorts ascending by order, then by name with the default culture string compare.
				// For example (10,"B"), (10,"A"), (5,"C") sorts as C, A, B.
				return -1;
			}
			else
			{ return 1; }
		}
	}

	//--------------------------------
	//    CustomTypeConverter
	//--------------------------------
	public class CustomTypeConverter : TypeConverter
	{
		/// <summary>
		/// Same filtering and ordering as CustomExpandableObjectConverter, but for values that do
		/// not expand in the grid.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Get all properties from the type.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);

			// Create array list of pair class for properties and order values.
			ArrayList arrayList = new ArrayList();

			// Fill list of properties and order values.
			foreach (PropertyDescriptor pd in props)
			{
				// keep the Order Browsable False items off list
				Attribute attrBrowsable = pd.Attributes[typeof(CustomBrowsableAttribute)];
				// Only an explicit CustomBrowsable(false) hides a property. Without the attribute
				// it is shown.
				if(attrBrowsable != null && ((CustomBrowsableAttribute)attrBrowsable).IsBrowsable == false)
				{
					// do nothing as we don not want property in list
				}

				else
				{
					// Check to see if it has an order attribute.
					Attribute attr = pd.Attributes[typeof(PropertyOrderAttribute)];
					if (attr != null)
					{
						// Get custom attribute reference.
						PropertyOrderAttribute poa = (PropertyOrderAttribute) attr;
						// Add object with Name as string.
						arrayList.Add(new PropertyOrderPair(pd.Name, poa.Order));
					}
					else
					{
						// Add default property with property name and order of 0.
						arrayList.Add(new PropertyOrderPair(pd.Name, 0));
					}
				}
			}

			// Sort the pairs using the arrya list sort.
			arrayList.Sort();

			// Create array of the property descriptors.
			PropertyDescriptorCollection newProps = new PropertyDescriptorCollection((PropertyDescriptor[])null);

			foreach (PropertyOrderPair pair in arrayList)
			{
				// Looks the descriptor up again by name, so each listed name must exist in props
				// exactly once.
				newProps.Add(new GlobalizedPropertyDescriptor(props[pair.Name]));
			}

			// Return with new properties.
			return newProps;
		}
	}
	
	//--------------------------------
	//    CustomExpandableObjectConverter
	//--------------------------------
	public class CustomExpandableObjectConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Drops properties marked CustomBrowsable(false), sorts the rest by PropertyOrder and
		/// name, and wraps each in a localizing descriptor. Unordered properties get 0, so they
		/// come before any with a positive order.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Get all properties from the type.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);

			// Create array list of pair class for properties and order values.
			ArrayList arrayList = new ArrayList();

			// Fill list of properties and order values.
			foreach (PropertyDescriptor pd in props)
			{
				// keep the Order Browsable False items off list
				Attribute attrBrowsable =
					pd.Attributes[typeof(CustomBrowsableAttribute)];
				if(attrBrowsable != null && ((CustomBrowsableAttribute)attrBrowsable).IsBrowsable == false)
				{
					// do nothing as we don not want property in list
				}

				else
				{
					// Check to see if it has an order attribute.
					Attribute attr =
						pd.Attributes[typeof(PropertyOrderAttribute)];
					if (attr != null)
					{
						// Get custom attribute reference.
						PropertyOrderAttribute poa =
							(PropertyOrderAttribute) attr;
						// Add object with Name as string.
						arrayList.Add(new PropertyOrderPair(pd.Name, poa.Order));
					}
					else
					{
						// Add default property with property name and order of 0.
						arrayList.Add(new PropertyOrderPair(pd.Name, 0));
					}
				}
			}

			// Sort the pairs using the arrya list sort.
			arrayList.Sort();

			// Create array of the property descriptors.
			PropertyDescriptorCollection newProps = new PropertyDescriptorCollection((PropertyDescriptor[])null);

			foreach (PropertyOrderPair pair in arrayList)
			{
				newProps.Add(new GlobalizedPropertyDescriptor(props[pair.Name]));
			}

			// Return with new properties.
			return newProps;
		}


		/// <summary>
		/// Returns props unchanged. The names argument is ignored.
		/// </summary>
		protected PropertyDescriptorCollection SortProperties(PropertyDescriptorCollection props, string[] names)
		{
			return props;
		}

	}
}
