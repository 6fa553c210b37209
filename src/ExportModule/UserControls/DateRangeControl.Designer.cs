namespace ExportModule.UserControls
{
    partial class DateRangeControl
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
            DateRange.EventAddDateRange -= AddDateRange;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DataGrid_DateRange = new SysFramework.Tools.SysDataGridView.SysDataGridView();
            this.StartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAddDateRange = new System.Windows.Forms.Button();
            this.btnRemoveDateRange = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_date = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox_daterange = new System.Windows.Forms.GroupBox();
            this.checkBox_DateRange = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid_DateRange)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel_date.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox_daterange.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataGrid_DateRange
            // 
            this.DataGrid_DateRange.AllowSort = true;
            this.DataGrid_DateRange.AllowToolTipText = true;
            this.DataGrid_DateRange.AllowUserToAddRows = false;
            this.DataGrid_DateRange.AllowUserToDeleteRows = false;
            this.DataGrid_DateRange.AllowUserToResizeRows = false;
            this.DataGrid_DateRange.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DataGrid_DateRange.BackgroundColor = System.Drawing.Color.White;
            this.DataGrid_DateRange.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGrid_DateRange.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGrid_DateRange.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGrid_DateRange.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.StartDate,
            this.EndDate});
            this.DataGrid_DateRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGrid_DateRange.EnableHeadersVisualStyles = false;
            this.DataGrid_DateRange.GridColor = System.Drawing.Color.FromArgb(190, 218, 255);
            this.DataGrid_DateRange.Location = new System.Drawing.Point(5, 5);
            this.DataGrid_DateRange.Margin = new System.Windows.Forms.Padding(5);
            this.DataGrid_DateRange.Name = "DataGrid_DateRange";
            this.DataGrid_DateRange.PagingSize = 0;
            this.DataGrid_DateRange.ReadOnly = true;
            this.DataGrid_DateRange.RowHeadersVisible = false;
            this.DataGrid_DateRange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGrid_DateRange.Size = new System.Drawing.Size(257, 91);
            this.DataGrid_DateRange.TabIndex = 1;
            this.DataGrid_DateRange.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_DateRange_CellContentClick);
            // 
            // StartDate
            // 
            this.StartDate.HeaderText = "Start Date";
            this.StartDate.Name = "StartDate";
            this.StartDate.ReadOnly = true;
            this.StartDate.ToolTipText = "Start Date";
            // 
            // EndDate
            // 
            this.EndDate.HeaderText = "End Date";
            this.EndDate.Name = "EndDate";
            this.EndDate.ReadOnly = true;
            this.EndDate.ToolTipText = "End Date";
            // 
            // btnAddDateRange
            // 
            this.btnAddDateRange.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnAddDateRange.Location = new System.Drawing.Point(0, 4);
            this.btnAddDateRange.Name = "btnAddDateRange";
            this.btnAddDateRange.Size = new System.Drawing.Size(65, 23);
            this.btnAddDateRange.TabIndex = 4;
            this.btnAddDateRange.Text = "Add";
            this.btnAddDateRange.UseVisualStyleBackColor = true;
            this.btnAddDateRange.Click += new System.EventHandler(this.btnAddDateRange_Click);
            // 
            // btnRemoveDateRange
            // 
            this.btnRemoveDateRange.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnRemoveDateRange.Location = new System.Drawing.Point(0, 45);
            this.btnRemoveDateRange.Name = "btnRemoveDateRange";
            this.btnRemoveDateRange.Size = new System.Drawing.Size(65, 23);
            this.btnRemoveDateRange.TabIndex = 5;
            this.btnRemoveDateRange.Text = "Remove";
            this.btnRemoveDateRange.UseVisualStyleBackColor = true;
            this.btnRemoveDateRange.Click += new System.EventHandler(this.btnRemoveDateRange_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Enabled = false;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(594, 101);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel_date);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(356, 101);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel_date
            // 
            this.tableLayoutPanel_date.ColumnCount = 2;
            this.tableLayoutPanel_date.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutPanel_date.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_date.Controls.Add(this.DataGrid_DateRange, 0, 0);
            this.tableLayoutPanel_date.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel_date.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_date.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_date.Name = "tableLayoutPanel_date";
            this.tableLayoutPanel_date.RowCount = 1;
            this.tableLayoutPanel_date.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_date.Size = new System.Drawing.Size(356, 101);
            this.tableLayoutPanel_date.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnAddDateRange);
            this.panel3.Controls.Add(this.btnRemoveDateRange);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(267, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(89, 101);
            this.panel3.TabIndex = 2;
            // 
            // groupBox_daterange
            // 
            this.groupBox_daterange.Controls.Add(this.checkBox_DateRange);
            this.groupBox_daterange.Controls.Add(this.tableLayoutPanel1);
            this.groupBox_daterange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_daterange.Location = new System.Drawing.Point(0, 0);
            this.groupBox_daterange.Name = "groupBox_daterange";
            this.groupBox_daterange.Size = new System.Drawing.Size(600, 120);
            this.groupBox_daterange.TabIndex = 8;
            this.groupBox_daterange.TabStop = false;
            this.groupBox_daterange.Text = "                                         ";
            // 
            // checkBox_DateRange
            // 
            this.checkBox_DateRange.AutoSize = true;
            this.checkBox_DateRange.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.checkBox_DateRange.ForeColor = System.Drawing.Color.MidnightBlue;
            this.checkBox_DateRange.Location = new System.Drawing.Point(13, 0);
            this.checkBox_DateRange.Name = "checkBox_DateRange";
            this.checkBox_DateRange.Size = new System.Drawing.Size(15, 14);
            this.checkBox_DateRange.TabIndex = 8;
            this.checkBox_DateRange.UseVisualStyleBackColor = true;
            this.checkBox_DateRange.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // DateRangeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox_daterange);
            this.MaximumSize = new System.Drawing.Size(600, 120);
            this.MinimumSize = new System.Drawing.Size(600, 120);
            this.Name = "DateRangeControl";
            this.Size = new System.Drawing.Size(600, 120);
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid_DateRange)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel_date.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox_daterange.ResumeLayout(false);
            this.groupBox_daterange.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn StartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndDate;
        private System.Windows.Forms.Button btnAddDateRange;
        private System.Windows.Forms.Button btnRemoveDateRange;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_date;
        private System.Windows.Forms.Panel panel3;
        public SysFramework.Tools.SysDataGridView.SysDataGridView DataGrid_DateRange;
        private System.Windows.Forms.GroupBox groupBox_daterange;
        public System.Windows.Forms.CheckBox checkBox_DateRange;
    }
}
