using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.Core;
using DorvaRen.Client.LabelComparator.UI.Localization.RfTagFormStrings;
using Font = System.Drawing.Font;

namespace DorvaRen.Client.LabelComparator.UI
{
    public partial class RfTagData : Form
    {
        /// <summary>
        /// Main constructor
        /// </summary>
        public RfTagData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for data loading
        /// </summary>
        /// <param name="change">Type of change in compared labels</param>
        /// <param name="firstLabelName">First Rf Tag label name</param>
        /// <param name="secondLabelName">Second Rf Tag label name</param>
        public RfTagData(LabelObjectChange change, string firstLabelName, string secondLabelName) : this()
        {
            // Both grids start hidden behind their no-data labels. Only the side that gets loaded
            // is switched back, so a tag that exists in one version leaves the other side showing
            // its label.
            InitControls();

            DataSet blocks;

            // A changed tag fills both grids from one DataSet, with "Blocks" on the left and
            // "BlocksToCompare" on the right. The splitter keeps its current position.
            if (change.ChangeType.Equals(ChangeType.ObjectChanged))
            {
                blocks = ((CSRfTagLabelObject)change.FirstObject).GetDifferentBlocks((CSRfTagLabelObject)change.SecondObject, change.ChangeType);
                DataGridLoading(dgvFirstRfTag, blocks, lblFirstNoData, "Blocks", splRfTagData.SplitterDistance);
                DataGridLoading(dgvSecondRfTag, blocks, lblSecondNoData, "BlocksToCompare", splRfTagData.SplitterDistance);
            }
            else if (change.ChangeType.Equals(ChangeType.ObjectCreated))
            {
                // A created tag only has a first object. Moving the splitter to 70 pixels above
                // the bottom gives the first panel nearly all the height.
                blocks = ((CSRfTagLabelObject)change.FirstObject).GetDifferentBlocks(null, change.ChangeType);
                DataGridLoading(dgvFirstRfTag, blocks, lblFirstNoData, "Blocks", splRfTagData.Height - 70);
            }
            else
            {
                // Any other change type is read from the second object. Its blocks are still in a
                // table named "Blocks", and a splitter at 70 pixels gives the second panel nearly
                // all the height.
                blocks = ((CSRfTagLabelObject)change.SecondObject).GetDifferentBlocks(null, change.ChangeType);
                DataGridLoading(dgvSecondRfTag, blocks, lblSecondNoData, "Blocks", 70);
            }

            grbFirstRfTag.Text = firstLabelName;
            grbSecondRfTag.Text = secondLabelName;

            // This must run after the grids are bound, because header texts are set only on
            // columns that binding has generated; a grid that binds again (as when the form is
            // shown) makes new columns and sets their header texts in DataBindingComplete.
            SetStringsData();
        }

        /// <summary>
        /// Paint handler of the first splitter panel
        /// </summary>
        /// <param name="sender">Instance of form</param>
        /// <param name="e">Paint event arguments</param>
        private void splRfTagData_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Cell formating event handler for first data grid. Needed for
        /// changing color of cell background if RFID value is empty.
        /// </summary>
        /// <param name="sender">Instanse of DataGridView</param>
        /// <param name="e">Event arguments</param>
        private void dgvFirstRfTag_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            CellFormating(e, dgvFirstRfTag);
        }

