/*
 * Plain serializable data for one permission entry: who it applies to, its role and extra roles,
 * its expiry, and identifying strings, with no checks or derived values.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class Permission
    {
        public Permission() { }
        List<string> additionalRoles;
        /// <summary>
        /// The setter stores the list reference itself, so a caller that keeps and changes that
        /// list changes this permission too; null stays null.
        /// </summary>
        public List<string> AdditionalRoles
        {
            get => additionalRoles;
            set => additionalRoles = value;
        }
        string authKey;
        public string AuthKey
        {
            get => authKey;
            set => authKey = value;
        }
        string domain;
        public string Domain
        {
            get => domain;
            set => domain = value;
        }
        string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set => emailAddress = value;
        }
        string eTag;
        public string ETag
        {
            get => eTag;
            set => eTag = value;
        }
        DateTime? expirationDate;
        /// <summary>
        /// ExpirationDate and ExpirationDateRaw are separate fields, and nothing here derives one
        /// from the other, so whoever fills them must keep them consistent.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get => expirationDate;
            set => expirationDate = value;
        }
        string expirationdateRaw;
        public string ExpirationDateRaw
        {
            get => expirationdateRaw;
            set => expirationdateRaw = value;
        }
        string id;
        public string Id
        {
            get => id;
            set => id = value;
        }
        string kind;
        public string Kind
        {
            get => kind;
            set => kind = value;
        }
        string name;
        public string Name
        {
            get => name;
            set => name = value;
        }
        string photoLink;
        public string PhotoLink
        {
            get => photoLink;
            set => photoLink = value;
        }
        string role;
        public string Role
        {
            get => role;
            set => role = value;
        }
        string selfLink;
        public string SelfLink
        {
            get => selfLink;
            set => selfLink = value;
        }
        string type;
        public string Type
        {
            get => type;
            set => type = value;
        }
        string value;
        public string Value
        {
            get => value;
            // The setter's implicit parameter is also named value, so this.value is needed to
            // reach the field; in the getter, plain value already refers to the field.
            set => this.value = value;
        }
        bool? withlink;
        /// <summary>
        /// Nullable like the other flag here, so null means the flag was not supplied.
        /// </summary>
        public bool? WithLink
        {
            get => withlink;
            set => withlink = value;
        }
    }
}
