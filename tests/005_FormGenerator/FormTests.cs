using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FormDescriptorNameSpace;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// The sample form documents (samples/order.xmf, samples/delivery.xmf, attached to
    /// samples/order.lab) run as the host runs them: FormGenerator.Execute with the plug-in's
    /// connection to the host stand-in. The documents name their label and second form relative to
    /// the repository root, which is the current folder while a test runs.
    /// </summary>
    [Collection("WinForms")]
    public class FormTests : IDisposable
    {
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly string _spool = Path.Combine(Path.GetTempPath(), "forms-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LabelManager2.Application _app = new LabelManager2.Application();
        private readonly FormGenerator.FormGenerator _generator = new FormGenerator.FormGenerator();

        public FormTests()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "samples", "order.xmf")))
                dir = dir.Parent;
            Environment.CurrentDirectory = dir.FullName;
            _app.SpoolFolder = _spool;
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.OfType<FormPreview>().ToList())
                form.Close();
            Environment.CurrentDirectory = _oldDirectory;
            if (Directory.Exists(_spool))
                Directory.Delete(_spool, true);
        }

        private Form Run(string document, string title)
        {
            Assert.NotNull(_generator.Execute(Path.Combine("samples", document), new Plug.Connection(_app)));
            return Window(title);
        }

        private static Form Window(string title)
        {
            Application.DoEvents();
            return Application.OpenForms.OfType<FormPreview>().Last(f => f.Text == title && f.Visible);
        }

        private string HostValue(string variable)
        {
            return _app.ActiveDocument.Variables.Item(variable).Value;
        }

        /// <summary>The labels printed so far, one line each, on whichever printer.</summary>
        private string[] Spooled()
        {
            return Directory.Exists(_spool) ? Directory.GetFiles(_spool).SelectMany(File.ReadAllLines).ToArray() : new string[0];
        }

        [Fact]
        public void FormShowsEveryControlWithTheLabelsValues()
        {
            Form window = Run("order.xmf", "Order label");

            Assert.Equal(new[] { "CustomerLabel", "Customer", "CustomerShown", "OperatorLabel", "Operator", "Express", "Size", "Products", "Preview", "Print", "Next" },
                         window.Controls.Cast<Control>().Select(c => c.Name).ToArray());
            Assert.Equal("ACME Ltd", window.Controls["Customer"].Text);
            Assert.Equal("Medium", ((ListBox)window.Controls["Size"]).SelectedItem);
            Assert.False(((CheckBox)window.Controls["Express"]).Checked);
            Assert.Equal(3, ((DataTable)((DataGrid)window.Controls["Products"]).DataSource).Rows.Count);
            Tests.LabelComparator.ComparatorTests.WaitFor(() => ((PictureBox)window.Controls["Preview"]).Image != null);
        }

        [Fact]
        public void TypingWritesTheHostVariableAndRefreshesItsDependants()
        {
            Form window = Run("order.xmf", "Order label");

            window.Controls["Customer"].Text = "Globex";
            // A click, as the user's: the check box toggles, then its Click event runs.
            typeof(CheckBox).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(window.Controls["Express"], new object[] { EventArgs.Empty });
            ((ListBox)window.Controls["Size"]).SelectedItem = "Large";

            Assert.Equal("Globex", HostValue("Customer"));
            Assert.Equal("Globex", window.Controls["CustomerShown"].Text);
            Assert.Equal("Yes", HostValue("Express"));
            Assert.Equal("Large", HostValue("Size"));
        }

        [Fact]
        public void PrintPrintsOneLabelPerSelectedGridRow()
        {
            Form window = Run("order.xmf", "Order label");
            window.Controls["Customer"].Text = "Globex";
            var grid = (DataGrid)window.Controls["Products"];
            grid.Select(0);
            grid.Select(2);

            ((Button)window.Controls["Print"]).PerformClick();

            string[] labels = Spooled();
            Assert.Equal(2, labels.Length);
            Assert.Contains("Product=Bolt", labels[0]);
            Assert.Contains("Code=B-100", labels[0]);
            Assert.Contains("Product=Washer", labels[1]);
            Assert.Contains("Code=W-300", labels[1]);
            Assert.All(labels, l => Assert.Contains("Customer=Globex", l));
            // Back on the first selected row, both rows still selected.
            Assert.Equal(0, grid.CurrentRowIndex);
            Assert.True(grid.IsSelected(2));
        }

        [Fact]
        public void LoadFormOpensTheSecondFormWithTheVariablesAndItsUnloadPrintsBeforeTheHostCloses()
        {
            Form window = Run("order.xmf", "Order label");
            window.Controls["Operator"].Text = "Kim";

            ((Button)window.Controls["Next"]).PerformClick();

            Assert.False(window.Visible);
            Form delivery = Window("Delivery");
            Assert.Equal("Kim", delivery.Controls["Operator"].Text);
            Assert.Equal("ACME Ltd", delivery.Controls["Customer"].Text);
            var size = (ComboBox)delivery.Controls["Size"];
            Assert.Equal("Medium", size.SelectedItem);
            size.SelectedItem = "Small";
            Assert.Equal("Small", HostValue("Size"));
            Assert.Empty(Spooled());

            delivery.Close();

            Assert.Contains("Size=Small", Assert.Single(Spooled()));
            Assert.Equal(0, _app.Documents.Count);
        }

        [Fact]
        public void ClosingOneOfTwoFormsLeavesTheOtherConnectedUntilItCloses()
        {
            Form first = Run("order.xmf", "Order label");
            Form second = Run("order.xmf", "Order label");

            first.Close();
            second.Controls["Customer"].Text = "Globex";
            Assert.Equal("Globex", HostValue("Customer"));

            second.Close();
            Assert.Equal(0, _app.Documents.Count);
        }

        [Fact]
        public void AConnectionLeftToTheCollectorLeavesTheHostsDocumentsOpen()
        {
            _app.Documents.Open(Path.Combine("samples", "order.lab"), false);
            DropConnection();
            int open = _app.Documents.Count;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(open, _app.Documents.Count);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DropConnection()
        {
            new Plug.Connection(_app);
        }

        [Fact]
        public void SavedFormDocumentLoadsBackEqual()
        {
            var serializer = new FormSerialization.FormSerializer();
            FormDocumentDescriptor form = serializer.Load(Path.Combine("samples", "order.xmf"));
            // A table titled with the default title, which the file leaves out, keeps it too.
            form.FormWindowElement.FormControlElements.Cast<FormControlElement>().Select(e => e.FormControl).OfType<FormDataGrid>().Single().Datas.Table.Title = "Table";
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xmf");
            try
            {
                serializer.Save(form, copy);
                FormDocumentDescriptor loaded = serializer.Load(copy);

                Assert.True(FormDescriptor.Equals(form, loaded));
                Assert.Equal(11, loaded.FormWindowElement.FormControlElements.Count);
                ((FormButton)loaded.FormWindowElement.FormControlElements[9].FormControl).Actions[0].Parameters[0].Value = "2";
                Assert.False(FormDescriptor.Equals(form, loaded));
                // A null on the first side is no match for a value on the second.
                ((FormButton)form.FormWindowElement.FormControlElements[9].FormControl).Actions[0].Parameters[0].Value = null;
                Assert.False(FormDescriptor.Equals(form, loaded));
            }
            finally
            {
                File.Delete(copy);
            }
        }
    }
}
