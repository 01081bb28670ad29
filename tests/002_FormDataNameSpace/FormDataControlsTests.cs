using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Dravenex.Windows.Forms;
using FormDataNameSpace;
using Xunit;

namespace Tests.FormData
{
    [Collection("WinForms")]
    public class FormDataControlsTests
    {
        static T Child<T>(object control, string name)
        {
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        static Variable NewVariable(string name, bool isFormVariable, string defaultValue)
        {
            Variable variable = new Variable();
            variable.Name = name;
            variable.IsFormVariable = isFormVariable;
            variable.DefaultValue = defaultValue;
            return variable;
        }

        /// <summary>The property grid's side of a drop-down edit whose list closes with nothing chosen.</summary>
        class ClosedDropDown : Control, ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            object IServiceProvider.GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void AVariableContentsDropDownClosedWithNothingChosenKeepsItsVariable()
        {
            SharedDatas.Resources = new ResourceManager("FormDataNameSpace.UI.Resource", typeof(SharedDatas).Assembly);
            Contents contents = new Contents();
            contents.Type = Contents.TypeContents.Variable;
            ((VariableContents)contents.Value).VariableName = "Customer";
            ClosedDropDown grid = new ClosedDropDown();
            grid.Instance = contents;

            object edited = new PropertyDescriptorNameSpace.ContentsValueEditor().EditValue(grid, grid, contents.Value);

            Assert.Equal("Customer", ((VariableContents)edited).VariableName);
        }

        [Fact]
        public void FoldersDialogEditsThePathsOnOk()
        {
            FolderSettingsCollection folders = new FolderSettingsCollection();
            foreach (string name in new[] { "Label", "Image" })
            {
                FolderSettings folder = new FolderSettings();
                folder.Name = name;
                folder.Description = name + " files";
                folder.Path = "/data/" + name;
                folders.Add(folder);
            }

            using (FoldersDlg dialog = new FoldersDlg(folders))
            {
                dialog.Show();
                TableGrid grid = Child<TableGrid>(dialog, "tableGridFolders");
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("Image files", grid[0, 2]);
                Assert.Equal(@"/data/Image\", grid[1, 2]);

                grid[1, 1] = "/other/labels";
                Child<Button>(dialog, "buttonOK").PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Equal(@"/other/labels\", folders["Label"].Path);
            Assert.Equal(@"/data/Image\", folders["Image"].Path);
        }

        [Fact]
        public void VariablesDialogAddsAndDeletesFormVariablesAndRebuildsTheCollectionOnOk()
        {
            VariableCollection variables = new VariableCollection();
            variables.Add(NewVariable("Qty", true, "1"));
            Variable code = NewVariable("Code", false, "A");
            code.Value = "B";
            variables.Add(code);

            VariableCollectionControl control = new VariableCollectionControl(variables, new object());
            using (Form host = new Form())
            {
                host.Controls.Add(control);
                host.Show();
                TableGrid formGrid = Child<TableGrid>(control, "tableGridFormVariables");
                TableGrid labelGrid = Child<TableGrid>(control, "tableGridLabelVariables");
                Assert.Equal("Qty", formGrid[1, 1]);
                Assert.Equal("1", formGrid[2, 1]);
                Assert.Equal("Code", labelGrid[1, 1]);

                Child<Button>(control, "buttonAddFormVar").PerformClick();
                formGrid.CloseEditor(true);
                Assert.Equal("VarForm0", formGrid[1, 2]);

                // Deleting the first form variable moves the next one up.
                formGrid.Row = 1;
                Child<Button>(control, "buttonDeleteFormVar").PerformClick();
                Assert.Equal("VarForm0", formGrid[1, 1]);

                Child<Button>(control, "buttonOK").PerformClick();
            }
            Assert.Equal(DialogResult.OK, control.ControlResult);
            Assert.Equal(2, variables.Count);
            Assert.True(variables["VarForm0"].IsFormVariable);
            Assert.Null(variables["Qty"]);
            Assert.False(variables["Code"].IsFormVariable);
            Assert.False(variables["Code"].IsImported);
            Assert.Equal("B", variables["Code"].Value);
        }
    }
}
