using System;

using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;


namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormDescriptor.
	/// </summary>
	public class FormDescriptor
	{
		public FormDescriptor ()
		{
		}

		/// <summary>
		/// Structural equality: value types by Equals, comparables by CompareTo, lists item by
		/// item, then every property not marked XmlIgnore, apart from a list's Capacity.
		/// </summary>
		static public bool Equals(object Object1, object Object2)
		{
			// Same reference, or both null, is equal.
			if(Object1==Object2)	return true; //veto sur la referance

			if( (Object1 != null) && (Object2 != null) && (Object1.GetType()==Object2.GetType()))
			{
				//Comparaison des valuetype
				if(Object1 is ValueType)
				{
					return Object1.Equals(Object2);
				}
				//Comparaison des comparables
				if(Object1 is IComparable )
				{
					return ((IComparable)Object1).CompareTo(Object2)==0;
				}

				//Comparaison des tableaux
				if(Object1 is IList)
				{
					if(((IList)Object2).Count !=((IList)Object1).Count)	return false;

					for(int i=0;i<((IList)Object1).Count;i++)
					{
						object Value1= ((IList)Object1)[i];
						object Value2= ((IList)Object2)[i];
						if(!Equals(Value1, Value2)) return false;
					}

					// Arrays are equal once their items match; other lists go on to compare their
					// properties too.
					if(Object1 is System.Array) return true;
					
				}

				//Comparaison des champs
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties( Object1 );
				foreach( PropertyDescriptor property in properties)
				{
					if(Object1 is IList && property.Name=="Capacity") continue;
					AttributeCollection attributs=property.Attributes ;
					if(!attributs.Contains(new  XmlIgnoreAttribute()))
					{
						object value1=property.GetValue(Object1);
						object value2=property.GetValue(Object2);
						if(!Equals(value1, value2))
								return false;
					}
				}
			}
			else
				return false;
			return true;
		}

		/// <summary>
		/// Deep copy of refObject into newObject; an existing newObject of the same type is reused
		/// and filled in place.
		/// </summary>
		static public void Clone(ref object newObject, object refObject)
		{
			if(refObject==null)
			{
				newObject=null;
				return;
			}
			if(refObject is ValueType)
			{
				newObject=refObject;
				return;
			}

			//Clonage des cloneable
			if(refObject is ICloneable)
			{
				newObject=((ICloneable)refObject).Clone();
				return;
			}

			//Clonage des tableaux
			if(refObject is IList)
			{
				if(newObject==null || refObject.GetType()!=newObject.GetType())
					newObject=Activator.CreateInstance(refObject.GetType());
				else
					((IList)newObject).Clear();

				foreach(object item in (IList)refObject)
				{
					object refValue=item;
					object newValue=null;
					Clone(ref newValue, refValue);
					// Items whose clone comes back null are dropped, so the copied list can be
					// shorter.
					if(newValue != null)
						((IList)newObject).Add(newValue);
				}
				//Clonage des collections pour ne pas gerer 2 fois
				if(refObject is System.Array) return;
			}
			else
			{
				if(newObject==null || refObject.GetType()!=newObject.GetType())
					newObject=Activator.CreateInstance(refObject.GetType());
			}


			//Clonage des champs
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(refObject);
			// Properties are set in PropertyOrder so properties that depend on earlier ones see
			// those values already set.
			properties=properties.Sort(new PropertyDescriptorNameSpace.PropertyOrderComparer());
			foreach( PropertyDescriptor property in properties)
			{
				AttributeCollection attributs=property.Attributes ;
				if(!attributs.Contains(new  XmlIgnoreAttribute()))
				{
					object refValue=property.GetValue(refObject);
					// Null properties are not copied, so the target keeps whatever value its
					// constructor gave.
					if(refValue != null)
					{
						object newValue=property.GetValue(newObject);
						Clone(ref newValue, refValue);
						property.SetValue (newObject, newValue );
					}
				}
			}
		}
	}
}
