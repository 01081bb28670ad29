using System;


namespace FormDataNameSpace
{
	public class TextColumnItemCollection : ColumnItemCollection
	{
		public TextColumnItemCollection() : base()
		{
		}

		public TextColumnItemCollection(Column Column) : base(Column)
		{
		}

		public new TextColumnItem this[int index] 
		{
			get
			{
				return (TextColumnItem) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(TextColumnItem value)
		{
			return List.Add(value);
		}

		public int IndexOf(TextColumnItem value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, TextColumnItem value)
		{
			List.Insert(index, value);
		}

		public void Remove(TextColumnItem value)
		{
			List.Remove(value);		
		}
	}
}
