/*
 * Holds one configurable action: a name, a description, a category and a parameter list, each
 * edited through property grid attributes. SharedDatas.AvailableActions serves as the catalogue of
 * templates. Setting Name copies the description of the catalogue entry with the same name.
 * CreateDefaultParameters clones that entry's parameters with their default values. The Changed
 * handler attached in the Parameters setter copies parameter descriptions from the catalogue.
 * Catalogue lookups match the exact name and take the first hit; when the catalogue is null or
 * nothing matches, current values stay as they are.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	[Description ("Action")]
	[TypeConverter(typeof(ActionConverter))]
	public class Action
	{
		// Private members
		private string name;
		private string description;
		private ParameterCollection parameters;
        private string category;

		// Number of Parameters
		private int nbParameters = 0;
		public Action ()
		{
		}
		public Action (string Name, string Description, int NbParams)
		{
			name = Name;
			description = Description;
			nbParameters = NbParams;
		}
		/// <summary>
		/// The count is taken from the collection when one is given; a null collection gives zero
		/// and leaves parameters null. Unlike the Parameters setter, this constructor does not
		/// subscribe to the collection's Changed event.
		/// </summary>
		public Action (string Name, string Description, ParameterCollection Params)
		{
			name = Name;
			description = Description;
			if (Params != null)
				nbParameters = Params.Count;
			else
				nbParameters = 0;
			parameters = Params;
		}
        public Action(string Name, string Description, ParameterCollection Params, string Category)
        {
            name = Name;
            description = Description;
            if (Params != null)
                nbParameters = Params.Count;
            else
                nbParameters = 0;
            parameters = Params;
            category = Category;
        }
        [XmlIgnore]
        [Editor(typeof(ActionDescriptionEditor), typeof(UITypeEditor))]
        [PropertyOrder(10)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		[PropertyOrder(20)]
		[Browsable(false)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public string Name
		{
			get
			{
				return name;
			}
			// A name found in the catalogue overwrites the description with the catalogue's; an
			// unknown name keeps the previous description.
			set
			{
				name = value;

				if (SharedDatas.AvailableActions != null)
				{
					foreach (Action ac in SharedDatas.AvailableActions)
					{
						if (ac.Name == name)
						{
							description = ac.Description;
							break;
						}
					}
				}
			}
		}
		[PropertyOrder(30)]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		public ParameterCollection Parameters
		{
			get
			{
				return parameters;
			}
			// Each assignment adds a handler to the new collection, so parameter descriptions are
			// refreshed from the catalogue whenever that collection reports a change.
			set
			{
				parameters = value;
                parameters.Changed += new ParameterCollection.ChangeEventHandler(parameters_Changed);
			}
		}

        [Browsable(false)]
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }
		/// <summary>
		/// Replaces parameters with clones of the matching catalogue entry's parameters, each reset
		/// to its DefaultValue; no Changed handler is attached to this new collection. If no entry
		/// matches, parameters is left unchanged; if the entry has no parameters, the result is an
		/// empty collection.
		/// </summary>
		public void CreateDefaultParameters ()
		{
			if (SharedDatas.AvailableActions != null)
			{
				foreach (Action ac in SharedDatas.AvailableActions)
				{
					if (ac.Name == name)
					{
						parameters = new ParameterCollection();
						if (ac.Parameters != null)
						{
							for (int i = 0;i < ac.Parameters.Count;i ++)
							{
								Parameter param = ac.Parameters[i].Clone();							
								param.Value = param.DefaultValue; 
								parameters.Add(param);
							}
						}

						break;
					}
				}
			}
		}
        /// <summary>
        /// For each parameter, this finds the catalogue action with this action's name and copies
        /// the description of the catalogue parameter with the same name. When no name matches, it
        /// falls back to the catalogue parameter at the same index, if one exists. Example: Params
        /// [A, X] against catalogue [A, B] gives A its own description and gives X the description
        /// of B.
        /// </summary>
        private void parameters_Changed(ParameterCollection Params)
        {
            if (SharedDatas.AvailableActions != null)
            {
                for (int i = 0; i < Params.Count; i++)
                {
                    foreach (Action ac in SharedDatas.AvailableActions)
                    {
                        if (ac.Name == name)
                        {
                            if (ac.Parameters != null)
                            {
                                bool ok = false;
                                for (int j = 0; j < ac.Parameters.Count; j++)
                                {
                                    if (Params[i].Name == ac.Parameters[j].Name)
                                    {
                                        Params[i].Description = ac.Parameters[j].Description;
                                        ok = true;
                                        break;
                                    }
                                }
                                if (!ok && i < ac.Parameters.Count)
                                {
                                    Params[i].Description = ac.Parameters[i].Description;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
	}
}
