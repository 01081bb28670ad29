using System;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	public class TextColumnCollection : ColumnCollection
	{
		public new TextColumn this[int index] 
		{
			get
			{
				return (TextColumn) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public new TextColumn this[string Name] 
		{
			get
			{
				for(int i=0; i<List.Count; i++)
				{
					if(((TextColumn) List[i]).Name == Name)
						return (TextColumn) List[i];
				}
				return null;
			}
			set
			{
				for(int i=0; i<List.Count; i++)
				{
					if(((TextColumn) List[i]).Name == Name)
						List[i] = value;
				}
			}
		}

		public int Add(TextColumn value)
		{
			return List.Add(value);
		}

		public int IndexOf(TextColumn value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, TextColumn value)
		{
			List.Insert(index, value);
		}

		public void Remove(TextColumn value)
		{
			List.Remove(value);		
		}
	}
}
