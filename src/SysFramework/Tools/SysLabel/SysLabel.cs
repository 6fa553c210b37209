using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysLabel
{
	/// <summary>
	/// The program's label; when Movable, the user can drag it within its parent with the left
	/// mouse button.
	/// </summary>
	public class SysLabel : Label
	{
		private Point m_ptGrab;

		public bool Movable { get; set; }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_ptGrab = e.Location;
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Movable && e.Button == MouseButtons.Left)
				Location = new Point(Left + e.X - m_ptGrab.X, Top + e.Y - m_ptGrab.Y);
			base.OnMouseMove(e);
		}
	}
}
