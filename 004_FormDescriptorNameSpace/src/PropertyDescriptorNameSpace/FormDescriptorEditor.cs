/*
 * Property-grid helpers that draw a small icon beside location and size values without opening any
 * editor, and a converter that turns an Icon into text.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using FormDataNameSpace;

namespace PropertyDescriptorNameSpace
{
	/// <summary>
	/// Summary description for LocationEditor.
	/// </summary>
	public class LocationEditor : UITypeEditor
	{
		/// <summary>
		/// None means that no dropdown or dialog is offered, so these editors only paint.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs pe)
		{
			// Image 1 of the shared image list is drawn for locations. The image is disposed right
			// after it is drawn.
			Image	image	= FormDataNameSpace.SharedDatas.imgLtIcon.Images[1];
			if (image != null)
			{
				pe.Graphics.DrawImage(image, pe.Bounds);
				image.Dispose();
			}
		}
	}

	/// <summary>
	/// Summary description for SizeEditor.
	/// </summary>
	public class SizeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs pe)
		{
			// The size icon, image 2, is drawn only when the value really is a Size.
			if (pe.Value is Size)
			{
				Image	image	= FormDataNameSpace.SharedDatas.imgLtIcon.Images[2];
				pe.Graphics.DrawImage(image, pe.Bounds);
				image.Dispose();
			}
		}
	}

	/// <summary>
	/// Summary description for IconConverter.
	/// </summary>
	public class IconConverter : CustomTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(Icon))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// An Icon converts to string through its ToString. Every other case goes to the base
		/// converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string))
			{
				if (value is Icon)
				{
					return ((Icon)value).ToString();
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
