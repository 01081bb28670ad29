using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dravenex.Database.Forms;
using Dravenex.Windows.Forms;
using PribeVex;
using Xunit;

namespace Tests.PribeVex
{
    /// <summary>
    /// Batch printing and the label creation wizard of the database manager, through its batch
    /// print view, on a table Labels of the test's own and a label whose form variables are named
    /// after two of its columns. The host prints to a spool file in the test's folder.
    /// </summary>
    public partial class DManTests
    {
        /// <summary>The host, with the label open; licensed when a test needs the batch options.</summary>
        LabelManager2.Application Host(bool licensed = false)
        {
            Sql("CREATE TABLE Labels (Name TEXT, Price REAL, Qty INTEGER);"
                + "INSERT INTO Labels VALUES ('bolt', 0.5, 1), ('lamp', 12, 2), ('chair', 40, 1), ('desk', 90, 1);");
            string label = Path.Combine(dir, "item.lab");
            File.WriteAllText(label, "[Variable Form Name]\n[Variable Form Price]\n");
            LabelManager2.Application app = new LabelManager2.Application();
            app.SpoolFolder = dir;
            app.DefaultFilePath = dir;
            app.ProductInfos.Licensed = licensed;
            app.Documents.Open(label, false);
            return app;
        }

        /// <summary>Opens the table Labels in the batch print view; returns the view's grid data.</summary>
        DataTable OpenLabels(formDManNet form)
        {
            Open(form, "Labels", formDManNet.View.BatchPrint);
            return Records(form).DataTable;
        }

        /// <summary>The batch print view's grid of records.</summary>
        static DataBaseControl Records(formDManNet form)
        {
            return (DataBaseControl)form.batchPrint.Controls.Find("DatabaseControl", true)[0];
        }

