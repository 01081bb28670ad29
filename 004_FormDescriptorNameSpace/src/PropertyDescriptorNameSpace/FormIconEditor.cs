/*
 * Provides property grid support for designed forms. FormIconConverter shows an icon file setting
 * as text, or as a localized default label when no file resolves. FormIconEditor opens a drop-down
 * file picker limited to icon files. After the user confirms, it rewrites an absolute path that
 * lies under a configured default folder into the folder-tagged form, and it paints a small
 * preview of the icon. The remaining converters give fixed summary text for the form data, window
 * and check box state objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PropertyDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormIconConverter.
	/// </summary>
	public class FormIconConverter: CustomTypeConverter
	{
		/// <summary>
		/// Text can never be converted back into the value, so the grid does not allow typing into
		/// this property.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return false;}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(value is FormDataNameSpace.FileSelect)
			{
				// When no full path resolves against the form being designed, the localized
				// "Default" text is shown inside angle brackets.
				if(((FormDataNameSpace.FileSelect)value).GetFullPathName(FormDataNameSpace.SharedDatas.FormDesigned)==null)
				{
					string DefaultValue="<"+FormDataNameSpace.SharedDatas.Resources.GetString("Default")+">";
					return DefaultValue;
				}
				else
				{
					return(((FormDataNameSpace.FileSelect)value).DisplayedValue);
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}

	public class FormIconEditor: UITypeEditor
	{
		/// <summary>
		/// Keeps the wrapper that was used to show the latest drop-down.
		/// </summary>
		private EditorService EditorService;

		/// <summary>
		/// Makes the grid show a drop-down arrow that opens the control built in EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){return UITypeEditorEditStyle.DropDown;}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context){return true;}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{

			// The grid's editor service is requested and passed to the wrapper that shows the
			// drop-down.
			IWindowsFormsEditorService service =( IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(value is FormDataNameSpace.FileSelect)
			{
                FormDataNameSpace.FileSelectionControl ctrl = new FormDataNameSpace.FileSelectionControl(FormDataNameSpace.SharedDatas.FormDesignedVariables);
				ctrl.BackColor=SystemColors.Control;
				
				FormDataNameSpace.FileSelect fileSelect=(FormDataNameSpace.FileSelect)value;
				// Builds a standard "label|pattern|label|pattern" filter. Without resources it
				// becomes "Icons| *.ico |AllFiles (*.*)|*.*".
				if((FormDataNameSpace.SharedDatas.Resources!=null)&&(FormDataNameSpace.SharedDatas.Resources.GetString("Icons")!=null))
					fileSelect.FilterString=FormDataNameSpace.SharedDatas.Resources.GetString("Icons");
				else
					fileSelect.FilterString="Icons";
				fileSelect.FilterString+="| *.ico |";
				if(FormDataNameSpace.SharedDatas.Resources!=null)
					fileSelect.FilterString+=FormDataNameSpace.SharedDatas.Resources.GetString("AllFiles")+" (*.*)|*.*";
				else
					fileSelect.FilterString+="AllFiles (*.*)|*.*";
				ctrl.InitFileSelect=fileSelect;
				ctrl.ShowTypeValue=false;
				ctrl.ShowPreview=false;

				this.EditorService=new EditorService(service);
				// The picker is shown, and its outcome is read afterward from ControlResult.
				this.EditorService.DropDownControl(ctrl);

				if(ctrl.ControlResult == DialogResult.OK) 
				{
					FormDataNameSpace.FileSelect tmpFile=ctrl.FileSelection;
					// Selections bound to a variable are returned as they are, without any path
					// rewriting.
					if(!tmpFile.IsVariable)
					{
						string fileSelect_Value=tmpFile.Value;
						// If the file already names a default folder, only that folder's path is
						// checked and removed.
						if(tmpFile.DefaultFolderName != null)
						{
							FormDataNameSpace.FolderSettings defaults=FormDataNameSpace.SharedDatas.FormSettings.DefaultFolders[tmpFile.DefaultFolderName];
							// A case-insensitive prefix test made by upper-casing both sides and
							// requiring a match at index 0.
							if(fileSelect_Value.ToUpper().IndexOf(defaults.Path.ToUpper())==0)
							{
								// For example, with a folder path of C:\Lib and the value
								// C:\Lib\a.ico, this leaves \a.ico, which is then prefixed with
								// the folder name between the begin and end marker characters.
								fileSelect_Value=fileSelect_Value.Substring(defaults.Path.Length);
								tmpFile.Value=tmpFile.charBeginDefaultFolder+tmpFile.DefaultFolderName+tmpFile.charEndDefaultFolder+fileSelect_Value;
							}
						}
						else
						{
							// Chooses the default folder with the longest matching path. For
							// C:\A\Icons\x.ico, both C:\A and C:\A\Icons match, and the longer one
							// (10 characters) wins.
							int charsMax=0;
							string LibFolder=null;
							foreach(FormDataNameSpace.FolderSettings defaults in FormDataNameSpace.SharedDatas.FormSettings.DefaultFolders)
							{
								if(fileSelect_Value.ToUpper().IndexOf(defaults.Path.ToUpper())==0)
								{
									if(charsMax<defaults.Path.Length)
									{
										charsMax=defaults.Path.Length;
										LibFolder=defaults.Name;
									}
								}
							}
							if(LibFolder != null)
							{
								fileSelect_Value=fileSelect_Value.Substring(charsMax);
								tmpFile.Value=tmpFile.charBeginDefaultFolder+LibFolder+tmpFile.charEndDefaultFolder+fileSelect_Value;
							}
						}
					}
					// tmpFile is the same selection object, so the rewritten Value is what gets
					// returned. Cancelling falls through and returns the original value.
					return ctrl.FileSelection;
				}
			}
			return value;
			
		}

		public override void PaintValue(PaintValueEventArgs pe)
		{
			// The drawing area is narrowed by 2 pixels on each side horizontally.
			Rectangle r =pe.Bounds;
			r.Inflate(-2,0);
			base.PaintValue (pe);
			
			if(pe.Value is FormDataNameSpace.FileSelect)
			{
				if(((FormDataNameSpace.FileSelect)pe.Value).GetFullPathName(FormDataNameSpace.SharedDatas.FormDesigned)!=null)
				{
					// The icon is loaded from its file on every paint and disposed straight after
					// drawing.
					Icon icon= new Icon(((FormDataNameSpace.FileSelect)pe.Value).GetFullPathName(FormDataNameSpace.SharedDatas.FormDesigned));
					pe.Graphics.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					pe.Graphics.DrawIcon (icon, r);
					icon.Dispose();
				}
				else
				{
					pe.Graphics.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					// When no file resolves, the first image of the shared image list is drawn
					// instead.
					pe.Graphics.DrawImage(FormDataNameSpace.SharedDatas.imgLtIcon.Images[0], r);
				}
			}
		}
	}

	/// <summary>
	/// Shows a fixed summary string for form data in the collapsed grid row, while the object can
	/// still be expanded.
	/// </summary>
	public class FormDatasConverter: CustomExpandableObjectConverter
	{	
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType== typeof(string))
			{
				if(value is FormDescriptorNameSpace.FormDatas)
				{
					return	"Datas of the form";
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
	/// <summary>
	/// Same pattern as FormDatasConverter, with a fixed label for the window object.
	/// </summary>
	public class FormWindowConverter: CustomExpandableObjectConverter
	{	
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType== typeof(string))
			{
				if(value is FormDescriptorNameSpace.FormWindow)
				{
					return	"Window Form";
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
	public class StatesValuesConverter: CustomExpandableObjectConverter
	{	
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType== typeof(string))
			{
				// The collapsed row for a check box's state values shows no text; the two strings
				// are visible only after expanding it.
				return "";
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
}
