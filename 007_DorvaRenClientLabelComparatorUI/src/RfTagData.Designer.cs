namespace DorvaRen.Client.LabelComparator.UI
{
    partial class RfTagData
    {
        private System.Windows.Forms.SplitContainer splRfTagData;
        private System.Windows.Forms.GroupBox grbFirstRfTag;
        private System.Windows.Forms.GroupBox grbSecondRfTag;
        private System.Windows.Forms.DataGridView dgvFirstRfTag;
        private System.Windows.Forms.DataGridView dgvSecondRfTag;
        private System.Data.DataSet dsFirstRfTag;
        private System.Data.DataSet dsSecondRfTag;
        private System.Data.DataTable dataTable1;
        private System.Windows.Forms.Label lblFirstNoData;
        private System.Windows.Forms.Label lblSecondNoData;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RfTagData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splRfTagData = new System.Windows.Forms.SplitContainer();
            this.grbFirstRfTag = new System.Windows.Forms.GroupBox();
            this.dgvFirstRfTag = new System.Windows.Forms.DataGridView();
            this.lblFirstNoData = new System.Windows.Forms.Label();
            this.grbSecondRfTag = new System.Windows.Forms.GroupBox();
            this.lblSecondNoData = new System.Windows.Forms.Label();
            this.dgvSecondRfTag = new System.Windows.Forms.DataGridView();
            this.dsFirstRfTag = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dsSecondRfTag = new System.Data.DataSet();
            this.splRfTagData.Panel1.SuspendLayout();
            this.splRfTagData.Panel2.SuspendLayout();
            this.splRfTagData.SuspendLayout();
            this.grbFirstRfTag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFirstRfTag)).BeginInit();
            this.grbSecondRfTag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSecondRfTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsFirstRfTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsSecondRfTag)).BeginInit();
            this.SuspendLayout();
            // 
            // splRfTagData
            // 
            resources.ApplyResources(this.splRfTagData, "splRfTagData");
            this.splRfTagData.Name = "splRfTagData";
            this.splRfTagData.Panel1.Controls.Add(this.grbFirstRfTag);
            this.splRfTagData.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splRfTagData_Panel1_Paint);
            this.splRfTagData.Panel2.Controls.Add(this.grbSecondRfTag);
            resources.ApplyResources(this.splRfTagData.Panel2, "splRfTagData.Panel2");
            // 
            // grbFirstRfTag
            // 
            resources.ApplyResources(this.grbFirstRfTag, "grbFirstRfTag");
            this.grbFirstRfTag.Controls.Add(this.dgvFirstRfTag);
            this.grbFirstRfTag.Controls.Add(this.lblFirstNoData);
            this.grbFirstRfTag.Name = "grbFirstRfTag";
            this.grbFirstRfTag.TabStop = false;
            // 
            // dgvFirstRfTag
            // 
            this.dgvFirstRfTag.AllowUserToAddRows = false;
            this.dgvFirstRfTag.BackgroundColor = System.Drawing.Color.LightGray;
            this.dgvFirstRfTag.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvFirstRfTag, "dgvFirstRfTag");
            this.dgvFirstRfTag.Name = "dgvFirstRfTag";
            this.dgvFirstRfTag.ReadOnly = true;
            this.dgvFirstRfTag.RowHeadersVisible = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle1.NullValue = "\"\"";
            this.dgvFirstRfTag.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvFirstRfTag.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvFirstRfTag_CellFormatting);
            // 
            // lblFirstNoData
            // 
            resources.ApplyResources(this.lblFirstNoData, "lblFirstNoData");
            this.lblFirstNoData.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblFirstNoData.Name = "lblFirstNoData";
            // 
            // grbSecondRfTag
            // 
            resources.ApplyResources(this.grbSecondRfTag, "grbSecondRfTag");
            this.grbSecondRfTag.Controls.Add(this.lblSecondNoData);
            this.grbSecondRfTag.Controls.Add(this.dgvSecondRfTag);
            this.grbSecondRfTag.Name = "grbSecondRfTag";
            this.grbSecondRfTag.TabStop = false;
            // 
            // lblSecondNoData
            // 
            resources.ApplyResources(this.lblSecondNoData, "lblSecondNoData");
            this.lblSecondNoData.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblSecondNoData.Name = "lblSecondNoData";
            // 
            // dgvSecondRfTag
            // 
            this.dgvSecondRfTag.AllowUserToAddRows = false;
            this.dgvSecondRfTag.BackgroundColor = System.Drawing.Color.LightGray;
            this.dgvSecondRfTag.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvSecondRfTag, "dgvSecondRfTag");
            this.dgvSecondRfTag.Name = "dgvSecondRfTag";
            this.dgvSecondRfTag.ReadOnly = true;
            this.dgvSecondRfTag.RowHeadersVisible = false;
            this.dgvSecondRfTag.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgvSecondRfTag.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSecondRfTag.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvSecondRfTag_CellFormatting);
            // 
            // dsFirstRfTag
            // 
            this.dsFirstRfTag.DataSetName = "Blocks";
            this.dsFirstRfTag.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1});
            // 
            // dataTable1
            // 
            this.dataTable1.TableName = "Table1";
            // 
            // dsSecondRfTag
            // 
            this.dsSecondRfTag.DataSetName = "NewDataSet";
            // 
            // RfTagData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splRfTagData);
            this.Name = "RfTagData";
            this.splRfTagData.Panel1.ResumeLayout(false);
            this.splRfTagData.Panel1.PerformLayout();
            this.splRfTagData.Panel2.ResumeLayout(false);
            this.splRfTagData.Panel2.PerformLayout();
            this.splRfTagData.ResumeLayout(false);
            this.grbFirstRfTag.ResumeLayout(false);
            this.grbFirstRfTag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFirstRfTag)).EndInit();
            this.grbSecondRfTag.ResumeLayout(false);
            this.grbSecondRfTag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSecondRfTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsFirstRfTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsSecondRfTag)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
