/*
 * Describes the form's window: title, client size, back color, icon, background image and
 * load/unload actions. UpdateFormWindowWithWindow reads size, title and color back from a live
 * Form. UpdateWindowWithFormWindow applies all the stored settings to a Form, and its border style
 * depends on whether the form runs in design or execution mode.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

using FormDataNameSpace;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormWindow.
	/// </summary>
	[TypeConverter(typeof(FormWindowConverter))]
	[Dependencies("Reference=Variable, Property=BackgroundImage, Update=UpdateFormWindow")]
	public class FormWindow
	{
		// Designer settings
		string				title			= null;
		System.Drawing.Point locationF;
		Size				size;
		FormColor			backColor		= null;
		FileSelect			icon			= null;
		FormImage			backgroundImage	= null;

		EventsActions					actions			= null;

		public FormWindow()
		{		
			backColor				= new FormColor();
			// Uses the property rather than the field, so the setter gives the new icon its
			// "Image" default folder.
			Icon					= new FileSelect();
			backgroundImage			= new FormImage();
			Actions					= new EventsActions();
		}

		[PropertyOrder(10)]
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		[PropertyOrder(20)]
		public System.Drawing.Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size	= value;
			}
		}
		[PropertyOrder(30)]
		public FormColor BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}
		[PropertyOrder(40)]
		[DefaultValue(typeof(FileSelect), "Empty")]
		[TypeConverter(typeof(FormIconConverter))]
		[Editor(typeof(FormIconEditor), typeof(UITypeEditor))]
		public FileSelect Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
				icon.DefaultFolderName = "Image";
			}
		}
		[PropertyOrder(50)]
		[DefaultValue(typeof(FormImage), "Empty")]
		public FormImage BackgroundImage
		{
			get
			{
				return backgroundImage;
			}
			set
			{
				backgroundImage = value;
			}
		}
		[PropertyOrder(60)]
		[TypeConverter(typeof(EventsActionsConverter))]
		public EventsActions Actions
		{
			get
			{
				return actions;
			}
			set
			{
				actions = value;
			}
		}

		/// <summary>
		/// Captures only client size, title and back color. The icon and background image are not
		/// read back.
		/// </summary>
		public void UpdateFormWindowWithWindow(System.Windows.Forms.Form Window)
		{
			size		= Window.ClientSize;
			title		= Window.Text;
			backColor.SetColor(Window.BackColor);
		}
		/// <summary>
		/// A null window is ignored. Design mode gives a sizable border, and execution mode gives a
		/// fixed single border.
		/// </summary>
		public void UpdateWindowWithFormWindow(FormDocumentDescriptor Form, System.Windows.Forms.Form Window)
		{
			if (Window != null)
			{
				Window.ClientSize		= size;
				Window.Text				= title;
				if (Form.RunMode == FormDocumentDescriptor.RunModes.Design)
					Window.FormBorderStyle	= FormBorderStyle.Sizable;
				else if (Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					Window.FormBorderStyle	= FormBorderStyle.FixedSingle;
				Window.BackColor		= backColor.GetColor();
				Window.MaximizeBox		= false;
				if (Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					Window.FormBorderStyle	= FormBorderStyle.FixedSingle;
				else if (Form.RunMode == FormDocumentDescriptor.RunModes.Design)
					Window.FormBorderStyle	= FormBorderStyle.Sizable;

				// If the icon path resolves, a file that fails to load is ignored and the window
				// keeps its current icon. If the path does not resolve, the embedded
				// FormWindow16.ico resource is used.
				if (Icon != null && Icon.GetFullPathName(Form) != null)
				{
					try
					{
						Window.Icon	= new System.Drawing.Icon(Icon.GetFullPathName(Form));
					}
					catch (Exception)
					{
					}
				}
				else
				{
					Window.Icon = new System.Drawing.Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "FormWindow16.ico"));
				}

				// Nothing changes when no background file is set. A path that does not resolve, or
				// a file that does not exist, clears the background.
				if (backgroundImage.FileName != null)
				{
					string	FullFileName	= backgroundImage.FileName.GetFullPathName(Form);
					if (FullFileName != null)
					{
						if (File.Exists(FullFileName))
						{
							try
							{
								Image	image	= Image.FromFile(FullFileName);
								// The image is fitted to the stored client size. If a new bitmap
								// is returned, the loaded original is disposed, and the window's
								// previous background is disposed before it is replaced.
								Image	normalImage	= FormImage.GetStretchAlignImage(image, size.Width, size.Height, backgroundImage.StretchMode, backgroundImage.Alignment, backColor.GetColor());
								if (normalImage != image)
									image.Dispose();
								if (Window.BackgroundImage != null)
									Window.BackgroundImage.Dispose();
								Window.BackgroundImage			= normalImage;
							}
							catch (Exception)
							{
							}

						}
						else
						{
							Window.BackgroundImage	= null;
						}
					}
					else
					{
						Window.BackgroundImage	= null;
					}
				}
			}
		}
	}
}
