using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysPanel
{
	/// <summary>
	/// The program's panel: an optional light blue border, an optional curled lower right
	/// corner, double buffering on demand, and dragging with the left mouse button when Movable.
	/// </summary>
	public class SysPanel : Panel
	{
		public enum MyEnum
		{
			/// <summary>No border of the panel's own.</summary>
			Default,
			/// <summary>A light blue border.</summary>
			mewBorder
		}

		private MyEnum m_enumBorder;
		private bool m_blCurledEdge;
		private Point m_ptGrab;

		public MyEnum PanelBorderColor
		{
			get { return m_enumBorder; }
			set { m_enumBorder = value; Invalidate(); }
		}

		public bool IsCurledEdge
		{
			get { return m_blCurledEdge; }
			set { m_blCurledEdge = value; Invalidate(); }
		}

		public bool DoubleBuffer
		{
			get { return DoubleBuffered; }
			set { DoubleBuffered = value; }
		}

		public bool Movable { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_enumBorder == MyEnum.mewBorder)
			{
				using (Pen l_objPen = new Pen(Color.FromArgb(190, 218, 255)))
					e.Graphics.DrawRectangle(l_objPen, 0, 0, Width - 1, Height - 1);
			}
			if (m_blCurledEdge)
			{
				Point[] l_arrCorner = { new Point(Width - 16, Height - 1), new Point(Width - 1, Height - 16), new Point(Width - 16, Height - 16) };
				e.Graphics.FillPolygon(SystemBrushes.ControlDark, l_arrCorner);
			}
		}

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
