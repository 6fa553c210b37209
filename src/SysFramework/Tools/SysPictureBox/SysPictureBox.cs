using System.Windows.Forms;

namespace SysFramework.Tools.SysPictureBox
{
	/// <summary>
	/// The program's PictureBox; it adds nothing the program uses.
	/// </summary>
	public class SysPictureBox : PictureBox
	{
	}
}
