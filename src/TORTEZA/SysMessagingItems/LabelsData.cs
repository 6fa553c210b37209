/*
 * Plain data class holding five nullable label flags for an item, with a parameterless
 * constructor.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable()]
    public class LabelsData
    {
        public LabelsData() { }
        /// <summary>
        /// Each flag is a nullable bool, so null means the flag was never set and stays distinct
        /// from false.
        /// </summary>
        bool? hidden;
        public bool? Hidden
        {
            get => hidden;
            set => hidden = value;
        }
        bool? restricted;
        public bool? Restricted
        {
            get => restricted;
            set => restricted = value;
        }
        bool? starred;
        public bool? Starred
        {
            get => starred;
            set => starred = value;
        }
        bool? trashed;
        public bool? Trashed
        {
            get => trashed;
            set => trashed = value;
        }
        bool? viewed;
        public bool? Viewed
        {
            get => viewed;
            set => viewed = value;
        }
    }
}
