/*
 * Column whose cells are fixed texts. It is read-only by default, holds its items in a
 * TextColumnItemCollection and can name an associated variable chosen through a variable editor.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
    public class TextColumn : Column
    {
        private string associatedVariable;

        public TextColumn()
            : base()
        {
            ReadOnly = true;
			Items = new TextColumnItemCollection(this);
        }

		[PropertyOrder(55)]
		[Category("Column")]
		[Editor(typeof(VariableEditor), typeof(UITypeEditor))]
		public string AssociatedVariable
		{
			get
			{
				return associatedVariable;
			}
			set
			{
				associatedVariable = value;
			}
		}
	}
}
