/*
 * Extends a label list entry so it can stand for a folder in a tree. It records whether the path
 * is a directory and whether the entry has child folders. It also creates, on first read, an
 * observable collection of child items that bound views can watch.
 */
using System.Windows.Controls;
using System.Windows;
using FenritorWindows.Media;
using System.Collections.ObjectModel;
using Dravenex;
using Dravenex.Windows;

namespace VelreDex
{
	/// <summary>
	/// A LabelListBoxItem that can have children (it can be a folder)
	/// </summary>
	public class TemplateLabelItem : LabelListBoxItem
	{
		private bool _isDirectory;
		private bool _hasChildFolders;
		private ObservableCollection<GenericItemData<TemplateLabelItem>> _childItems;

		/// <summary>
		/// This shorter constructor makes a plain template entry that is not a directory and has no
		/// child folders.
		/// </summary>
		public TemplateLabelItem(string path, DocumentDescription owner) : this(path, false, false, owner)
		{
		}

		public TemplateLabelItem(string path, bool isDirectory, bool hasChildFolders, DocumentDescription owner) :
			base(path, owner)
		{
			_isDirectory = isDirectory;
			_hasChildFolders = hasChildFolders;
		}

		public bool IsItemDirectory { get { return _isDirectory; } }

		public ObservableCollection<GenericItemData<TemplateLabelItem>> Items
		{
			get
			{
				if (_childItems == null)
				{
					_childItems = new ObservableCollection<GenericItemData<TemplateLabelItem>>();
				}
				return _childItems;
			}
		}
		/// <summary>
		/// HasChildFolders can be changed after construction but raises no change notice, unlike
		/// IsSelected in the base class.
		/// </summary>
		public bool HasChildFolders { get { return _hasChildFolders; } set { _hasChildFolders = value; } }
	}
}
