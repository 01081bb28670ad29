using System;
using System.Collections;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Typed list of the control elements of a form window.
	/// </summary>
	public class FormControlElementCollection: CollectionBase
	{
		public FormControlElementCollection()
		{
		}

		public FormControlElement this[int index]
		{
			get {return ((FormControlElement)List[index]);}
			set {List[index] = value;}
		}

		public int Add(FormControlElement value)
		{
			return(List.Add(value));
		}

		public int IndexOf(FormControlElement value)
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, FormControlElement value)
		{
			List.Insert(index, value);
		}

		public void Remove(FormControlElement value)
		{
			List.Remove(value);
		}
	}
}
