/*
 * Keeps FormExecutionContext objects in a typed list over CollectionBase's inner IList, so
 * FormGenerator can hold one entry per form it opened and close them in order.
 */
using System;
using System.Collections;

namespace FormGenerator
{
	public class FormExecutionContextCollection: CollectionBase
	{
		public FormExecutionContextCollection()
		{
		}

		public new FormExecutionContext this[int index]
		{
			// Get element from collection.
			get {return ((FormExecutionContext)List[index]);}
			// Set element at index.
			set {List[index] = value;}
		}

		/// <summary>
		/// Returns the index the new context took, which equals the count before the call.
		/// </summary>
		public int Add(FormExecutionContext value)
		{	
			return(List.Add(value));
		}

		public int IndexOf(FormExecutionContext value)
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, FormExecutionContext value)
		{
			List.Insert(index, value);
		}

		public void Remove(FormExecutionContext value)
		{
			List.Remove(value);
		}
	}

}
