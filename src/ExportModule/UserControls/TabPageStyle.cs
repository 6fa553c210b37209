/*
 * Names the two tab page styles, flat and default.
 */
namespace ExportModule.UserControls
{
    public enum TabPageStyle
    {
        /// <summary>
        /// Zero value, so an uninitialized style reads as Flat, not Default.
        /// </summary>
        Flat = 0,
        Default = 1,
    }
}
