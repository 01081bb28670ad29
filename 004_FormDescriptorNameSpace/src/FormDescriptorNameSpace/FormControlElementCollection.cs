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
	}
}
