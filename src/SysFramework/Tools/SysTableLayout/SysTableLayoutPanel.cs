/*
 * Derives from the Windows Forms TableLayoutPanel with an empty constructor, so it behaves exactly
 * like the base grid-layout panel.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SysFramework.Tools.SysTableLayout
{
	public class SysTableLayoutPanel : TableLayoutPanel
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SysTableLayoutPanel()
		{
		}
	}
}
