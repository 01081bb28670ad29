using System;
using System.Globalization;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Whole-number spin box: Value stays between Min and Max, the arrows and the Up and Down
	/// keys move it by Step. Editable lets the number be typed. ValueChange is raised when Value
	/// changes.
	/// </summary>
	public class SpinBox : System.Windows.Forms.NumericUpDown
	{
		public event EventHandler ValueChange;

		public SpinBox()
		{
			Minimum = int.MinValue;
			Maximum = int.MaxValue;
		}

		public int Min
		{
			get	{	return (int)Minimum;	}
			set	{	Minimum = value;	}
		}

		public int Max
		{
			get	{	return (int)Maximum;	}
			set	{	Maximum = value;	}
		}

		public int Step
		{
			get	{	return (int)Increment;	}
			set	{	Increment = value;	}
		}

		/// <summary>
		/// Values past Min or Max are brought back to them.
		/// </summary>
		public new int Value
		{
			get	{	return (int)base.Value;	}
			set	{	base.Value = Math.Max(Minimum, Math.Min(Maximum, value));	}
		}

		public bool Editable
		{
			get	{	return !ReadOnly;	}
			set	{	ReadOnly = !value;	}
		}

		/// <summary>
		/// Caret position in the number's text.
		/// </summary>
		public int SelectionStart
		{
			set	{	Select(value, 0);	}
		}

		/// <summary>
		/// The number written in text, within Min and Max; Value when text is no number.
		/// </summary>
		public int TextToNumericValue(string text)
		{
			decimal number;
			if(!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
				&& !decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
				return Value;

			return (int)Math.Max(Minimum, Math.Min(Maximum, Math.Round(number)));
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);

			if(ValueChange != null)
				ValueChange(this, e);
		}
	}
}
