using System.Windows.Forms;

namespace SysFramework.Tools.SysComboBox
{
	/// <summary>
	/// The program's ComboBox; it adds nothing the program uses.
	/// </summary>
	public class SysComboBox : ComboBox
	{
	}
}
