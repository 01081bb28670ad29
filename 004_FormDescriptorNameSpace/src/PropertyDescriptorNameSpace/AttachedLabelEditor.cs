/*
 * Property-grid editors for form descriptors. AttachedLabelEditor opens a FileSelectionControl in
 * a drop-down. It gets the document filter and the preview images by reflection, through
 * GetDocumentFilter and GetPreview on FormDatas.Connection, so any connection object that has
 * those two methods works. EventsActionsConverter gives an expandable property an empty text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using FormDataNameSpace;

namespace PropertyDescriptorNameSpace
{
	/// <summary>
	/// Drop-down picker of the form's label file: the host's label filter, and the host's preview
	/// of the selected label.
	/// </summary>
	public class AttachedLabelEditor: UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){return UITypeEditorEditStyle.DropDown;}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A value of any other type is returned unedited.
			if(!(value is FileSelect))
				return value;
			object connection=FormDescriptorNameSpace.FormDatas.Connection;
			FileSelect fileSelect=(FileSelect)value;
			FileSelectionControl ctrl=new FileSelectionControl(SharedDatas.FormDesignedVariables);
			ctrl.BackColor=SystemColors.Control;
			// Without a connection, the value keeps the filter it already had and no preview is
			// shown.
			if(connection != null)
			{
				fileSelect.FilterString=connection.GetType().GetMethod("GetDocumentFilter").Invoke(connection, null).ToString();
				ctrl.GetPreview=delegate(string PathName)
				{
					return (Image)connection.GetType().GetMethod("GetPreview").Invoke(connection, new object[]{PathName});
				};
			}
			fileSelect.DefaultFolderName="Label";
			ctrl.InitFileSelect=fileSelect;
			ctrl.ShowPreview=connection != null;
			// Blocks until the drop-down closes.
			new EditorService((IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService))).DropDownControl(ctrl);
			// Any result other than OK returns the original value, so the property stays as it
			// was.
			if(ctrl.ControlResult != DialogResult.OK)
				return value;
			// The chosen selection is passed to FormImageFileEditor's default-folder setting and
			// then becomes the new property value.
			FormImageFileEditor.SetDefaultFolderValue(ctrl.FileSelection);
			return ctrl.FileSelection;
		}
	}

	/// <summary>
	/// The window's load and unload actions, edited by expanding the property.
	/// </summary>
	public class EventsActionsConverter: CustomExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// The grid row shows no text, and the actions are edited through the expanded
			// sub-properties.
			if(destinationType == typeof(string))
				return "";
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
