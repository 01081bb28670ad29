/*
 * Tests the database wrappers against a throwaway SQLite file. It covers loading tables, views and
 * fields, cached data sets with filters, editing controls that commit or roll back rows and column
 * changes, and adding and dropping tables. The constructor builds a fresh file for each test
 * holding an Items table of three rows, an empty Notes table and a BigItems view over Items, and
 * Dispose deletes it. Sql runs a statement on its own short-lived connection and returns the first
 * column of the first row, so the file can be checked apart from the objects under test. Open
 * loads a DataBase with or without views.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dravenex.Database;
using Dravenex.Database.Forms;
using Dravenex.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.Dravenex
{
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A unique file per test instance keeps tests from seeing each other's rows.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "dravenex-db-" + Guid.NewGuid().ToString("N") + ".db");

        public DatabaseTests()
        {
            // Rows get ids 1, 2 and 3 in insertion order (bolt, nut, screw); BigItems keeps bolt
            // (5) and screw (3), because nut's 1 is not above 2.
            Sql("CREATE TABLE Items (Id INTEGER PRIMARY KEY, Name TEXT(20), Qty INTEGER);"
                + "INSERT INTO Items (Name, Qty) VALUES ('bolt', 5), ('nut', 1), ('screw', 3);"
                + "CREATE TABLE Notes (Text TEXT);"
                + "CREATE VIEW BigItems AS SELECT Id FROM Items WHERE Qty > 2;");
        }

        public void Dispose() { File.Delete(file); }

        object Sql(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                // SQLite integers come back as long, which is why the checks compare with 7L, 2L
                // and 3L.
                return command.ExecuteScalar();
            }
        }

        DataBase Open(bool views)
        {
            DataBase db = new DataBase();
            db.ConnectionString = "Data Source=" + file;
            db.ShowViews = views;
            db.Load();
            return db;
        }

        static T Child<T>(object control, string name)
        {
            // Reads a private instance field by name; if the field is renamed, GetField returns
            // null and the call on it throws.
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void LoadListsTablesAndViewsOnlyWhenAsked()
        {
            DataBase db = Open(false);
            // Without views only Items and Notes are listed.
            Assert.Equal(2, db.Tables.Count);
            Assert.Null(db.Tables["BigItems"]);
            // The first lookup uses "items", so table names are matched regardless of case.
            Assert.Equal(new[] { "Id", "Name", "Qty" }, new[] { db.Tables["items"].Fields[0].Name, db.Tables["Items"].Fields[1].Name, db.Tables["Items"].Fields[2].Name });
            Assert.True(db.Tables["Items"].Fields["Id"].Key);
            // Size comes from the declared TEXT(20).
            Assert.Equal(20, db.Tables["Items"].Fields["Name"].Size);

            db.ShowViews = true;
            // Refresh rereads the file after ShowViews changes; the view is the third entry, and
            // unlike a table it cannot be altered.
            db.Refresh();
            Assert.Equal(3, db.Tables.Count);
            Assert.True(db.Tables["BigItems"].IsView);
            Assert.False(db.Tables["BigItems"].AlterAllowed);
            Assert.True(db.Tables["Items"].AlterAllowed);

            // A database on a file that does not exist creates the file.
            string other = file + ".new";
            DataBase created = new DataBase();
            created.ConnectionString = "Data Source=" + other;
            created.Load();
            // Loading a path that does not exist leaves a new file with no tables.
            Assert.True(File.Exists(other));
            Assert.Equal(0, created.Tables.Count);
            File.Delete(other);
        }

        [Fact]
        public void DataSetHoldsTheRowsTheFilterSelectsUntilCleared()
        {
            Table items = Open(true).Tables["Items"];
            // Qty >= 3 keeps bolt (5) and screw (3) but drops nut (1).
            items.Filter = "Qty >= 3";
            DataSet ds = items.CreateDataSet();
            Assert.Equal(new[] { "bolt", "screw" }, new[] { ds.Tables["Items"].Rows[0]["Name"], ds.Tables["Items"].Rows[1]["Name"] });
            Assert.Equal(2, ds.Tables["Items"].Rows.Count);

            // The data set is kept until ClearDataSet, then read again with the new filter.
            items.Filter = "Name LIKE 'n*'";
            // The cached data set comes back unchanged even though the filter changed.
            Assert.Same(ds, items.CreateDataSet());
            items.ClearDataSet();
            // After clearing, the new filter matches only nut, so one row is read.
            Assert.Equal(1, items.CreateDataSet().Tables["Items"].Rows.Count);
        }

        [Fact]
        public void DataBaseControlCommitWritesAnEditAndRollbackDropsIt()
        {
            using (DataBaseControl control = new DataBaseControl())
            {
                control.DataBase = Open(false);
                control.Table = "Items";
                // An empty query leaves all three rows in the table.
                control.Query = "";
                control.Refresh();
                Assert.Same(control.DataTable, control.GridDbTable.DataSource);
                Assert.Equal(3, control.DataTable.Rows.Count);

                control.DataTable.Rows[0]["Name"] = "washer";
                Assert.True(control.IsModified);
                control.Rollback();
                Assert.False(control.IsModified);
                Assert.Equal("bolt", control.DataTable.Rows[0]["Name"]);
                // The file still holds bolt, so an edit stays in memory until Commit.
                Assert.Equal("bolt", Sql("SELECT Name FROM Items WHERE Id = 1"));

                control.DataTable.Rows[1]["Qty"] = 7;
                control.DataTable.Rows[2].Delete();
                // Commit writes both the update and the delete: nut now has Qty 7, and removing
                // screw leaves 2 rows.
                control.Commit();
                Assert.False(control.IsModified);
                Assert.Equal(7L, Sql("SELECT Qty FROM Items WHERE Name = 'nut'"));
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM Items"));
            }
        }

        [Fact]
        public void SelectQueryControlConditionFiltersTheRowsOfItsDataBaseControl()
        {
            using (SelectQueryControl query = new SelectQueryControl())
            using (DataBaseControl control = new DataBaseControl())
            {
                DataBase db = Open(false);
                control.DataBase = db;
                control.Table = "Items";
                control.QueryControl = query;
                control.Refresh();

                int changed = 0;
                // Counts how often the query string is announced; one update must raise it once.
                query.QueryStringChanged += delegate { changed++; };
                Child<ComboBox>(query, "cbField").SelectedItem = "Qty";
                Child<ComboBox>(query, "cbOperator").SelectedItem = ">";
                Child<TextBox>(query, "txtValue").Text = "2";
                // The field, operator and value boxes become the query string, and the data base
                // control is filtered by it: Qty > 2 leaves bolt and screw.
                query.UpdateQueryResult();
                Assert.Equal("[Qty] > 2", query.QueryString);
                Assert.Equal(1, changed);
                Assert.Equal(2, control.DataTable.Rows.Count);

                // A text value is quoted and joined to the query.
                Child<ComboBox>(query, "cbField").SelectedItem = "Name";
                Child<ComboBox>(query, "cbOperator").SelectedItem = "=";
                Child<TextBox>(query, "txtValue").Text = "o'k";
                query.UpdateQueryResult();
                // The new condition is ANDed onto the earlier string wrapped in parentheses, and
                // the apostrophe is doubled; no row is named o'k, so no rows remain.
                Assert.Equal("([Qty] > 2) AND [Name] = 'o''k'", query.QueryString);
                Assert.Equal(0, control.DataTable.Rows.Count);
            }
        }

        [Fact]
        public void TableControlCommitChangesTheColumnsAndCreatesANewTable()
        {
            DataBase db = Open(false);
            using (TableControl control = new TableControl())
            {
                TableGrid grid = control.columnGrid;
                control.Table = db.Tables["Items"];
                // Rows 1 to 3 hold Id, Name and Qty, and row 4 is the empty row for a new field;
                // column 1 holds names and column 2 types.
                Assert.Equal(5, grid.RowCount);
                Assert.Equal("Name", grid[1, 2]);
                Assert.False(control.IsModified);

                // A name typed in the empty last row makes a new field and a new empty row.
                grid.OpenEditor(1, 4);
                // The open editor is the grid's last child control; its text is kept when
                // CloseEditor is called with true.
                grid.Controls[grid.Controls.Count - 1].Text = "Price";
                grid.CloseEditor(true);
                grid[2, 4] = "REAL";
                // Naming the field in row 4 adds a new empty row, so 5 rows become 6.
                Assert.Equal(6, grid.RowCount);
                grid[1, 2] = "Label";
                Assert.True(control.IsModified);

                // Rollback drops both the rename and the new field, back to 5 rows.
                control.Rollback();
                Assert.False(control.IsModified);
                Assert.Equal(5, grid.RowCount);

                // This time the cells are set through the indexer without opening the editor.
                grid[1, 2] = "Label";
                grid[1, 4] = "Price";
                grid[2, 4] = "REAL";
                // Commit renames Name to Label and keeps its data, adds Price as NULL on existing
                // rows, keeps the 3 rows, and leaves the view working with its 2 rows.
                control.Commit();
                Assert.False(control.IsModified);
                Assert.Equal(4, db.Tables["Items"].Fields.Count);
                Assert.Equal("bolt", Sql("SELECT Label FROM Items WHERE Id = 1"));
                Assert.Equal(DBNull.Value, Sql("SELECT Price FROM Items WHERE Id = 1"));
                Assert.Equal(3L, Sql("SELECT COUNT(*) FROM Items"));
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM BigItems"));

                // A clone added without alter is created in the file by Commit.
                Table clone = db.Tables.Clone(db.Tables["Items"], "Items2");
                db.Tables.AddNoAlter(clone);
                control.Table = clone;
                // A table that is not yet in the file counts as modified until Commit creates it.
                Assert.True(control.IsModified);
                control.Commit();
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM Items2"));
                Assert.Equal("Price", Sql("SELECT name FROM pragma_table_info('Items2') WHERE cid = 3"));
            }
        }

        [Fact]
        public void TablesAreAddedWithoutAlterAndRemovedWithDrop()
        {
            DataBase db = Open(true);
            Table clone = db.Tables.Clone(db.Tables["Items"], "Items2");
            db.Tables.AddNoAlter(clone);
            Assert.Same(clone, db.Tables["Items2"]);
            Assert.Equal(3, clone.Fields.Count);
            // AddNoAlter puts the clone only in the collection; sqlite_master has no Items2 yet.
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM sqlite_master WHERE name = 'Items2'"));

            // Remove drops a table and a view alike from the file, not just from the collection.
            db.Tables.Remove("Notes");
            db.Tables.Remove("BigItems");
            Assert.Null(db.Tables["Notes"]);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM sqlite_master WHERE name IN ('Notes', 'BigItems')"));
            db.Refresh();
            // After Refresh only Items remains: Items2 was never written, and Notes and BigItems
            // are gone.
            Assert.Equal(1, db.Tables.Count);
        }
    }
}
