/*
 * Exercises three Dravenex input controls: ListBoxEx selection by text, SpinBox clamping and
 * stepping, and TextBoxEx input masks. The text box test types through a subclass that raises
 * OnKeyPress for each character and inserts the character itself only when the control leaves the
 * key unhandled, as the window would.
 */
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using Xunit;

namespace Tests.Dravenex
{
    public class InputControlTests
    {
        /// <summary>
        /// Category and selectable are set separately, so the list can hold a heading (category,
        /// not selectable) and a placeholder (not a category, not selectable).
        /// </summary>
        static ListBoxItem Item(string text, bool category, bool selectable)
        {
            ListBoxItem item = new ListBoxItem();
            item.Text = text;
            item.IsCategory = category;
            item.IsSelectionable = selectable;
            return item;
        }

        [Fact]
        public void ListBoxExSelectsByTextAndNeverAHeadingOrAnUnselectableItem()
        {
            ListBoxEx list = new ListBoxEx();
            list.Items.Add(Item("Form variables", true, false));
            list.Items.Add(Item("Var1", false, true));
            list.Items.Add(Item("<Empty>", false, false));
            list.Items.Add(Item("Var2", false, true));

            // Var2 is found by its text at index 3, after the heading, Var1 and the placeholder.
            list.Select("Var2");
            Assert.Equal(3, list.SelectedIndex);
            Assert.Equal("Var2", list.SelectedItem.ToString());

            // A heading's text selects nothing, so the index drops to -1.
            list.Select("Form variables");
            Assert.Equal(-1, list.SelectedIndex);

            list.Select("Var1");
            // Index 2 is the unselectable placeholder, so the selection stays on Var1 at index 1.
            list.SelectedIndex = 2;
            Assert.Equal(1, list.SelectedIndex);
        }

        [Fact]
        public void SpinBoxKeepsValueWithinMinAndMaxAndStepsByStep()
        {
            SpinBox spin = new SpinBox();
            spin.Min = 0;
            spin.Max = 10;
            spin.Step = 4;
            int changes = 0;
            spin.ValueChange += delegate { changes++; };

            // Trace with step 4 in 0..10: 5, up to 9, up to 13 clamped to 10, down to 6, 2, then
            // -2 clamped to 0. The assignment and the five presses each change the value, which
            // gives the six events.
            spin.Value = 5;
            spin.UpButton();
            Assert.Equal(9, spin.Value);
            spin.UpButton();
            Assert.Equal(10, spin.Value);
            spin.DownButton(); spin.DownButton(); spin.DownButton();
            Assert.Equal(0, spin.Value);
            Assert.Equal(6, changes);

            spin.Value = 42;
            Assert.Equal(10, spin.Value);
            // Text above Max comes back as 10. In this setup unparseable text also gives 10, the
            // same as Max.
            Assert.Equal(10, spin.TextToNumericValue("99"));
            Assert.Equal(7, spin.TextToNumericValue("7"));
            Assert.Equal(10, spin.TextToNumericValue("seven"));
        }

        // Gives the test the typing the text box receives from the window.
        class TypedTextBoxEx : TextBoxEx
        {
            /// <summary>
            /// The character replaces the current selection, so it goes in at the caret. A handler
            /// that sets Handled refuses it.
            /// </summary>
            public void Type(string keys)
            {
                foreach (char c in keys)
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(c);
                    OnKeyPress(e);
                    if (!e.Handled)
                    {
                        SelectedText = c.ToString();
                    }
                }
            }
        }

        [Fact]
        public void TextBoxExRefusesInputOutsideItsMask()
        {
            TypedTextBoxEx box = new TypedTextBoxEx();
            // "1x2": the x is refused, giving "12". "9ab": the 9 is refused, and the a brings in
            // the "-" before it. "c" is refused once the mask is full.
            box.InputMask = "##-@@";

            box.Type("1x2");
            Assert.Equal("12", box.Text);
            // The literal is put in before the letter.
            box.Type("9ab");
            Assert.Equal("12-ab", box.Text);
            box.Type("c");
            Assert.Equal("12-ab", box.Text);

            // With no mask set, every character is accepted.
            TypedTextBoxEx free = new TypedTextBoxEx();
            free.Type("any text");
            Assert.Equal("any text", free.Text);
        }
    }
}
