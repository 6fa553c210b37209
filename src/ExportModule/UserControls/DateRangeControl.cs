/*
 * Keeps a list of date ranges in a two-column grid and mirrors it in the shared
 * GeneralSettings.FromDateRange and ToDateRange lists, which stay index-aligned with the grid
 * rows. The XML-node constructor styles the group box from node attributes, sets the check box
 * from the configured value and copies its state into GeneralSettings.m_bApplyDateFilter. New
 * ranges arrive from the DateRange dialog through its static event into AddDateRange, and removal
 * drops the same index from both lists and the grid. Toggling the check box rebuilds the grid from
 * the shared lists and recomputes the invalid-settings flags and button states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using Logger;
using static ExportModule.Classes.Commons;
using System.Xml;
using static ExportModule.Settings;

namespace ExportModule.UserControls
{
    public partial class DateRangeControl : UserControl
    {
        #region Public Members
        /// <summary>
        /// Static and shared by every instance; each XML-node constructor replaces it before its
        /// own try block logs through it.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Set when the filter is on with no ranges left, and cleared when a range is added or the
        /// check box is turned off; Constant.m_IsInvalidSettings is kept in step with it.
        /// </summary>
        public bool m_bInvalidSettings = false;
        Color objColor;
        private string[] f_colorCode;
        public static int counter = 0;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DateRangeControl()
        {
            // Builds the controls only: no resource labels and no event subscription, so an
            // instance made this way never receives ranges from the dialog.
            InitializeComponent();
        }

        public DateRangeControl(XmlNode xmlNode)
        {
            InitializeComponent();
            InitializeControlLableFromResourseFile();
            
            // Runs before the XML value sets the check box, so Checked still has its default of
            // false here and Remove ends up enabled; tableLayoutPanel1 starts disabled, so neither
            // button can be used until the check box enables it.
            if (DataGrid_DateRange.Rows.Count == 0 && checkBox_DateRange.Checked)
            {
                btnRemoveDateRange.Enabled = false;
            }
            
            else
            {
                btnRemoveDateRange.Enabled = true;
            }

            // Subscribes to a static event until the control is disposed; every live instance
            // built with this constructor receives each range added from the dialog.
            DateRange.EventAddDateRange += new DateRange.addDateRange(AddDateRange);
                     
            m_objLogFile = new ExceptionLogger("DateRangeControl");
            try
            {
                // BackColor is either "r,g,b", e.g. "240,248,255" giving Color.FromArgb(240, 248,
                // 255), or a color name passed to Color.FromName; a missing attribute gives a null
                // node, and the exception skips straight to the logging catch.
                if (xmlNode.Attributes["BackColor"].Value.ToString().Contains(","))
                {
                    f_colorCode = xmlNode.Attributes["BackColor"].Value.ToString().Split(',');
                    objColor = Color.FromArgb(int.Parse(f_colorCode[0]), int.Parse(f_colorCode[1]), int.Parse(f_colorCode[2]));
                }
                else
                {
                    objColor = Color.FromName(xmlNode.Attributes["BackColor"].Value.ToString());
                }

                groupBox_daterange.BackColor = objColor;
                checkBox_DateRange.Font = new Font(xmlNode.Attributes["Font"].Value.ToString(),8.25F,FontStyle.Bold);

                try
                {
                    // Changing Checked to true raises CheckedChanged, which enables the panel and
                    // loads any shared ranges into the grid; a missing or non-boolean value is
                    // swallowed and the box keeps its state.
                    checkBox_DateRange.Checked = Boolean.Parse(xmlNode.Attributes[XMLDoc.m_strAttribValue].Value.ToString());
                }
                catch(Exception exc)
                {
                }
                // Reached only if the color and font attributes were read without an exception.
                GeneralSettings.m_bApplyDateFilter = checkBox_DateRange.Checked;
            }
            catch (Exception exc)
             {
                m_objLogFile.LogDebug("DateRangeControl", "DateFilterControl", exc);
            }
        }
 
        /// <summary>
        /// Handler for the dialog's static event; one new range is enough to make the settings
        /// valid again, so both flags are cleared.
        /// </summary>
        void AddDateRange(DateTime startdate, DateTime enddate)
        {
            try
            {
                GeneralSettings.countDateRange++;
                DataGrid_DateRange.Rows.Add(new object[] { startdate , enddate });
                btnRemoveDateRange.Enabled = true;
                // One start and one end per range, in the grid's order, even where ranges share a date.
                GeneralSettings.FromDateRange.Add(startdate);
                GeneralSettings.ToDateRange.Add(enddate);

                m_bInvalidSettings = false;
                Constant.m_IsInvalidSettings = false;
            }
            catch (Exception ex1)
            {

            }
        }
 
        private void btnAddDateRange_Click(object sender, EventArgs e)
        {

            // ShowDialog blocks until the dialog closes; any range it produces comes back through
            // the static event into AddDateRange rather than as a return value.
            DateRange objDateRange = new DateRange();
            objDateRange.ShowDialog();
        }

        private void btnRemoveDateRange_Click(object sender, EventArgs e)
        {
            try
            {


                // Rows are removed by index as the loop walks the selection; the shared lists keep
                // one entry per row, so the same index is dropped from each before the row goes.
                foreach (DataGridViewRow item in this.DataGrid_DateRange.SelectedRows)
                {
                    GeneralSettings.FromDateRange.RemoveAt(item.Index);
                    GeneralSettings.ToDateRange.RemoveAt(item.Index);
                    DataGrid_DateRange.Rows.RemoveAt(item.Index);
                }

                // This check does not look at the check box; it sets both flags whenever no rows
                // remain after the removal.
                if (DataGrid_DateRange.Rows.Count == 0)
                {
                    Constant.m_IsInvalidSettings = true;
                    m_bInvalidSettings = true;
                    btnRemoveDateRange.Enabled = false;
                }
                else
                {
                    btnRemoveDateRange.Enabled = true;
                }

            }
            catch (Exception a1)
            { }
        }

        private void dateTimePicker_date_ValueChanged(object sender, EventArgs e)
        {

        }

        private void radioButton_date_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void radioButton_daterange_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void DataGrid_DateRange_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Appends a row for every shared range without clearing first, so it expects an empty
        /// grid, and ToDateRange must be at least as long as FromDateRange.
        /// </summary>
        public void UpdateDataGridView()
        { 
            if (GeneralSettings.FromDateRange.Count != 0)
            {
                for (int i = 0; i != GeneralSettings.FromDateRange.Count; i++)
                {
                    DataGrid_DateRange.Rows.Add(new object[] { GeneralSettings.FromDateRange[i], GeneralSettings.ToDateRange[i] });
                }
            }
        }
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            //flushing out all previous values from datagridview.

            DataGrid_DateRange.Rows.Clear();
            

            // Unchecking clears only the grid, never the shared lists, so checking again restores
            // the earlier ranges, e.g. two stored ranges come back as two rows.
            if (checkBox_DateRange.Checked)
            {
                tableLayoutPanel1.Enabled = true;
                GeneralSettings.m_bApplyDateFilter = true;
                if (GeneralSettings.FromDateRange.Count != 0)
                {
                    for (int i = 0; i != GeneralSettings.FromDateRange.Count; i++)
                    {
                        DataGrid_DateRange.Rows.Add(new object[] { GeneralSettings.FromDateRange[i], GeneralSettings.ToDateRange[i] });
                    }
                }
                
            }
            
            else
            {
                GeneralSettings.m_bApplyDateFilter = false;
                m_bInvalidSettings = false;
                Constant.m_IsInvalidSettings = false;
            }

            // Because unchecking has just emptied the grid, the second branch covers every
            // unchecked case and the last branch is reached only when checked with rows.
            if (DataGrid_DateRange.Rows.Count == 0 && checkBox_DateRange.Checked)
            {
                Constant.m_IsInvalidSettings = true;
                m_bInvalidSettings = true;
                btnAddDateRange.Enabled = true;
                btnRemoveDateRange.Enabled = false;
            }
            else if (DataGrid_DateRange.Rows.Count == 0 && !checkBox_DateRange.Checked)
            {
                btnAddDateRange.Enabled = false;
                btnRemoveDateRange.Enabled = false;
            }
            else
            {
                btnAddDateRange.Enabled = true;
                btnRemoveDateRange.Enabled = true;
            }
        }
        /// <summary>
        /// To initialize all control text with respective language contents stored in resource file.
        /// </summary>
        internal void InitializeControlLableFromResourseFile()
        {
            try
            {
                // Column headers use the tooltip resource keys; if a lookup throws, the labels set
                // before it keep their new text and the rest keep their designer text.
                this.StartDate.HeaderText = ClassObjects.ResourceStrManager.GetString("STARTDATE_TOOLTIPTEXT", Strings.AppLanguage);
                this.EndDate.HeaderText = ClassObjects.ResourceStrManager.GetString("ENDDATE_TOOLTIPTEXT", Strings.AppLanguage);
                this.btnAddDateRange.Text = ClassObjects.ResourceStrManager.GetString("BTNADDDATERANGE_TEXT", Strings.AppLanguage);
                this.btnRemoveDateRange.Text = ClassObjects.ResourceStrManager.GetString("BTNREMOVEDATERANGE_TEXT", Strings.AppLanguage);
                this.checkBox_DateRange.Text = ClassObjects.ResourceStrManager.GetString("CHECKBOX_DATERANGE_TEXT", Strings.AppLanguage);
            }
            catch (Exception exc)
            {
            }
        }
    }
}
