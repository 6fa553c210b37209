/*
 * Plain serializable data describing a reference to a parent: its ID, whether it is a root, and
 * identifying tag, kind and link strings, each stored exactly as given.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class ParentReference
    {
        public ParentReference() { }
        string eTag;
        public string ETag
        {
            get => eTag;
            set => eTag = value;
        }
        string id;
        public string Id
        {
            get => id;
            set => id = value;
        }
        /// <summary>
        /// IsRoot is nullable, so a reference whose root status was never supplied reads as null
        /// rather than false.
        /// </summary>
        bool? isRoot;
        public bool? IsRoot
        {
            get => isRoot;
            set => isRoot = value;
        }
        string kind;
        public string Kind
        {
            get => kind;
            set => kind = value;
        }
        string parentLink;
        public string ParentLink
        {
            get => parentLink;
            set => parentLink = value;
        }
        string selfLink;
        public string SelfLink
        {
            get => selfLink;
            set => selfLink = value;
        }
    }
}
