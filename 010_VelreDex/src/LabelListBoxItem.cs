/*
 * Represents one entry in a label list by path and owning document. It has a bindable selection
 * flag and a tooltip that is fetched from the owner on demand.
 */
using System.Windows.Controls;
using System.Windows;
using FenritorWindows.Media;
using Dravenex;

namespace VelreDex
{
	public class LabelListBoxItem : BindableObject
	{
		private bool _isSelected;


		public LabelListBoxItem(string path, DocumentDescription owner)
		{
			Path = path;
			Owner = owner;
		}
		public string Path { get; set; }
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		public DocumentDescription Owner { get; set; }

		public string ToolTip
		{
			get
			{
				// Get the info only when the property is inquired to speedup the list box filling.
					if (this is TemplateLabelItem && ((TemplateLabelItem)this).IsItemDirectory)
					{
						return null;
					}
					LabelInfo labelInfo;
					if (Owner.GetImageAndTooltipForPreview(Path, out labelInfo, false))
					{
						return labelInfo.Info;
					}
					else
					{
						return null;
					}
			}
		}

		/// <summary>
		/// Raising this notice makes bound views read ToolTip again, which queries the owner again.
		/// </summary>
		public void UpdateTooltip()
		{
			OnPropertyChanged("ToolTip");
		}
	}
}
