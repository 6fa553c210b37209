using SYSLocalLibrary;

namespace ExportModule.Classes
{
    public class Commons
    {
        public class ClassObjects
        {
            /// <summary>
            /// Static and never assigned in this file, so every Message property depends on it
            /// being set before first use; otherwise the getters throw NullReferenceException.
            /// </summary>
            public static ClassResourceManager ResourceStrManager;
        }

        public class Strings
        {
            /// <summary>
            /// Culture name passed to every lookup. Changing it at run time affects the next
            /// property read, since values are fetched on each get rather than cached.
            /// </summary>
            public static string AppLanguage = "ru";
        }

        /// <summary>
        ///  Localized message strings looked up through the shared resource manager.
        /// </summary>
        internal class Message
        {
            /// <summary>
            ///  Two or more letters in the mailing share the same creation date.
            /// </summary>
            internal static string DUPLICATEDATE
            {
                get
                {
                    // Looked up on every access, so the text follows the current AppLanguage; the
                    // key string must match the resource entry name exactly.
                    return Commons.ClassObjects.ResourceStrManager.GetString("DUPLICATEDATE", Commons.Strings.AppLanguage);
                }
            }

            /// <summary>
            ///  The selected date should be later than the current one.
            /// </summary>
            internal static string DATEVALID_SELECTEDDATESHOULDGREATERTHANCURRENT
            {
                get
                {
                    return Commons.ClassObjects.ResourceStrManager.GetString("DATEVALID_SELECTEDDATESHOULDGREATERTHANCURRENT", Commons.Strings.AppLanguage);
                }
            }

            /// <summary>
            ///  The selected date should be later than the end date.
            /// </summary>
            internal static string DATEVALID_SELECTEDDATESHOULDGREATERTHANENDDATE
            {
                get
                {
                    return Commons.ClassObjects.ResourceStrManager.GetString("DATEVALID_SELECTEDDATESHOULDGREATERTHANENDDATE", Commons.Strings.AppLanguage);
                }
            }

            /// <summary>
            ///  The selected date should be equal to or earlier than the current one.
            /// </summary>
            internal static string DATEVALID_STARTDATESHOULDNOTGREATERCURRENTDATE
            {
                get
                {
                    return Commons.ClassObjects.ResourceStrManager.GetString("DATEVALID_STARTDATESHOULDNOTGREATERCURRENTDATE", Commons.Strings.AppLanguage);
                }
            }
        }
    }
}
