/*
 * Renders tool strips in the standard system style, except that the border is never drawn.
 */
namespace SysPreviewControls.UserControls.Journal
{
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class MySystemRenderer : ToolStripSystemRenderer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MySystemRenderer()
        {
        }

        /// <summary>
        /// The empty body skips the base class's border painting, while every other part still
        /// draws through ToolStripSystemRenderer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
