/*
 * Each Cell subclass holds the editing settings for one kind of input cell: a text box mask, combo
 * box editability and items, or a spin box range and step. The PropertyOrder numbers rank the
 * properties when the order-aware converters in PropertyDescriptorNameSpace sort them, and Name is
 * kept out of the grid.
 */
using System.ComponentModel;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	[TypeConverter(typeof(PropertyDescriptorNameSpace.CellConverter))]
	public class Cell
	{
		private string name;
		[Browsable(false)]
		public string Name
		{
			get {return name;}
			set {name = value;}
		}
	}

	public class TextBoxCell : Cell
	{
		public TextBoxCell()
		{
			// The mask starts empty rather than null, so a new cell's InputMask can be read
			// without a null check.
			inputMask = string.Empty;
		}

		private string inputMask;
		[PropertyOrder(10)]
		public string InputMask
		{
			get
			{
				return inputMask;
			}
			set
			{
				inputMask = value;
			}
		}
	}

	public class ComboBoxCell : Cell
	{
		public ComboBoxCell()
		{
			// Combo cells start editable, while SpinBoxCell leaves its own editable flag at the
			// default false.
			editable = true;
			inputMask = string.Empty;
		}

		private bool editable;
		[PropertyOrder(10)]
		public bool Editable
		{
			get {return editable;}
			set {editable = value;}
		}

		private string inputMask;
		/// <summary>
		/// The combo mask is hidden from the grid but can still be set from code.
		/// </summary>
		[PropertyOrder(20)]
		[Browsable(false)]
		public string InputMask
		{
			get
			{
				return inputMask;
			}
			set
			{
				inputMask = value;
			}
		}
		
		/// <summary>
		/// Items has no default and stays null until it is assigned.
		/// </summary>
		private string[] items;
		[PropertyOrder(30)]
		public string[] Items
		{
			get {return items;}
			set {items = value;}
		}
	}

	public class SpinBoxCell : Cell
	{
		public SpinBoxCell()
		{
			// A new spin box counts from 0 to 1000 in steps of 1.
			minValue = 0;
			maxValue = 1000;
			step = 1;
		}

		private bool editable;
		[PropertyOrder(10)]
		public bool Editable
		{
			get {return editable;}
			set {editable = value;}
		}

		private int minValue;
		[PropertyOrder(20)]
		public int MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}
		private int maxValue;
		[PropertyOrder(30)]
		public int MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}
		private int step;
		[PropertyOrder(40)]
		public int Step
		{
			get { return step; }
			set { step = value; }
		}
	}
}
