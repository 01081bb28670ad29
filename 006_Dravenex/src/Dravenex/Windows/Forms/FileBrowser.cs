/*
 * Lists folders and files through the Shell32 namespace objects. The tree is filled lazily, each
 * node getting its sub-folders only when first expanded, and the list shows the items of
 * folderPath that pass the current filter patterns. Changes of folder, filter or mode all end in
 * FillList, which rebuilds the list and reselects the remembered name. Code that selects a tree
 * node or a list item sets the filling flag around the selection, so the handlers do not take it
 * as a user's choice. The tree follows FolderPath by walking down from the roots along the longest
 * matching node path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// File picker made of a folder tree (the desktop and the drives, read through the shell)
	/// and a list of the current folder's sub-folders and files, under a file type filter. In
	/// Folder mode the list holds folders only and a selected folder is reported instead of a
	/// file. Selecting an entry raises SelectedFileChanged; double clicking a file raises
	/// SelectedFileChoosed, double clicking a folder opens it.
	/// </summary>
	public class FileBrowser : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Handlers receive a full path, taken from the list item's Tag or from folderPath, not
		/// just a name.
		/// </summary>
		public delegate void FileEventHandler(string FileName);

		public event FileEventHandler SelectedFileChanged;
		public event FileEventHandler SelectedFileChoosed;

		/// <summary>
		/// Every folder read, for both the tree and the list, goes through this shell object's
		/// NameSpace.
		/// </summary>
		private Shell32.ShellClass shell = new Shell32.ShellClass();
		/// <summary>
		/// This is the Tag path of the desktop root node, and GetFolder maps it back to the desktop
		/// namespace. It falls back to the Personal folder when the shell gives no existing path.
		/// </summary>
		private string desktopPath;

		private TreeView treeFolders;
		private Splitter splitter;
		private ListView listFiles;
		private ComboBox comboFilter;
		private ImageList imageList;

		/// <summary>
		/// Only the name of this value is compared; null, or any name other than Folder, means file
		/// mode.
		/// </summary>
		private Enum mode;
		private string filterString;
		/// <summary>
		/// Holds the patterns of the selected filter; "*" lists every file until a filter is
		/// chosen.
		/// </summary>
		private string[] filterPatterns = { "*" };
		private string folderPath;
		private string fileSelectedName;
		private string folderSelectedName;
		/// <summary>
		/// True while this code sets a selection itself, so the selection handlers ignore the
		/// change.
		/// </summary>
		private bool filling;

		public FileBrowser()
		{
			imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth32Bit;
			imageList.Images.Add(MakeIcon(true));
			imageList.Images.Add(MakeIcon(false));

			treeFolders = new TreeView();
			treeFolders.Dock = DockStyle.Left;
			treeFolders.Width = 160;
			treeFolders.HideSelection = false;
			treeFolders.ImageList = imageList;
			treeFolders.BeforeExpand += new TreeViewCancelEventHandler(treeFolders_BeforeExpand);
			treeFolders.AfterSelect += new TreeViewEventHandler(treeFolders_AfterSelect);

			splitter = new Splitter();
			splitter.Dock = DockStyle.Left;

			listFiles = new ListView();
			listFiles.Dock = DockStyle.Fill;
			listFiles.View = View.List;
			listFiles.MultiSelect = false;
			listFiles.HideSelection = false;
			listFiles.SmallImageList = imageList;
			listFiles.SelectedIndexChanged += new EventHandler(listFiles_SelectedIndexChanged);
			listFiles.ItemActivate += new EventHandler(listFiles_ItemActivate);

			comboFilter = new ComboBox();
			comboFilter.Dock = DockStyle.Bottom;
			comboFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			comboFilter.SelectedIndexChanged += new EventHandler(comboFilter_SelectedIndexChanged);

			Controls.Add(listFiles);
			Controls.Add(splitter);
			Controls.Add(treeFolders);
			Controls.Add(comboFilter);

			// The tree roots are built at construction; the list stays empty until FolderPath is
			// set.
			FillRoots();
		}

		#region Properties

		/// <summary>
		/// File or Folder, as the value of any enum with those names.
		/// </summary>
		public Enum Mode
		{
			get	{	return mode;	}
			set
			{
				mode = value;
				// Files are not listed in folder mode, so the filter box is hidden there and the
				// list is refilled.
				comboFilter.Visible = !IsFolderMode;
				FillList();
			}
		}

		private bool IsFolderMode
		{
			get	{	return mode != null && mode.ToString() == "Folder";	}
		}

		/// <summary>
		/// "description|patterns|description|patterns...", patterns separated by ';'.
		/// </summary>
		public string FilterString
		{
			get	{	return filterString;	}
			set
			{
				filterString = value;

				comboFilter.Items.Clear();
				// Parts are read in pairs, and a trailing description without patterns is dropped.
				// For example, "Text|*.txt;*.log|All|*.*" gives two items: Text with "*.txt;*.log"
				// and All with "*.*".
				string[] parts = value == null ? new string[0] : value.Split('|');
				for(int i = 0; i + 1 < parts.Length; i += 2)
					comboFilter.Items.Add(new FilterItem(parts[i], parts[i + 1]));

				// Selecting the first item fires comboFilter_SelectedIndexChanged, which sets the
				// patterns and refills the list; when there are no items, that work is done here
				// instead.
				if(comboFilter.Items.Count > 0)
					comboFilter.SelectedIndex = 0;
				else
				{
					filterPatterns = new string[] { "*" };
					FillList();
				}
			}
		}

		/// <summary>
		/// The folder shown in the list.
		/// </summary>
		public string FolderPath
		{
			get	{	return folderPath;	}
			set
			{
				// The path is normalized so it compares equal to tree node paths in
				// SelectTreeNode. The folder selection is forgotten but the file name is kept, so
				// a file of that name in the new folder stays selected.
				folderPath = NormalizePath(value);
				folderSelectedName = null;
				FillList();
				SelectTreeNode(folderPath);
			}
		}

		/// <summary>
		/// Name of the selected file in the folder, or null.
		/// </summary>
		public string FileSelectedName
		{
			get	{	return fileSelectedName;	}
			set
			{
				fileSelectedName = value;
				// Selects the file of that name in the current list if there is one; the name is
				// kept even when no item matches.
				SelectListItem(value, false);
			}
		}

		/// <summary>
		/// Name of the selected sub-folder in the folder, or null.
		/// </summary>
		public string FolderSelectedName
		{
			get	{	return folderSelectedName;	}
		}

		#endregion

		#region Folder tree

		private static string NormalizePath(string path)
		{
			// Null and empty paths pass through unchanged.
			if(path == null || path.Length == 0)
				return path;

			// Backslashes become the separator only where the separator is '/'.
			if(Path.DirectorySeparatorChar == '/')
				path = path.Replace('\\', '/');

			// Trailing separators are removed, except on a root: C:\ stays C:\ and "/" stays "/",
			// while C:\Temp\ becomes C:\Temp.
			string trimmed = path.TrimEnd(Path.DirectorySeparatorChar);
			if(trimmed.Length == 0 || trimmed.EndsWith(":"))
				return trimmed + Path.DirectorySeparatorChar;

			return trimmed;
		}

		private Shell32.Folder GetFolder(string path)
		{
			// The desktop path opens the desktop namespace, the same one the root node was built
			// from, rather than the folder found at that path.
			if(path == desktopPath)
				return shell.NameSpace(Win32.ShellFolder.CSIDL_DESKTOP);

			return shell.NameSpace(path);
		}

		private void FillRoots()
		{
			treeFolders.Nodes.Clear();

			Shell32.Folder desktop = shell.NameSpace(Win32.ShellFolder.CSIDL_DESKTOP);
			if(desktop != null)
			{
				desktopPath = ShellFolder.GetPath(desktop);
				if(desktopPath == null || !Directory.Exists(desktopPath))
					desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

				treeFolders.Nodes.Add(MakeNode(ShellFolder.GetName(desktop), desktopPath));
			}

			// Each logical drive, as returned (for example C:\), serves as both the node text and
			// its path.
			foreach(string drive in Environment.GetLogicalDrives())
				treeFolders.Nodes.Add(MakeNode(drive, drive));
		}

		private TreeNode MakeNode(string text, string path)
		{
			TreeNode node = new TreeNode(text, 0, 0);
			node.Tag = path;
			// Placeholder child, replaced by the sub-folders when the node is expanded.
			node.Nodes.Add(new TreeNode(""));
			return node;
		}

		private void FillNode(TreeNode node)
		{
			// An unfilled node holds exactly one child, the placeholder, whose Tag is null. A
			// filled node has real children with paths, or none at all, so expanding it again does
			// nothing.
			if(node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
				return;

			// The placeholder is removed before reading, so a folder the shell cannot open ends up
			// with no children and is not read again.
			node.Nodes.Clear();
			Shell32.Folder folder = GetFolder((string)node.Tag);
			if(folder == null)
				return;

			// Only folders are added, skipping names that start with a dot, and each gets its own
			// placeholder.
			foreach(Shell32.FolderItem item in folder.Items())
				if(item.IsFolder && !item.Name.StartsWith("."))
					node.Nodes.Add(MakeNode(item.Name, item.Path));
		}

		private void treeFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			FillNode(e.Node);
		}

		private void treeFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Programmatic selections (filling) and placeholder nodes are ignored; a user's choice
			// opens that folder and forgets both selected names.
			if(filling || e.Node.Tag == null)
				return;

			folderPath = (string)e.Node.Tag;
			folderSelectedName = null;
			fileSelectedName = null;
			FillList();
		}

		/// <summary>
		/// Opens the tree down to the node of path, when it lies under one of the roots.
		/// </summary>
		private void SelectTreeNode(string path)
		{
			if(path == null)
				return;

			// Walks down one level at a time, keeping in found the deepest node whose path is
			// either path itself or one of its ancestors.
			TreeNode found = null;
			TreeNodeCollection nodes = treeFolders.Nodes;
			while(nodes != null)
			{
				TreeNode next = null;
				foreach(TreeNode node in nodes)
				{
					string nodePath = node.Tag as string;
					if(nodePath == null)
						continue;
					// The separator is appended before the prefix test so that C:\Temp does not
					// claim C:\Temp2; drive roots already end with one.
					string prefix = nodePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? nodePath : nodePath + Path.DirectorySeparatorChar;
					if(path == nodePath || path.StartsWith(prefix))
					{
						// The longest matching path wins, so for a path inside the desktop folder
						// the desktop node is preferred over its drive.
						if(next == null || nodePath.Length > ((string)next.Tag).Length)
							next = node;
					}
				}
				if(next == null)
					break;

				found = next;
				// An exact match ends the walk; otherwise the node's sub-folders are loaded so the
				// next level can be searched.
				if(path == (string)next.Tag)
					break;
				FillNode(next);
				nodes = next.Nodes;
			}

			if(found != null)
			{
				// Setting SelectedNode raises AfterSelect, and the filling flag keeps that handler
				// from clearing the selected names and refilling the list.
				filling = true;
				try
				{
					found.EnsureVisible();
					treeFolders.SelectedNode = found;
				}
				finally
				{
					filling = false;
				}
			}
		}

		#endregion

		#region File list

		private bool MatchesFilter(string name)
		{
			foreach(string pattern in filterPatterns)
			{
				// Turns a wildcard into an anchored regex, so *.txt is escaped and rewritten as
				// ^.*\.txt$, and ? matches one character. Spaces around a pattern are trimmed, and
				// case is ignored.
				string regex = "^" + Regex.Escape(pattern.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$";
				// *.* counts as every file, including names without a dot.
				if(pattern.Trim() == "*.*" || Regex.IsMatch(name, regex, RegexOptions.IgnoreCase))
					return true;
			}
			return false;
		}

		private void FillList()
		{
			listFiles.BeginUpdate();
			listFiles.Items.Clear();

			Shell32.Folder folder = folderPath == null ? null : GetFolder(folderPath);
			if(folder != null)
			{
				foreach(Shell32.FolderItem item in folder.Items())
				{
					// Names starting with a dot are left out in both modes.
					if(item.Name.StartsWith("."))
						continue;

					// Folders are always listed so the user can move down into them; files are
					// listed only in file mode and when a pattern matches. Image index 0 marks a
					// folder and 1 a file, and the selection code tells the two apart by that
					// index.
					if(item.IsFolder)
						listFiles.Items.Add(new ListViewItem(item.Name, 0)).Tag = item.Path;
					else if(!IsFolderMode && MatchesFilter(item.Name))
						listFiles.Items.Add(new ListViewItem(item.Name, 1)).Tag = item.Path;
				}
			}
			listFiles.EndUpdate();

			// After the refill, the remembered name of the kind this mode reports is selected
			// again.
			SelectListItem(IsFolderMode ? folderSelectedName : fileSelectedName, IsFolderMode);
		}

		private void SelectListItem(string name, bool isFolder)
		{
			filling = true;
			try
			{
				foreach(ListViewItem item in listFiles.Items)
				{
					// An item is selected only when both its text and its kind match, and all
					// other items are cleared; a null name therefore clears the selection.
					bool select = name != null && item.Text == name && (item.ImageIndex == 0) == isFolder;
					item.Selected = select;
					if(select)
						item.EnsureVisible();
				}
			}
			finally
			{
				filling = false;
			}
		}

		private void listFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selections made by this code raise nothing, and neither does the moment when nothing
			// is selected.
			if(filling || listFiles.SelectedItems.Count == 0)
				return;

			ListViewItem item = listFiles.SelectedItems[0];
			bool isFolder = item.ImageIndex == 0;

			// In file mode, clicking a folder changes no state and raises nothing; the folder
			// opens only on a double click.
			if(isFolder && !IsFolderMode)
				return;

			if(isFolder)
				folderSelectedName = item.Text;
			else
				fileSelectedName = item.Text;

			if(SelectedFileChanged != null)
				SelectedFileChanged((string)item.Tag);
		}

		private void listFiles_ItemActivate(object sender, EventArgs e)
		{
			if(listFiles.SelectedItems.Count == 0)
				return;

			ListViewItem item = listFiles.SelectedItems[0];
			if(item.ImageIndex == 0)
			{
				// The file name is cleared first so that the refill done by FolderPath selects
				// nothing carried over from the old folder. In folder mode the opened folder is
				// then reported as the selection.
				fileSelectedName = null;
				FolderPath = (string)item.Tag;
				if(IsFolderMode && SelectedFileChanged != null)
					SelectedFileChanged(folderPath);
			}
			else if(SelectedFileChoosed != null)
			{
				SelectedFileChoosed((string)item.Tag);
			}
		}

		private void comboFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			FilterItem filter = comboFilter.SelectedItem as FilterItem;
			// When no item is selected every file is listed; otherwise the patterns are split on
			// ';' and later trimmed by MatchesFilter.
			filterPatterns = filter == null ? new string[] { "*" } : filter.Patterns.Split(';');
			FillList();
		}

		/// <summary>
		/// One entry of the filter box; the box shows its Description through ToString.
		/// </summary>
		private class FilterItem
		{
			public string Description;
			public string Patterns;

			public FilterItem(string description, string patterns)
			{
				Description = description;
				Patterns = patterns;
			}

			public override string ToString()
			{
				return Description;
			}
		}

		/// <summary>
		/// The folder image must be added first and the file image second, because indices 0 and 1
		/// stand for those kinds in both the tree and the list.
		/// </summary>
		private static Image MakeIcon(bool folder)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using(Graphics g = Graphics.FromImage(bitmap))
			{
				if(folder)
				{
					g.FillRectangle(Brushes.Goldenrod, 1, 4, 14, 10);
					g.FillRectangle(Brushes.Goldenrod, 1, 2, 6, 3);
				}
				else
				{
					g.FillRectangle(Brushes.White, 3, 1, 10, 14);
					g.DrawRectangle(Pens.Gray, 3, 1, 10, 14);
				}
			}
			return bitmap;
		}

		#endregion
	}

	/// <summary>
	/// The file browser of the older Windows versions; the same browser here.
	/// </summary>
	public class FileBrowser98NT : FileBrowser
	{
	}
}
