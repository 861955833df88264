namespace GPSLog
{
    partial class FrmQuery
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
            this.dtpBefore = new System.Windows.Forms.DateTimePicker();
            this.dtpAfter = new System.Windows.Forms.DateTimePicker();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.lblSearch = new System.Windows.Forms.ToolStripLabel();
            this.cmbSearchType = new System.Windows.Forms.ToolStripComboBox();
            this.lblLike = new System.Windows.Forms.ToolStripLabel();
            this.txtKey = new System.Windows.Forms.ToolStripTextBox();
            this.lblFrom = new System.Windows.Forms.ToolStripLabel();
            this.lblTo = new System.Windows.Forms.ToolStripLabel();
            this.butSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butExportToKML = new System.Windows.Forms.ToolStripButton();
            this.butExportToExcel = new System.Windows.Forms.ToolStripButton();
            this.butExportToCSV = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblTotalCap = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblTotal = new System.Windows.Forms.ToolStripStatusLabel();
            this.grvSNInfo = new System.Windows.Forms.DataGridView();
            this.colGPSTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IMEI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGPRSID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLatitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLongitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAzimuth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grvSNInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // dtpBefore
            // 
            this.dtpBefore.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpBefore.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpBefore.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBefore.Location = new System.Drawing.Point(282, 212);
            this.dtpBefore.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.dtpBefore.Name = "dtpBefore";
            this.dtpBefore.ShowUpDown = true;
            this.dtpBefore.Size = new System.Drawing.Size(174, 21);
            this.dtpBefore.TabIndex = 12;
            // 
            // dtpAfter
            // 
            this.dtpAfter.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpAfter.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpAfter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpAfter.Location = new System.Drawing.Point(337, 249);
            this.dtpAfter.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.dtpAfter.Name = "dtpAfter";
            this.dtpAfter.ShowUpDown = true;
            this.dtpAfter.Size = new System.Drawing.Size(174, 21);
            this.dtpAfter.TabIndex = 11;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblSearch,
            this.cmbSearchType,
            this.lblLike,
            this.txtKey,
            this.lblFrom,
            this.lblTo,
            this.butSearch,
            this.toolStripSeparator1,
            this.butExportToKML,
            this.butExportToExcel,
            this.butExportToCSV});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1310, 25);
            this.toolStrip1.TabIndex = 13;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // lblSearch
            // 
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(46, 22);
            this.lblSearch.Text = "Search";
            // 
            // cmbSearchType
            // 
            this.cmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSearchType.Items.AddRange(new object[] {
            "SN",
            "IMEI",
            "GPRSID"});
            this.cmbSearchType.Name = "cmbSearchType";
            this.cmbSearchType.Size = new System.Drawing.Size(121, 25);
            // 
            // lblLike
            // 
            this.lblLike.Name = "lblLike";
            this.lblLike.Size = new System.Drawing.Size(30, 22);
            this.lblLike.Text = "Like";
            // 
            // txtKey
            // 
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(150, 25);
            // 
            // lblFrom
            // 
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(36, 22);
            this.lblFrom.Text = "From";
            // 
            // lblTo
            // 
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(21, 22);
            this.lblTo.Text = "To";
            // 
            // butSearch
            // 
            this.butSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSearch.Image = GPSLog.Properties.Resources.search;
            this.butSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSearch.Name = "butSearch";
            this.butSearch.Size = new System.Drawing.Size(23, 22);
            this.butSearch.Text = "Search";
            this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butExportToKML
            // 
            this.butExportToKML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butExportToKML.Image = GPSLog.Properties.Resources.kml;
            this.butExportToKML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butExportToKML.Name = "butExportToKML";
            this.butExportToKML.Size = new System.Drawing.Size(23, 22);
            this.butExportToKML.Text = "Export to KML";
            this.butExportToKML.Click += new System.EventHandler(this.butExportToKML_Click);
            // 
            // butExportToExcel
            // 
            this.butExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butExportToExcel.Image = GPSLog.Properties.Resources.excel_snap;
            this.butExportToExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butExportToExcel.Name = "butExportToExcel";
            this.butExportToExcel.Size = new System.Drawing.Size(23, 22);
            this.butExportToExcel.Text = "Export to Excel";
            this.butExportToExcel.Click += new System.EventHandler(this.butExportToExcel_Click);
            // 
            // butExportToCSV
            // 
            this.butExportToCSV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butExportToCSV.Image = GPSLog.Properties.Resources.icon_csv;
            this.butExportToCSV.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butExportToCSV.Name = "butExportToCSV";
            this.butExportToCSV.Size = new System.Drawing.Size(23, 22);
            this.butExportToCSV.Text = "Export to CSV";
            this.butExportToCSV.Click += new System.EventHandler(this.butExportToCSV_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTotalCap,
            this.lblTotal});
            this.statusStrip1.Location = new System.Drawing.Point(0, 582);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1310, 22);
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblTotalCap
            // 
            this.lblTotalCap.Name = "lblTotalCap";
            this.lblTotalCap.Size = new System.Drawing.Size(41, 17);
            this.lblTotalCap.Text = "Total:";
            // 
            // lblTotal
            // 
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(11, 17);
            this.lblTotal.Text = "0";
            // 
            // grvSNInfo
            // 
            this.grvSNInfo.AllowUserToDeleteRows = false;
            this.grvSNInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grvSNInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGPSTime,
            this.SN,
            this.IMEI,
            this.colGPRSID,
            this.colLatitude,
            this.colLongitude,
            this.colSpeed,
            this.colAzimuth,
            this.colInput1,
            this.colInput2,
            this.colInput3,
            this.colInput4,
            this.colInput5});
            this.grvSNInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grvSNInfo.Location = new System.Drawing.Point(0, 25);
            this.grvSNInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grvSNInfo.Name = "grvSNInfo";
            this.grvSNInfo.ReadOnly = true;
            this.grvSNInfo.RowHeadersVisible = false;
            this.grvSNInfo.RowTemplate.Height = 23;
            this.grvSNInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grvSNInfo.Size = new System.Drawing.Size(1310, 557);
            this.grvSNInfo.TabIndex = 16;
            this.grvSNInfo.DoubleClick += new System.EventHandler(this.grvSNInfo_DoubleClick);
            // 
            // colGPSTime
            // 
            this.colGPSTime.HeaderText = "GPSTime";
            this.colGPSTime.Name = "colGPSTime";
            this.colGPSTime.ReadOnly = true;
            this.colGPSTime.Width = 150;
            // 
            // SN
            // 
            this.SN.HeaderText = "SN";
            this.SN.Name = "SN";
            this.SN.ReadOnly = true;
            // 
            // IMEI
            // 
            this.IMEI.HeaderText = "IMEI";
            this.IMEI.Name = "IMEI";
            this.IMEI.ReadOnly = true;
            // 
            // colGPRSID
            // 
            this.colGPRSID.HeaderText = "GPRSID";
            this.colGPRSID.Name = "colGPRSID";
            this.colGPRSID.ReadOnly = true;
            // 
            // colLatitude
            // 
            this.colLatitude.HeaderText = "Latitude";
            this.colLatitude.Name = "colLatitude";
            this.colLatitude.ReadOnly = true;
            // 
            // colLongitude
            // 
            this.colLongitude.HeaderText = "Longitude";
            this.colLongitude.Name = "colLongitude";
            this.colLongitude.ReadOnly = true;
            // 
            // colSpeed
            // 
            this.colSpeed.HeaderText = "Speed";
            this.colSpeed.Name = "colSpeed";
            this.colSpeed.ReadOnly = true;
            // 
            // colAzimuth
            // 
            this.colAzimuth.HeaderText = "Azimuth";
            this.colAzimuth.Name = "colAzimuth";
            this.colAzimuth.ReadOnly = true;
            // 
            // colInput1
            // 
            this.colInput1.HeaderText = "SOS\\Input1";
            this.colInput1.Name = "colInput1";
            this.colInput1.ReadOnly = true;
            // 
            // colInput2
            // 
            this.colInput2.HeaderText = "B Button\\Input2";
            this.colInput2.Name = "colInput2";
            this.colInput2.ReadOnly = true;
            // 
            // colInput3
            // 
            this.colInput3.HeaderText = "C Button\\Input3";
            this.colInput3.Name = "colInput3";
            this.colInput3.ReadOnly = true;
            // 
            // colInput4
            // 
            this.colInput4.HeaderText = "Input4";
            this.colInput4.Name = "colInput4";
            this.colInput4.ReadOnly = true;
            this.colInput4.Width = 80;
            // 
            // colInput5
            // 
            this.colInput5.HeaderText = "Input5";
            this.colInput5.Name = "colInput5";
            this.colInput5.ReadOnly = true;
            this.colInput5.Width = 80;
            // 
            // FrmQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1310, 604);
            this.Controls.Add(this.grvSNInfo);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.dtpBefore);
            this.Controls.Add(this.dtpAfter);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FrmQuery";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Query";
            this.Load += new System.EventHandler(this.FrmQuery_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grvSNInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.DateTimePicker dtpBefore;
        private System.Windows.Forms.DateTimePicker dtpAfter;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel lblFrom;
        private System.Windows.Forms.ToolStripLabel lblTo;
        private System.Windows.Forms.ToolStripButton butSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton butExportToKML;
        private System.Windows.Forms.ToolStripButton butExportToExcel;
        private System.Windows.Forms.ToolStripButton butExportToCSV;
        private System.Windows.Forms.ToolStripControlHost _afterDateTimePickerHost;
        private System.Windows.Forms.ToolStripControlHost _beforeDateTimePickerHost;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblTotalCap;
        private System.Windows.Forms.ToolStripStatusLabel lblTotal;
        private System.Windows.Forms.DataGridView grvSNInfo;
        private System.Windows.Forms.ToolStripLabel lblSearch;
        private System.Windows.Forms.ToolStripComboBox cmbSearchType;
        private System.Windows.Forms.ToolStripLabel lblLike;
        private System.Windows.Forms.ToolStripTextBox txtKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGPSTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn IMEI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGPRSID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLatitude;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLongitude;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAzimuth;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInput1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInput2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInput3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInput4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInput5;
    }
}
