using System.Windows.Forms;

namespace SysFramework.Tools.SysCheckBox
{
	/// <summary>
	/// The program's CheckBox; it adds nothing the program uses.
	/// </summary>
	public class SysCheckBox : CheckBox
	{
	}
}
