/*
 * Identifies a document by reader, mailbox, folder, folder type and document ID, and turns that
 * identity into an underscore-joined string and back. The constructors build the inherited folder
 * ID and write the same ID into m_strGenericID and m_strDocumentID. GetUniqueDocumentId and
 * GetDocumentIDObject form the five-segment pair that Equals relies on. The _old pair handles a
 * three-segment form made of reader, folder and document ID.
 */
using System;
using System.Linq;
using System.Text;
using TORTEZA.SysMessagingItems;


namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Structure to represent document ID
    /// </summary>
    [Serializable()]    
    public class DocumentID: GenericItemID
    {
        public string m_strDocumentID;

        
        public DocumentID()
        {
        }


        public DocumentID(DocumentID p_objDocumentID)
        {
            this.m_objFolderID = new FolderID(p_objDocumentID.m_objFolderID);
            // The copy takes the folder through FolderID's copy constructor, then sets the type to
            // the ObjectType.DOCUMENT value whatever the source's type was.
            this.m_objFolderID.m_FolderType = (int)ObjectType.DOCUMENT;            
            this.m_strGenericID = this.m_strDocumentID = p_objDocumentID.m_strDocumentID;
        }
        
        public DocumentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strDocID)
        {
            this.m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            this.m_objFolderID.m_FolderType = (int)ObjectType.DOCUMENT;            
            this.m_strGenericID = this.m_strDocumentID = p_strDocID;
        }
        public DocumentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strDocID, FolderType p_folderType)
        {
            this.m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            // Unlike the other constructors, this one keeps a folder type chosen by the caller,
            // which then appears as the fourth segment of the unique ID.
            this.m_objFolderID.m_FolderType = (int)p_folderType;
            this.m_strGenericID = this.m_strDocumentID = p_strDocID;
        }


        /// <summary>
        /// Function to get document id.        
        /// </summary>
        /// <returns>string</returns>
        public string GetUniqueDocumentId()
        {
            // Segments are reader, mailbox, folder, folder type and document ID, in that order;
            // for example R, M, F, type 3 and D give "R_M_F_3_D".
            StringBuilder l_strUniqueDocId = new StringBuilder(this.m_objFolderID.m_objMailboxId.m_strReaderID);
            l_strUniqueDocId.Append("_");
            l_strUniqueDocId.Append(this.m_objFolderID.m_objMailboxId.m_strMailboxID);
            l_strUniqueDocId.Append("_");            
            l_strUniqueDocId.Append(this.m_objFolderID.m_strFolderID);
            l_strUniqueDocId.Append("_");
            l_strUniqueDocId.Append(this.m_objFolderID.m_FolderType.ToString());
            l_strUniqueDocId.Append("_");
            l_strUniqueDocId.Append(this.m_strDocumentID.ToString());
            return l_strUniqueDocId.ToString();
        }
        /// <summary>
        /// Function to get document id object from unique id.
        /// </summary>
        /// <param name="p_strUniqueID">string</param>
        /// <returns>DocumentID</returns>
        public static DocumentID GetDocumentIDObject(string p_strUniqueID)
        {
            DocumentID l_objDocumentID = null;
            char l_charSeparator = '_';
            if (p_strUniqueID.Contains(l_charSeparator.ToString()))
            {
                string[] larrSplitedArray = p_strUniqueID.Split(l_charSeparator);

                if (larrSplitedArray.Length == 5)
                {
                    // The fourth segment, the folder type, is not read, because the four-argument
                    // constructor sets the type to the ObjectType.DOCUMENT value, so the parsed
                    // object carries that type even when the string held another. Any segment that
                    // contains '_' changes the count and yields null.
                    l_objDocumentID = new DocumentID(larrSplitedArray[0], larrSplitedArray[1], larrSplitedArray[2], larrSplitedArray[4]);
                }
            }
            return l_objDocumentID;
        }
        
        /// <summary>
        /// Function to check whether the object is equal or not.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>bool</returns>
        public override bool Equals(object obj)
        {
            if (obj is DocumentID)
            {
                DocumentID objDocID = obj as DocumentID;
                // Two IDs are equal when all five segments of their unique strings match, folder
                // type included; a null or non-DocumentID argument returns false.
                if (objDocID.GetUniqueDocumentId() == this.GetUniqueDocumentId())
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public string GetUniqueDocumentId_old()
        {
            // Older form with reader, folder and document ID only, for example "R_F_D"; the
            // mailbox and folder type are left out.
            StringBuilder l_strUniqueDocId = new StringBuilder(this.m_objFolderID.m_objMailboxId.m_strReaderID);
            l_strUniqueDocId.Append("_");
            l_strUniqueDocId.Append(this.m_objFolderID.m_strFolderID);
            l_strUniqueDocId.Append("_");
            l_strUniqueDocId.Append(this.m_strDocumentID.ToString());
            return l_strUniqueDocId.ToString();
        }

        public static DocumentID GetDocumentIDObject_old(string p_strUniqueID)
        {
            DocumentID l_objDocumentID = null;
            char l_charSeparator = '_';
            if (p_strUniqueID.Contains(l_charSeparator.ToString()))
            {
                string[] larrSplitedArray = p_strUniqueID.Split(l_charSeparator);

                if (larrSplitedArray.Length == 3)
                {
                    l_objDocumentID = new DocumentID();
                    // The mailbox is set to an empty string because the three-segment form does
                    // not carry it, and the type is set to the ObjectType.DOCUMENT value.
                    l_objDocumentID.m_objFolderID = new FolderID(larrSplitedArray[0], "", larrSplitedArray[1]);
                    l_objDocumentID.m_objFolderID.m_FolderType = (int)ObjectType.DOCUMENT;
                    l_objDocumentID.m_strGenericID = l_objDocumentID.m_strDocumentID = larrSplitedArray[larrSplitedArray.Length - 1];
                }
            }
            return l_objDocumentID;
        }
    }
}
