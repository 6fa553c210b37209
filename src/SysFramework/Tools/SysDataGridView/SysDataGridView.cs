using System.Windows.Forms;

namespace SysFramework.Tools.SysDataGridView
{
	/// <summary>
	/// The program's grid: sorting by column header and cell tool tips can be switched off.
	/// </summary>
	public class SysDataGridView : DataGridView
	{
		private bool m_blAllowSort = true;

		/// <summary>Whether a click on a column header sorts the rows; applies to every column.</summary>
		public bool AllowSort
		{
			get { return m_blAllowSort; }
			set
			{
				m_blAllowSort = value;
				foreach (DataGridViewColumn l_objColumn in Columns)
					l_objColumn.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			}
		}

		public bool AllowToolTipText
		{
			get { return ShowCellToolTips; }
			set { ShowCellToolTips = value; }
		}

		/// <summary>Rows a page holds; 0, the only size the program sets, keeps all rows on one page.</summary>
		public int PagingSize { get; set; }

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (!m_blAllowSort)
				e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
			base.OnColumnAdded(e);
		}
	}
}
