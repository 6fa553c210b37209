/*
 * Carries a file's metadata as one serializable object: name, extension, dates, size, attribute
 * flags, type and an optional string dictionary, plus a HashValues companion. There are two ways
 * to copy from another instance. The copy constructor sets a subset of the properties, while Clone
 * sets more of them and rejects any argument that is not a MetaDataProperties. Both give the extra
 * dictionary its own copy, so later edits to one instance's pairs do not reach the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TORTEZA.SysMessagingItems
{

    [Serializable]
    public class MetaDataProperties
    {
        #region Properties
        public string Extension { get; set; }
        public string FileName { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public DateTime LastAccessTimeDate { get; set; }
        public Int64 Size { get; set; }
        public FileType AttchmentType { get; set; }
        public bool IsHidden { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsArchive { get; set; }
        public FileAttributes Attributes { get; set; }
        /// <summary>
        /// Plain int kept apart from Attributes and not synced with it here; only Clone copies it.
        /// </summary>
        public int FileAttributes { get; set; }
        public string FileType { get; set; }
        public FileType? Type { get; set; }
        #endregion

        /// <summary>
        /// Optional extra name/value pairs, null until a caller sets it; a null source leaves the
        /// target's current dictionary as it is.
        /// </summary>
        public Dictionary<string, string> m_ExtraProperty;
        /// <summary>
        /// Both constructors create a new, empty one, and neither copy path brings over the
        /// source's SHA256.
        /// </summary>
        public HashValues object_hashProprties;
        public MetaDataProperties()
        {
            this.object_hashProprties = new HashValues();
        }
        public MetaDataProperties(MetaDataProperties p_MetaDataProperties)
        {
            this.object_hashProprties = new HashValues();
            // A null source fails on the first property read, and the catch hands that exception
            // back to the caller.
            try
            {
                this.Extension = p_MetaDataProperties.Extension;
                this.FileName = p_MetaDataProperties.FileName;
                this.IsHidden = p_MetaDataProperties.IsHidden;
                this.IsReadOnly = p_MetaDataProperties.IsReadOnly;
                this.LastAccessTimeDate = p_MetaDataProperties.LastAccessTimeDate;
                this.LastModifiedDate = p_MetaDataProperties.LastModifiedDate;
                if (p_MetaDataProperties.m_ExtraProperty != null)
                    this.m_ExtraProperty = new Dictionary<string, string>(p_MetaDataProperties.m_ExtraProperty);
                this.Size = p_MetaDataProperties.Size;
                this.Attributes = p_MetaDataProperties.Attributes;
                this.AttchmentType = p_MetaDataProperties.AttchmentType;
                this.CreationDate = p_MetaDataProperties.CreationDate;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Accepts any object that passes the MetaDataProperties type test, including subclasses.
        /// Null or any other type reaches the throw below.
        /// </summary>
        public virtual bool Clone(object p_MetaDataProperties)
        {
            try
            {
                if (p_MetaDataProperties is MetaDataProperties)
                {
                    MetaDataProperties pData = p_MetaDataProperties as MetaDataProperties;
                    this.Extension = pData.Extension;
                    this.FileName = pData.FileName;
                    this.IsHidden = pData.IsHidden;
                    this.IsReadOnly = pData.IsReadOnly;
                    this.LastAccessTimeDate = pData.LastAccessTimeDate;
                    this.LastModifiedDate = pData.LastModifiedDate;
                    if (pData.m_ExtraProperty != null)
                        this.m_ExtraProperty = new Dictionary<string, string>(pData.m_ExtraProperty);
                    this.Size = pData.Size;
                    this.Attributes = pData.Attributes;
                    this.AttchmentType = pData.AttchmentType;
                    this.CreationDate = pData.CreationDate;
                    // These three, FileAttributes, Type and IsArchive, are copied here but not by
                    // the copy constructor; the FileType string is copied by neither.
                    this.FileAttributes = pData.FileAttributes;
                    this.Type = pData.Type;
                    this.IsArchive = pData.IsArchive;
                }
                else
                {
                    throw new Exception("metaDataProperties type is not matching.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Reached only after a successful copy, so every normal return is false and the result
            // does not signal success.
            return false;
        }

    }
}
