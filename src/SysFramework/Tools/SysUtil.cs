using System.Windows.Forms;

namespace SysFramework.Tools
{
	/// <summary>The buttons an alert offers; each value is the message box's own.</summary>
	public enum Choice
	{
		OK = MessageBoxButtons.OK
	}

	/// <summary>The icon an alert shows; each value is the message box's own.</summary>
	public enum IconType
	{
		Error = MessageBoxIcon.Error,
		Information = MessageBoxIcon.Information
	}

	public static class SysUtil
	{
		/// <summary>
		/// Shows p_strMessage in a message box titled with the title and the product name, and
		/// waits until the user closes it.
		/// </summary>
		public static void ShowAlert(string p_strTitle, string p_strProduct, string p_strMessage, Choice p_enumChoice, IconType p_enumIcon)
		{
			MessageBox.Show(p_strMessage, p_strTitle + p_strProduct, (MessageBoxButtons)p_enumChoice, (MessageBoxIcon)p_enumIcon);
		}
	}
}

namespace CustomControls
{
}
