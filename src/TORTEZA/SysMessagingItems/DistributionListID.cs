/*
 * Identifies a distribution list by its folder plus a list ID, and converts that identity to and
 * from one underscore-joined string. The constructors fill the inherited folder ID and write the
 * same list ID into m_strGenericID and strDistributionListID. GetUniqueID appends the list ID to
 * the folder's unique ID, and GetDistributionIDObject splits such a string back apart, returning
 * null for any shape it does not accept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class DistributionListID : GenericItemID
    {

        /// <summary>
        /// Unique ID of Distribution List Object.
        /// </summary>
        public string strDistributionListID = null;


        public DistributionListID()
        {
        }

        public DistributionListID(DistributionListID p_objDistributionListID)
        {
            this.m_objFolderID = new FolderID(p_objDistributionListID.m_objFolderID);
            this.m_objFolderID.m_FolderType = p_objDistributionListID.m_objFolderID.m_FolderType;
            // Both ID fields get the same value in every constructor and in the parser, so a
            // change to one should keep the other in step.
            this.m_strGenericID = this.strDistributionListID = p_objDistributionListID.strDistributionListID;
        }


        public DistributionListID(string p_strReaderID, string p_strMailboxID, string p_strFolderID,  string p_strDistributionListID)
        {
            this.m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID); ;
            // This form always marks the folder as a distribution list; the overload below takes
            // the folder type from the caller instead.
            this.m_objFolderID.m_FolderType = (int)FolderType.DISTRIBUTION_LIST;
            this.m_strGenericID = this.strDistributionListID = p_strDistributionListID;
        }
        public DistributionListID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strDistributionListID , FolderType p_objFolderType)
        {
            this.m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID); ;
            this.m_objFolderID.m_FolderType = (int)p_objFolderType;
            this.m_strGenericID = this.strDistributionListID = p_strDistributionListID;
        }

        public string GetUniqueID()
        {
            string l_strUniqueID = string.Empty;
            l_strUniqueID = m_objFolderID.GetUniqueFolderID() + "_" + strDistributionListID;

            return l_strUniqueID;
        }


        public static DistributionListID GetDistributionIDObject(string p_strUniqueID)
        {
            DistributionListID l_objDistributionListID = null;
            char l_charSeparator = '_';
            string l_strFolderID = string.Empty;

            if (p_strUniqueID.Contains(l_charSeparator.ToString()))
            {
                string[] l_arrstrSplittedId = p_strUniqueID.Split(l_charSeparator);
                // Exactly five segments are accepted, so the folder part must hold three
                // underscores and the list ID none. For example, "a_b_c_d_L1" gives folder
                // "a_b_c_d" and list "L1", while a string with no '_' or with another segment
                // count returns null.
                if (l_arrstrSplittedId.Length == 5)
                {
                    l_objDistributionListID = new DistributionListID();
                    l_strFolderID = p_strUniqueID.Substring(0, p_strUniqueID.LastIndexOf(l_charSeparator));
                    l_objDistributionListID.m_objFolderID = FolderID.GetFolderObject(l_strFolderID);
                    l_objDistributionListID.m_strGenericID = l_objDistributionListID.strDistributionListID = l_arrstrSplittedId[l_arrstrSplittedId.Length - 1];

                }
            }

            return l_objDistributionListID;

        }
    }
}
