using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using FormDataNameSpace;
using FormDescriptorNameSpace;
using ToolBoxLib;

namespace FormDesigner
{
	/// <summary>
	/// The form designer's window: the toolbox on the left, the designed form in the middle and
	/// the property grid of the selection on the right. It is SharedDatas.FormDesigner, through
	/// which the form system's converters and editors reach the designed form.
	/// </summary>
	public class MainForm : Form
	{
		Plug.FormPreferences		Preferences		= new Plug.FormPreferences();
		object						Connection;
		FormGenerator.FormGenerator	Generator;
		ToolBoxTab					ToolBox			= new ToolBoxTab();
		ControlType[]				Kinds;
		PropertyGrid				Grid			= new PropertyGrid();
		FormDocument				ActiveDocument;
		string						ElementName;

		public MainForm(Plug.Connection Connection)
		{
			// The form system's shared context: the designer, its texts, the actions the plug-in
			// offers and the images of the property grid (blank placeholders).
			SharedDatas.FormDesigner		= this;
			SharedDatas.Resources			= new ResourceManager("FormDataNameSpace.UI.Resource", typeof(SharedDatas).Assembly);
			SharedDatas.AvailableActions	= Preferences.AvailableActions;
			SharedDatas.imgLtIcon			= new ImageList();
			for (int i = 0; i < 4; i++)
				SharedDatas.imgLtIcon.Images.Add(new Bitmap(16, 16));
			this.Connection			= Connection;
			FormDatas.Connection	= Connection;

			Text			= "Form Designer";
			IsMdiContainer	= true;
			ClientSize		= new Size(1000, 640);
			Menu			= new MainMenu(new MenuItem[] {
				new MenuItem("&File", new MenuItem[] {
					new MenuItem("&Open...", new EventHandler(Open_Click), Shortcut.CtrlO),
					new MenuItem("&Save", new EventHandler(Save_Click), Shortcut.CtrlS),
					new MenuItem("E&xit", new EventHandler(Exit_Click)) }),
				new MenuItem("&Form", new MenuItem[] {
					new MenuItem("&Test", new EventHandler(Test_Click), Shortcut.F5),
					new MenuItem("&Folders...", new EventHandler(Folders_Click)) }) });

			// The toolbox: the pointer, then each kind of control the plug-in lets forms use that
			// has a descriptor.
			ToolBox.Caption	= "Controls";
			System.Collections.ArrayList	kinds	= new System.Collections.ArrayList();
			kinds.Add(ControlType.Pointer);
			foreach (ControlType kind in Preferences.GetCtrlUsed())
				if (FormView.FormControlType(kind) != null)
					kinds.Add(kind);
			Kinds	= (ControlType[])kinds.ToArray(typeof(ControlType));
			foreach (ControlType kind in Kinds)
			{
				ToolBoxItem	item	= new ToolBoxItem();
				item.Caption	= kind.ToString();
				item.ImageIndex	= -1;
				ToolBox.AddItem(item);
			}
			ToolBox.ListV.SelectedIndexChanged	+= new EventHandler(ToolBox_SelectedIndexChanged);
			ToolBox.button.Text	= ToolBox.Caption;
			ToolBox.button.Dock	= DockStyle.Top;
			ToolBox.ListV.Dock	= DockStyle.Fill;
			Panel	toolBoxPanel	= new Panel();
			toolBoxPanel.Dock	= DockStyle.Left;
			toolBoxPanel.Width	= 140;
			toolBoxPanel.Controls.Add(ToolBox.ListV);
			toolBoxPanel.Controls.Add(ToolBox.button);

			Grid.Dock	= DockStyle.Right;
			Grid.Width	= 300;
			Grid.PropertyValueChanged	+= new PropertyValueChangedEventHandler(Grid_PropertyValueChanged);
			Controls.Add(Grid);
			Controls.Add(toolBoxPanel);
		}

		/// <summary>
		/// The document being designed (SharedDatas reads its FormDescriptor and View.Selection).
		/// </summary>
		public FormDocument _ActiveDocument
		{
			get { return ActiveDocument; }
		}

