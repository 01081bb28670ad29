using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using FormDescriptorNameSpace;

namespace FormViewer
{
	/// <summary>
	/// The viewer's window: the thumbnails of the form documents (.xmf) of a folder on the left,
	/// the forms it runs as MDI children on the right.
	/// </summary>
	public class ViewerForm : System.Windows.Forms.Form
	{
		private ThumbnailsView thumbnailsView;
		private FormGenerator.FormGenerator formGenerator;
		private Plug.Connection connection;
		private FileSystemWatcher watcher;
		private string folder;
		private string[] fileNames = new string[0];

		/// <summary>
		/// The thumbnails' label previews and the forms run reach the host through the start's
		/// connection; without the host there are none.
		/// </summary>
		public ViewerForm(string folder, Plug.Connection connection)
		{
			this.folder = folder;
			this.connection = connection;

			this.Text = "Form viewer";
			this.IsMdiContainer = true;
			this.Size = new Size(900, 600);

			// The list is set first: the view reads it whenever a size changes.
			this.thumbnailsView = new ThumbnailsView();
			this.thumbnailsView.ThumbnailList = new ThumbnailCollection();
			this.thumbnailsView.ThumbnailSize = new Size(130, 150);
			this.thumbnailsView.PreviewSize = new Size(120, 110);
			this.thumbnailsView.Margin = new Size(10, 60);
			this.thumbnailsView.MarginBetweenThumbs = new Size(20, 30);
			this.thumbnailsView.FolderName = folder;
			this.thumbnailsView.MessageNoFile = "No form in this folder";
			this.thumbnailsView.Dock = DockStyle.Left;
			this.thumbnailsView.Width = 336;
			this.thumbnailsView.SelectedThumbnailExecute += new ThumbnailsView.SelectEventHandler(thumbnailsView_SelectedThumbnailExecute);

			Splitter splitter = new Splitter();
			splitter.Dock = DockStyle.Left;
			this.Controls.Add(splitter);
			this.Controls.Add(this.thumbnailsView);

			// The forms run as children of this window. Closing one of them leaves the plug-in's
			// connection open for the others.
			this.formGenerator = new FormGenerator.FormGenerator(this);
			this.formGenerator.CloseConnectionWhenQuitting = false;

			this.watcher = new FileSystemWatcher(folder, "*.xmf");
			this.watcher.SynchronizingObject = this;
			this.watcher.Created += new FileSystemEventHandler(watcher_Changed);
			this.watcher.Changed += new FileSystemEventHandler(watcher_Changed);
			this.watcher.Deleted += new FileSystemEventHandler(watcher_Changed);
			this.watcher.Renamed += new RenamedEventHandler(watcher_Changed);
			this.watcher.EnableRaisingEvents = true;

			ListForms();
		}

		/// <summary>
		/// One thumbnail per form document of the folder, in the order of their names.
		/// </summary>
		public void ListForms()
		{
			string[] files = Directory.GetFiles(folder, "*.xmf");
			Array.Sort(files);

			ThumbnailCollection list = new ThumbnailCollection();
			foreach (string file in files)
				list.Add(GetThumbnail(file));

			this.fileNames = files;
			this.thumbnailsView.ThumbnailList = list;
			if (this.thumbnailsView.SelectedIndex >= list.Count)
				this.thumbnailsView.SelectedIndex = -1;
			this.thumbnailsView.Invalidate();
		}

		/// <summary>
		/// The file name, and from the document its window title, its attached label and that
		/// label's preview; what cannot be read or drawn is left out.
		/// </summary>
		private Thumbnail GetThumbnail(string file)
		{
			Thumbnail thumbnail = new Thumbnail();
			thumbnail.FileName = Path.GetFileName(file);
			try
			{
				FormDocumentDescriptor form = new FormSerialization.FormSerializer().Load(file);
				thumbnail.Descriptions = new string[] { form.FormWindowElement.FormWindow.Title, form.FormDatas.AttachedLabel.Value };

				Image preview = this.connection.GetPreview(form.FormDatas.AttachedLabel.GetFullPathName(form));
				Size size = this.thumbnailsView.PreviewSize;
				double ratio = Math.Min((double)size.Width / preview.Width, (double)size.Height / preview.Height);
				thumbnail.Preview = new Bitmap(preview, (int)(preview.Width * ratio), (int)(preview.Height * ratio));
			}
			catch (Exception)
			{
			}
			return thumbnail;
		}

		private void thumbnailsView_SelectedThumbnailExecute()
		{
			int index = this.thumbnailsView.SelectedIndex;
			if (index >= 0 && index < this.fileNames.Length)
				this.formGenerator.Execute(this.fileNames[index], this.connection);
		}

		private void watcher_Changed(object sender, FileSystemEventArgs e)
		{
			ListForms();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.watcher.Dispose();
			base.Dispose(disposing);
		}
	}
}
