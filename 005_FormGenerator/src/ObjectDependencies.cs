/*
 * Finds which variables each property-set dependency of one object uses and writes the result into
 * that Dependency's Status. The constructor runs the scan at once: for each such dependency, the
 * property's value is walked recursively through list items and through every property not marked
 * XmlIgnore, collecting the names of objects that act as variables. A stack of the current path
 * stops the walk from looping on cycles.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;  
using System.Reflection;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormGenerator
{
	public class ObjectDependencies
	{
		public static string strVariablesUsed = "VariablesUsed=";
		public static char VariableNameSep = ',';

		public object Object;
		public Dependency[] Dependencies;
		public object Parent;

		private VariableNameAttribute VariableNameAttribute = new VariableNameAttribute(); 
		private IsVariableAttribute IsVariableAttribute = new IsVariableAttribute(); 
		private XmlIgnoreAttribute XmlIgnoreAttribute = new XmlIgnoreAttribute();
		private ArrayList VisitedPath = new ArrayList();

		public ObjectDependencies()
		{
		}

		public ObjectDependencies(object Object, Dependency[] Dependencies, object Parent)
		{
			this.Object = Object;
			this.Dependencies = Dependencies;
			this.Parent = Parent;
			
			GetStatus();
		}

		void GetStatus()
		{
			// Status is reset first, so another reference kind, a missing property or a value
			// without variables leaves it empty.
			foreach(Dependency d in Dependencies)
			{
				d.Status = String.Empty;
				if (d.Reference == Dependency.enumReference.SetByProperty)
				{
					PropertyInfo pi = Object.GetType().GetProperty(d.Property);

					if (pi != null)
					{
						object o = pi.GetValue(Object, null);

						ArrayList alVariablesName = new ArrayList();
						RetrieveVariablesUsed(o, alVariablesName);

						if (alVariablesName.Count > 0)
						{
							// Each name is followed by the separator, trailing one included: names
							// x and y give "VariablesUsed=x,y,".
							d.Status = strVariablesUsed;
							foreach(object VariableName in alVariablesName)
								d.Status += VariableName + VariableNameSep.ToString();	
						}
					}
				}
			}
		}

		void RetrieveVariablesUsed(object Object, ArrayList VariablesName)
		{
			// Only the current path is checked, so an object reached along two separate branches
			// is walked twice and its name can appear twice.
			if (Object != null && IsOnVisitedPath(Object))
				return;
			VisitedPath.Add(Object);
			if (Object is IList)
			{
				for(int i = 0; i < ((IList)Object).Count ; i++)
				{
					object ob = ((IList)Object)[i];
					RetrieveVariablesUsed(ob, VariablesName);
				}
			}
			else 
			{
				// An object counts as a variable when a property marked VariableNameAttribute is
				// non-null and no property marked IsVariableAttribute holds false.
				bool ObjectIsVariable = true;
				PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(Object);
				string strThisObjectVariableName = null;

				foreach(PropertyDescriptor p in propertyDescriptorCollection)
				{
					AttributeCollection atts = p.Attributes;
					if (!atts.Contains(XmlIgnoreAttribute))
					{
						object o = p.GetValue(Object);
                        if (o != null)
                        {
                            if (atts.Contains(VariableNameAttribute))
                                strThisObjectVariableName = o.ToString();

                            if (atts.Contains(IsVariableAttribute))
                                if (o is bool)
                                    if (!(bool)o)
                                        ObjectIsVariable = false;

                            RetrieveVariablesUsed(o, VariablesName);	
                        }
					}
				}	
				// Names from the object's own properties were added first, so an enclosing
				// variable follows the ones it contains.
				if (ObjectIsVariable && strThisObjectVariableName != null)
					VariablesName.Add(strThisObjectVariableName);
			}
			// Pops this object, so the path holds only the chain from the root to the current
			// object.
			VisitedPath.RemoveAt(VisitedPath.Count - 1);
		}

		private bool IsOnVisitedPath(object Object)
		{
			foreach(object ob in VisitedPath)
			{
				// Value types compare by Equals because each GetValue returns a fresh box;
				// references compare by identity, so equal but distinct objects are still walked.
				if (Object.GetType().IsValueType ? Object.Equals(ob) : ReferenceEquals(Object, ob))
					return true;
			}
			return false;
		}
	}
}
