/*
 * Declares ControlType, the set of control kinds this namespace names, and an empty FormData class
 * that holds no state.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;

using System.Xml.Serialization;


namespace FormDataNameSpace
{
  // ---------------------------------------------------------
  // Control Type
  // ---------------------------------------------------------
  /// <summary>
  /// ControlType.
  /// </summary>
  public enum ControlType {  Pointer, 
                            /// <summary>
                            /// Members take implicit values in declared order, with Pointer as 0
                            /// and Label as 1 and so on. Inserting or reordering members therefore
                            /// changes the number of every member after the change, and anything
                            /// storing a ControlType as an integer would then read a different
                            /// kind.
                            /// </summary>
                            Label, 
                            LinkLabel, 
                            Button, 
                            TextBox, 
                            MainMenu, 
                            CheckBox, 
                            RadioButton, 
                            GroupBox, 
                            PictureBox, 
                            Panel, 
                            DataGrid, 
                            ListBox, 
                            CheckedListBox, 
                            ComboBox, 
                            ListView, 
                            TreeView, 
                            TabConrol, 
                            DateTimePicker, 
                            MonthCalendar, 
                            HScrollBar, 
                            VScrollBar, 
                            Timer, 
                            Splitter, 
                            DomainUpDown, 
                            NumericUpDown, 
                            TrackBar, 
                            ProgressBar, 
                            RichTextBox, 
                            ImageList, 
                            HelpProvider, 
                            ToolTip, 
                            ContextMenu, 
                            ToolBar, 
                            StatusBar, 
                            NotifyIcon, 
                            OpenFileDialog, 
                            SaveFileDialog, 
                            FontDialog, 
                            ColorDialog,
                            PrintDialog, 
                            PrintPreviewDialog, 
                            PrintPreviewControl,  
                            ErrorProvider,  
                            PrintDocument,
                            PageSetupDialog,
							CrystalReportViewer,
                            DataBaseControl,
                            /// <summary>
                            /// PreviewBox is the last member and so has the highest value; members
                            /// appended after it leave all earlier values unchanged.
                            /// </summary>
                            PreviewBox}
    
  /// <summary>
  /// Summary description for FormData.
  /// </summary>
  public class FormData
  {
    /// <summary>
    /// FormData declares no members besides this constructor, so instances carry no data.
    /// </summary>
    public FormData()
    {
    }
  }
}
