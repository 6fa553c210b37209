using System.Windows.Forms;

namespace SysFramework.Tools.SysButton
{
	/// <summary>
	/// The program's Button; it adds nothing the program uses.
	/// </summary>
	public class SysButton : Button
	{
	}
}
