using System;
using System.Drawing;
using System.Windows.Forms;

using FormDataNameSpace;
using FormDescriptorNameSpace;

namespace FormDesigner
{
	/// <summary>
	/// The design view of a form document: the form's window in design mode with its real
	/// controls. A click selects a control, a drag moves it, a drag from its lower right corner
	/// resizes it; a click on the window adds a control of the kind chosen in the toolbox.
	/// </summary>
	public class FormView
	{
		const int						Grip		= 6;

		FormDocument					document;
		FormControlElementCollection	selection	= new FormControlElementCollection();
		ControlType						kind		= ControlType.Pointer;
		Point							dragStart;
		Rectangle						startBounds;
		bool							dragging;
		bool							sizing;
		bool							updating;

		public event EventHandler		SelectionChanged;
		public event EventHandler		ControlAdded;

		public FormView(FormDocument Document)
		{
			document	= Document;
		}

		public FormControlElementCollection Selection
		{
			get { return selection; }
		}

		/// <summary>
		/// The kind of control the next click on the window adds; Pointer adds none.
		/// </summary>
		public ControlType Kind
		{
			get { return kind; }
			set { kind = value; }
		}

		public Form Window
		{
			get { return document.FormDescriptor.FormWindowElement.WinUIForm; }
		}

		/// <summary>
		/// Builds the window and its controls in design mode and shows it in the designer, which
		/// must be shown first: a control counts as visible only once its window is.
		/// </summary>
		public void Show(Form MdiParent)
		{
			FormDocumentDescriptor	form	= document.FormDescriptor;
			form.RunMode	= FormDocumentDescriptor.RunModes.Design;
			form.CreateUIControls();
			foreach (FormControlElement element in form.FormWindowElement.FormControlElements)
				Attach(element);
			Window.MdiParent	= MdiParent;
			Window.StartPosition	= FormStartPosition.Manual;
			Window.Location		= Point.Empty;
			Window.MouseDown	+= new MouseEventHandler(Window_MouseDown);
			Window.Paint		+= new PaintEventHandler(Window_Paint);
			form.Changed		+= new FormDocumentDescriptor.ChangedEventHandler(UpdateWindow);
			Window.Show();
			UpdateWindow();
			Window.SizeChanged	+= new EventHandler(Window_SizeChanged);
		}

		/// <summary>
		/// Brings the window and its controls in line with the descriptors.
		/// </summary>
		public void UpdateWindow()
		{
			updating	= true;
			document.FormDescriptor.UpdateForm();
			updating	= false;
			Window.Invalidate();
		}

		public void Select(FormControlElement Element)
		{
			selection.Clear();
			if (Element != null)
				selection.Add(Element);
			Window.Invalidate();
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds a control of the given kind at the given place in the window: its descriptor takes
		/// the size, colours and font of a new control of that kind.
		/// </summary>
		public FormControlElement AddControl(ControlType Kind, Point Location)
		{
			FormDocumentDescriptor	form	= document.FormDescriptor;
			FormControlElement		element	= new FormControlElement();
			element.FormControl			= (FormControl)Activator.CreateInstance(FormControlType(Kind));
			element.FormControl.Type	= Kind;
			int	n	= 1;
			while (ElementNamed(Kind.ToString() + n) != null)
				n++;
			element.Name	= Kind.ToString() + n;
			((FixedContents)element.Contents.Value).Text	= element.Name;
			form.FormWindowElement.FormControlElements.Add(element);
			element.CreateControlWithFormControl(form, Window);
			element.FormControl.UpdateFormControlWithControl(form, element.Control);
			element.FormControl.Location	= Location;
			element.UpdateControlWithFormControlElement(form);
			Attach(element);
			if (ControlAdded != null)
				ControlAdded(this, EventArgs.Empty);
			Select(element);
			return element;
		}

		/// <summary>
		/// The descriptor class of a control kind (FormTextBox for TextBox ...), null when there is
		/// none.
		/// </summary>
		public static Type FormControlType(ControlType Kind)
		{
			return typeof(FormControl).Assembly.GetType("FormDescriptorNameSpace.Form" + Kind);
		}

		FormControlElement ElementNamed(string Name)
		{
			foreach (FormControlElement element in document.FormDescriptor.FormWindowElement.FormControlElements)
				if (element.Name == Name)
					return element;
			return null;
		}

		FormControlElement ElementOf(object Control)
		{
			foreach (FormControlElement element in document.FormDescriptor.FormWindowElement.FormControlElements)
				if (element.Control == Control)
					return element;
			return null;
		}

		void Attach(FormControlElement Element)
		{
			Element.FormControl.DefineDimSizeable(Element.Control);
			Element.Control.MouseDown	+= new MouseEventHandler(Control_MouseDown);
			Element.Control.MouseMove	+= new MouseEventHandler(Control_MouseMove);
			Element.Control.MouseUp		+= new MouseEventHandler(Control_MouseUp);
		}

		void Control_MouseDown(object sender, MouseEventArgs e)
		{
			FormControlElement	element	= ElementOf(sender);
			if (element == null || e.Button != MouseButtons.Left)
				return;
			Select(element);
			Control	control	= element.Control;
			dragStart	= control.PointToScreen(e.Location);
			startBounds	= control.Bounds;
			sizing		= e.X >= control.Width - Grip && e.Y >= control.Height - Grip
				&& (element.FormControl.IsHorzSizeable || element.FormControl.IsVertSizeable);
			dragging	= true;
		}

		void Control_MouseMove(object sender, MouseEventArgs e)
		{
			FormControlElement	element	= ElementOf(sender);
			if (!dragging || element == null)
				return;
			Point	p	= element.Control.PointToScreen(e.Location);
			int		dx	= p.X - dragStart.X;
			int		dy	= p.Y - dragStart.Y;
			if (sizing)
				element.Control.Size	= new Size(startBounds.Width + (element.FormControl.IsHorzSizeable ? dx : 0),
					startBounds.Height + (element.FormControl.IsVertSizeable ? dy : 0));
			else
				element.Control.Location	= new Point(startBounds.X + dx, startBounds.Y + dy);
			Window.Invalidate();
		}

		/// <summary>
		/// The move or resize goes back into the control's descriptor.
		/// </summary>
		void Control_MouseUp(object sender, MouseEventArgs e)
		{
			FormControlElement	element	= ElementOf(sender);
			if (!dragging || element == null)
				return;
			dragging	= false;
			if (element.Control.Bounds != startBounds)
			{
				element.FormControl.UpdateFormControlWithControl(document.FormDescriptor, element.Control);
				if (SelectionChanged != null)
					SelectionChanged(this, EventArgs.Empty);
			}
		}

		void Window_MouseDown(object sender, MouseEventArgs e)
		{
			if (kind != ControlType.Pointer && FormControlType(kind) != null)
				AddControl(kind, e.Location);
			else
				Select(null);
		}

		void Window_SizeChanged(object sender, EventArgs e)
		{
			if (!updating)
				document.FormDescriptor.FormWindowElement.FormWindow.UpdateFormWindowWithWindow(Window);
		}

		void Window_Paint(object sender, PaintEventArgs e)
		{
			foreach (FormControlElement element in selection)
			{
				Rectangle	r	= element.Control.Bounds;
				r.Inflate(2, 2);
				e.Graphics.DrawRectangle(Pens.Blue, r);
				e.Graphics.FillRectangle(Brushes.Blue, r.Right - Grip, r.Bottom - Grip, Grip, Grip);
			}
		}
	}
}
