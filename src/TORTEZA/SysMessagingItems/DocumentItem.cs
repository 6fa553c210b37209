using System;
using System.Collections.Generic;
using TORTEZA.SysMessagingItems;


namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    ///  This class is used to store the document message item specific to the repo
    /// </summary>
    [Serializable()]    
    public class DocumentItem : GenericMessageItem
    {

        //to store the unique document id.
        private DocumentID m_docId = null;
        //to store the document name.
        private string m_DocName;
        //to store the document path.
        private string m_DocPath;
        //to store the document parent folder path.
        private string m_FolderPath;
        //to store the document size
        private long m_DocSize;
        //md5 hex key
        private string m_MD5;
        //sha1 hex key
        private string m_SHA1;

        /// Advance Search
        public List<string> m_TagList;

        //to store the marching category info.
        private bool m_IsMarkAsPrivilage;
        //to store the document metadata properties
        private MetaDataProperties m_MetaDataProperties;

        // To get the doc type
        private string m_category = string.Empty;

        
        /// <summary>
        /// To get or set the document id of the document.
        /// </summary>
        public DocumentID Doc_ID
        {
            get { return this.m_docId; }
            set { this.m_docId = value; }
        }
        /// <summary>
        /// To get or set the document name.
        /// </summary>
        public string FileName
        {
            get { return this.m_DocName; }
            set { this.m_DocName = value; }
        }
        /// <summary>
        /// To get or set the document parent folder path.
        /// </summary>
        public string FolderPath
        {
            get { return this.m_FolderPath; }
            set { this.m_FolderPath = value; }
        }
        /// <summary>
        /// To get or set the document path.
        /// </summary>
        public string FilePath
        {
            get { return this.m_DocPath; }
            set { this.m_DocPath = value; }
        }
        /// <summary>
        /// To get or set the document size.
        /// </summary>
        public long FileSize
        {
            get { return this.m_DocSize; }
            set { this.m_DocSize = value; }
        }

        /// <summary>
        /// To get or set md5 hex key
        /// </summary>
        public string MD5
        { 
            get { return this.m_MD5; } 
            set { this.m_MD5 = value; } 
        }

        /// <summary>
        /// To get or set the sha1 hex key
        /// </summary>
        public string SHA1
        {
            get { return this.m_SHA1; }
            set { this.m_SHA1 = value; }
        }
        
        /// <summary>
        /// To get or set the marching category info.
        /// </summary>
        public bool IsMarkAsPrivilage
        {
            get { return this.m_IsMarkAsPrivilage; }
            set { this.m_IsMarkAsPrivilage = value; }
        }
        /// <summary>
        /// To get or set the document meta data properties.
        /// </summary>
        public MetaDataProperties MetaData
        {
            get { return this.m_MetaDataProperties; }
            set { this.m_MetaDataProperties = value; }
        }

        // To get and set the doc types
        public string Category
        {
            get { return this.m_category; }
            set {this.m_category = value; }
        }
        ProeprtyData dw;
        public ProeprtyData Propertydata
        {
            get => dw;
            set => dw = value;
        }

        /// <summary>
        /// Copies ID, name, size, folder path, deleted flag, paths, class type and metadata. MD5,
        /// SHA1, tags, privilege flag, category and property data are not copied.
        /// </summary>
        public override bool Clone(object source)
        {
            try
            {
                if (source is DocumentItem)
                {
                    DocumentItem l_objDocSource = source as DocumentItem;
                    // Throws if the source has no Doc_ID; the catch turns that into false.
                    this.Doc_ID = new DocumentID(l_objDocSource.Doc_ID);
                    this.FileName = l_objDocSource.FileName;
                    this.FileSize = l_objDocSource.FileSize;
                    this.FolderPath = l_objDocSource.FolderPath;
                    this.IsDeleted = l_objDocSource.IsDeleted;
                    this.m_DocName = l_objDocSource.m_DocName;
                    this.m_DocPath = l_objDocSource.m_DocPath;
                    this.m_objIPMClassType = l_objDocSource.m_objIPMClassType;
                    // Metadata gets a new object filled through its own Clone, so it is not shared
                    // with the source.
                    this.m_MetaDataProperties = new MetaDataProperties();
                    this.m_MetaDataProperties.Clone(l_objDocSource.m_MetaDataProperties);
                    return true;
                }
                // A source that is not a DocumentItem reaches this throw and so returns false.
                throw new Exception("source type is document type");

            }
            catch (Exception)
            { return false; }
        }


        /// <summary>
        /// default constructor.
        /// </summary>
        public DocumentItem()
        {
            // MD5, SHA1, the tag list and property data keep their null defaults.
            this.m_docId = null;
            this.m_DocName = "";
            this.m_DocPath = "";
            this.m_FolderPath = "";            
            this.m_DocSize = 0;
            this.m_IsMarkAsPrivilage = false;
            this.m_MetaDataProperties = null;
            this.m_category = string.Empty;
        }
    }
}
