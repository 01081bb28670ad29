/*
 * Code-behind for the barcode basics wizard page, which reads a BarcodeDescription from its
 * DataContext and manages focus, text selection and the tips popup around it. On load it expands
 * the Expander group for the selected symbology's category, selects the text of whichever data box
 * is visible, and hooks the host window's Deactivated event. Changing the symbology or data source
 * selects the data text again, and changing the data source also copies the fixed value into the
 * preview properties, splitting it in two for composite barcodes. Typed input is dropped while the
 * data box shows the too-long validation error.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Dravenex.Diagnostics;
using Dravenex.Windows.Wizard;
using VelreDex;

namespace CyraVex
{   
    /// <summary>
    /// Interaction logic for BarcodeBasicsWizardPageContent.xaml
    /// </summary>
    public partial class BarcodeBasicsWizardPageContent : UserControl
    {
        /// <summary>
        /// Running count of Expander elements met so far by Expand_Group. The recursion shares it
        /// across every level of the tree, so it must be reset to 0 before each walk.
        /// </summary>
        int Counter;
        
        #region DllImports
        /// <summary>
        /// Used with GetForegroundWindow in Window_Deactivated to find the process that owns the
        /// window now in front.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.Dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern int GetWindowThreadProcessId(IntPtr hwnd, out int processId);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();
        #endregion

        public BarcodeBasicsWizardPageContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depth-first walk that numbers Expander elements from 0 in visual-tree order and expands
        /// the one whose number equals Group_Number. Expanders are counted but not searched inside.
        /// Once Counter passes Group_Number, each level returns at its next loop step. Example:
        /// with Group_Number 2, the first two Expanders raise Counter to 2, and the third is
        /// expanded and raises it to 3, so the walk returns.
        /// </summary>
        void Expand_Group(System.Windows.Media.Visual myVisual, int Group_Number)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                if (Counter > Group_Number)
                    return;
                System.Windows.Media.Visual childVisual = (System.Windows.Media.Visual)VisualTreeHelper.GetChild(myVisual, i);
                if (childVisual.GetType().Name.CompareTo("Expander") == 0)
                {
                    if (Counter == Group_Number)
                    {
                        Expander theExpander = childVisual as Expander;
                        if (theExpander.IsExpanded == false)
                        {
                            theExpander.IsExpanded = true;
                        }
                    }
                    Counter++;
                }
                else
                {
                    Expand_Group(childVisual, Group_Number);
                }
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The data source combo gets focus first, and any visible data panel below takes focus
            // away from it.
            DataSourceCombo.Focus();
            BarcodeDescription myBarcodeDescription = this.DataContext as BarcodeDescription;

            if (myBarcodeDescription != null)
            {
                // Keep existing status
                if (SymbologyList.SelectedItem != null)
                {
                    // Counter is reset because Expand_Group only counts upward. The list's
                    // selected index is used directly as an index into AllBarcodes, so the list
                    // items must follow that collection's order.
                    Counter = 0;
                    Expand_Group(SymbologyList, myBarcodeDescription.AllBarcodes[SymbologyList.SelectedIndex].IntFromCategory);
                }

                // Text is selected only for a fixed data source and only once barcode information
                // exists. Each visible panel selects all its text and takes focus, so when several
                // are visible, the last one checked (composite) keeps focus.
                if (myBarcodeDescription.Data.DataSource == ObjectData.enumObjectDataSource.Fixed && myBarcodeDescription.BarcodeInfos != null)
                {
                    if (myBarcodeDescription.IsLinearPanelVisible)
                    {
                        DataLinearBarcode.Select(0, DataLinearBarcode.Text.Length);
                        DataLinearBarcode.Focus();
                    }

                    if (myBarcodeDescription.Is2DPanelVisible)
                    {
                        Data2DBarcode.Select(0, Data2DBarcode.Text.Length);
                        Data2DBarcode.Focus();
                    }

                    if (myBarcodeDescription.IsCompositePanelVisible)
                    {
                        DataCompositeLinearBarcode.Select(0, DataCompositeLinearBarcode.Text.Length);
                        DataCompositeLinearBarcode.Focus();
                    }
                }

                // Each load adds this handler to the host window's Deactivated event again.
                myBarcodeDescription.Wizard.Window.Window.Deactivated += new EventHandler(Window_Deactivated);
            }
        }

        /// <summary>
        /// Close popup tips if another window (not CodeSoft's) is on foreground.
        /// </summary>
        void Window_Deactivated(object sender, EventArgs e)
        {
            BarcodeDescription myBarcodeDescription = this.DataContext as BarcodeDescription;
            
            if(myBarcodeDescription != null)
            {
                int FocusedProcessID;
                // The foreground window is looked up after deactivation. Tips stay visible when it
                // belongs to the same process as CodeSoftProcessID and are hidden only for a
                // window of another process.
                GetWindowThreadProcessId(GetForegroundWindow(), out FocusedProcessID);
                if(myBarcodeDescription.CodeSoftProcessID != FocusedProcessID)
                {
                    myBarcodeDescription.IsPopupTipsVisible = false;
                }
            }
        }

        private void SymbologyList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BarcodeDescription myBarcodeDescription = this.DataContext as BarcodeDescription;

            if (myBarcodeDescription != null)
            {
                // Nothing happens until barcode information is available; after that, the tips
                // popup closes on every symbology change.
                if (myBarcodeDescription.BarcodeInfos == null)
                {
                    return;
                }

                TipsPopup.IsOpen = false;

                // This uses the same rule as on load: only for a fixed data source, with the last
                // visible panel keeping focus.
                if (myBarcodeDescription.Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                {
                    if (myBarcodeDescription.IsLinearPanelVisible)
                    {
                        DataLinearBarcode.Select(0, DataLinearBarcode.Text.Length);
                        DataLinearBarcode.Focus();
                    }

                    if (myBarcodeDescription.Is2DPanelVisible)
                    {
                        Data2DBarcode.Select(0, Data2DBarcode.Text.Length);
                        Data2DBarcode.Focus();
                    }

                    if (myBarcodeDescription.IsCompositePanelVisible)
                    {
                        DataCompositeLinearBarcode.Select(0, DataCompositeLinearBarcode.Text.Length);
                        DataCompositeLinearBarcode.Focus();
                    }
                }
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            BarcodeDescription myBarcodeDescription = this.DataContext as BarcodeDescription;

            if (myBarcodeDescription != null)
            {
                if (myBarcodeDescription.Wizard.IsAnimationEnabled == true)
                {
                    // Horizontal expand
                    DoubleAnimation width_animation = new DoubleAnimation()
                    {
                        From = 0,
                        To = 500,
                        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(500)),
                    };
                    TipsPopup.BeginAnimation(WidthProperty, width_animation);
                }
                else
                {
                    TipsPopup.Width = 500;
                }

                // Any exception raised while assigning the tips source is caught and discarded, so
                // the popup stays open with its width already set.
                try
                {
                    Browser.Source = myBarcodeDescription.PopupTipsSource;
                }
                catch (Exception)
                {
                }
            }
        }

        private void DataSourceCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BarcodeDescription myBarcodeDescription = this.DataContext as BarcodeDescription;

            if (myBarcodeDescription != null)
            {
                // Selection changes that arrive while the wizard is inactive are ignored, so the
                // fixed value is not copied into the preview.
                if (myBarcodeDescription.IsWizardActive == false)
                {
                    return;
                }

                if (myBarcodeDescription.Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                {
                    // Previews are updated only when both a non-empty fixed value and barcode
                    // information exist.
                    if (!string.IsNullOrEmpty(myBarcodeDescription.Data.FixedValue) && myBarcodeDescription.BarcodeInfos != null)
                    {
                        // always update the preview
                        if (myBarcodeDescription.IsLinearPanelVisible)
                        {
                            myBarcodeDescription.BarcodeValue = myBarcodeDescription.Data.FixedValue;

                            DataLinearBarcode.Select(0, DataLinearBarcode.Text.Length);
                            DataLinearBarcode.Focus();
                        }

                        if (myBarcodeDescription.Is2DPanelVisible)
                        {
                            myBarcodeDescription.Barcode2DValue = myBarcodeDescription.Data.FixedValue;

                            Data2DBarcode.Select(0, Data2DBarcode.Text.Length);
                            Data2DBarcode.Focus();
                        }

                        if (myBarcodeDescription.IsCompositePanelVisible)
                        {
                            // The composite value is split at the first '|' or, when there is
                            // none, at the first 0x1d character. Example: "123|ABC" gives idx 3, a
                            // linear part "123" and a 2D part "ABC"; "123|" leaves the 2D part
                            // empty. With neither separator present, nothing is assigned and focus
                            // does not move.
                            int idx = myBarcodeDescription.Data.FixedValue.IndexOf('|');

                            if (idx < 0)
                            {
                                idx = myBarcodeDescription.Data.FixedValue.IndexOf((char)0x1d);
                            }

                            if (idx >= 0)
                            {
                                string part1 = string.Empty;
                                string part2 = string.Empty;

                                if (idx > 0)
                                {
                                    part1 = myBarcodeDescription.Data.FixedValue.Substring(0, idx);
                                }

                                if (idx != myBarcodeDescription.Data.FixedValue.Length - 1)
                                {
                                    part2 = myBarcodeDescription.Data.FixedValue.Substring(idx + 1, myBarcodeDescription.Data.FixedValue.Length - idx - 1);
                                }

                                myBarcodeDescription.BarcodeCompositeLinearValue = part1;
                                myBarcodeDescription.BarcodeComposite2DValue = part2;

                                DataCompositeLinearBarcode.Select(0, DataCompositeLinearBarcode.Text.Length);
                                DataCompositeLinearBarcode.Focus();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops input text if typed length exceeds max length for the current symbology
        /// </summary>
        private void Barcode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox barcodeData = sender as TextBox;

            if(barcodeData != null)
            {
                // Input is checked only when it could lengthen the text, because typing replaces
                // the selection. One character typed over two selected characters passes through,
                // while one character typed with nothing selected is checked.
                if(e.Text.Length > barcodeData.SelectionLength && barcodeData.ToolTip != null)
                {
                    VelreDex.WizardPage.ValidationErrorContent ValidationMessage = barcodeData.ToolTip as VelreDex.WizardPage.ValidationErrorContent;
                    if (ValidationMessage != null && !string.IsNullOrEmpty(ValidationMessage.Message))
                    {
                        // The error is recognised by matching the localized too-long string; any
                        // other validation message lets the input through.
                        if (ValidationMessage.Message == VelreDex.Wizards.GetString("BAR_Error_DataLong"))
                        {
                            e.Handled = true;
                        }
                    }
                    
                }
            }          
        }

        private void CloseTooltip(object sender, RoutedEventArgs e)
        {
            // Closes the popup directly and leaves IsPopupTipsVisible on the description
            // unchanged.
            TipsPopup.IsOpen = false;
        }
      

    }
}
