/*
 * A typed wrapper over the base collection's inner List that stores and returns InputColumnItem
 * values. Its indexer hides the base indexer so that callers get the narrower type.
 */
using System;


namespace FormDataNameSpace
{
	public class InputColumnItemCollection : ColumnItemCollection
	{
		public InputColumnItemCollection() : base()
		{
		}

		public InputColumnItemCollection(Column Column) : base(Column)
		{
		}

		public new InputColumnItem this[int index] 
		{
			get
			{
				// The cast fails if the inner list holds an item of another type.
				return (InputColumnItem) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(InputColumnItem value)
		{
			return List.Add(value);
		}

		public int IndexOf(InputColumnItem value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, InputColumnItem value)
		{
			List.Insert(index, value);
		}

		public void Remove(InputColumnItem value)
		{
			List.Remove(value);		
		}
	}
}
