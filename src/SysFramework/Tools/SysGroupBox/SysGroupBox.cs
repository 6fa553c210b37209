using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysGroupBox
{
	/// <summary>
	/// The program's group box; a GroupBoxBorderColor other than Color.Empty draws the frame in
	/// that colour, Empty leaves the usual frame.
	/// </summary>
	public class SysGroupBox : GroupBox
	{
		private Color m_objBorderColor = Color.Empty;

		public Color GroupBoxBorderColor
		{
			get { return m_objBorderColor; }
			set { m_objBorderColor = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_objBorderColor.IsEmpty)
			{
				base.OnPaint(e);
				return;
			}
			Size l_objText = TextRenderer.MeasureText(Text, Font);
			int l_iTop = l_objText.Height / 2;
			e.Graphics.Clear(BackColor);
			using (Pen l_objPen = new Pen(m_objBorderColor))
				e.Graphics.DrawRectangle(l_objPen, 0, l_iTop, Width - 1, Height - l_iTop - 1);
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(6, 0, l_objText.Width, l_objText.Height), ForeColor, BackColor);
		}
	}
}
