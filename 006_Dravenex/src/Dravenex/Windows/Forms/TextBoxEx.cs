using System;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Text box whose typed input follows InputMask: each mask character rules the character at
	/// its position, '#' a digit, '@' a letter, '*' any character, anything else that very
	/// character, which is put in by itself while typing. The text may not grow past the mask.
	/// An empty mask allows anything.
	/// </summary>
	public class TextBoxEx : System.Windows.Forms.TextBox
	{
		private string inputMask;

		public string InputMask
		{
			get	{	return inputMask;	}
			set	{	inputMask = value;	}
		}

		private static bool Matches(char maskChar, char c)
		{
			switch(maskChar)
			{
				case '#':	return char.IsDigit(c);
				case '@':	return char.IsLetter(c);
				case '*':	return true;
				default:	return maskChar == c;
			}
		}

		private static bool IsPlaceholder(char maskChar)
		{
			return maskChar == '#' || maskChar == '@' || maskChar == '*';
		}

		/// <summary>
		/// True when text fits the mask, character by character.
		/// </summary>
		public bool IsValid(string text)
		{
			if(inputMask == null || inputMask.Length == 0)
				return true;

			if(text.Length > inputMask.Length)
				return false;

			for(int i = 0; i < text.Length; i++)
				if(!Matches(inputMask[i], text[i]))
					return false;

			return true;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if(e.Handled || char.IsControl(e.KeyChar) || inputMask == null || inputMask.Length == 0)
				return;

			int start = SelectionStart;
			string text = Text.Remove(start, SelectionLength);

			// Literals of the mask before the typed character are put in first.
			string literals = "";
			for(int i = start; i < inputMask.Length && !IsPlaceholder(inputMask[i]) && inputMask[i] != e.KeyChar; i++)
				literals += inputMask[i];

			string result = text.Insert(start, literals + e.KeyChar);
			if(!IsValid(result))
			{
				e.Handled = true;
				return;
			}

			if(literals.Length > 0)
			{
				Text = text.Insert(start, literals);
				SelectionStart = start + literals.Length;
				SelectionLength = 0;
			}
		}
	}
}
