using System;
using System.Collections.Generic;

namespace EdbEngine
{
    /// <summary>
    /// One distribution-list entry with name, address type and e-mail. Setters are internal, so
    /// only this assembly can change the values.
    /// </summary>
    class EDBDistList
    {
        private string m_strName;       //Name of the list
        private string m_strAddressType;//Addres Type of the list
        private string m_strEmail;      //Email address

        /// <summary>
        /// Name of the List
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            internal set { m_strName = value; }
        }

        /// <summary>
        /// Address type of the list
        /// </summary>
        public string AddressType
        {
            get { return m_strAddressType; }
            internal set { m_strAddressType = value; }
        }

        /// <summary>
        /// Email of the list
        /// </summary>
        public string Email
        {
            get { return m_strEmail; }
            internal set { m_strEmail = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal EDBDistList()
        {
            // All three start as empty strings, so readers never see null unless this assembly
            // assigns it.
            Name = "";
            AddressType = "";
            Email = "";
        }
    }
}
