using System;
using System.Windows.Forms;
using SysFramework.Tools;

namespace ExportModule.UserControls
{
	/// <summary>
	/// The dialog that picks one date range for the date filter. A range that passes the checks is
	/// handed to every listener of EventAddDateRange and the dialog closes; otherwise the reason is
	/// shown and the dialog stays open.
	/// </summary>
	public class DateRange : Form
	{
		#region Members
		public delegate void addDateRange(DateTime startdate, DateTime enddate);
		public static event addDateRange EventAddDateRange;

		private Label lblStartDate;
		private Label lblEndDate;
		private DateTimePicker dtpStartDate;
		private DateTimePicker dtpEndDate;
		private Button btnOK;
		private Button btnCancel;
		#endregion

		public DateRange()
		{
			InitializeComponent();
			dtpStartDate.Value = DateTime.Today;
			dtpEndDate.Value = DateTime.Today;
		}

		/// <summary>
		/// The start may not lie after today and the end not before the start; one day is a range.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			DateTime l_dtStart = dtpStartDate.Value.Date;
			DateTime l_dtEnd = dtpEndDate.Value.Date;
			string l_strMessage = null;
			if (l_dtStart > DateTime.Today)
				l_strMessage = Classes.Commons.Message.DATEVALID_STARTDATESHOULDNOTGREATERCURRENTDATE;
			else if (l_dtEnd < l_dtStart)
				l_strMessage = Classes.Commons.Message.DATEVALID_SELECTEDDATESHOULDGREATERTHANENDDATE;
			if (l_strMessage != null)
			{
				SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product, l_strMessage, Choice.OK, IconType.Error);
				return;
			}
			if (EventAddDateRange != null)
				EventAddDateRange(l_dtStart, l_dtEnd);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#region Designer code
		private void InitializeComponent()
		{
			this.lblStartDate = new Label();
			this.lblEndDate = new Label();
			this.dtpStartDate = new DateTimePicker();
			this.dtpEndDate = new DateTimePicker();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblStartDate.AutoSize = true;
			this.lblStartDate.Location = new System.Drawing.Point(12, 18);
			this.lblStartDate.Text = "Start Date :";
			this.dtpStartDate.Format = DateTimePickerFormat.Short;
			this.dtpStartDate.Location = new System.Drawing.Point(100, 14);
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.Size = new System.Drawing.Size(150, 21);
			this.lblEndDate.AutoSize = true;
			this.lblEndDate.Location = new System.Drawing.Point(12, 52);
			this.lblEndDate.Text = "End Date :";
			this.dtpEndDate.Format = DateTimePickerFormat.Short;
			this.dtpEndDate.Location = new System.Drawing.Point(100, 48);
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.Size = new System.Drawing.Size(150, 21);
			this.btnOK.Location = new System.Drawing.Point(94, 86);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new System.Drawing.Point(175, 86);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(264, 120);
			this.Controls.AddRange(new Control[] { this.lblStartDate, this.dtpStartDate, this.lblEndDate, this.dtpEndDate, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateRange";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Date Range";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
