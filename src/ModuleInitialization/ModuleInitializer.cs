using System.Reflection.Emit;

namespace ModuleInitialization
{
    internal class ModuleInitializer
    {
        /// <summary>
        /// Does nothing; the flag is never read here.
        /// </summary>
        static internal void Initialize()
        {
        }
        private static bool s_initialized;
    }
}
