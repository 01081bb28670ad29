using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using PribeVex;
using Xunit;

namespace Tests.PribeVex
{
    /// <summary>The window runs on a thread of its own: these tests run apart from the other windows' tests.</summary>
    [CollectionDefinition("DMan", DisableParallelization = true)]
    public class DManCollection
    {
    }

    /// <summary>
    /// The database manager started as the host starts it (Connect on a new host stand-in), on a
    /// SQLite file of the test's own. Its settings and query archive folder starts empty: the
    /// files there are kept in the test's folder and put back afterwards.
    /// </summary>
    [Collection("DMan")]
    public partial class DManTests : IDisposable
    {
        readonly string dir;
        readonly string file;
        readonly string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "OBTETRA", "DMan");
        readonly string kept;

        public DManTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "dman-" + Guid.NewGuid().ToString("N"));
            kept = Path.Combine(dir, "kept");
            Directory.CreateDirectory(kept);
            Directory.CreateDirectory(settings);
            foreach (string f in Directory.GetFiles(settings))
                File.Move(f, Path.Combine(kept, Path.GetFileName(f)));
            file = Path.Combine(dir, "shop.db");
            Sql("CREATE TABLE Items (Id INTEGER PRIMARY KEY, Name TEXT, Price REAL);"
                + "INSERT INTO Items (Name, Price) VALUES ('bolt', 0.5), ('lamp', 12), ('chair', 40);"
                + "CREATE TABLE Notes (Text TEXT); INSERT INTO Notes VALUES ('first'), ('second');");
        }

        public void Dispose()
        {
            foreach (string f in Directory.GetFiles(settings))
                File.Delete(f);
            foreach (string f in Directory.GetFiles(kept))
                File.Move(f, Path.Combine(settings, Path.GetFileName(f)));
            Directory.Delete(dir, true);
        }

        object Sql(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>Connect, as the host calls it; returns the main window once it is loaded.</summary>
        static formDManNet Start(LabelManager2.Application app = null)
        {
            global::PribeVex.Application dman = new global::PribeVex.Application();
            dman.Language = 1;
            Assert.Equal(1, dman.Connect(0, app ?? new LabelManager2.Application(), ""));
            for (int i = 0; i < 600; i++)
            {
                Thread.Sleep(50);
                formDManNet form = System.Windows.Forms.Application.OpenForms.OfType<formDManNet>().FirstOrDefault();
                if (form != null && form.batchPrint != null && form.Visible)
                    return form;
            }
            throw new TimeoutException("The main window did not open");
        }

        /// <summary>Runs on the window's thread; fails rather than hangs on a modal box.</summary>
        static void Do(Control form, Action action)
        {
            IAsyncResult result = form.BeginInvoke(action);
            if (!result.AsyncWaitHandle.WaitOne(30000))
                throw new TimeoutException("The window did not answer");
            form.EndInvoke(result);
        }

        /// <summary>Opens the test's file, chooses the table and shows the view.</summary>
        void Open(formDManNet form, string table, formDManNet.View view)
        {
            Do(form, () =>
            {
                form.OpenDatabase(file);
                form.cbTable.SelectedItem = table;
                form.ShowView(view);
            });
        }

        static void Close(formDManNet form)
        {
            Do(form, () => form.Close());
            for (int i = 0; i < 200 && !form.IsDisposed; i++)
                Thread.Sleep(50);
            Assert.True(form.IsDisposed);
        }

        static void Click(Control parent, string name)
        {
            ((Button)parent.Controls.Find(name, true)[0]).PerformClick();
        }

        /// <summary>A handler made on a thread of its own: a failure shows a message box, which must not hang the run.</summary>
        static DBHandler NewHandler()
        {
            DBHandler handler = null;
            Thread thread = new Thread(() => handler = new DBHandler());
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(20000), "reading the query archive failed");
            return handler;
        }

        [Fact]
        public void TheQueryArchiveIsReadWhenOneOfItsTwoFilesIsMissing()
        {
            string archive = Path.Combine(settings, "QueryStringArchive");
            NewHandler();
            File.Delete(archive + ".xml");
            NewHandler().AddQuery("shop", "Items", "Dear", "Price > 1");

            File.Delete(archive + ".xsd");
            Assert.Equal("Price > 1", NewHandler().FindQueryString("shop", "Items", "Dear"));
        }

        [Fact]
        public void AnArchiveThatCannotBeReadIsToldAndTheQueriesStartEmpty()
        {
            File.WriteAllText(Path.Combine(settings, "QueryStringArchive.xml"), "<QueryStringArchive");
            Thread told = Answer<Form>(f => f.GetType().Name == "MessageBoxForm", box => box.Close());
            DBHandler handler = NewHandler();
            Assert.True(told.Join(20000));
            Assert.Null(handler.FindQueryString("shop", "Items", "Dear"));
            handler.AddQuery("shop", "Items", "Dear", "Price > 1");
            Assert.Equal("Price > 1", NewHandler().FindQueryString("shop", "Items", "Dear"));
        }

        [Fact]
        public void ChoosingATableFillsTheEditView()
        {
            Sql("CREATE VIEW Cheap AS SELECT * FROM Items WHERE Price < 1");
            formDManNet form = Start();
            try
            {
                Do(form, () => form.OpenDatabase(file));
                Assert.Equal(new[] { "Cheap", "Items", "Notes" }, form.cbTable.Items.Cast<string>().ToArray());
                Do(form, () => form.cbTable.SelectedItem = "Notes");
                DataTable data = form.editDatabase.dataBaseControl.DataTable;
                Assert.Equal(new[] { "first", "second" }, data.Rows.Cast<DataRow>().Select(r => (string)r["Text"]).ToArray());
            }
            finally { Close(form); }
        }

        [Fact]
        public void AnEditIsWrittenByApplyAndDroppedByCancel()
        {
            Sql("UPDATE Items SET Price = 7.8 WHERE Id = 2");
            formDManNet form = Start();
            try
            {
                Open(form, "Items", formDManNet.View.EditData);
                Do(form, () =>
                {
                    form.editDatabase.dataBaseControl.DataTable.Rows[0]["Name"] = "nut";
                    Click(form.editDatabase, "bnCancel");
                });
                Assert.Equal("bolt", Sql("SELECT Name FROM Items WHERE Id = 1"));
                Assert.Equal("bolt", form.editDatabase.dataBaseControl.DataTable.Rows[0]["Name"]);

                Do(form, () =>
                {
                    form.editDatabase.dataBaseControl.DataTable.Rows[0]["Name"] = "nut";
                    // a REAL column is written at full precision, and the other rows are found
                    form.editDatabase.dataBaseControl.DataTable.Rows[0]["Price"] = 0.65;
                    form.editDatabase.dataBaseControl.DataTable.Rows[1]["Name"] = "lantern";
                    Click(form.editDatabase, "bnApply");
                });
                Assert.Equal("nut", Sql("SELECT Name FROM Items WHERE Id = 1"));
                Assert.Equal("0.65", Sql("SELECT CAST(Price AS TEXT) FROM Items WHERE Id = 1"));
                Assert.Equal("lantern", Sql("SELECT Name FROM Items WHERE Id = 2"));
            }
            finally { Close(form); }
        }

        [Fact]
        public void ASavedQueryFiltersTheRowsAndIsKeptForTheNextStart()
        {
            formDManNet form = Start();
            try
            {
                Open(form, "Items", formDManNet.View.Queries);
                // The add button opens the query name dialog; it is answered as a user would.
                Thread answer = Answer<AddQuery>(dialog => true, dialog =>
                {
                    dialog.Controls.Find("tbQueryName", true)[0].Text = "Dear";
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                Do(form, () => Click(form.editQuery, "bnAddQuery"));
                answer.Join();
                Assert.Equal("Dear", form.cbQuery.SelectedItem);

                Do(form, () =>
                {
                    form.editQuery.selectQueryControl.QueryString = "Price > 1";
                    Click(form.editQuery, "buttonQueryValidation");
                    form.ShowView(formDManNet.View.EditData);
                    form.Size = new System.Drawing.Size(1000, 750);
                });
                Assert.Equal(2, ((global::Dravenex.Database.Forms.DataBaseControl)form.editQuery.Controls.Find("dataBaseControl", true)[0]).DataTable.Rows.Count);
            }
            finally { Close(form); }

            form = Start();
            try
            {
                // closed from another view: the query's text box is within its tab when the view is shown
                Do(form, () => form.ShowView(formDManNet.View.Queries));
                Panel tab = form.editQuery.selectQueryControl.panelTab;
                TextBox query = tab.Controls.OfType<TextBox>().Single(b => b.Multiline);
                Assert.Equal("Price > 1", query.Text);
                Assert.True(query.Height > 0 && tab.ClientRectangle.Contains(query.Bounds));
                Assert.Equal(new[] { "(no query)", "Dear" }, form.cbQuery.Items.Cast<string>().ToArray());
                Assert.Equal("Dear", form.cbQuery.SelectedItem);
                Assert.Equal(new[] { "lamp", "chair" },
                    form.editDatabase.dataBaseControl.DataTable.Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToArray());
                Do(form, () => form.cbQuery.SelectedIndex = 0);
                Assert.Equal(3, form.editDatabase.dataBaseControl.DataTable.Rows.Count);
            }
            finally { Close(form); }
        }

        [Fact]
        public void AWrongFilterIsToldOnceShowsNoRowsAndDoesNotStopTheNextStart()
        {
            string told = null;
            NewHandler().AddQuery("shop", "Items", "Wrong", "");
            formDManNet form = Start();
            try
            {
                Open(form, "Items", formDManNet.View.Queries);
                Do(form, () => form.cbQuery.SelectedItem = "Wrong");
                Thread answer = Answer<Form>(f => f.GetType().Name == "MessageBoxForm", box => { told = box.Text; box.Close(); });
                Do(form, () =>
                {
                    form.editQuery.selectQueryControl.QueryString = "[Price] <<< 'x'";
                    Click(form.editQuery, "buttonQueryValidation");
                });
                Assert.True(answer.Join(20000));
                Assert.Equal("Database", told);
                Assert.Empty(((global::Dravenex.Database.Forms.DataBaseControl)form.editQuery.Controls.Find("dataBaseControl", true)[0]).DataTable.Rows);
            }
            finally { Close(form); }

            // Closing kept it as the default query: the next start tells of it once and shows no rows.
            told = null;
            Thread atStart = Answer<Form>(f => f.GetType().Name == "MessageBoxForm", box => { told = box.Text; box.Close(); });
            form = Start();
            try
            {
                Assert.True(atStart.Join(20000));
                Assert.Equal("Database", told);
                Assert.Empty(form.editDatabase.dataBaseControl.DataTable.Rows);
            }
            finally { Close(form); }
        }

        [Fact]
        public void AColumnAddedInTheStructureViewIsInTheTable()
        {
            formDManNet form = Start();
            try
            {
                Open(form, "Items", formDManNet.View.Structure);
                Do(form, () =>
                {
                    global::Dravenex.Windows.Forms.TableGrid grid = form.databaseStructure.tableControl.columnGrid;
                    int row = grid.RowCount - 1;
                    grid[1, row] = "Weight";
                    grid[2, row] = "REAL";
                    Click(form.databaseStructure, "bnApply");
                });
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM pragma_table_info('Items') WHERE name = 'Weight'"));
                Assert.Equal(3L, Sql("SELECT COUNT(*) FROM Items"));
                Assert.Equal("Items", form.cbTable.SelectedItem);
            }
            finally { Close(form); }
        }

        [Fact]
        public void TheSettingsSavedAtCloseAreReadAtTheNextStart()
        {
            formDManNet form = Start();
            Do(form, () =>
            {
                form.OpenDatabase(file);
                form.cbTable.SelectedItem = "Notes";
                Click(form.batchPrint, "bnOptions");
                Click(form.batchPrint, "bnPreview");
                form.ShowView(formDManNet.View.Structure);
                form.Size = new System.Drawing.Size(720, 530);
            });
            Close(form);

            form = Start();
            try
            {
                Assert.True(form.databaseStructure.Visible);
                Assert.Equal("Notes", form.cbTable.SelectedItem);
                Assert.Equal(new System.Drawing.Size(720, 530), form.Size);
                // the batch print settings and preview are shown again
                Do(form, () => form.ShowView(formDManNet.View.BatchPrint));
                Assert.True(form.batchPrint.Controls.Find("panelSettings", true)[0].Visible);
                Assert.True(form.batchPrint.Controls.Find("panelPreviewLabel", true)[0].Visible);
            }
            finally { Close(form); }
        }
    }
}
