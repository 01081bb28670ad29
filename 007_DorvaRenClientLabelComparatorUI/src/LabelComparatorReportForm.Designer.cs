namespace DorvaRen.Client.LabelComparator.UI
{
    partial class LabelComparatorReportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelComparatorReportForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comparisonResultView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.detailsBtn = new System.Windows.Forms.Button();
            this.prnBtn = new System.Windows.Forms.Button();
            this.helpBtn = new System.Windows.Forms.Button();
            this.aboutBtn = new System.Windows.Forms.Button();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.bbTo = new DorvaRen.Client.LabelComparator.UI.BrowseButton();
            this.lblSecondLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.bbCompare = new DorvaRen.Client.LabelComparator.UI.BrowseButton();
            this.lblFirslLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.lblCmpResult = new System.Windows.Forms.Label();
            this.cmp_button = new System.Windows.Forms.Button();
            this.sslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspLoading = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comparisonResultView, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.helpProvider1.SetShowHelp(this.tableLayoutPanel1, ((bool)(resources.GetObject("tableLayoutPanel1.ShowHelp"))));
            // 
            // comparisonResultView
            // 
            this.comparisonResultView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.comparisonResultView, "comparisonResultView");
            this.comparisonResultView.FullRowSelect = true;
            this.comparisonResultView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.comparisonResultView.Name = "comparisonResultView";
            this.helpProvider1.SetShowHelp(this.comparisonResultView, ((bool)(resources.GetObject("comparisonResultView.ShowHelp"))));
            this.comparisonResultView.UseCompatibleStateImageBehavior = false;
            this.comparisonResultView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.detailsBtn);
            this.flowLayoutPanel1.Controls.Add(this.prnBtn);
            this.flowLayoutPanel1.Controls.Add(this.helpBtn);
            this.flowLayoutPanel1.Controls.Add(this.aboutBtn);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.helpProvider1.SetShowHelp(this.flowLayoutPanel1, ((bool)(resources.GetObject("flowLayoutPanel1.ShowHelp"))));
            // 
            // detailsBtn
            // 
            resources.ApplyResources(this.detailsBtn, "detailsBtn");
            this.detailsBtn.Name = "detailsBtn";
            this.helpProvider1.SetShowHelp(this.detailsBtn, ((bool)(resources.GetObject("detailsBtn.ShowHelp"))));
            this.detailsBtn.UseVisualStyleBackColor = true;
            this.detailsBtn.Click += new System.EventHandler(this.detailsBtn_Click);
            // 
            // prnBtn
            // 
            resources.ApplyResources(this.prnBtn, "prnBtn");
            this.prnBtn.Name = "prnBtn";
            this.helpProvider1.SetShowHelp(this.prnBtn, ((bool)(resources.GetObject("prnBtn.ShowHelp"))));
            this.prnBtn.UseVisualStyleBackColor = true;
            this.prnBtn.Click += new System.EventHandler(this.prnBtn_Click);
            // 
            // helpBtn
            // 
            resources.ApplyResources(this.helpBtn, "helpBtn");
            this.helpBtn.Name = "helpBtn";
            this.helpProvider1.SetShowHelp(this.helpBtn, ((bool)(resources.GetObject("helpBtn.ShowHelp"))));
            this.helpBtn.UseVisualStyleBackColor = true;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // aboutBtn
            // 
            resources.ApplyResources(this.aboutBtn, "aboutBtn");
            this.aboutBtn.Name = "aboutBtn";
            this.helpProvider1.SetShowHelp(this.aboutBtn, ((bool)(resources.GetObject("aboutBtn.ShowHelp"))));
            this.aboutBtn.UseVisualStyleBackColor = true;
            this.aboutBtn.Click += new System.EventHandler(this.aboutBtn_Click);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.bbTo, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblSecondLabel, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.helpProvider1.SetShowHelp(this.tableLayoutPanel3, ((bool)(resources.GetObject("tableLayoutPanel3.ShowHelp"))));
            // 
            // bbTo
            // 
            this.bbTo.BrowseButtonText = "...";
            resources.ApplyResources(this.bbTo, "bbTo");
            this.bbTo.Name = "bbTo";
            this.bbTo.SelectedLabel = null;
            this.helpProvider1.SetShowHelp(this.bbTo, ((bool)(resources.GetObject("bbTo.ShowHelp"))));
            this.bbTo.StartLoading = null;
            this.bbTo.StopLoading = null;
            this.bbTo.LabelSelected += new System.EventHandler(this.BrowseButton_LabelSelected);
            // 
            // lblSecondLabel
            // 
            resources.ApplyResources(this.lblSecondLabel, "lblSecondLabel");
            this.lblSecondLabel.Name = "lblSecondLabel";
            this.helpProvider1.SetShowHelp(this.lblSecondLabel, ((bool)(resources.GetObject("lblSecondLabel.ShowHelp"))));
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.bbCompare, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblFirslLabel, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.helpProvider1.SetShowHelp(this.tableLayoutPanel2, ((bool)(resources.GetObject("tableLayoutPanel2.ShowHelp"))));
            // 
            // bbCompare
            // 
            this.bbCompare.BrowseButtonText = "...";
            resources.ApplyResources(this.bbCompare, "bbCompare");
            this.bbCompare.Name = "bbCompare";
            this.bbCompare.SelectedLabel = null;
            this.helpProvider1.SetShowHelp(this.bbCompare, ((bool)(resources.GetObject("bbCompare.ShowHelp"))));
            this.bbCompare.StartLoading = null;
            this.bbCompare.StopLoading = null;
            this.bbCompare.LabelSelected += new System.EventHandler(this.BrowseButton_LabelSelected);
            // 
            // lblFirslLabel
            // 
            resources.ApplyResources(this.lblFirslLabel, "lblFirslLabel");
            this.lblFirslLabel.Name = "lblFirslLabel";
            this.helpProvider1.SetShowHelp(this.lblFirslLabel, ((bool)(resources.GetObject("lblFirslLabel.ShowHelp"))));
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.lblCmpResult, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.cmp_button, 1, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.helpProvider1.SetShowHelp(this.tableLayoutPanel4, ((bool)(resources.GetObject("tableLayoutPanel4.ShowHelp"))));
            // 
            // lblCmpResult
            // 
            resources.ApplyResources(this.lblCmpResult, "lblCmpResult");
            this.lblCmpResult.Name = "lblCmpResult";
            this.helpProvider1.SetShowHelp(this.lblCmpResult, ((bool)(resources.GetObject("lblCmpResult.ShowHelp"))));
            // 
            // cmp_button
            // 
            resources.ApplyResources(this.cmp_button, "cmp_button");
            this.cmp_button.Name = "cmp_button";
            this.helpProvider1.SetShowHelp(this.cmp_button, ((bool)(resources.GetObject("cmp_button.ShowHelp"))));
            this.cmp_button.UseVisualStyleBackColor = true;
            this.cmp_button.Click += new System.EventHandler(this.cmp_button_Click);
            // 
            // sslStatus
            // 
            this.sslStatus.Name = "sslStatus";
            resources.ApplyResources(this.sslStatus, "sslStatus");
            // 
            // tspLoading
            // 
            this.tspLoading.Name = "tspLoading";
            resources.ApplyResources(this.tspLoading, "tspLoading");
            this.tspLoading.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sslStatus,
            this.tspLoading});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.helpProvider1.SetShowHelp(this.statusStrip1, ((bool)(resources.GetObject("statusStrip1.ShowHelp"))));
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // helpProvider1
            // 
            resources.ApplyResources(this.helpProvider1, "helpProvider1");
            // 
            // LabelComparatorReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.HelpButton = true;
            this.KeyPreview = true;
            this.Name = "LabelComparatorReportForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.LabelComparatorFirstForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LabelComparatorFirstForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LabelComparatorFirstForm_FormClosing);
            this.Resize += new System.EventHandler(this.LabelComparatorFirstForm_ResizeEnd);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private BrowseButton bbTo;
        private System.Windows.Forms.Label lblSecondLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private BrowseButton bbCompare;
        private System.Windows.Forms.Label lblFirslLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button detailsBtn;
        private System.Windows.Forms.Button prnBtn;
        private System.Windows.Forms.ListView comparisonResultView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ToolStripStatusLabel sslStatus;
        private System.Windows.Forms.ToolStripProgressBar tspLoading;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label lblCmpResult;
        private System.Windows.Forms.Button cmp_button;
        private System.Windows.Forms.Button helpBtn;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button aboutBtn;
    }
}
