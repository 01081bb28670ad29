using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PropertyDescriptorNameSpace;


namespace PropertyDescriptorNameSpace
{
	/*
	 * Specifies flags that define the references and update required before setting a new value
	 * Reference : obligatory to access... ex: FormData, Cell or Contents Value
	 * Property : property to upgrade
	 * Update : class in reference provided to update the property -> Update class needs to be in reference assembly
	 * Usage : 
	 * 
	[Dependencies("Reference=VariableCollection, Reference=Variable, Property=DefaultValue, Update=UpdateAllFormDataVariable")]
	 * The PropertyDependency makes the link between the property we wish to update and the class we call to update it.
	 * The class, to update the property, gets the information from the property or from the reference.
	 * */

	[AttributeUsage(AttributeTargets.All)]
	public class DependenciesAttribute : System.Attribute
	{
		/// <summary>
		/// One description gives one dependency, and an array gives one per entry, in order.
		/// </summary>
		public DependenciesAttribute(string Description)
		{
			Dependencies = new Dependency[1];
			Dependencies[0] = new Dependency(Description);
		}
		public DependenciesAttribute(params string[] Descriptions)
		{
			Dependencies = new Dependency[Descriptions.GetLength(0)];
			for(int i=0; i<Descriptions.GetLength(0); i++)
			{
				Dependencies[i] = new Dependency(Descriptions[i]);
			}
		}
		public Dependency[] Dependencies;
	}
	
	/// <summary>
	/// Parsed from a text such as "Reference=Variable, Property=DefaultValue, Update=X". Unknown
	/// keys are ignored, and a repeated key keeps its last value.
	/// </summary>
	public class Dependency
	{
		//Enum for Reference
		public enum enumReference {VariableCollection = 0x0001, Variable = 0x0002, AttachedLabelDocument = 0x0004, AttachedLabelView = 0x0008,
			// The names FormGenerator uses: a variable set by a property, the form control (label view), the data (label document and view)
			SetByProperty = Variable, Contents = Variable, FormControl = AttachedLabelView, Datas = AttachedLabelDocument | AttachedLabelView};
		public enumReference Reference;
		public string Property;
		public string Update;
		public string Status;


		public Dependency(string Description)
		{
			//When called through an Attribute, Description is already trimed
			//Usage : "Reference=Variable, Update=UpdateAllFormDataVariable"
			Description += ",";	//format pattern in for loop
			// The trailing comma added above lets every pair, including the last, end at a comma.
			int currentPatternPos = 0;
			int nextcomma;
			for(int i=currentPatternPos; i<Description.Length; i = nextcomma + 1)
			{
				nextcomma = Description.IndexOf(',', i);
				string pattern = Description.Substring(i, nextcomma - i);
				// A pair without '=' makes this -1, and the Substring below then throws
				// ArgumentOutOfRangeException.
				int nextegal = pattern.IndexOf('=');

				//Get Type and Name =
				string type = pattern.Substring(0, nextegal);
				type = type.Trim();
				string name = pattern.Substring(nextegal + 1);
				name = name.Trim();
				switch(type)
				{
					case "Reference":
						// Case-insensitive. A name that is not an enumReference member throws
						// ArgumentException.
						Reference = (enumReference) Enum.Parse(typeof(Dependency.enumReference), name, true);
						break;
					case "Property":
						Property = name;
						break;
					case "Update":
						Update = name;
						break;
				}
			}
		}

	}


	//--------------------------------
	//    VariableName, VariableValue, IndexVariable
	//--------------------------------
	[AttributeUsage(AttributeTargets.All)]
	public class VariableNameAttribute : System.Attribute
	{
		public VariableNameAttribute()
		{ }
	}
	
	[AttributeUsage(AttributeTargets.Property)]
	public class IsVariableAttribute : System.Attribute
	{
		public IsVariableAttribute()
		{ }
	}
}
