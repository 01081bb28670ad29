/*
 * Holds the XML-serializable description of one form element: its kind, position, size, colors,
 * font and enabled state. The Update methods copy these common settings between the description
 * and a live Windows Forms control, and can push them onto a web control. The content and data
 * hooks are empty here and left for derived types to override. The XmlInclude list lets
 * XmlSerializer read and write those derived types through a FormControl reference.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Data.SqlClient;
using System.Data.Odbc;
using Control = System.Windows.Forms.Control;


using FormDataNameSpace;

using PropertyDescriptorNameSpace;


namespace FormDescriptorNameSpace
{
	[XmlInclude(typeof(FormComboBox))]
	[XmlInclude(typeof(FormDataGrid))]
	[XmlInclude(typeof(FormDataBaseControl))]
	[XmlInclude(typeof(FormGroupBox))]
	[XmlInclude(typeof(FormLabel))]
	[XmlInclude(typeof(FormLinkLabel))]
	[XmlInclude(typeof(FormTextBox))]
	[XmlInclude(typeof(FormListBox))]
	[XmlInclude(typeof(FormPictureBox))]
	[XmlInclude(typeof(FormPreviewBox))]
	[TypeConverter(typeof(FormControlConverter))]
	[XmlInclude(typeof(FormButton))]
	[XmlInclude(typeof(FormCheckBox))]
	public class FormControl
	{
		private ControlType type;
		private Point location;
		private Size size;
		private FormFont formFont;

		private FormColor backColor;
		private FormColor foreColor;

		private bool enabled;

		/// <summary>
		/// The two sizeable flags are not persisted; they hold only what DefineDimSizeable last
		/// measured.
		/// </summary>
		[XmlIgnore()]
		public bool IsVertSizeable;
		[XmlIgnore()]
		public bool IsHorzSizeable;
		/// <summary>
		/// This flag turns true only through the Location setter, including when XmlSerializer
		/// assigns Location on load. UpdateFormControlWithControl writes the location field
		/// directly, so it leaves the flag unchanged.
		/// </summary>
		[XmlIgnore()]
		public bool bIsInitialized;
		
		public FormControl()
		{
			backColor = new FormColor();
			foreColor = new FormColor();
			formFont = new FormFont();
			bIsInitialized = false;
			enabled = true;
		}

		[Browsable(false)]
		public ControlType Type
		{
			get{ return type; }
			set{ type = value; }
		}

		[
			PropertyOrder(20),
			Editor(typeof(LocationEditor), typeof(UITypeEditor))
		]
		public Point Location
		{
			get{ return location; }
			set{ location = value; bIsInitialized = true; }
		}
		[
			PropertyOrder(30),
			Editor(typeof(SizeEditor), typeof(UITypeEditor))
		]
		public Size Size
		{
			get{ return size; }
			// Each dimension is clamped to at least 1. For example, Size(0, -5) is stored as (1,
			// 1). Direct writes to the field bypass this clamp.
			set{ size = value; if( size.Height < 1 ) size.Height = 1; if( size.Width < 1 ) size.Width = 1;}
		}
		[
			PropertyOrder(40)
		]
		public FormColor BackColor
		{
			get{ return backColor; }
			set{ backColor = value; }
		}

		[
			PropertyOrder(50)
		]
		public FormColor ForeColor
		{
			get{ return foreColor; }
			set{ foreColor = value; }
		}

		[
			PropertyOrder(60)
		]
		public FormFont FormFont
		{
			get{ return formFont; }
			set{ formFont = value; }
		}

		[
			PropertyOrder(70),
			Browsable(false)
		]
		public bool Enabled
		{
			get{ return enabled; }
			set{ enabled = value; }
		}

		/// <summary>
		/// Tests the control's type, not the passed instance. It creates a new instance, which
		/// needs a public parameterless constructor, and hosts it in a container. It then asks for
		/// 20 more pixels on each axis. An axis counts as sizeable only if the control accepts the
		/// new value.
		/// </summary>
		public void DefineDimSizeable( Control Control )
		{
			ContainerControl cont = new ContainerControl();
			Control ctl = (Control)Activator.CreateInstance(Control.GetType());
			cont.Controls.Add(ctl);
			Size size = new Size( ctl.Width, ctl.Height );
			ctl.Width = size.Width + 20;
			if( ctl.Width != size.Width )
				IsHorzSizeable = true;
			else
				IsHorzSizeable = false;
			ctl.Height = size.Height + 20;
			if( ctl.Height != size.Height )
				IsVertSizeable = true;
			else
				IsVertSizeable = false;
		}

		/// <summary>
		/// The base class keeps no contents, so it has nothing to copy here.
		/// </summary>
		public virtual void UpdateContentsWithControl( FormDocumentDescriptor Form, Contents Contents, Control Control )
		{
		}

		public virtual void UpdateFormControlWithControl( FormDocumentDescriptor Form, Control Control )
		{
			if( Control != null )
			{
				location = Control.Location;
				size = Control.Size;
				backColor.SetColor(Control.BackColor);
				foreColor.SetColor(Control.ForeColor);
				formFont.SetFont(Control.Font);
				enabled = Control.Enabled;
			}
		}

		public virtual void UpdateControlWithContents( FormDocumentDescriptor Form, Contents Contents, Control Control )
		{
		}

		public virtual void UpdateControlWithFormControl( FormDocumentDescriptor Form, Control Control )
		{
			if( Control != null )
			{
				Control.Location = location;
				Control.Size = size;
				Control.BackColor = backColor.GetColor();
				Control.ForeColor = foreColor.GetColor();
				Control.Font = formFont.GetFont();
				Control.Enabled = enabled;
				// Visibility is left untouched during the preview first pass. Otherwise a hidden
				// control is shown, and its child index on the window form is read beforehand and
				// put back afterwards, so it keeps its stacking position.
				if(Form.RunMode != FormDocumentDescriptor.RunModes.PreviewFirstPass)
				{
					if( !Control.Visible )
					{
						int iZIndex = -1;
						if(Form.FormWindowElement.WinUIForm != null)
							iZIndex = Form.FormWindowElement.WinUIForm.Controls.IndexOf(Control);
						Control.Visible = true;
						if(iZIndex != -1)
							Form.FormWindowElement.WinUIForm.Controls.SetChildIndex(Control,iZIndex);
					}
				}
			}
		}

		public virtual void UpdateControlWithDatas( FormDocumentDescriptor Form, Control Control )
		{
		}

		public virtual void UpdateWebControlWithContents( Contents Contents, WebControl WebControl )
		{
		}

		public virtual void UpdateWebControlWithFormControl( WebControl WebControl )
		{
			if( WebControl != null )
			{
				// Places the element with absolute CSS positioning, using the stored X and Y as
				// Left and Top. The casts to Unit give pixel widths and heights.
				WebControl.Style["Position"] = "absolute";
				WebControl.Style["Left"] = location.X.ToString();
				WebControl.Style["Top"] = location.Y.ToString();
				WebControl.Width = (Unit)size.Width;
				WebControl.Height = (Unit)size.Height;
				// Only red, green and blue are copied, so the result is always fully opaque. Font
				// and Enabled are not applied to web controls.
				WebControl.BackColor = Color.FromArgb(backColor.Red, backColor.Green, backColor.Blue);
				WebControl.ForeColor = Color.FromArgb(foreColor.Red, foreColor.Green, foreColor.Blue);
			}
		}

	}

}
