/*
 * Initialize has an empty body, so calling it does nothing.
 */
namespace Startup
{
    internal class Initializer
    {
        // Methods
        internal static void Initialize()
        {
        }

        // Fields
        private static bool m_blInitialized;
    }
}
