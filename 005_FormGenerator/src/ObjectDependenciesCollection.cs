/*
 * Typed list of ObjectDependencies over CollectionBase; each member forwards to the inner IList,
 * and the indexer hides the base one with new and casts on read.
 */
using System;
using System.Collections;

namespace FormGenerator
{
	public class ObjectDependenciesCollection: CollectionBase
	{
		public ObjectDependenciesCollection()
		{
		}

		public new ObjectDependencies this[int index]
		{
			// Get element from collection.
			get {return ((ObjectDependencies)List[index]);}
			// Set element at index.
			set {List[index] = value;}
		}

		/// <summary>
		/// Returns the position of the added entry, the count before the call.
		/// </summary>
		public int Add(ObjectDependencies value)
		{	
			return(List.Add(value));
		}

		public int IndexOf(ObjectDependencies value)
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, ObjectDependencies value)
		{
			List.Insert(index, value);
		}

		public void Remove(ObjectDependencies value)
		{
			List.Remove(value);
		}
	}

}
