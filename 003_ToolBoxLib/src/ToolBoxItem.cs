namespace ToolBoxLib
{
	public class ToolBoxItem
	{
		int nImageIndex;
		string Text;

		public ToolBoxItem ()
		{
			
		}

		/// <summary>
		/// Stored without a range check; AddItem uses it as the list row's image index.
		/// </summary>
		public int ImageIndex
		{
			get { return nImageIndex; }
			set { nImageIndex = value; }
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