        /// <summary>
        /// Cell formating event handler for second data grid. Needed for
        /// changing color of cell background if RFID value is empty.
        /// </summary>
        /// <param name="sender">Instanse of DataGridView</param>
        /// <param name="e">Event arguments</param>
        private void dgvSecondRfTag_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            CellFormating(e, dgvSecondRfTag);
        }

        /// <summary>
        /// Cell formating event handler. Needed for
        /// changing color of cell background if RFID value is empty.
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <param name="dataGrid">Instanse of DataGridView</param>
        private void CellFormating(DataGridViewCellFormattingEventArgs e, DataGridView dataGrid)
        {
            // A row whose first column is blank after trimming is marked. That first cell turns
            // white, and the other cells turn azure with dark blue text.
            if (dataGrid.Rows[e.RowIndex].Cells[0].Value.ToString().Trim() == string.Empty)
            {
                if (e.ColumnIndex == 0)
                    e.CellStyle.BackColor = Color.White;
                else
                {
                    e.CellStyle.BackColor = Color.Azure;
                    e.CellStyle.ForeColor = Color.DarkBlue;
                }
            }

            // The first two columns are always bold, whether or not the row is marked.
            if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                e.CellStyle.Font = new Font(e.CellStyle.Font.FontFamily, e.CellStyle.Font.Size, FontStyle.Bold);
        }

        /// <summary>
        /// Loads data into the data grids
        /// </summary>
        /// <param name="dataGrid">Data grid for loading</param>
        /// <param name="blocks">DataSet with different blocks</param>
        /// <param name="noData">Label that shows that there is no data</param>
        /// <param name="tableName">Tabel name of DataSet</param>
        private void DataGridLoading(DataGridView dataGrid, DataSet blocks, Label noData, string tableName, int spliterDistance)
        {
            // Binding auto-generates the columns from the named table. Columns[0] below needs that
            // table to have at least one column.
            dataGrid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dataGrid_DataBindingComplete);
            dataGrid.DataSource = blocks.Tables[tableName];
            dataGrid.Visible = true;
            noData.Visible = false;
            dataGrid.Columns[0].Width = 50;

            // The splitter is set on every load, so when both grids load, the last call decides
            // its position.
            splRfTagData.SplitterDistance = spliterDistance;
        }

        /// <summary>
        /// Sets the localized header texts of the columns a binding has generated
        /// </summary>
        private void dataGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            SetDataGridHeaders((DataGridView)sender);
        }

        /// <summary>
        /// Initializes controls before data loading
        /// </summary>
        private void InitControls()
        {
            lblSecondNoData.Visible = true;
            lblFirstNoData.Visible = true;

            dgvFirstRfTag.Visible = false;
            dgvSecondRfTag.Visible = false;
        }

        /// <summary>
        /// Sets the localized strings for all controls
        /// </summary>
        private void SetStringsData()
        {
            this.Text = RfTagFormStrings.RfTagData_Title;

            lblFirstNoData.Text = RfTagFormStrings.lblFirstNoData_Text;
            lblSecondNoData.Text = RfTagFormStrings.lblSecondNoData_Text;

            if (dgvFirstRfTag.Columns.Count > 0)
                SetDataGridHeaders(dgvFirstRfTag);

            if (dgvSecondRfTag.Columns.Count > 0)
                SetDataGridHeaders(dgvSecondRfTag);
        }

        /// <summary>
        /// Sets localized strings for DataGridView header text
        /// </summary>
        /// <param name="dataGrid">Instance of DataGridView</param>
        private void SetDataGridHeaders(DataGridView dataGrid)
        {
            if (dataGrid != null && dataGrid.Columns != null)
            {
                // Columns are matched by name, and names missing from the table are skipped. Both
                // grids use the same header strings.
                if (dataGrid.Columns.Contains("Index"))
                    dataGrid.Columns["Index"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Index;

                if (dataGrid.Columns.Contains("Type"))
                    dataGrid.Columns["Type"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Type;

                if (dataGrid.Columns.Contains("Value"))
                    dataGrid.Columns["Value"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Value;

                if (dataGrid.Columns.Contains("Access"))
                    dataGrid.Columns["Access"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Access;

                if (dataGrid.Columns.Contains("DataSource"))
                    dataGrid.Columns["DataSource"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_DataSource;

                if (dataGrid.Columns.Contains("Lock"))
                    dataGrid.Columns["Lock"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Lock;

                if (dataGrid.Columns.Contains("Verify"))
                    dataGrid.Columns["Verify"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Verify;

                if (dataGrid.Columns.Contains("Format"))
                    dataGrid.Columns["Format"].HeaderText = RfTagFormStrings.dgvFirstRfTag_Column_Format;
            }
        }
    }
}
