/*
 * Plain serializable key/value entry with a visibility string and identifying tag, kind and link
 * strings.
 */
using System;
namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class Property
    {
        public Property() { }
        string eTag;
        public string ETag
        {
            get => eTag;
            set => eTag = value;
        }
        string key;
        public string Key
        {
            get => key;
            set => key = value;
        }
        string kind;
        public string Kind
        {
            get => kind;
            set => kind = value;
        }
        string selfLink;
        public string SelfLink
        {
            get => selfLink;
            set => selfLink = value;
        }
        string value;
        public string Value
        {
            get => value;
            // The setter parameter shadows the field named value, so this.value is needed here;
            // without it the setter would assign the parameter to itself and the field would stay
            // null.
            set => this.value = value;
        }
        string visibility;
        public string Visibility
        {
            get => visibility;
            set => visibility = value;
        }
    }
}
