/*
 * Plain serializable description of a user: display name, email address, permission ID, picture
 * link and identifying strings, plus a nullable authenticated flag.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class User
    {
        public User() { }
        string displayName;
        public string DisplayName
        {
            get => displayName;
            set => displayName = value;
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
        bool? isAuthenticatedUser;
        /// <summary>
        /// Nullable, so a user whose authenticated status was never supplied reads as null, not
        /// false; every other member is a string stored exactly as set.
        /// </summary>
        public bool? IsAuthenticatedUser
        {
            get => isAuthenticatedUser;
            set => isAuthenticatedUser = value;
        }
        string kind;
        public string Kind
        {
            get => kind;
            set => kind = value;
        }
        string permissionId;
        public string PermissionId
        {
            get => permissionId;
            set => permissionId = value;
        }
        string pictureURL;
        public string PictureURL
        {
            get => pictureURL;
            set => pictureURL = value;
        }
    }
}
