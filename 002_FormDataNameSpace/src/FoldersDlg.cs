/*
 * Dialog that lists a folder-settings collection in a two-column grid of descriptions and paths.
 * When OK is pressed, it writes the grid's path cells back into the same FolderSettings objects,
 * matching rows by enumeration order. Cancel closes without touching the collection, and the
 * caller reads DialogResult to tell the two apart.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

using Dravenex.Windows.Forms;

namespace FormDataNameSpace
{
	public class FoldersDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private Dravenex.Windows.Forms.TableGrid tableGridFolders;
		private System.Windows.Forms.Label labelFolders;
		/// <summary>
		/// Owned by the caller and edited in place when OK is pressed.
		/// </summary>
		private FolderSettingsCollection FoldersSettings;
		private System.Resources.ResourceManager resources = null;
		private System.ComponentModel.Container components = null;

		public FoldersDlg(FolderSettingsCollection FoldersSettings)
		{
			this.FoldersSettings = FoldersSettings;

			InitializeComponent();
			// Must follow InitializeComponent, which creates the grid this fills.
			InitFoldersGrid();

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FoldersDlg));
			this.tableGridFolders = new Dravenex.Windows.Forms.TableGrid();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelFolders = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tableGridFolders
			// 
			this.tableGridFolders.AlternateColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.tableGridFolders, "tableGridFolders");
			this.tableGridFolders.BackColor = System.Drawing.SystemColors.Window;
			this.tableGridFolders.BackgroundColor = System.Drawing.SystemColors.Window;
			this.tableGridFolders.BorderStyle = Dravenex.Windows.Forms.BorderStyle.Single;
			this.tableGridFolders.CaptionColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridFolders.Col = -1;
			this.tableGridFolders.Flat = false;
			this.tableGridFolders.GridColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridFolders.HighLightColor = System.Drawing.SystemColors.Highlight;
			this.tableGridFolders.HighLightColorText = System.Drawing.SystemColors.ControlText;
			this.tableGridFolders.HorizontalGrid = true;
			this.tableGridFolders.IsEdited = false;
			this.tableGridFolders.Name = "tableGridFolders";
			this.tableGridFolders.Row = -1;
			this.tableGridFolders.RowCount = 0;
			this.tableGridFolders.RowHeight = 17;
			this.tableGridFolders.RowSelection = true;
			this.tableGridFolders.UseCaption = true;
			this.tableGridFolders.UseHScrollBar = true;
			this.tableGridFolders.UseVScrollBar = true;
			this.tableGridFolders.VerticalGrid = true;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelFolders
			// 
			resources.ApplyResources(this.labelFolders, "labelFolders");
			this.labelFolders.Name = "labelFolders";
			// 
			// FoldersDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelFolders);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tableGridFolders);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FoldersDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Taking the owner's font raises OnFontChanged, which then sets the bold label font
			// and the grid font.
			if(Owner != null)
				Font = Owner.Font;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			labelFolders.Font = new Font(Font, FontStyle.Bold);
			tableGridFolders.Font = Font;
		}


		#region Private Methods

		private void InitFoldersGrid()
		{
			resources = new System.Resources.ResourceManager("FormDataNameSpace.UI.Resource", GetType().Assembly);	
			
			tableGridFolders.Columns.Clear();
			tableGridFolders.HighLightColor = Color.CornflowerBlue;
			// Grid Caption "File types"
			MarkerGridElement stateText = new MarkerGridElement(tableGridFolders);
			stateText.Name = "Mark";
			stateText.Caption = resources.GetString("FilesTypes");
			stateText.BackColor = SystemColors.Control;
			stateText.Offset = new Size(2, 0);
			stateText.Width = 110;
			tableGridFolders.Columns.Add(stateText);

			// Grid Caption "Folder Path"
			FolderGridElement pathText = new FolderGridElement(tableGridFolders);
			pathText.Name = "Folder";
			pathText.Caption = resources.GetString("FolderPath");
			pathText.Offset = new Size(2, 0);
			// The path column takes the grid's remaining client width as measured at construction.
			pathText.Width = tableGridFolders.ClientRectangle.Width - stateText.Width - 1;
			tableGridFolders.Columns.Add(pathText);
			
			// Grid Loading
			int i=1;
			// Data rows start at 1, and RowCount ends one above the folder count: three folders
			// fill rows 1 to 3 and give RowCount 4.
			foreach(FolderSettings folderSet in FoldersSettings)
			{
				tableGridFolders[0, i] = folderSet.Description;
				tableGridFolders[1, i] = folderSet.Path;
				i++;
			}
			tableGridFolders.RowCount = i;
		}

		#endregion

		#region MouseEvents

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			int i=1;
			// Relies on the collection enumerating in the same order as when the grid was filled,
			// so row i maps to the same folder.
			foreach(FolderSettings folderSet in FoldersSettings)
			{
				folderSet.Path = tableGridFolders[1, i].ToString();
				i++;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion


	}
}