		public void Open(string FileName)
		{
			FormDocument	document;
			try
			{
				document	= new FormDocument(FileName);
			}
			catch (Exception)
			{
				MessageBox.Show(this, "Unable to open document: " + FileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (ActiveDocument != null)
				ActiveDocument.View.Window.Dispose();
			ActiveDocument	= document;
			ActiveDocument.View.SelectionChanged	+= new EventHandler(View_SelectionChanged);
			ActiveDocument.View.ControlAdded		+= new EventHandler(View_ControlAdded);
			ActiveDocument.View.Show(this);
			Text	= "Form Designer - " + Path.GetFileName(FileName);
			View_SelectionChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Test-runs a copy of the designed form, as the form generator runs it for the user.
		/// </summary>
		public FormGenerator.FormExecutionContext Test()
		{
			object	form	= null;
			FormDescriptor.Clone(ref form, ActiveDocument.FormDescriptor);
			if (Generator == null)
				Generator	= new FormGenerator.FormGenerator(this);
			return Generator.Execute((FormDocumentDescriptor)form, Connection, new Point(40, 40));
		}

		void View_SelectionChanged(object sender, EventArgs e)
		{
			FormControlElementCollection	selection	= ActiveDocument.View.Selection;
			ElementName	= selection.Count > 0 ? selection[0].Name : null;
			if (selection.Count > 0)
				Grid.SelectedObject	= selection[0];
			else
				Grid.SelectedObject	= ActiveDocument.FormDescriptor;
			Grid.Refresh();
		}

		void View_ControlAdded(object sender, EventArgs e)
		{
			ToolBox.ListV.SelectedIndices.Clear();
		}

		void ToolBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ActiveDocument != null)
				ActiveDocument.View.Kind	= ToolBox.ListV.SelectedIndices.Count > 0 ? Kinds[ToolBox.ListV.SelectedIndices[0]] : ControlType.Pointer;
		}

		/// <summary>
		/// Mono's grid sets a text property with the text itself, not through the property's
		/// converter as on Windows, and gives the new value as the old one; so a control's new
		/// name goes through its converter here, from the name it had (the converter refuses a
		/// name another control has and gives back the old one).
		/// </summary>
		void Grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			TypeConverter	converter	= e.ChangedItem.PropertyDescriptor.Converter;
			if (converter is PropertyDescriptorNameSpace.FormControlElementNameConverter)
			{
				FormControlElement	element	= (FormControlElement)Grid.SelectedObject;
				string				text	= element.Name;
				element.Name	= ElementName;
				element.Name	= ElementName	= (string)converter.ConvertFrom((ITypeDescriptorContext)e.ChangedItem, null, text);
			}
			ActiveDocument.View.UpdateWindow();
		}

		void Open_Click(object sender, EventArgs e)
		{
			OpenFileDialog	dialog	= new OpenFileDialog();
			dialog.Filter	= "Document (*.xmf)|*.xmf";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				Open(dialog.FileName);
		}

		void Save_Click(object sender, EventArgs e)
		{
			if (ActiveDocument != null)
				ActiveDocument.Save();
		}

		void Test_Click(object sender, EventArgs e)
		{
			if (ActiveDocument != null)
				Test();
		}

		void Folders_Click(object sender, EventArgs e)
		{
			if (new FoldersDlg(SharedDatas.FormSettings.DefaultFolders).ShowDialog(this) == DialogResult.OK)
				SharedDatas.FormSettings.Save();
		}

		void Exit_Click(object sender, EventArgs e)
		{
			Close();
		}

		[STAThread]
		static void Main(string[] args)
		{
			// The plug-in's connection asks the secure component for the label-design application.
			Plug.Connection	connection	= new Plug.Connection();
			if (!connection.IsLicenseFD())
			{
				MessageBox.Show("The form designer is not licensed.", "Form Designer");
				return;
			}
			Application.EnableVisualStyles();
			MainForm	designer	= new MainForm(connection);
			designer.Show();
			if (args.Length > 0)
				designer.Open(Path.GetFullPath(args[0]));
			Application.Run(designer);
		}
	}
}
