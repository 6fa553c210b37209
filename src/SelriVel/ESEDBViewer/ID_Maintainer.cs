/*
 * Keeps process-wide state in static fields that any code in the program can read and overwrite,
 * so every caller shares a single copy instead of passing values around. The static constructor
 * gives each field an empty, null or false default before first use.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TORTEZA.SysMessagingItems;
using Logger;
using Microsoft.Win32;

namespace SelriVel.ESEDBViewer
{
  public static class ID_Maintainer
  {
    public static Guid m_ReaderId;
    public static Mailbox m_CommonMailBoxId;
    public static Folder m_CurrentFolderMaintainer;
    public static bool m_IsScanForCalender;
    public static string m_strOutPutDestinationPath;
    internal static bool IsStopedProcess;
    internal static ArrayList m_objHashValueStorerForArrayList;
    internal static ArrayList m_objHashValueStorerForCalender;

    /// <summary>
    /// Runs once before the first access to the class. Both ArrayLists start null, so code must
    /// assign them before adding to them.
    /// </summary>
    static ID_Maintainer()
    {
      ID_Maintainer.m_ReaderId = Guid.Empty;
      ID_Maintainer.m_CommonMailBoxId = null;
      ID_Maintainer.m_CurrentFolderMaintainer = null;
      ID_Maintainer.m_IsScanForCalender = false;
      ID_Maintainer.m_strOutPutDestinationPath = string.Empty;
      ID_Maintainer.IsStopedProcess = false;
      ID_Maintainer.m_objHashValueStorerForArrayList = null;
      ID_Maintainer.m_objHashValueStorerForCalender = null;
    }
  }
}
