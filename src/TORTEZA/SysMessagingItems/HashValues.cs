/*
 * Serializable holder for a single SHA256 string property, with no behavior.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class HashValues
    {
        #region Properties
        public string SHA256 { get; set; }
        #endregion Properties

        public HashValues()
        {

        }
    }
}
