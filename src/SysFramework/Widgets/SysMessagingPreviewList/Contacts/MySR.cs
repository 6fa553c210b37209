/*
 * Draws tool strips in the system style, but without their border.
 */
namespace SysFramework.Widgets.SysMessagingPreviewList.Contacts
{
    using System.Windows.Forms;

    public class MySR : ToolStripSystemRenderer
    {
        /// <summary>
        /// The empty body skips the base class's border drawing.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
