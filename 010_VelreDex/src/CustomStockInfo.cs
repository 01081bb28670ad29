/*
 * Copies the page and label layout of a DocumentDescription into one flat object. The constructor
 * reads sizes, grid counts, gaps, margins, sizing and orientation flags, corner and paper type
 * from the owner's Page and Label. After that, each value is an independent settable value-type
 * property that no longer follows the owner.
 */
namespace VelreDex
{
	public class CustomStockInfo
	{
		public CustomStockInfo(DocumentDescription owner)
		{
			// The owner and its Page and Label must be non-null, because they are read directly
			// here.
			PageWidth = owner.Page.RectWidth;
			PageHeight = owner.Page.RectHeight;
			LabelWidth = owner.Label.RectWidth;
			LabelHeight = owner.Label.RectHeight;

			Cols = owner.Page.Cols;
			Rows = owner.Page.Rows;
			HorzGap = owner.Page.HorizontalGap;
			VertGap = owner.Page.VerticalGap;
			LeftMargin = owner.Page.LeftMargin;
			TopMargin = owner.Page.TopMargin;
			PageAutoSize = owner.Page.AutomaticSizing;
			// PrinterMargin holds the page's AutomaticMargins flag, not a margin value.
			PrinterMargin = owner.Page.AutomaticMargins;
			Portrait = owner.Page.Portrait;
			Corner = owner.Label.Corner;
			PaperType = owner.Page.PaperType;
		}
		public int PageWidth { get; set; }
		public int PageHeight { get; set; }
		public int LabelWidth { get; set; }
		public int LabelHeight { get; set; }
		public int Cols { get; set; }
		public int Rows { get; set; }
		public int HorzGap { get; set; }
		public int VertGap { get; set; }
		public int LeftMargin { get; set; }
		public int TopMargin { get; set; }
		public int Corner { get; set; }
		public bool PageAutoSize { get; set; }
		public bool PrinterMargin { get; set; }
		public bool Portrait { get; set; }
		public int PaperType { get; set; }
	}
}
