/*
 * Bundles one EdbFolder reference into a single object, filled in by the constructor.
 */
using System.Web;
using System.Windows;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Security.AccessControl;
using PrinoVex;

namespace PrinoVex.Recovery.Edb
{
    internal class ThreadParams
    {

        /// <summary>
        /// Internal and not readonly, so other code can reassign it after construction.
        /// </summary>
        internal EdbFolder edbFolder;

















        internal ThreadParams(EdbFolder edbFolder)
        {
            this.edbFolder = edbFolder;
        }
    }
}
