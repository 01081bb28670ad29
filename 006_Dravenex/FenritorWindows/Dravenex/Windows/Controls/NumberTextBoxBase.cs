using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// Text box for a number: the typed text is parsed into the value as it changes, and text that
    /// gives no valid value leaves the reason in ValidationString (the wizard pages report it).
    /// Up/Down and PageUp/PageDown step the value.
    /// </summary>
    public abstract class NumberTextBoxBase : TextBox
    {
        private string validationString;
        private bool updatingText;

        /// <summary>
        /// Why the current text gives no valid value; null when it does.
        /// </summary>
        public string ValidationString
        {
            get { return validationString; }
            protected set { validationString = value; }
        }

        /// <summary>
        /// Forgets the invalid state, also the one marked on this control's bindings.
        /// </summary>
        public void ClearValueInvalid()
        {
            validationString = null;
            LocalValueEnumerator values = GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                BindingExpression expression = BindingOperations.GetBindingExpression(this, values.Current.Property);
                if (expression != null)
                    Validation.ClearInvalid(expression);
            }
        }

        /// <summary>
        /// Parses the text into the value; returns why it can't, or null.
        /// </summary>
        protected abstract string ParseText(string text);

        /// <summary>
        /// The value as text.
        /// </summary>
        protected abstract string FormatValue();

        /// <summary>
        /// Adds steps (negative: down) to the value.
        /// </summary>
        protected abstract void Step(int steps, bool big);

        /// <summary>
        /// Shows the value as text, unless the change comes from the text itself.
        /// </summary>
        protected void UpdateText()
        {
            if (updatingText)
                return;
            updatingText = true;
            try
            {
                Text = FormatValue();
                validationString = null;
            }
            finally
            {
                updatingText = false;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (updatingText)
                return;
            updatingText = true;
            try
            {
                validationString = ParseText(Text);
            }
            finally
            {
                updatingText = false;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (validationString == null)
                UpdateText();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || IsReadOnly)
                return;
            switch (e.Key)
            {
                case Key.Up: Step(1, false); break;
                case Key.Down: Step(-1, false); break;
                case Key.PageUp: Step(1, true); break;
                case Key.PageDown: Step(-1, true); break;
                default: return;
            }
            UpdateText();
            SelectAll();
            e.Handled = true;
        }
    }
}
