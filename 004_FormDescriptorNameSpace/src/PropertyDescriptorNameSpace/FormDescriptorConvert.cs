/*
 * Type converters that shape how form elements and controls appear in a property grid. One hides
 * the Contents property for check boxes and combo boxes. One rejects an element name that another
 * element on the designed form already uses. One shows an empty string for a collapsed control
 * entry.
 */
using System;
using System.Text;

using FormDataNameSpace;
using System.ComponentModel;
using System.Globalization;

namespace PropertyDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormControlElementConverter.
	/// </summary>
	public class FormControlElementConverter : CustomExpandableObjectConverter
	{
		/// <summary>
		/// Sets the IsBrowsable flag on the CustomBrowsableAttribute of the Contents property
		/// before the base builds the property list. The change is made on the attribute fetched
		/// from the type's descriptor, not on a per-instance copy.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context.Instance is FormDescriptorNameSpace.FormControlElement)
			{
				bool	controlTextBrowsable	= true;
				FormDescriptorNameSpace.FormControlElement	element	= (FormDescriptorNameSpace.FormControlElement)context.Instance;
				if (element.FormControl.Type == ControlType.CheckBox || element.FormControl.Type == ControlType.ComboBox)
				{
					controlTextBrowsable	= false;
				}
				else
					controlTextBrowsable	= true;
				PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(FormDescriptorNameSpace.FormControlElement))["Contents"];
				Attribute	attribute = pd.Attributes[typeof(CustomBrowsableAttribute)];
				if (attribute != null)
					((CustomBrowsableAttribute)attribute).IsBrowsable	= controlTextBrowsable;
			}
			return base.GetProperties(context, value, attributes);
		}
	}

	/// <summary>
	/// Summary description for FormControlElementNameConverter.
	/// </summary>
	public class FormControlElementNameConverter : CustomTypeConverter
	{
		/// <summary>
		/// Set while the duplicate-name message box is open, so a conversion triggered during that
		/// time skips the check.
		/// </summary>
		bool		ShowMessageBox	= false;

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return false;
		}
		/// <summary>
		/// Compares the new text with every other element's name. On a match it shows a warning and
		/// returns the element's current name, which leaves the name unchanged. Otherwise it
		/// accepts the text.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string && context.Instance is FormDescriptorNameSpace.FormControlElement)
			{
				string	text	= (string)value;
				object	formDesigned		= SharedDatas.FormDesigned;
				string	name	= ((FormDescriptorNameSpace.FormControlElement)context.Instance).Name;
				if (formDesigned is FormDescriptorNameSpace.FormDocumentDescriptor)
				{
					FormDescriptorNameSpace.FormDocumentDescriptor	form	= (FormDescriptorNameSpace.FormDocumentDescriptor)formDesigned;
					if (ShowMessageBox == false)
					{
						foreach (FormDescriptorNameSpace.FormControlElement element in form.FormWindowElement.FormControlElements)
						{
							if (element != context.Instance && text ==  element.Name)
							{
								string	NameExistAlreadyText	= SharedDatas.Resources.GetString("ElementNameExistAlready");
								string	NameExistTitle			= SharedDatas.Resources.GetString("ElementName");
								ShowMessageBox			= true;
								System.Windows.Forms.MessageBox.Show(NameExistAlreadyText, NameExistTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
								ShowMessageBox			= false;
								return name;
							}
						}
					}
				}
				return value;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Summary description for FormControlConverter.
	/// </summary>
	public class FormControlConverter : CustomExpandableObjectConverter
	{
		/// <summary>
		/// An empty string keeps the collapsed row blank, while the sub-properties can still be
		/// expanded.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return "";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
