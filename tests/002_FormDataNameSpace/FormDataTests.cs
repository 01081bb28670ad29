/*
 * Tests FormData types without opening any window. The covered parts are FileSelect folder
 * resolution, FormImage scaling, list and table data sources, FormSettings saving and loading,
 * Dependency parsing and the XML round trip of Contents. TestForm and TestFormDatas, and
 * TestConnection further down, give FormData the members it reaches by reflection. Private fields
 * such as defaultFolders and PathName are set through SetField. Each instance gets its own
 * temporary folder, made in the constructor and deleted in Dispose.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using FormDataNameSpace;
using Mono.Data.Sqlite;
using PropertyDescriptorNameSpace;
using Xunit;

namespace Tests.FormData
{
    // The form object as FormData reaches it by reflection: Form.FormDatas.Variables.
    public class TestForm
    {
        /// <summary>
        /// A get-only property set once, so the variables a test adds are the ones found when the
        /// form is looked up.
        /// </summary>
        public TestFormDatas FormDatas { get; } = new TestFormDatas();
        public string RunMode { get; set; } = "Execution";
    }

    public class TestFormDatas
    {
        public VariableCollection Variables { get; } = new VariableCollection();
    }

    public class FormDataTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "formdata-" + Guid.NewGuid().ToString("N"));

        public FormDataTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Sets a private instance field by name. A wrong name makes GetField return null, so the
        /// call throws NullReferenceException.
        /// </summary>
        static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        [Fact]
        public void DefaultFolderPathsResolveThroughTheDefaultFolders()
        {
            FolderSettingsCollection folders = new FolderSettingsCollection();
            FolderSettings image = new FolderSettings();
            image.Name = "Image";
            image.Path = "/data/images";
            folders.Add(image);
            TestForm form = new TestForm();
            Variable logo = new Variable();
            logo.Name = "Logo";
            logo.Value = "<Image>logo.bmp";
            form.FormDatas.Variables.Add(logo);

            // With IsVariable set, Value names the form variable Logo. Its value "<Image>logo.bmp"
            // then resolves through the Image folder to image.Path + "logo.bmp".
            FileSelect variable = new FileSelect();
            SetField(variable, "defaultFolders", folders);
            variable.IsVariable = true;
            variable.Value = "Logo";
            // The expected text uses image.Path as stored, so anything the setter added to the
            // path is included.
            Assert.Equal(image.Path + "logo.bmp", variable.GetFullPathName(form));

            FileSelect fixedPath = new FileSelect();
            SetField(fixedPath, "defaultFolders", folders);
            // A chained assignment gives both properties the assigned string "<Image>logo.bmp".
            // Reading DefaultFolderName back returns only "Image".
            fixedPath.Value = fixedPath.DefaultFolderName = "<Image>logo.bmp";
            Assert.Equal("Image", fixedPath.DefaultFolderName);
            // A fixed path needs no form, so null is passed. DisplayedValue drops the folder
            // prefix.
            Assert.Equal(image.Path + "logo.bmp", fixedPath.GetFullPathName(null));
            Assert.Equal("logo.bmp", fixedPath.DisplayedValue);
        }

        [Fact]
        public void FormImageScalesAndAlignsIntoTheBox()
        {
            using (Bitmap source = new Bitmap(200, 100))
            {
                source.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(source))
                    g.Clear(Color.Red);

                // A 200 × 100 source kept to ratio in a 100 × 100 box scales to 100 × 50. Aligned
                // to the bottom centre it fills rows 50 to 99, so pixel (50, 20) is background
                // white and (50, 80) is red.
                Image aligned = FormImage.GetStretchAlignImage(source, 100, 100, FormImage.StretchModeType.KeepRatioStretch, ContentAlignment.BottomCenter, Color.White);
                Assert.Equal(new Size(100, 100), aligned.Size);
                Assert.Equal(Color.White.ToArgb(), ((Bitmap)aligned).GetPixel(50, 20).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)aligned).GetPixel(50, 80).ToArgb());

                // KeepRatioStretch scales both sides by 0.5, Stretch takes the box size exactly,
                // and OriginSize keeps 200 × 100 whatever the box.
                Assert.Equal(new Size(100, 50), FormImage.GetStretchImage(source, 100, 100, FormImage.StretchModeType.KeepRatioStretch, Color.White).Size);
                Assert.Equal(new Size(30, 70), FormImage.GetStretchImage(source, 30, 70, FormImage.StretchModeType.Stretch, Color.White).Size);
                Assert.Equal(new Size(200, 100), FormImage.GetStretchImage(source, 30, 70, FormImage.StretchModeType.OriginSize, Color.White).Size);
                // A null source gives a null image instead of throwing.
                Assert.Null(FormImage.GetStretchAlignImage(null, 10, 10, FormImage.StretchModeType.Stretch, ContentAlignment.TopLeft, Color.White));
            }
        }

        [Fact]
        public void ListDatasFillsItsItemsFromTextADirectoryAndADatabase()
        {
            ListDatas list = new ListDatas();
            ((TextItemsListDatas)list.TypedDatas).Items = new[] { "a", "b" };
            list.Update(null);
            Assert.Equal(new[] { "a", "b" }, list.TypedDatas.InternalItems);

            File.WriteAllText(Path.Combine(dir, "one.lab"), "");
            File.WriteAllText(Path.Combine(dir, "two.txt"), "");
            // Changing Type replaces TypedDatas with a new object, so it is cast again after each
            // change. The "*.lab" filter leaves only one.lab, without its folder.
            list.Type = ListDatas.TypeLtDatas.Directory;
            DirectoryListDatas directory = (DirectoryListDatas)list.TypedDatas;
            directory.Folder.Value = dir;
            directory.Filter = "*.lab";
            list.Update(null);
            Assert.Equal(new[] { "one.lab" }, list.TypedDatas.InternalItems);

            string file = Path.Combine(dir, "items.db");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = "CREATE TABLE Items (Name TEXT, Qty INTEGER); INSERT INTO Items VALUES ('bolt', 5), ('nut', 1);";
                command.ExecuteNonQuery();
            }
            list.Type = ListDatas.TypeLtDatas.Database;
            DataBaseListDatas database = (DataBaseListDatas)list.TypedDatas;
            database.DbConnection.ConnectionString = "Data Source=" + file;
            // The connection string is set before the table and field lists are read. The fields
            // come back in the order the table declares them.
            Assert.Equal(new[] { "Items" }, database.GetDbTablesName());
            database.Table = "Items";
            Assert.Equal(new[] { "Name", "Qty" }, database.GetDbTableFieldsName());
            database.Field = "Name";
            // The items are the Name values in row order.
            list.Update(null);
            Assert.Equal(new[] { "bolt", "nut" }, list.TypedDatas.InternalItems);
        }

        [Fact]
        public void TableDatasBuildsItsDataTableFromTextColumns()
        {
            TableDatas datas = new TableDatas();
            TextColumn name = new TextColumn();
            name.Name = "Name";
            TextColumn qty = new TextColumn();
            qty.Name = "Qty";
            datas.Table.Columns.Add(name);
            datas.Table.Columns.Add(qty);
            foreach (string text in new[] { "bolt", "nut" })
            {
                TextColumnItem item = new TextColumnItem();
                item.Text = text;
                name.Items.Add(item);
            }
            TextColumnItem five = new TextColumnItem();
            five.Text = "5";
            qty.Items.Add(five);

            // The columns have 2 and 1 items. Update fills the missing Qty cell with "" and adds
            // an item to that column, hence the count of 2.
            datas.Update(null);

            DataTable table = datas.DataTable;
            Assert.Equal(new[] { "Name", "Qty" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "bolt", "5" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "nut", "" }, table.Rows[1].ItemArray);
            Assert.Equal(2, qty.Items.Count);
        }

        [Fact]
        public void FormSettingsSavesAndLoadsItsFolders()
        {
            // The TKI subfolder does not exist yet, so Save must create it.
            string path = Path.Combine(dir, "TKI") + Path.DirectorySeparatorChar + "FormSettings.xml";
            FormSettings saved = new FormSettings();
            SetField(saved, "PathName", path);
            FolderSettings label = new FolderSettings();
            label.Name = "Label";
            label.Description = "Label (*.lab)";
            label.Path = "%COMMON_DOCUMENTS%/labels";
            saved.DefaultFolders.Add(label);
            saved.Save();

            FormSettings loaded = new FormSettings();
            SetField(loaded, "PathName", path);
            loaded.Load();
            Assert.True(loaded.SettingsFileFound);
            Assert.Equal(1, loaded.DefaultFolders.Count);
            Assert.Equal("Label (*.lab)", loaded.DefaultFolders["Label"].Description);
            Assert.Equal(label.Path, loaded.DefaultFolders["Label"].Path);
            // Setting the path expanded %COMMON_DOCUMENTS% and added a backslash, and the loaded
            // folder has that same path.
            Assert.DoesNotContain("%COMMON_DOCUMENTS%", label.Path);
            Assert.EndsWith(@"labels\", label.Path);
        }

        // The host connection as FormSettings reaches it by reflection.
        public class TestConnection
        {
            /// <summary>
            /// FormSettings reaches these methods by name: the document folder becomes the Label
            /// path and the image folder the Image path.
            /// </summary>
            public string GetDefaultDocumentFolder() { return "/labels"; }
            public string GetDefaultImageFolder() { return "/images"; }
        }

        [Fact]
        public void FormSettingsWithoutAFileTakesTheDefaultFoldersFromTheConnectionAndSavesThem()
        {
            string path = Path.Combine(dir, "TKI") + Path.DirectorySeparatorChar + "FormSettings.xml";
            // With no settings file, Load takes Document from the folder of the FormSettings
            // assembly and the other two folders from the connection. It also writes the file, so
            // the next load finds it.
            FormSettings settings = new FormSettings(new TestConnection());
            SetField(settings, "PathName", path);
            settings.Load();
            Assert.False(settings.SettingsFileFound);
            Assert.Equal(new[] { "Document", "Label", "Image" }, new[] { settings.DefaultFolders[0].Name, settings.DefaultFolders[1].Name, settings.DefaultFolders[2].Name });
            Assert.Equal(Path.GetDirectoryName(typeof(FormSettings).Assembly.Location) + @"\", settings.DefaultFolders["Document"].Path);
            Assert.Equal(@"/labels\", settings.DefaultFolders["Label"].Path);
            Assert.Equal(@"/images\", settings.DefaultFolders["Image"].Path);
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void DependencyReadsReferencePropertyAndUpdate()
        {
            // The text is split into Name=Value pairs on commas. Reference is matched without
            // regard to case, so "variable" gives Variable.
            Dependency dependency = new Dependency("Reference=variable, Property=FormImage, Update=UpdateFormControl");
            Assert.Equal(Dependency.enumReference.Variable, dependency.Reference);
            Assert.Equal("FormImage", dependency.Property);
            Assert.Equal("UpdateFormControl", dependency.Update);

            // Each string passed to the attribute becomes one Dependency, in order.
            DependenciesAttribute attribute = new DependenciesAttribute("Reference=Variable, Property=A", "Reference=AttachedLabelView, Update=B");
            Assert.Equal(2, attribute.Dependencies.Length);
            Assert.Equal(Dependency.enumReference.AttachedLabelView, attribute.Dependencies[1].Reference);
            // A Reference name that is not in the enum throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new Dependency("Reference=Nothing"));
        }

        [Fact]
        public void DatabaseContentsIsSavedAndLoaded()
        {
            Contents contents = new Contents();
            // Setting Type to Database makes Value a DataBaseContents. The round trip through
            // XmlSerializer must keep both the type and the table.
            contents.Type = Contents.TypeContents.Database;
            ((DataBaseContents)contents.Value).Table = "Items";
            XmlSerializer serializer = new XmlSerializer(typeof(Contents));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, contents);

            Contents loaded = (Contents)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(Contents.TypeContents.Database, loaded.Type);
            Assert.Equal("Items", ((DataBaseContents)loaded.Value).Table);
        }
    }
}
