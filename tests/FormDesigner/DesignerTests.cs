/*
 * Opens the form designer on a temporary copy of the order sample and drives it like a user. It
 * places a toolbox control with a click, edits properties through the grid's converters and
 * editors, moves and resizes with the mouse, saves, and does a test run. Modal dialogs and message
 * boxes are answered from Application.Idle handlers that run inside their loops. Protected and
 * private members are reached by reflection. The constructor changes the current directory and
 * Dispose restores it, after closing run windows and deleting the copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using FormDataNameSpace;
using FormDescriptorNameSpace;
using FormDesigner;
using Xunit;

namespace Tests.FormDesigner
{
    /// <summary>
    /// The form designer on a copy of samples/order.xmf, with a host stand-in that the test
    /// licenses (its label, samples/order.lab, is named relative to the repository root, the
    /// current folder while a test runs): clicks and drags reach the design view as the mouse's,
    /// edits go through the property grid's items and their converters and editors.
    /// </summary>
    [Collection("WinForms")]
    public class DesignerTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore the directory the constructor replaces.
        /// </summary>
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// A unique copy, so saving never writes to the sample.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xmf");
        private readonly MainForm _designer;

        public DesignerTests()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test binaries to the folder that holds samples/order.xmf.
            while (!File.Exists(Path.Combine(dir.FullName, "samples", "order.xmf")))
                dir = dir.Parent;
            Environment.CurrentDirectory = dir.FullName;
            File.Copy(Path.Combine(dir.FullName, "samples", "order.xmf"), _file);
            var app = new LabelManager2.Application();
            // The application is marked licensed before the designer connects to it.
            app.ProductInfos.Licensed = true;
            _designer = new MainForm(new Plug.Connection(app));
            _designer.Show();
            _designer.Open(_file);
        }

        public void Dispose()
        {
            // ToList copies the run windows first, because closing a form changes OpenForms.
            foreach (Form form in Application.OpenForms.OfType<FormPreview>().ToList())
                form.Close();
            _designer.Close();
            File.Delete(_file);
            Environment.CurrentDirectory = _oldDirectory;
        }

        /// <summary>Runs <paramref name="action"/>, which shows a message box: closes it and gives its text.</summary>
        internal static string Message(System.Action action)
        {
            string text = null;
            // Idle fires while the box's modal loop waits. The handler reads the box's private
            // text field and then closes the box, which lets action return.
            EventHandler idle = delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                // Removed in finally so no later test still closes message boxes.
                Application.Idle -= idle;
            }
            // Stays null when no message box appeared.
            return text;
        }

        private FormView View
        {
            get { return _designer._ActiveDocument.View; }
        }

        private PropertyGrid Grid()
        {
            return _designer.Controls.OfType<PropertyGrid>().Single();
        }

        private static void Mouse(Control control, string what, int x, int y)
        {
            // Calls the protected OnMouseDown, OnMouseMove or OnMouseUp by name, with one left
            // click at (x, y).
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>The grid item of a property, found by name under the grid's root.</summary>
        private GridItem Item(params string[] path)
        {
            // The walk starts from the selected item, because the grid gives access to its root
            // only through parents.
            GridItem item = Grid().SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            foreach (string name in path)
                item = Find(item, name);
            return item;
        }

        /// <summary>
        /// Looks only at direct children, descends only into categories, and returns null when the
        /// name is not found.
        /// </summary>
        private static GridItem Find(GridItem parent, string name)
        {
            foreach (GridItem child in parent.GridItems)
            {
                if (child.PropertyDescriptor != null && child.PropertyDescriptor.Name == name)
                    return child;
                if (child.GridItemType == GridItemType.Category)
                {
                    GridItem found = Find(child, name);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        [Fact]
        public void TextBoxAddedFromTheToolboxOffersTheFormsAndLabelsVariablesOnceItsContentsIsVariable()
        {
            // The toolbox is the only list in the designer's only panel. Selecting the entry and
            // pressing on the design window places the control at that point.
            ListView toolbox = _designer.Controls.OfType<Panel>().Single().Controls.OfType<ListView>().Single();
            ListViewItem textBox = toolbox.Items.Cast<ListViewItem>().Single(i => i.Text == "TextBox");
            textBox.Selected = true;
            Mouse(View.Window, "Down", 300, 400);

            FormControlElement element = (FormControlElement)Grid().SelectedObject;
            Assert.Equal("TextBox1", element.Name);
            Assert.IsType<FormTextBox>(element.FormControl);
            Assert.Equal(new Point(300, 400), element.FormControl.Location);
            Assert.Same(element.Control, View.Window.Controls["TextBox1"]);

            // Entry 1 of the type's standard values is the variable type.
            GridItem type = Item("Contents", "Type");
            TypeConverter converter = type.PropertyDescriptor.Converter;
            // The grid hands back the text of the entry chosen, a string of its own.
            string variable = new string(((string)converter.GetStandardValues((ITypeDescriptorContext)type)[1]).ToCharArray());
            type.PropertyDescriptor.SetValue(element.Contents, converter.ConvertFrom((ITypeDescriptorContext)type, null, variable));
            Assert.Equal(Contents.TypeContents.Variable, element.Contents.Type);

            GridItem value = Item("Contents", "Value");
            Assert.True(value.PropertyDescriptor.Converter.GetStandardValuesSupported((ITypeDescriptorContext)value));
            // The offered names list the form's variables first, then the label's.
            Assert.Equal(new object[] { "Operator", "Customer", "Express", "Size", "Product", "Code" }, value.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)value).Cast<object>().ToArray());
            value.PropertyDescriptor.SetValue(element.Contents, value.PropertyDescriptor.Converter.ConvertFrom((ITypeDescriptorContext)value, null, "Operator"));
            // In design mode the text box shows the name of its variable.
            Assert.Equal("Operator", element.Control.Text);
        }

        [Fact]
        public void VariablesDialogOfTheFormAddsAndRenamesAVariableAndRefusesADuplicateName()
        {
            // Clearing the selection makes the grid show the form itself, with its FormDatas.
            View.Select(null);
            GridItem item = Item("FormDatas", "Variables");
            VariableCollection variables = (VariableCollection)item.Value;
            var editor = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            string refused = null;
            int step = 0;
            EventHandler idle = null;
            idle = delegate
            {
                Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (message != null)
                {
                    refused = message.Text;
                    message.Close();
                    return;
                }
                VariableCollectionControl control = Application.OpenForms.Cast<Form>()
                    .SelectMany(f => f.Controls.OfType<VariableCollectionControl>()).FirstOrDefault();
                // Step limits the editing to the first time the variables control appears.
                if (control == null || step > 0)
                    return;
                step = 1;
                // The handler is off while the control is driven, and is put back only around the
                // duplicate rename, which raises a message box.
                Application.Idle -= idle;
                TableGrid grid = Child<TableGrid>(control, "tableGridFormVariables");
                Child<Button>(control, "buttonAddFormVar").PerformClick();
                // The add opens an editor on the new row, and this commits it. Row 2 then holds
                // the default name VarForm0.
                grid.CloseEditor(true);
                Assert.Equal("VarForm0", grid[1, 2]);
                Application.Idle += idle;
                Rename(grid, 2, "Operator");
                Application.Idle -= idle;
                // Renaming to the existing Operator is refused, and the row keeps VarForm0.
                Assert.Equal("VarForm0", grid[1, 2]);
                Rename(grid, 2, "Shift");
                Child<Button>(control, "buttonOK").PerformClick();
            };
            Application.Idle += idle;
            try
            {
                editor.EditValue((ITypeDescriptorContext)item, (IServiceProvider)item, variables);
            }
            finally
            {
                Application.Idle -= idle;
            }

            Assert.Equal(1, step);
            Assert.Equal(SharedDatas.Resources.GetString("DuplicatedVariableName"), refused);
            // Shift takes the new variable's place after Operator, ahead of the label variables.
            Assert.Equal(new[] { "Operator", "Shift", "Customer", "Express", "Size", "Product", "Code" }, variables.Cast<Variable>().Select(v => v.Name).ToArray());
            // The collection is edited in place and stays the one held by the form descriptor.
            Assert.Same(variables, _designer._ActiveDocument.FormDescriptor.FormDatas.Variables);
        }

        private static T Child<T>(object control, string name)
        {
            // Reads a private field of the control by its name.
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        private static void Rename(TableGrid grid, int row, string name)
        {
            // The editor opened on column 1 of the row is the grid's only TextBox.
            // CloseEditor(true) writes its text back.
            grid.OpenEditor(1, row);
            grid.Controls.OfType<TextBox>().Single().Text = name;
            grid.CloseEditor(true);
        }

        [Fact]
        public void ControlRenamedInTheGridToAnotherControlsNameIsRefused()
        {
            // Element 1 is the Customer control.
            FormControlElement customer = _designer._ActiveDocument.FormDescriptor.FormWindowElement.FormControlElements[1];
            View.Select(customer);
            Item("Name").Select();
            // Reaches the grid's private view and its inline text box to type the new name, then
            // Enter commits it.
            Control view = Child<Control>(Grid(), "property_grid_view");
            Child<TextBox>(Child<Control>(view, "grid_textbox"), "textbox").Text = "Operator";

            string message = Message(() => typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { Keys.Enter }));

            Assert.Equal(SharedDatas.Resources.GetString("ElementNameExistAlready"), message);
            // The refused name leaves the element's name unchanged.
            Assert.Equal("Customer", customer.Name);
        }

        [Fact]
        public void FileThatCannotBeOpenedIsReportedAndTheDesignStays()
        {
            FormDocument document = _designer._ActiveDocument;
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xmf");

            // The message names the file, and the open document stays active.
            Assert.Equal("Unable to open document: " + missing, Message(() => _designer.Open(missing)));
            Assert.Same(document, _designer._ActiveDocument);
        }

        [Fact]
        public void ControlMovedAndResizedInDesignModeIsSavedAndLoadedAgain()
        {
            FormControlElement element = _designer._ActiveDocument.FormDescriptor.FormWindowElement.FormControlElements[7];
            Assert.Equal("Products", element.Name);
            Control grid = element.Control;

            // The drag from (10,10) to (30,15) moves the control by (20,5), to (32,195). It
            // selects the control as well.
            Mouse(grid, "Down", 10, 10);
            Mouse(grid, "Move", 30, 15);
            Mouse(grid, "Up", 30, 15);
            Assert.Same(element, View.Selection[0]);
            Assert.Equal(new Point(32, 195), element.FormControl.Location);

            // From the lower right corner: the grid grows both ways.
            Mouse(grid, "Down", 265, 117);
            Mouse(grid, "Move", 285, 137);
            Mouse(grid, "Up", 285, 137);
            Assert.Equal(new Size(288, 140), element.FormControl.Size);

            // The first menu's second item is clicked. The copy is then reloaded with
            // FormSerializer to check that the new place and size were written.
            _designer.Menu.MenuItems[0].MenuItems[1].PerformClick();
            FormDocumentDescriptor saved = new FormSerialization.FormSerializer().Load(_file);
            Assert.Equal(new Point(32, 195), saved.FormWindowElement.FormControlElements[7].FormControl.Location);
            Assert.Equal(new Size(288, 140), saved.FormWindowElement.FormControlElements[7].FormControl.Size);
        }

        [Fact]
        public void TestRunShowsACopyOfTheFormRunningWhileTheDesignStaysInDesignMode()
        {
            FormDocumentDescriptor designed = _designer._ActiveDocument.FormDescriptor;

            // Test returns a value and opens a separate visible FormPreview as an MDI child of the
            // designer.
            Assert.NotNull(_designer.Test());

            Form run = Application.OpenForms.OfType<FormPreview>().Single(f => f != View.Window && f.Visible);
            Assert.Equal("Order label", run.Text);
            Assert.Equal(11, run.Controls.Count);
            Assert.Same(_designer, run.MdiParent);
            // The run leaves the designed descriptor in design mode. Its Customer control still
            // shows the variable name rather than a value.
            Assert.Equal(FormDocumentDescriptor.RunModes.Design, designed.RunMode);
            Assert.Equal("Customer", View.Window.Controls["Customer"].Text);
        }
    }
}