        /// <summary>
        /// Answers the next window of type T that matches, on a thread of its own, as a user would:
        /// step by step, each on the window's thread. A failure ends the thread; the test then fails.
        /// </summary>
        static Thread Answer<T>(Func<T, bool> which, params Action<T>[] steps) where T : Form
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    T window = null;
                    for (int i = 0; i < 400 && window == null; i++)
                    {
                        Thread.Sleep(50);
                        try
                        {
                            window = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && which(f));
                        }
                        catch (InvalidOperationException)
                        {
                            // the list of windows changed while it was read
                        }
                    }
                    foreach (Action<T> step in steps)
                    {
                        window.Invoke(new Action(() => step(window)));
                        Thread.Sleep(100);
                    }
                }
                catch (Exception)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        /// <summary>Print, answering the record choice with the given option; waits for the run to end.</summary>
        void Print(formDManNet form, DataTable rows, string option, string range = "")
        {
            Thread answer = Answer<formPrintOption>(dialog => true, dialog =>
            {
                ((RadioButton)dialog.Controls.Find(option, true)[0]).Checked = true;
                dialog.Controls.Find("tbRecordSelection", true)[0].Text = range;
                ((Button)dialog.AcceptButton).PerformClick();
            });
            Do(form, () => form.batchPrint.Print());
            Assert.True(answer.Join(20000));
            for (int i = 0; i < 400 && (form.batchPrint.IsPrinting || States(rows).Any(s => s == 1 || s == 2)); i++)
                Thread.Sleep(50);
        }

        /// <summary>A button of the document bar (0 new, 3 close), as a click raises it.</summary>
        static void PressDocumentButton(formDManNet form, int button)
        {
            ToolBar documents = (ToolBar)form.batchPrint.Controls.Find("toolBarDocuments", true)[0];
            MethodInfo click = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic);
            Do(form, () => click.Invoke(documents, new object[] { new ToolBarButtonClickEventArgs(documents.Buttons[button]) }));
        }

        static int[] States(DataTable rows)
        {
            return rows.Rows.Cast<DataRow>().Select(r => ((IconTextValue)r["BoolForPrint"]).iImage).ToArray();
        }

        string[] Spooled()
        {
            string spool = Path.Combine(dir, "Label printer.spool");
            return File.Exists(spool) ? File.ReadAllLines(spool) : new string[0];
        }

        [Fact]
        public void PrintingTheCheckedRecordsWritesOneLabelPerRecordWithItsValues()
        {
            formDManNet form = Start(Host());
            try
            {
                DataTable rows = OpenLabels(form);
                DataGrid grid = Records(form).GridDbTable;
                Do(form, () =>
                {
                    form.batchPrint.CancelPrint(); // nothing printing yet: no harm done
                    grid.Select(0);
                    grid.Select(1);
                    grid.Select(3);
                    form.batchPrint.CheckUnCheckSelected(true);
                });
                Print(form, rows, "roSelectedRecords");
                Assert.Equal(new[] { "item.lab\tName=bolt\tPrice=0.5", "item.lab\tName=lamp\tPrice=12", "item.lab\tName=desk\tPrice=90" }, Spooled());
                Assert.Equal(new[] { 3, 3, 0, 3 }, States(rows));
            }
            finally { Close(form); }
        }

        [Fact]
        public void AQuantityColumnAndTheRowQuantityMultiplyTheLabels()
        {
            formDManNet form = Start(Host(true));
            try
            {
                DataTable rows = OpenLabels(form);
                Do(form, () =>
                {
                    form.batchPrint.Controls.Find("cbSerialQty", true)[0].Text = "Qty";
                    IconTextValue chair = (IconTextValue)rows.Rows[2]["BoolForPrint"];
                    chair.iValue = 3; // typed in the row's quantity cell
                    chair.iImage = 1;
                });
                Print(form, rows, "roAllRecords");
                Assert.Equal(new[] { "bolt", "lamp", "lamp", "chair", "chair", "chair", "desk" },
                    Spooled().Select(l => l.Split('\t')[1].Substring(5)).ToArray());
            }
            finally { Close(form); }
        }

        [Fact]
        public void AQuantityTypedInTheRowsCellIsKeptAndTextThatIsNoNumberIsRefused()
        {
            formDManNet form = Start(Host());
            try
            {
                DataTable rows = OpenLabels(form);
                DataGrid grid = Records(form).GridDbTable;
                DataGridTableStyle style = grid.TableStyles[0];
                DataGridTextBoxColumn cell = (DataGridTextBoxColumn)style.GridColumnStyles["BoolForPrint"];
                int column = style.GridColumnStyles.IndexOf(cell);
                foreach (string typed in new[] { "2", "two" })
                    Do(form, () =>
                    {
                        // The text right of the icon is clicked, which edits the number.
                        Rectangle bounds = grid.GetCellBounds(2, column);
                        Cursor.Position = grid.PointToScreen(new Point(bounds.Right - 3, bounds.Top + 3));
                        grid.CurrentCell = new DataGridCell(2, column);
                        cell.TextBox.Text = typed;
                        grid.EndEdit(cell, 2, false);
                    });
                Assert.Equal(2, ((IconTextValue)rows.Rows[2]["BoolForPrint"]).iValue);
            }
            finally { Close(form); }
        }

        [Fact]
        public void WithNoLabelOpenTheRecordIsMarkedFailedAndNothingPrints()
        {
            LabelManager2.Application app = Host();
            app.Documents.CloseAll(false);
            formDManNet form = Start(app);
            try
            {
                DataTable rows = OpenLabels(form);
                // The message that tells of it, once per record, is closed as a user would.
                Thread message = Answer<Form>(f => f.GetType().Name == "MessageBoxForm", box => box.Close());
                Print(form, rows, "roSelection", "2");
                Assert.True(message.Join(20000));
                Assert.Empty(Spooled());
                Assert.Equal(new[] { 0, 4, 0, 0 }, States(rows));
            }
            finally { Close(form); }
        }

        [Fact]
        public void AfterTheLabelIsClosedPrintOpensItAgainFromTheRecentFiles()
        {
            formDManNet form = Start(Host());
            try
            {
                DataTable rows = OpenLabels(form);
                PressDocumentButton(form, 3);
                Print(form, rows, "roSelection", "2");
                Assert.Equal(new[] { "item.lab\tName=lamp\tPrice=12" }, Spooled());
            }
            finally { Close(form); }
        }

        [Fact]
        public void TheRecordRangePrintsThoseRecordsOnly()
        {
            formDManNet form = Start(Host());
            try
            {
                DataTable rows = OpenLabels(form);
                Print(form, rows, "roSelection", "1;3");
                Assert.Equal(new[] { "item.lab\tName=bolt\tPrice=0.5", "item.lab\tName=chair\tPrice=40" }, Spooled());
                Assert.Equal(new[] { 3, 0, 3, 0 }, States(rows));
            }
            finally { Close(form); }
        }

        [Fact]
        public void WithAQuerySelectedOnlyItsRecordsPrint()
        {
            NewHandler().AddQuery("shop", "Labels", "Dear", "[Price] > 20");
            formDManNet form = Start(Host());
            try
            {
                OpenLabels(form);
                Do(form, () => form.cbQuery.SelectedItem = "Dear");
                DataTable rows = Records(form).DataTable;
                Print(form, rows, "roAllRecords");
                Assert.Equal(new[] { "item.lab\tName=chair\tPrice=40", "item.lab\tName=desk\tPrice=90" }, Spooled());
            }
            finally { Close(form); }
        }

        [Fact]
        public void TheLabelAndPrinterColumnsChosenAreChosenAgainAtTheNextStart()
        {
            LabelManager2.Application app = Host(true);
            Sql("ALTER TABLE Labels ADD Lab TEXT; ALTER TABLE Labels ADD Prn TEXT;");
            formDManNet form = Start(app);
            OpenLabels(form);
            Do(form, () =>
            {
                ((RadioButton)form.batchPrint.Controls.Find("roNameField", true)[0]).Checked = true;
                ((ComboBox)form.batchPrint.Controls.Find("cbLabelName", true)[0]).SelectedItem = "Lab";
                ((RadioButton)form.batchPrint.Controls.Find("roPrinterField", true)[0]).Checked = true;
                ((ComboBox)form.batchPrint.Controls.Find("cbPrinterName", true)[0]).SelectedItem = "Prn";
                form.ShowView(formDManNet.View.EditData);
            });
            Close(form);

            form = Start(app);
            try
            {
                Assert.Equal("Lab", ((ComboBox)form.batchPrint.Controls.Find("cbLabelName", true)[0]).SelectedItem);
                Assert.Equal("Prn", ((ComboBox)form.batchPrint.Controls.Find("cbPrinterName", true)[0]).SelectedItem);
            }
            finally { Close(form); }
        }

        [Fact]
        public void TheWizardAsksForAnOpenLabelWhenNoneIsChosen()
        {
            formDManNet form = Start(Host());
            try
            {
                OpenLabels(form);
                int page = -1;
                Thread told = Answer<Form>(f => f.GetType().Name == "MessageBoxForm", box => box.Close());
                Thread answer = Answer<LabelCreationWizardDlg>(dialog => true, dialog =>
                {
                    ((RadioButton)dialog.Controls.Find("roExistingLabel", true)[0]).Checked = true;
                    ((ComboBox)dialog.Controls.Find("cbDocuments", true)[0]).SelectedIndex = -1;
                    Click(dialog, "bnNext");
                }, dialog =>
                {
                    page = ((TabControl)dialog.Controls.Find("tabControlLabelcreation", true)[0]).SelectedIndex;
                    dialog.Close();
                });
                PressDocumentButton(form, 0);
                Assert.True(answer.Join(20000));
                Assert.True(told.Join(20000));
                Assert.Equal(0, page);
            }
            finally { Close(form); }
        }

        [Fact]
        public void TheWizardSavesALabelWithTheTickedColumnsAsVariablesAndObjects()
        {
            formDManNet form = Start(Host());
            try
            {
                OpenLabels(form);
                string barcode = new ResMgr("DaldaNix.Resource", typeof(formDManNet).Assembly).GetString("Barcode");
                string summary = null;
                Thread answer = Answer<LabelCreationWizardDlg>(dialog => true, dialog =>
                {
                    dialog.Controls.Find("tbNewFileName", true)[0].Text = "shelf";
                    Click(dialog, "bnNext");
                }, dialog =>
                {
                    TableGrid variables = (TableGrid)dialog.Controls.Find("tableGridVariableField", true)[0];
                    variables[0, 1] = true;
                    Click(dialog, "bnNext");
                }, dialog => Click(dialog, "bnBack"), dialog =>
                {
                    TableGrid variables = (TableGrid)dialog.Controls.Find("tableGridVariableField", true)[0];
                    for (int i = 1; i < variables.RowCount; i++)
                        variables[0, i] = (string)variables[1, i] != "Qty";
                    Click(dialog, "bnNext");
                }, dialog =>
                {
                    TableGrid objects = (TableGrid)dialog.Controls.Find("tableGridCreateObjects", true)[0];
                    objects[0, 1] = true;
                    objects[0, 2] = true;
                    objects[2, 2] = barcode;
                    Click(dialog, "bnNext");
                }, dialog =>
                {
                    summary = dialog.Controls.Find("tbSummary", true)[0].Text;
                    Click(dialog, "bnFinish");
                });
                PressDocumentButton(form, 0);
                Assert.True(answer.Join(20000));
                Assert.Contains("shelf", summary);

                LabelManager2.Document label = new LabelManager2.Application().Documents.Open(Path.Combine(dir, "shelf.lab"), true);
                Assert.Equal(new[] { "Name=bolt", "Price=0.5" },
                    label.Variables.Cast<LabelManager2.Variable>().Select(v => v.Name + "=" + v.Value).ToArray());
                Assert.Equal(new[] { "Text Name", "Barcode Price" },
                    label.DocObjects.Cast<LabelManager2.DocObject>().Select(o => o.Kind + " " + o.VariableName).ToArray());
                Assert.Contains("shelf.lab", ((ComboBox)form.batchPrint.Controls.Find("cbDocuments", true)[0]).Items.Cast<string>());
            }
            finally { Close(form); }
        }
    }
}
