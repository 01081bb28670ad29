/*
 * A combo box for choosing a data source that intercepts a switch to the create-new-variable
 * entry. Instead of passing that selection on, it asks the HIBCDescription held in Tag to create a
 * variable, adds the variable to the bound Vars list and writes its name to NewVariable. It then
 * moves the selection to index 1, or on cancel back to index 0 or 1 depending on the previous
 * item. Other selection changes get the normal ComboBox handling.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LabelManager2;
using Dravenex.Windows;

namespace VelreDex {
    public class DataSourceComboBox: ComboBox {
        public ObservableCollection<GenericItemData<enumDataSource>> Vars {
            get { return (ObservableCollection<GenericItemData<enumDataSource>>)GetValue(VarsProperty); }
            set { SetValue(VarsProperty, value); }
        }
        public static readonly DependencyProperty VarsProperty = DependencyProperty.Register("Vars", typeof(ObservableCollection<GenericItemData<enumDataSource>>), typeof(DataSourceComboBox));

        public string NewVariable {
            get { return (string)GetValue(NewVariableProperty); }
            set { SetValue(NewVariableProperty, value); }
        }
        /// <summary>
        /// Binds two-way by default and updates the source on every change, so the assignment in
        /// OnSelectionChanged reaches the bound value at once.
        /// </summary>
        public static readonly DependencyProperty NewVariableProperty = DependencyProperty.Register("NewVariable", typeof(string), typeof(DataSourceComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnNewVariablePropertyChanged, null, false, UpdateSourceTrigger.PropertyChanged));

        private static void OnNewVariablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            DataSourceComboBox _this = d as DataSourceComboBox;
            if(_this != null)
                _this.OnNewVariablePropertyChanged(e);
        }
        protected virtual void OnNewVariablePropertyChanged(DependencyPropertyChangedEventArgs e) {
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            // Only a swap of exactly one item for another is examined; initial selection, clearing
            // and multi-item changes keep the default behaviour.
            if(e.AddedItems.Count != 1 || e.RemovedItems.Count != 1) {
                base.OnSelectionChanged(e);
                return;
            }

            GenericItemData<ObjectData.enumObjectDataSource> item = e.AddedItems[0] as GenericItemData<ObjectData.enumObjectDataSource>;
            GenericItemData<ObjectData.enumObjectDataSource> oldItem = e.RemovedItems[0] as GenericItemData<ObjectData.enumObjectDataSource>;

            // When these conditions hold, base.OnSelectionChanged is not called, so no
            // SelectionChanged event is raised for this particular change.
            if(Tag != null && item != null && oldItem != null && item.Code == ObjectData.enumObjectDataSource.CreateNewVariable) {
                HIBCDescription desc = Tag as HIBCDescription;
                if(desc != null) {
                    string varName;
                    if(desc.CreateNewVariable(out varName)) {
                        if(Vars != null) {
                            // Looks up the new variable in the wizard's document to get the data
                            // source type, icon and sort key for the new list entry.
                            Variables vars = desc.Wizard.Document.Variables;
                            Variable var = vars.Item(varName);

                            VariableType varType = VariableDescription.GetVariableType(var.DataSource);
                            Vars.Add(new GenericItemData<enumDataSource>(var.Name, varType.Code, varType.Icon, varType.SortKey));

                            // Releases the COM wrappers for the variable and the collection
                            // fetched above.
                            Marshal.ReleaseComObject(var);
                            Marshal.ReleaseComObject(vars);
                        }

                        if(varName != null) {
                            NewVariable = varName;
                        }

                        SelectedIndex = 1;
                    } else {
                        // On cancel the selection returns to index 0 if the previous item's code
                        // converts to 0, and to index 1 otherwise.
                        SelectedIndex = (int)oldItem.Code == 0 ? 0 : 1;
                    }
                }
            } else {
                base.OnSelectionChanged(e);
            }
        }
    }
}
