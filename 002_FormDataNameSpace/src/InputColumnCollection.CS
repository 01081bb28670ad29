using System;
using System.ComponentModel;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	[TypeConverter(typeof(PropertyDescriptorNameSpace.ColumnCollectionConverter))]
	public class InputColumnCollection : ColumnCollection
	{
		//-------------------------------
		//    Properties methods
		//-------------------------------
		public new InputColumn this[int index] 
		{
			get
			{
				return (InputColumn) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public new InputColumn this[string Name]
		{
			get
			{
				for(int i=0; i<List.Count; i++)
				{
					if(((InputColumn) List[i]).Name == Name)
						return (InputColumn) List[i];
				}
				return null;
			}
			set
			{
				for(int i=0; i<List.Count; i++)
				{
					if(((InputColumn) List[i]).Name == Name)
						List[i] = value;
				}
			}
		}
		//-------------------------------
		//    Methods
		//-------------------------------
		public int Add(InputColumn value)
		{
			return List.Add(value);
		}

		public int IndexOf(InputColumn value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, InputColumn value)
		{
			List.Insert(index, value);
		}

		public void Remove(InputColumn value)
		{
			List.Remove(value);		
		}	
	}
}
