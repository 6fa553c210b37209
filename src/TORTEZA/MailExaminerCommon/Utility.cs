/*
 * Provides one static error logger shared by callers and a method that returns the names of the
 * printers installed on the machine.
 */
using Logger;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Security.Cryptography;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Utility class to implement the utility functions.
    /// </summary>
    public class Utility
    {
        #region public members

        /// <summary>
        /// This logger is static, so every Utility instance writes to it; each entry is tagged with
        /// a class name and a method name.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");

        /// <summary>
        /// Get list of printers on machine.
        /// </summary>
        /// <returns>List of printers.</returns>
        public List<string> GetPrinterList()
        {
            List<string> l_lstPrinters = new List<string>();

            // Any exception is logged and swallowed, so the caller gets the names added before the
            // failure, possibly an empty list, and never null.
            try
            {
                PrintDocument l_prndoc = new PrintDocument();
                string l_strDefault = l_prndoc.PrinterSettings.PrinterName;
                // InstalledPrinters yields the name of each installed printer as a string.
                foreach (string l_strPrinter in PrinterSettings.InstalledPrinters)
                {
                    l_lstPrinters.Add(l_strPrinter);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Utility", "GetPrinterList", ex);
            }

            return l_lstPrinters;
        }
        #endregion public members
    }
}
