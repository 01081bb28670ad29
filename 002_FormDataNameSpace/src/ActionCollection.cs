/*
 * A typed list of Action objects built on CollectionBase, with an integer indexer and a name
 * indexer. The name getter returns the first action whose Name matches, or null. The name setter
 * replaces every matching entry and does nothing when none matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace FormDataNameSpace
{
	[TypeConverter(typeof(PropertyDescriptorNameSpace.ActionsArrayConverter))]
	[Editor(typeof(PropertyDescriptorNameSpace.InheritedCollectionEditor), typeof(UITypeEditor))]
	public class ActionCollection : System.Collections.CollectionBase
	{
		public Action this [int index]
		{
			get
			{
				return (Action)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public Action this [string Name]
		{
			get
			{
				for (int i = 0;i < List.Count;i ++)
				{
					if (((Action)List[i]).Name == Name)
						return (Action)List[i];
				}

				return null;
			}
			set
			{
				for (int i = 0;i < List.Count;i ++)
				{
					if (((Action)List[i]).Name == Name)
						List[i] = value;
				}
			}
		}

		public int Add(Action value)
		{
			return List.Add(value);
		}

		public int IndexOf(Action value)
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, Action value)
		{
			List.Insert(index, value);
		}
		
		public void Remove(Action value)
		{
			List.Remove(value);
		}
	}
}
