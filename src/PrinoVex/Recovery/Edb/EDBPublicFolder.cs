/*
 * Models the root public folder of a recovered store. Constructing one names it, gives it a fixed
 * id, creates empty containers for child folder ids and child folders, and registers the instance
 * in the shared application variables under key 0.
 */
using System;
using System.Collections;

namespace PrinoVex.Recovery.Edb
{
    [Serializable]
    public class EDBPublicFolder
    {

        #region "Public variables"
        #region "Private Variables"

        private EdbEngine.ApplicationVariables m_appVariables;

        public ArrayList alistSubFolderIds;

        private string m_strPublicFolderId;
        private string m_strName;
        private Hashtable m_hshPublicFolders;

        #endregion

        public string strPublicFolderId
        {
            get
            {
                return m_strPublicFolderId;
            }
            set
            {
                m_strPublicFolderId = value;
            }
        }
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }
        public Hashtable PublicFolders
        {
            get
            {
                return m_hshPublicFolders;
            }
            set
            {
                m_hshPublicFolders = value;
            }
        }

        #endregion

        //constructor
        public EDBPublicFolder(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;

            Name = "Public folder";
            // Setting key 0 overwrites whatever was stored there, so building a second instance
            // replaces the earlier one. A null p_appVariables fails here with a
            // NullReferenceException.
            m_appVariables.hshEDBPublicFolder[0] = this;

            strPublicFolderId = "0000000000000000";
            // Both collections start empty rather than null, so callers can add child ids and
            // folders without a null check.
            alistSubFolderIds = new ArrayList();
            PublicFolders = new Hashtable();
        }
    }
}
