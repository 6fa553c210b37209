/*
 * Turns one row of column values read from an EDB contact table into a ContactItem plus a row in a
 * per-folder summary table. A caller passes a dictionary from column name to value list, and one
 * of SetMessageTableFields, SetMessageTableFields_2010 or SetMessageTableFields_2013 rebuilds
 * m_oContact from it. The 2013 variant also hands its property blobs to SetProperties_2013 and
 * loads attachments by mailbox id. Many columns feed the same contact field, so the dictionary's
 * enumeration order often decides which value stays. AddItemToGlobalHash then copies display
 * values left on this object into a DataTable keyed by folder id in the application variables, and
 * ParseDistListMembers separately splits a byte blob into member records.
 */
using TORTEZA.SysMessagingItems;
using PrinoVex.Recovery.Edb;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
namespace PrinoVex.Recovery.Edb
{
    /// <summary>	
    /// This holds the EDB contact and its properties	
    /// </summary>	
    public class EdbContact
    {
        #region Vriables
        /// <summary>
        /// Supplies the page size, the public-folder flag, the folder-id to DataTable map and the
        /// mailbox map. The parsers read it without a null check, so a null passed to the
        /// constructor makes each page-size case throw into the per-key catch, where it is logged.
        /// </summary>
        EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// Replaced by a new ContactItem at the start of each SetMessageTableFields variant, so
        /// values from an earlier row never carry into the next one. The field is public so that
        /// callers can read the finished contact after a parse returns true.
        /// </summary>
        public ContactItem m_oContact;
        internal EdbEngine.EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Copied into each attachment offset record that the three parsers create, and used as the
        /// contact id text by the 2013 parser. It is read as it stands when those cases run, so it
        /// has to be assigned before a parse call.
        /// </summary>
        internal string m_messageID;
        /// <summary>
        /// Replaced by an empty list whenever a parse finds attachment ids, then given one
        /// AttachmentOffset for each attachment that loaded. When no ids are found it keeps its
        /// previous contents, which on a new object is null.
        /// </summary>
        internal ArrayList m_attachOffsetList;
        /// <summary>
        /// Static, so one table is shared by every EdbContact instance for the life of the program.
        /// </summary>
        internal static Hashtable m_hshContactMap = new Hashtable();
        public EdbAttachment[] objContactAttachment;
        private string m_strContactAccount;
        private DateTime m_Birthday;
        private string m_strBillingInformation;
        private string m_strBusinesssFaxNumber;
        private string m_strChildren;
        private string m_strLanguage;
        private string m_strGender;
        private string m_strCategories;
        private string m_strComputerNetworkName;
        private string m_strCompanies;
        private string m_strFileAs;
        private string m_strLocation;
        private string m_strMileage;
        private string m_strCallbackTelephoneNumber;
        private string m_strPrimaryTelephoneNumber;
        private string m_strMobileTelephoneNumber;
        private string m_strOrganizationalIDNumber;
        private string m_strRadioTelephoneNumber;
        private string m_strRTFBody;
        private string m_strFolderId;
        private string m_strHtmlBody;
        private byte[] m_btContactBody;
        private int m_iImportance;
        private int m_intInternetCodePageID;
        private string m_strContactId;
        private string m_strMessageClass;
        private string m_strTitle;
        private string m_strSuffix;
        private string m_strDisplayName;
        private string m_strReferredBy;
        private string m_strSpouseName;
        private string m_strFullName;
        private string m_strFirstName;
        private string m_strMiddleName;
        private string m_strNickName;
        private string m_strLastName;
        private string m_strUser1;
        private string m_strUser2;
        private string m_strUser3;
        private string m_strUser4;
        private string m_strPersonalHomePage;
        private string m_strCompanyPhone;
        private string m_strBusinessPhone;
        private string m_strBusinessPhone2;
        private string m_strHomePhone;
        private string m_strHomePhone2;
        private string m_strHomeAddressStreet;
        private string m_strHomeAddressCity;
        private string m_strHomeAddressCountry;
        private string m_strHomeAddressPostalCode ;
        private string m_strHomeAddressState;
        private string m_strHomeAddress;
        private string m_strOtherAddressCity;
        private string m_strOtherAddressCountry;
        private string m_strOtherAddressPostalCode ;
        private string m_strOtherAddressState;
        private string m_strContacts;
        private string m_strOtherAddressStreet  ;
        private string m_strBody;
        private string m_strCountryOrRegion;
        private string m_strBusinessAddressCountry;
        private string m_strBusinessAddressPostOfficeBox;
        private string m_strBusinessAddressCity;
        private string m_strBusinessAddressPostalCode;
	    private string m_strBusinessAddressState;
        private string m_strBusinessAddressStreet;
        private string m_strDepartment;
        private string m_strOffice;
        private string m_strProfession;
        private string m_strJobTitle;
        private string m_strAssistantName;
        private string m_strAssistantPhone;
        private string m_strManagerName;
        private string m_strPager;
        private string m_strCarPhoneNumber;
        private string m_strOtherPhoneNumber;
        private string m_strISDN;
        private string m_strIFBR;
        private string m_strHomeFax;
        private string m_strTelexNumber;
        private string m_strBusinessAddress;
        private string m_strOtherFax;
        private string m_strWebPageAddress1;
        private string m_strEmail1Address;
        private string m_strEmail2Address;
        private string m_strEmail3Address;
        private string m_strEmailAddress2DisplayAs;
        private string m_strEmailAddress3DisplayAs;
        private string m_strType;
        private string m_strDate;
        private string m_strAnniversaryDate;
        private string m_strIMAddress;
        private string m_strHobby;
        private string m_strTTYTDDTelephoneNumber;
        private string m_strZIPorPostalCode;
       
        #endregion

        /// <summary>
        /// Starts most string fields at "" rather than null, which the email gates below treat as
        /// an empty slot. Fields it does not list, such as the company, full name, folder id, both
        /// bodies, the telex number and the business post office box, stay null until a parser or
        /// setter assigns them.
        /// </summary>
        public EdbContact(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = null;
            m_oContact = null;
            m_strContactId = "";
            m_strMessageClass = "";
            m_strTitle = "";
            m_strSuffix = "";
            m_strDisplayName = "";
            m_strReferredBy = "";
            m_strSpouseName = "";
            m_strFirstName = "";
            m_strMiddleName = "";
            m_strNickName = "";
            m_strLastName = "";
            m_strCompanyPhone = "";
            m_strBusinessPhone = "";
            m_strBusinessPhone2 = "";
            m_strHomePhone = "";
            m_strHomePhone2 = "";
            m_strHomeAddressStreet = "";
            m_strHomeAddressCity = "";
            m_strHomeAddressCountry = "";
            m_strHomeAddressPostalCode = "";
            m_strHomeAddressState = "";
            m_strHomeAddress = "";
            m_strOtherAddressCity = "";
            m_strOtherAddressCountry = "";
            m_strOtherAddressPostalCode = "";
            m_strOtherAddressState = "";
            m_strContacts = "";
            m_strOtherAddressStreet = "";
            m_strBody = "";
            m_strCountryOrRegion = "";
            m_strBusinessAddressCountry = "";
            m_strBusinessAddressCity = "";
            m_strBusinessAddressPostalCode = "";
            m_strBusinessAddressState = "";
            m_strBusinessAddressStreet = "";
            m_strDepartment = "";
            m_strOffice = "";
            m_strProfession = "";
            m_strJobTitle = "";
            m_strAssistantName = "";
            m_strAssistantPhone = "";
            m_strManagerName = "";
            m_strPager = "";
            m_strCarPhoneNumber = "";
            m_strOtherPhoneNumber = "";
            m_strISDN = "";
            m_strIFBR = "";
            m_strHomeFax = "";
            m_strOtherFax = "";
            m_strWebPageAddress1 = "";
            m_strEmail1Address = "";
            m_strEmail2Address = "";
            m_strEmail3Address = "";
            m_strEmailAddress2DisplayAs = "";
            m_strEmailAddress3DisplayAs = "";
            m_strType = "";
            m_strDate = "";
            m_strAnniversaryDate = "";

            m_appVariables = p_appVariables;
            // Importance starts at 1 and InternetCodePageID at -1. None of the parsers in this
            // class changes either property; they write importance and code page onto m_oContact
            // instead.
            Importance = 1;
            InternetCodePageID = -1;
        }
        #region properties 
        /// <summary>
        /// Most properties in this region only wrap a field and have internal setters. The parsers
        /// mostly write values onto m_oContact; only the properties noted below are also set on
        /// this object, and several serve as work buffers during parsing.
        /// </summary>
        public  string ContactAccount
        {
            get { return m_strContactAccount; }
            internal set { m_strContactAccount = value; }
        }
        /// <summary>
        /// This object's Birthday keeps default(DateTime). Every birthday source in the parsers
        /// writes m_oContact.Birthday instead.
        /// </summary>
        public  DateTime Birthday
        {
            get { return m_Birthday; }
            internal set { m_Birthday = value; }
        }

        public  string BillingInformation
        {
            get { return m_strBillingInformation; }
            internal set { m_strBillingInformation = value; }
        }
        public  string BusinesssFaxNumber
        {
            get { return m_strBusinesssFaxNumber; }
            internal set { m_strBusinesssFaxNumber = value; }
        }
        /// <summary>
        /// Used by the MS3a58 cases as a work buffer. It receives the raw column text, is cleared,
        /// and is rebuilt as a comma-joined list before that list is copied to m_oContact.Children.
        /// If decoding stops early, it keeps the raw text.
        /// </summary>
        public  string Children
        {
            get { return m_strChildren; }
            internal set { m_strChildren = value; }
        }
        public  string Language
        {
            get { return m_strLanguage; }
            internal set { m_strLanguage = value; }
        }
        public  string Gender
        {
            get { return m_strGender; }
            internal set { m_strGender = value; }
        }
        public  string Categories
        {
            get { return m_strCategories; }
            internal set { m_strCategories = value; }
        }
        public  string ComputerNetworkName
        {
            get { return m_strComputerNetworkName; }
            internal set { m_strComputerNetworkName = value; }
        }
        /// <summary>
        /// Used as scratch by the S3a16 cases. They strip characters, copy the result to
        /// m_oContact.Companies and then set this property to null. SetDatatableValues reads it for
        /// the Company column.
        /// </summary>
        public  string Companies
        {
            get { return m_strCompanies; }
            internal set { m_strCompanies = value; }
        }
        public  string FileAs
        {
            get { return m_strFileAs; }
            internal set { m_strFileAs = value; }
        }
        public  string Location
        {
            get { return m_strLocation; }
            internal set { m_strLocation = value; }
        }
        public  string Mileage
        {
            get { return m_strMileage; }
            internal set { m_strMileage = value; }
        }
        public  string CallbackTelephoneNumber
        {
            get { return m_strCallbackTelephoneNumber; }
            internal set { m_strCallbackTelephoneNumber = value; }
        }
        public  string PrimaryTelephoneNumber
        {
            get { return m_strPrimaryTelephoneNumber; }
            internal set { m_strPrimaryTelephoneNumber = value; }
        }
        public  string MobileTelephoneNumber
        {
            get { return m_strMobileTelephoneNumber; }
            internal set { m_strMobileTelephoneNumber = value; }
        }
        public  string OrganizationalIDNumber
        {
            get { return m_strOrganizationalIDNumber; }
            internal set { m_strOrganizationalIDNumber = value; }
        }
        public  string RadioTelephoneNumber
        {
            get { return m_strRadioTelephoneNumber; }
            internal set { m_strRadioTelephoneNumber = value; }
        }

        public string strRTFBody
        {
            get { return m_strRTFBody; }
            set { m_strRTFBody = value; }
        }

        /// <summary>
        /// Filled from the Q6748 column and used by AddItemToGlobalHash as the key of the
        /// per-folder DataTable, and by SetDatatableValues for the Folder Id column. The
        /// constructor leaves it null.
        /// </summary>
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }

        /// <summary>
        /// The N1013 cases and the 2010 N827b case hold decoded HTML here only briefly and set it
        /// back to null after copying it to m_oContact.HTMLBody. The N827b case of the first parser
        /// leaves the decoded text in place.
        /// </summary>
        public string strHtmlBody
        {
            get { return m_strHtmlBody; }
            set { m_strHtmlBody = value; }
        }
        public byte[] btContactBody
        {
            get { return m_btContactBody; }
            set { m_btContactBody = value; }
        }
        public int Importance
        {
            get { return m_iImportance; }
            set { m_iImportance = value; }
        }
        public int InternetCodePageID
        {
            get { return m_intInternetCodePageID; }
            internal set { m_intInternetCodePageID = value; }
        }
        /// <summary>
        /// Set from the N67b0 column by the first two parsers and written to the Id column of the
        /// folder table. It is not copied onto m_oContact.
        /// </summary>
        public string strContactId
        {
            get { return m_strContactId; }
            internal set { m_strContactId = value; }
        }

        public string strMessageClass
        {
            get { return m_strMessageClass; }
            internal set { m_strMessageClass = value; }
        }
        public string Title
        {
            get { return m_strTitle; }
            internal set { m_strTitle = value; }
        }

        public string Suffix
        {
            get { return m_strSuffix; }
            internal set { m_strSuffix = value; }
        }

        /// <summary>
        /// Filled from the Se1d column and written to the Display Name column. The contact receives
        /// no display name from that column.
        /// </summary>
        public string strDisplayName
        {
            get { return m_strDisplayName; }
            internal set { m_strDisplayName = value; }
        }
        public string ReferredBy
        {
            get { return m_strReferredBy; }
            internal set { m_strReferredBy = value; }
        }
        public string strSpouseName
        {
            get { return m_strSpouseName; }
            internal set { m_strSpouseName = value; }
        }
        public string FullName
        {
            get { return m_strFullName; }
            internal set { m_strFullName = value; }
        }
    
   
        /// <summary>
        /// Also used as scratch by the S3a06 and S8091 cases, which copy the stripped name to
        /// m_oContact.FirstName and then set this property to null. SetDatatableValues reads it for
        /// the First Name column.
        /// </summary>
        public string FirstName
        {
            get { return m_strFirstName; }
            internal set { m_strFirstName = value; }
        }
        /// <summary>
        /// Used as scratch by the S3a44 cases in the same way: the stripped value goes to
        /// m_oContact.MiddleName and this property ends as null. SetDatatableValues reads it for
        /// the Middle Name column.
        /// </summary>
        public string strMiddleName
        {
            get { return m_strMiddleName; }
            internal set { m_strMiddleName = value; }
        }
        public string strNickName
        {
            get { return m_strNickName; }
            internal set { m_strNickName = value; }
        }
        /// <summary>
        /// Used as scratch by the S3a11 cases: the stripped value goes to m_oContact.LastName and
        /// this property ends as null. SetDatatableValues reads it for the Last Name column.
        /// </summary>
        public string strLastName
        {
            get { return m_strLastName; }
            internal set { m_strLastName = value; }
        }
        public string User1
        {
            get { return m_strUser1; }
            internal set { m_strUser1 = value; }
        }
        public string User2
        {
            get { return m_strUser2; }
            internal set { m_strUser2 = value; }
        }
        public string User3
        {
            get { return m_strUser3; }
            internal set { m_strUser3 = value; }
        }
        public string User4
        {
            get { return m_strUser4; }
            internal set { m_strUser4 = value; }
        }
        public string PersonalHomePage
        {
            get { return m_strPersonalHomePage; }
            internal set { m_strPersonalHomePage = value; }
        }
        public string strCompanyPhone
        {
            get { return m_strCompanyPhone; }
            internal set { m_strCompanyPhone = value; }
        }
        public string strBusinessPhone
        {
            get { return m_strBusinessPhone; }
            internal set { m_strBusinessPhone = value; }
        }
        public string strBusinessPhone2
        {
            get { return m_strBusinessPhone2; }
            internal set { m_strBusinessPhone2 = value; }
        }
        public string strHomePhone
        {
            get { return m_strHomePhone; }
            internal set { m_strHomePhone = value; }
        }
        public string strHomePhone2
        {
            get { return m_strHomePhone2; }
            internal set { m_strHomePhone2 = value; }
        }
        public string strHomeAddressStreet
        {
            get { return m_strHomeAddressStreet; }
            internal set { m_strHomeAddressStreet = value; }
        }
        public string strHomeAddressCity
        {
            get { return m_strHomeAddressCity; }
            internal set { m_strHomeAddressCity = value; }
        }
        public string strHomeAddressCountry
        {
            get { return m_strHomeAddressCountry; }
            internal set { m_strHomeAddressCountry = value; }
        }
        public string HomeAddressPostalCode
        {
            get { return m_strHomeAddressPostalCode; }
            internal set { m_strHomeAddressPostalCode = value; }
        }
        public string strHomeAddressState
        {
            get { return m_strHomeAddressState; }
            internal set { m_strHomeAddressState = value; }
        }
        public string strHomeAddress
        {
            get { return m_strHomeAddress; }
            internal set { m_strHomeAddress = value; }
        }
        public string strOtherAddressCity
        {
            get { return m_strOtherAddressCity; }
            internal set { m_strOtherAddressCity = value; }
        }
        public string strOtherAddressCountry
        {
            get { return m_strOtherAddressCountry; }
            internal set { m_strOtherAddressCountry = value; }
        }
        public string OtherAddressPostalCode
        {
            get { return m_strOtherAddressPostalCode; }
            internal set { m_strOtherAddressPostalCode = value; }
        }
        public string strOtherAddressState
        {
            get { return m_strOtherAddressState; }
            internal set { m_strOtherAddressState = value; }
        }
        public string Contacts
        {
            get { return m_strContacts; }
            internal set { m_strContacts = value; }
        }
        public string strOtherAddressStreet
        {
            get { return m_strOtherAddressStreet; }
            internal set { m_strOtherAddressStreet = value; }
        }
        public string strBody
        {
            get { return m_strBody; }
            internal set { m_strBody = value; }
        }
        /// <summary>
        /// Set together with m_oContact.BusinessAddressCountry by the S3a26 cases of the first two
        /// parsers.
        /// </summary>
        public string CountryOrRegion
        {
            get { return m_strCountryOrRegion; }
            internal set { m_strCountryOrRegion = value; }
        }
        /// <summary>
        /// Assigned only by the S3a26 case of the 2010 parser, in the same chained assignment that
        /// sets CountryOrRegion.
        /// </summary>
        public string BusinessAddressCountry
        {
            get { return m_strBusinessAddressCountry; }
            internal set { m_strBusinessAddressCountry = value; }
        }
        public string BusinessAddressPostOfficeBox
        {
            get { return m_strBusinessAddressPostOfficeBox; }
            internal set { m_strBusinessAddressPostOfficeBox = value; }
        }
        public string strBusinessAddressCity
        {
            get { return m_strBusinessAddressCity; }
            internal set { m_strBusinessAddressCity = value; }
        }
        public string BusinessAddressPostalCode
        {
            get { return m_strBusinessAddressPostalCode; }
            internal set { m_strBusinessAddressPostalCode = value; }
        }
        public string strBusinessAddressState
        {
            get { return m_strBusinessAddressState; }
            internal set { m_strBusinessAddressState = value; }
        }
        public string strBusinessAddressStreet
        {
            get { return m_strBusinessAddressStreet; }
            internal set { m_strBusinessAddressStreet = value; }
        }
        public string strDepartment
        {
            get { return m_strDepartment; }
            internal set { m_strDepartment = value; }
        }
        /// <summary>
        /// Filled by the S3a19 cases and kept on this object only, so m_oContact gets no office
        /// value from that column. The 2013 property blob path writes m_oContact.OfficeLocation
        /// instead.
        /// </summary>
        public string strOffice
        {
            get { return m_strOffice; }
            internal set { m_strOffice = value; }
        }
        /// <summary>
        /// SetDatatableValues reads this for the Profession column. The parsers write profession
        /// values to m_oContact.Profession only, so this property keeps the constructor's empty
        /// string.
        /// </summary>
        public string strProfession
        {
            get { return m_strProfession; }
            internal set { m_strProfession = value; }
        }
        public string strJobTitle
        {
            get { return m_strJobTitle; }
            internal set { m_strJobTitle = value; }
        }
        public string strAssistantName
        {
            get { return m_strAssistantName; }
            internal set { m_strAssistantName = value; }
        }
        public string strAssistantPhone
        {
            get { return m_strAssistantPhone; }
            internal set { m_strAssistantPhone = value; }
        }
        public string strManagerName
        {
            get { return m_strManagerName; }
            internal set { m_strManagerName = value; }
        }
        public string strPager
        {
            get { return m_strPager; }
            internal set { m_strPager = value; }
        }
        public string strCarPhoneNumber
        {
            get { return m_strCarPhoneNumber; }
            internal set { m_strCarPhoneNumber = value; }
        }
        public string strOtherPhoneNumber
        {
            get { return m_strOtherPhoneNumber; }
            internal set { m_strOtherPhoneNumber = value; }
        }
        
        /// <summary>
        /// Set only by the S3a2d case of the first parser, which also writes m_oContact.ISDNNumber.
        /// </summary>
        public string strISDN
        {
            get { return m_strISDN; }
            internal set { m_strISDN = value; }
        }
        public string strIFBR
        {
            get { return m_strIFBR; }
            internal set { m_strIFBR = value; }
        }
        public string strHomeFax
        {
            get { return m_strHomeFax; }
            internal set { m_strHomeFax = value; }
        }
        public string TelexNumber
        {
            get { return m_strTelexNumber; }
            internal set { m_strTelexNumber = value; }
        }
        public string strBusinessAddress
        {
            get { return m_strBusinessAddress; }
            internal set { m_strBusinessAddress = value; }
        }
        public string strOtherFax
        {
            get { return m_strOtherFax; }
            internal set { m_strOtherFax = value; }
        }
        public string strWebPageAddress1
        {
            get { return m_strWebPageAddress1; }
            internal  set { m_strWebPageAddress1 = value; }
        }
        /// <summary>
        /// Acts as the gate for the first parser's email cases. Many of them replace the address
        /// only while this is empty or lacks an "@", and they update this property and
        /// m_oContact.Email1Address together. SetDatatableValues reads it for the Email Address 1
        /// column.
        /// </summary>
        public string Email1Address
        {
            get { return m_strEmail1Address; }
            internal set { m_strEmail1Address = value; }
        }

        /// <summary>
        /// Gate for the second address slot in the first parser and for the S8018 case in the 2010
        /// parser. It starts as "" from the constructor, which those gates treat as empty.
        /// </summary>
        public string Email2Address
        {
            get { return m_strEmail2Address; }
            internal set { m_strEmail2Address = value; }
        }
        
        /// <summary>
        /// Gate for the third address slot. The 2010 parser never assigns it, so its S8019 case
        /// sees the constructor's "" unless an earlier call on the same object changed it.
        /// </summary>
        public string Email3Address
        {
            get { return m_strEmail3Address; }
            internal set { m_strEmail3Address = value; }
        }
        public string strEmailAddress2DisplayAs
        {
            get { return m_strEmailAddress2DisplayAs; }
            internal set { m_strEmailAddress2DisplayAs = value; }
        }
        public string strEmailAddress3DisplayAs
        {
            get { return m_strEmailAddress3DisplayAs; }
            internal set { m_strEmailAddress3DisplayAs = value; }
        }
        /// <summary>
        /// Copied from the S1a column together with m_oContact.MessageClass, and written to the
        /// Type column of the folder table.
        /// </summary>
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }
        /// <summary>
        /// Text form of the T39 time, produced by DateTime.ToString in the current culture. It
        /// starts as "", and SetDatatableValues leaves the Date column unset only when this is
        /// null.
        /// </summary>
        public string strDate
        {
            get { return m_strDate; }
            internal set { m_strDate = value; }
        }

        /// <summary>
        /// Anniversary date
        /// </summary>
        public string strAnniversaryDate
        {
            get { return m_strAnniversaryDate; }
            internal set { m_strAnniversaryDate = value; }
        }
        public string IMAddress
        {
            get { return m_strIMAddress; }
            internal set { m_strIMAddress = value; }
        }
        public string Hobby
        {
            get { return m_strHobby; }
            internal set { m_strHobby = value; }
        }
        public string TTYTDDTelephoneNumber
        {
            get { return m_strTTYTDDTelephoneNumber; }
            internal set { m_strTTYTDDTelephoneNumber = value; }
        }
        
        public string ZIPorPostalCode
        {
            get { return m_strZIPorPostalCode; }
            internal set { m_strZIPorPostalCode = value; }
        }
        #endregion

        /// <summary>
        /// Encodes the text as ASCII, turns the bytes into hex without dashes, and returns true
        /// when that hex text has no match for the pattern built from the byte count. For "ab" the
        /// hex is "6162" and the pattern "633" does not match, so the result is true; for "c" the
        /// hex is "63" and the pattern "63" matches, so the result is false. A null argument throws
        /// inside the try, is logged and returns false.
        /// </summary>
        private bool IsUnicodeEncoding(String p_strText)
        {
            bool l_blnFlag = false;
            ASCIIEncoding l_encdAscii = new ASCIIEncoding();
            try
            {
                Byte[] l_arrByte = l_encdAscii.GetBytes(p_strText);
                String l_strHex = BitConverter.ToString(l_arrByte);
                l_strHex = l_strHex.Replace("-", "");
                // The {n} quantifier binds only to the preceding 3, so a three-byte text gives the
                // pattern "6333": a 6 followed by three 3s, anywhere in the hex string.
                String l_strSubExp = "63{" + l_arrByte.Length.ToString() + "}";
                if (!Regex.IsMatch(l_strHex, l_strSubExp))
                    l_blnFlag = true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnFlag;
        }

        /// <summary>
        /// Encodes the text as little-endian UTF-16 and returns true when the high byte of the
        /// first character is zero, and also that of the second character when there are at least
        /// two. "ab" gives 61 00 62 00, so both checks hold and the result is true. An empty string
        /// gives no bytes and returns false, and a first character above U+00FF puts a non-zero
        /// byte at index 1 and returns false.
        /// </summary>
        private bool IsUnicodeEncodingAlternate(String p_strText)
        {
            bool l_blnFlag = false;
            UnicodeEncoding l_encdUnicode = new UnicodeEncoding();
            try
            {
                Byte[] l_arrByte = l_encdUnicode.GetBytes(p_strText);
                if (l_arrByte.Length >= 4 && l_arrByte[1] == 0 && l_arrByte[3] == 0)
                    return true;
                // UTF-16 output always has an even number of bytes, so a non-empty result that
                // reaches this test is exactly two bytes long and index 1 exists.
                if (l_arrByte.Length < 4 && l_arrByte.Length >= 1 && l_arrByte[1] == 0)
                    return true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnFlag;
        }

        /// <summary>
        /// To be used in putting the text content only in non-alternative body
        /// </summary>
        /// <param name="strUnicode"></param>
        /// <returns></returns>
        private string ConvertAssciStringFromUnicode(string strUnicode)
        {
            // Encodes the text as UTF-16 and decodes those bytes as ASCII, so each zero high byte
            // becomes a NUL character: "ab" comes back as "a\0b\0". Bytes above 0x7F become "?"
            // under the ASCII decoder's replacement fallback. A null input throws inside the try,
            // is logged, and leaves the result as "".
            string strAscii = "";
            UnicodeEncoding strEncUnicode = new UnicodeEncoding();
            ASCIIEncoding strEncAscii = new ASCIIEncoding();
            try
            {
                Byte[] bytesUcode = strEncUnicode.GetBytes(strUnicode);
                strAscii = strEncAscii.GetString(bytesUcode);
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return strAscii;
        }

        /// <summary>
        /// Appends one line, the column name, a space and the value, to a text file named after
        /// f_strFileName in a fixed local folder. The empty file is created first when it is
        /// missing. The folder itself is not created, so a missing folder makes File.CreateText
        /// throw to the caller.
        /// </summary>
        private void addColValues(String f_strFileName, String colName, string p_strValue)
        {
            StreamWriter swWriter = null;
            if (!File.Exists(@"D:\Column  Information\" + f_strFileName + ".txt"))
            {
                swWriter = File.CreateText(@"D:\Column  Information\" + f_strFileName + ".txt");
                swWriter.Close();
            }

            using (swWriter = File.AppendText(@"D:\Column  Information\" + f_strFileName + ".txt"))
            {
                swWriter.Write(colName + " ");
                swWriter.WriteLine(p_strValue);
                swWriter.Close();
            }
        }

        /// <summary>
        /// Pare Contact_message fields
        /// </summary>
        /// <param name="p_dictColVal">Column Name and Value</param>
        /// <returns></returns>
        internal bool SetMessageTableFields(ref Dictionary<string,ArrayList> p_dictColVal,ref string p_strTableName)
        {
            // Stays false unless the whole body, including the fill-ins after the loop, completes
            // without an exception escaping to the outer catch. A failure inside a single key is
            // logged by the per-key catch and does not change it.
            bool l_blnRes = false;
            EdbContact objClone = null;
            try
            {
                // A fresh ContactItem per call means no values from a previous row survive. The
                // cases below write into it, and callers read it through m_oContact afterwards.
                m_oContact = new TORTEZA.SysMessagingItems.ContactItem();
                m_oContact.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.ipcIPF_Contact;

                // Keys are visited in the dictionary's enumeration order. Where several keys write
                // the same contact field, the one visited last wins, except in the cases that
                // first check whether a value is already there.
                foreach (string l_strKey in p_dictColVal.Keys)
                {
                    ArrayList l_arrVal = p_dictColVal[l_strKey];

                    // Per-key try: an exception from a case without its own catch, such as
                    // int.Parse in I3a4d or L3fde, is logged as an error and the loop moves on to
                    // the next key, so one bad column does not lose the rest of the row.
                    try
                    {
                        // Only the first element of each list is used. A null list or a null first
                        // element skips the key, while an empty list throws on [0] and is logged
                        // by the per-key catch.
                        if (l_arrVal != null && l_arrVal[0] != null)
                        {
                            // Non-byte values are cleaned by Validate and written back into the
                            // caller's list, so later lookups of the same key during this call,
                            // and the caller after it returns, see the cleaned text. Byte arrays
                            // are left untouched for the body and blob cases that decode them.
                            if (l_arrVal[0].GetType().ToString().ToLower() != "system.byte[]")
                            {
                                if (l_arrVal[0] != null) //Check null values
                                    l_arrVal[0] = Validate(l_arrVal[0].ToString());
                            }

                            switch (l_strKey)
                            {
                                #region case Anniversary

                                // The column holds the bit pattern of an OLE Automation date
                                // written as a decimal integer. The text is parsed to a long, its
                                // bits are reinterpreted as a double, and FromOADate converts
                                // that. For example 4607182418800017408 is the bit pattern of 1.0,
                                // which gives one day past the OLE Automation base. Parse or range
                                // failures are swallowed and leave Anniversary unset; T3a41 also
                                // writes Anniversary, from a FILETIME.
                                case "Anniversary":
                                    try
                                    {
                                        string l_strAnniversary = null;
                                        l_strAnniversary = l_arrVal[0].ToString();
                                        double mydatetime = BitConverter.Int64BitsToDouble(long.Parse(l_strAnniversary));
                                        DateTime l_sendTime = DateTime.FromOADate(mydatetime);
                                        m_oContact.Anniversary = l_sendTime;
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case AssistantName
                                
                                // Shares m_oContact.AssistantName with S3a30, so whichever of the
                                // two is visited later supplies the value.
                                case "AssistantName":
                                    try
                                    {
                                        m_oContact.AssistantName = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Birthdate
                                
                                // Decoded in the same way as Anniversary, from an OLE Automation
                                // date bit pattern. Birthday can also come from T3a42, and at page
                                // size 4096 from T3008, both read as FILETIME values.
                                case "Birthdate":
                                    try
                                    {
                                        string l_strBdate = null;
                                        l_strBdate = l_arrVal[0].ToString();
                                        double mydatetime = BitConverter.Int64BitsToDouble(long.Parse(l_strBdate));
                                        DateTime l_sendTime = DateTime.FromOADate(mydatetime);
                                        m_oContact.Birthday = l_sendTime;
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case BusinessMobilePhone

                                // Written to BusinessTelephoneNumber, the same target as S3a08.
                                case "BusinessMobilePhone":
                                    try
                                    {
                                        m_oContact.BusinessTelephoneNumber = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case CalculatedPhoneNumber

                                // CalculatedPhoneNumber is the only key in this parser that fills
                                // PrimaryTelephoneNumber.
                                case "CalculatedPhoneNumber":
                                    try
                                    {
                                        m_oContact.PrimaryTelephoneNumber = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Comments

                                // The only source of the plain Body in this parser. As a non-byte
                                // value it has already passed through Validate, so its line breaks
                                // and NUL characters have been removed.
                                case "Comments":
                                    try
                                    {
                                        m_oContact.Body = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case CompanyName

                                // Goes to CompanyName, which is separate from the Companies field
                                // filled by S3a16.
                                case "CompanyName":
                                    try
                                    {
                                        m_oContact.CompanyName = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Contact Type

                                // This key and the other cases whose try block is empty (Email
                                // Format, FavoriteOrder, the Federated keys, IsFavourite,
                                // RetryCount, ChangeNumber, ServerId, the Suggest counts,
                                // CalculatedIsBuddy, Flags, ContactType and StatusState) match but
                                // leave the contact unchanged. Keys with no case at all are passed
                                // over in the same way.
                                case "Contact Type":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Email Format

                                case "Email Format":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FavoriteOrder

                                case "FavoriteOrder":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FederatedAddress

                                case "FederatedAddress":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FederatedEmailCategory

                                case "FederatedEmailCategory":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FederatedEmailExternal

                                case "FederatedEmailExternal":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FileAs

                                // FileAs, FriendlyName and S70 all write m_oContact.FileAs, so the
                                // last of them visited decides its value.
                                case "FileAs":
                                    try
                                    {
                                        m_oContact.FileAs = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FriendlyName

                                // Written to FileAs; there is no separate friendly-name field on
                                // the contact.
                                case "FriendlyName":
                                    try
                                    {
                                        m_oContact.FileAs = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FullName

                                // A non-empty column value is used as it stands. An empty one,
                                // which includes null text turned into "" by Validate, falls back
                                // to composing the name from the contact's first, middle and last
                                // names as set so far. That depends on whether those keys were
                                // visited earlier, which is why the same composition runs again
                                // after the loop.
                                case "FullName":
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(l_arrVal[0].ToString()))
                                        {
                                            m_oContact.FullName = l_arrVal[0].ToString();
                                        }
                                        else
                                        {
                                            // Composition rule: the first name, then " " and the
                                            // middle name, then " " and the last name only when a
                                            // middle name exists. With no middle name the result
                                            // is the first name plus " " and the last name, with
                                            // no first name it is the last name alone, and a
                                            // middle name alone produces nothing. First "A",
                                            // middle "" and last "C" give "A C".
                                            if (!string.IsNullOrEmpty(m_oContact.FirstName))
                                            {
                                                m_oContact.FullName = m_oContact.FirstName;
                                                if (!string.IsNullOrEmpty(m_oContact.MiddleName))
                                                {
                                                    m_oContact.FullName = m_oContact.FullName + " " + m_oContact.MiddleName;
                                                    if (!string.IsNullOrEmpty(m_oContact.LastName))
                                                    {
                                                        m_oContact.FullName = m_oContact.FullName + " " + m_oContact.LastName;
                                                    }
                                                }
                                                else if (!string.IsNullOrEmpty(m_oContact.LastName))
                                                {
                                                    m_oContact.FullName = m_oContact.FullName + " " + m_oContact.LastName;
                                                }

                                            }
                                            else if (!string.IsNullOrEmpty(m_oContact.LastName))
                                            {
                                                m_oContact.FullName = m_oContact.LastName;
                                            }

                                        }
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Gender

                                // Parsed as an integer. Non-numeric text is swallowed and leaves
                                // Gender unchanged; I3a4d writes the same field but has no catch
                                // of its own.
                                case "Gender":
                                    try
                                    {
                                        m_oContact.Gender = int.Parse(l_arrVal[0].ToString());
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeCity

                                // HomeCity, HomeCountry, HomeState, HomeStreet and HomeZipCode
                                // share their targets with S3a59, S3a5a, S3a5c, S3a5d and S3a5b
                                // respectively, so for each pair the key visited later wins.
                                case "HomeCity":
                                    try
                                    {
                                        m_oContact.HomeAddressCity = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeCountry

                                case "HomeCountry":
                                    try
                                    {
                                        m_oContact.HomeAddressCountry = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeEmail
                               
                                // The test is true when Email1Address is null or empty, or when it
                                // is not null and has no "@"; an address that already contains "@"
                                // is kept. For example "" is replaced, "x" is replaced and "a@b"
                                // is kept. A new value goes to both this object's Email1Address
                                // and the contact, and OtherEmail, S81b0, S81b1 and S81b8 use the
                                // same test.
                                case "HomeEmail":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();

                                    }
                                    break;
                                #endregion
                                #region case HomeFax

                                // Written to Fax1OriginalDisplayName. Home fax numbers from S3a25
                                // go to HomeFaxNumber instead.
                                case "HomeFax":
                                    try
                                    {
                                        m_oContact.Fax1OriginalDisplayName = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomePhone

                                // Shares HomeTelephoneNumber with S3a09.
                                case "HomePhone":
                                    try
                                    {
                                        m_oContact.HomeTelephoneNumber = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeState

                                case "HomeState":
                                    try
                                    {
                                        m_oContact.HomeAddressState = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeStreet

                                case "HomeStreet":
                                    try
                                    {
                                        m_oContact.HomeAddressStreet = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeWebSite

                                // Shares WebPage with S3a51.
                                case "HomeWebSite":
                                    try
                                    {
                                        m_oContact.WebPage = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case HomeZipCode
                                
                                case "HomeZipCode":
                                    try
                                    {
                                        m_oContact.HomeAddressPostalCode = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case IsDeleted

                                // Converts the cleaned text to Int32 and then to bool, so "0"
                                // gives false and any other integer gives true. Text such as
                                // "True" fails in Convert.ToInt32 and is swallowed. SendInviteMail
                                // also writes IsDeleted, so the key visited later wins.
                                case "IsDeleted":
                                    try
                                    {
                                        m_oContact.IsDeleted = Convert.ToBoolean(Convert.ToInt32(l_arrVal[0]));
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case IsFavourite

                                case "IsFavourite":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Job Title

                                case "Job Title":
                                    try
                                    {
                                        m_oContact.JobTitle = l_arrVal[0].ToString();
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case RowId

                                // Builds the contact id from the folder id that the current folder
                                // maintainer holds at the moment this case runs, plus the row id
                                // text. The same text also becomes the contact's EntryID.
                                case "RowId":
                                    try
                                    {
                                        ContactID l_objContactID = new TORTEZA.SysMessagingItems.ContactID();
                                        l_objContactID.m_objFolderID = SelriVel.ESEDBViewer.ID_Maintainer.m_CurrentFolderMaintainer.m_objFolderID;
                                        l_objContactID.strContactID = l_arrVal[0].ToString();
                                        m_oContact.Contact_ID = l_objContactID;
                                        m_oContact.EntryID = l_arrVal[0].ToString();
                                        
                                    }

                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case SendInviteMail

                                // Writes IsDeleted with the same integer-to-bool conversion as the
                                // IsDeleted key, so dictionary order decides which of the two
                                // values stays.
                                case "SendInviteMail":
                                    try
                                    {
                                        m_oContact.IsDeleted = Convert.ToBoolean(Convert.ToInt32(l_arrVal[0]));
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case RetryCount
                                
                                case "RetryCount":
                                    try
                                    {
                                        
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case ChangeNumber

                                case "ChangeNumber":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case ServerId

                                case "ServerId":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case SuggestVoiceCount

                                case "SuggestVoiceCount":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case SuggestVideoCount

                                case "SuggestVideoCount":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case SuggestUpsellCount

                                case "SuggestUpsellCount":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case CalculatedIsBuddy

                                case "CalculatedIsBuddy":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Name

                                // Fills FirstName only with non-empty text, so an empty Name
                                // cannot blank a first name set earlier. The FirstName, S3a06 and
                                // S8091 keys overwrite it without that check.
                                case "Name":
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(l_arrVal[0].ToString()))
                                            m_oContact.FirstName = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case Flags
                                
                                case "Flags":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case ContactType

                                case "ContactType":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case StatusState

                                case "StatusState":
                                    try
                                    {

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case SpouseName

                                // Shares m_oContact.Spouse with S3a48.
                                case "SpouseName":
                                    try
                                    {
                                        m_oContact.Spouse = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case QuickName

                                // QuickName, NickName and S3a4f all write NickName, so the last
                                // one visited decides it.
                                case "QuickName":
                                    try
                                    {
                                        m_oContact.NickName = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case FirstName

                                // Unlike S3a06 and S8091, no characters are stripped from this
                                // value.
                                case "FirstName":
                                    try
                                    {
                                        m_oContact.FirstName = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case LastName

                                // Stored unstripped, unlike S3a11, which removes "<", ";" and "?"
                                // first.
                                case "LastName":
                                    try
                                    {
                                        m_oContact.LastName = l_arrVal[0].ToString();

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                #endregion
                                #region case MobilePhone

                                // This case and most of the short cases after it have no try of
                                // their own. A failure in them is caught and logged as an error by
                                // the per-key catch.
                                case "MobilePhone":
                                    m_oContact.MobileTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case NickName

                                case "NickName":
                                    m_oContact.NickName = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case OtherPhone

                                // Shares OtherTelephoneNumber with S3a1f.
                                case "OtherPhone":
                                    m_oContact.OtherTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case WorkPhone

                                // Goes to CompanyMainTelephoneNumber, shared with S3a57.
                                case "WorkPhone":
                                    m_oContact.CompanyMainTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case MiddleName

                                // Stored unstripped. S3a44 writes the same field after removing
                                // "<", ";" and "?".
                                case "MiddleName":
                                    m_oContact.MiddleName = l_arrVal[0].ToString();


                                    break;
                                #endregion
                                #region case S8029

                                // Applied only when the page size is 8192 and the scan is a
                                // public-folder scan; the local flag only copies
                                // isPublicFolderScan. S800d writes BusinessAddress with no such
                                // condition, so on those scans the two keys compete by order.
                                case "S8029":
                                    if (8192 == m_appVariables.m_intPageSize)
                                    {
                                        Boolean foundOutlookEntryId = m_appVariables.isPublicFolderScan;
                                        if (foundOutlookEntryId)
                                        {
                                            m_oContact.BusinessAddress = l_arrVal[0].ToString();
                                        }
                                    }
                                    break;
                                #endregion
                                #region case S8095

                                // Applied only at page size 4096. At 8192 the home address comes
                                // from S800f on non-public scans instead.
                                case "S8095":
                                    if (m_appVariables.m_intPageSize == 4096)
                                    {
                                        m_oContact.HomeAddress = l_arrVal[0].ToString();

                                    }
                                    break;
                                #endregion
                                #region case S800f

                                // The counterpart of S8029 for the other scan kind: at page size
                                // 8192 it fills HomeAddress only when isPublicFolderScan is false.
                                case "S800f":
                                    if (8192 == m_appVariables.m_intPageSize)
                                    {
                                        Boolean foundOutlookEntryId = (!m_appVariables.isPublicFolderScan);
                                        if (foundOutlookEntryId)
                                        {
                                            m_oContact.HomeAddress = l_arrVal[0].ToString();
                                        }
                                    }
                                    break;
                                #endregion
                                #region case S3a2b

                                // The only in-loop source of BusinessAddressPostOfficeBox in this
                                // parser. After the loop, S80c7 or S80e2 fill it at page size 8192
                                // if it is still null or empty.
                                case "S3a2b":
                                    m_oContact.BusinessAddressPostOfficeBox = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S80c0

                                // BusinessAddressCity is written here by S80c0, S3a27, S8044,
                                // S8097 and S804C, and after the loop by S80db on 8192
                                // public-folder scans when it is still empty.
                                case "S80c0":
                                    m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S816e

                                // BusinessAddressState has unconditional writers S816e, S8045,
                                // S80a5 and S804E, plus S3a28 and S802a under page-size
                                // conditions, and S80cd or S80e8 after the loop when it is still
                                // empty.
                                case "S816e":
                                    m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a28

                                // Counts only at page size 8192 on a non-public scan; at other
                                // page sizes S802a plays that role.
                                case "S3a28":
                                    if (8192 == m_appVariables.m_intPageSize)
                                    {
                                        Boolean foundOutlookEntryId = (!m_appVariables.isPublicFolderScan);
                                        if (foundOutlookEntryId)
                                        {
                                            m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                        }
                                    }
                                    break;
                                #endregion
                                #region case S3a27

                                case "S3a27":
                                    m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S81c5

                                // Sets FullName directly. If this key is visited after FullName,
                                // it replaces whatever that case chose or composed.
                                case "S81c5":
                                    m_oContact.FullName = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S70

                                // The third writer of FileAs, alongside the FileAs and
                                // FriendlyName keys.
                                case "S70":
                                    m_oContact.FileAs = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8043

                                // BusinessAddressCountry is also written by S808d, S804B and
                                // S3a26.
                                case "S8043":
                                    m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S800d

                                case "S800d":
                                    m_oContact.BusinessAddress = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8044

                                case "S8044":
                                    m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S802a

                                // Applied at every page size except 8192.
                                case "S802a":
                                    if (8192 != m_appVariables.m_intPageSize)
                                    {
                                        m_oContact.BusinessAddressState = (l_arrVal[0].ToString());
                                    }
                                    break;
                                #endregion
                                #region case S8045

                                case "S8045":
                                    m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8046

                                // BusinessAddressPostalCode is also written by S3a2a, S804D and
                                // S809e, and after the loop by S80c6 or S80e1 at page size 8192
                                // when it is still empty.
                                case "S8046":
                                    m_oContact.BusinessAddressPostalCode = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case L26

                                // Stored as the parsed value plus one, so a column value of 0
                                // becomes Importance 1 and 2 becomes 3. Parse failures are logged
                                // at Info level and leave Importance as it was.
                                case "L26":

                                    try
                                    {
                                        m_oContact.Importance = int.Parse(l_arrVal[0].ToString()); m_oContact.Importance += 1;
                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                    }

                                    break;
                                #endregion
                                #region case S3a50

                                case "S3a50":
                                    m_oContact.PersonalHomePage = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case L3fde

                                // Sets the contact's InternetCodepage. Text that is not an integer
                                // throws to the per-key catch and is logged as an error.
                                case "L3fde":
                                    m_oContact.InternetCodepage = int.Parse(l_arrVal[0].ToString());
                                    break;


                                #endregion
                                #region case MS3a58

                                // Decodes a packed list into comma-separated text. The column text
                                // is taken as UTF-8 bytes; the bytes before the first 0x1A give
                                // the lengths of the items that follow it, and whatever is left
                                // after the last counted item is appended unchanged.
                                case "MS3a58":
                                    MemoryStream memoryStream = null;
                                    BinaryReader binaryReader = null;
                                    byte[] l_AsciiBytes = null;
                                    try
                                    {
                                        Children = l_arrVal[0].ToString();
                                        l_AsciiBytes = System.Text.Encoding.UTF8.GetBytes(Children);

                                        int index = 0;
                                        // The search runs on the hex text and the character index
                                        // is halved, so a 0x1A byte at offset k gives end = k.
                                        // With no match IndexOf returns -1, which integer division
                                        // turns into 0, so the zero test below also covers the
                                        // no-match case.
                                        int end = BitConverter.ToString(l_AsciiBytes).Replace("-", "").IndexOf("1A", StringComparison.OrdinalIgnoreCase) / 2;
                                        if (end == -1 || end == 0)
                                        {
                                            // This break leaves the switch, not just the try. The
                                            // finally block still runs, m_oContact.Children is not
                                            // set, and this object's Children keeps the raw column
                                            // text.
                                            break;
                                        }


                                        memoryStream = new MemoryStream(l_AsciiBytes);
                                        binaryReader = new BinaryReader(memoryStream);


                                        // Reading starts at the byte just past the 0x1A separator.
                                        binaryReader.BaseStream.Position = end + 1;
                                        Children = "";

                                        int lenstring = 0;
                                        int n = 0;


                                        // Each header byte is formatted as hex and its digits are
                                        // parsed back as a decimal number, so 0x12 counts as 12,
                                        // while a byte whose hex form has a letter, such as 0x0A,
                                        // throws and the case is abandoned. The first length is
                                        // reduced by one; each later one is reduced by the
                                        // previous computed length held in n, not by a running
                                        // total.
                                        for (index = 0; index < end; index++)
                                        {

                                            if (index != 0)
                                            {
                                                lenstring = int.Parse(l_AsciiBytes[index].ToString("x")); //convert to hexa later to integer
                                                lenstring -= n;
                                            }
                                            else
                                            {
                                                lenstring = int.Parse(l_AsciiBytes[index].ToString("x")) - 1; //convert to hexa later to integer


                                            }
                                            // Bytes 04 1A 61 62 63 64 65 give end 1 and one length
                                            // of 4 - 1 = 3, so the item "abc" is read, then the
                                            // remaining "de" is appended to make "abc,de".
                                            // ReadBytes returns fewer bytes at the end of the
                                            // stream instead of throwing, but a negative length
                                            // throws and drops the case.
                                            Children += System.Text.Encoding.UTF8.GetString(binaryReader.ReadBytes(lenstring));
                                            Children += ",";
                                            n = lenstring;
                                        }
                                        int LastChar = (int)binaryReader.BaseStream.Position;
                                        // The tail after the last counted item is appended without
                                        // a trailing comma, so the list always ends with that
                                        // tail, possibly an empty string.
                                        Children += System.Text.Encoding.UTF8.GetString(binaryReader.ReadBytes(l_AsciiBytes.Length - LastChar));

                                        m_oContact.Children = Children;

                                    }
                                    catch (Exception)
                                    {

                                    }
                                    finally
                                    {
                                        // Cleaning up
                                        memoryStream = null;
                                        binaryReader = null;
                                        l_AsciiBytes = null;
                                    }
                                    break;
                                #endregion


                                #region case S814a

                                // S814a and S8125 both write Mileage.
                                case "S814a":
                                    m_oContact.Mileage = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a0d

                                case "S3a0d":
                                    m_oContact.Location = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8125

                                case "S8125":
                                    m_oContact.Mileage = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a49

                                case "S3a49":
                                    m_oContact.ComputerNetworkName = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S808b

                                // S808b and S800b both write BillingInformation.
                                case "S808b":
                                    m_oContact.BillingInformation = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S800b

                                case "S800b":
                                    m_oContact.BillingInformation = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a00

                                case "S3a00":
                                    m_oContact.ContactAccount = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a45

                                case "S3a45":
                                    m_oContact.Title = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a05

                                case "S3a05":
                                    m_oContact.Suffix = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case Se1d

                                // Only this object's strDisplayName is set; the contact gets no
                                // display name from this column.
                                case "Se1d":
                                    strDisplayName = l_arrVal[0].ToString();

                                    byte[] testByte = System.Text.Encoding.UTF8.GetBytes(strDisplayName);
                                    string test = BitConverter.ToString(testByte);
                                    testByte = null;
                                    break;
                                #endregion
                                #region case S3a06

                                // Removes "<", ";" and "?" using the FirstName property as a
                                // buffer, copies the result to the contact and then sets the
                                // property to null; "<A;B?" becomes "AB". S8091 does exactly the
                                // same.
                                case "S3a06":
                                    FirstName = l_arrVal[0].ToString();
                                    FirstName = FirstName.Replace("<", "");
                                    FirstName = FirstName.Replace(";", "");
                                    FirstName = FirstName.Replace("?", "");
                                    m_oContact.FirstName = FirstName;
                                    FirstName = null;
                                    break;
                                #endregion
                                #region case S8091

                                case "S8091":
                                    FirstName = l_arrVal[0].ToString();
                                    FirstName = FirstName.Replace("<", "");
                                    FirstName = FirstName.Replace(";", "");
                                    FirstName = FirstName.Replace("?", "");
                                    m_oContact.FirstName = FirstName;
                                    FirstName = null;
                                    break;
                                #endregion
                                #region case S3a48

                                case "S3a48":
                                    m_oContact.Spouse = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a44

                                // Same stripping as S3a06, with strMiddleName as the buffer, which
                                // is null afterwards.
                                case "S3a44":
                                    strMiddleName = l_arrVal[0].ToString();
                                    strMiddleName = strMiddleName.Replace("<", "");
                                    strMiddleName = strMiddleName.Replace(";", "");
                                    strMiddleName = strMiddleName.Replace("?", "");
                                    m_oContact.MiddleName = strMiddleName;
                                    strMiddleName = null;


                                    break;
                                #endregion
                                #region case S3a4f

                                case "S3a4f":
                                    m_oContact.NickName = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a1d

                                case "S3a1d":
                                    m_oContact.RadioTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a11

                                // Same stripping as S3a06, with strLastName as the buffer, which
                                // is null afterwards.
                                case "S3a11":
                                    strLastName = l_arrVal[0].ToString();
                                    strLastName = strLastName.Replace("<", "");
                                    strLastName = strLastName.Replace(";", "");
                                    strLastName = strLastName.Replace("?", "");
                                    m_oContact.LastName = strLastName;
                                    strLastName = null;
                                    break;
                                #endregion
                                #region case S3a1c

                                case "S3a1c":
                                    m_oContact.MobileTelephoneNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a08

                                case "S3a08":
                                    m_oContact.BusinessTelephoneNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a1b

                                case "S3a1b":
                                    m_oContact.Business2TelephoneNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a09

                                case "S3a09":
                                    m_oContact.HomeTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a2f

                                case "S3a2f":
                                    m_oContact.Home2TelephoneNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a59

                                case "S3a59":
                                    m_oContact.HomeAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a5a

                                case "S3a5a":
                                    m_oContact.HomeAddressCountry = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a5b

                                case "S3a5b":
                                    m_oContact.HomeAddressPostalCode = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a5c

                                case "S3a5c":
                                    m_oContact.HomeAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a5d

                                case "S3a5d":
                                    m_oContact.HomeAddressStreet = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a5f

                                // The S3a5f to S3a63 cases fill the other-address fields; no other
                                // key in this parser writes them.
                                case "S3a5f":
                                    m_oContact.OtherAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a60

                                case "S3a60":
                                    m_oContact.OtherAddressCountry = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a61

                                case "S3a61":
                                    m_oContact.OtherAddressPostalCode = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a62

                                case "S3a62":
                                    m_oContact.OtherAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a63

                                case "S3a63":
                                    m_oContact.OtherAddressStreet = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S808d

                                case "S808d":
                                    m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S804B

                                case "S804B":
                                    m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a26

                                // Also keeps the value in this object's CountryOrRegion.
                                case "S3a26":
                                    CountryOrRegion = l_arrVal[0].ToString();
                                    m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8097

                                case "S8097":
                                    m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S804C

                                case "S804C":
                                    m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a2a

                                case "S3a2a":
                                    m_oContact.BusinessAddressPostalCode = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S804D

                                case "S804D":
                                    m_oContact.BusinessAddressPostalCode = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S809e

                                case "S809e":
                                    m_oContact.BusinessAddressPostalCode = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S80a5

                                case "S80a5":
                                    m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S804E

                                case "S804E":
                                    m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S80a6

                                case "S80a6":
                                    m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S804F

                                case "S804F":
                                    m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a16

                                // Removes "<", ";" and "?" through the Companies property, then
                                // sets that property to null after copying the result to
                                // m_oContact.Companies.
                                case "S3a16":
                                    Companies = l_arrVal[0].ToString();
                                    Companies = Companies.Replace("<", "");
                                    Companies = Companies.Replace(";", "");
                                    Companies = Companies.Replace("?", "");
                                    m_oContact.Companies = Companies;
                                    Companies = null;

                                    break;
                                #endregion
                                #region case S3a57

                                case "S3a57":
                                    m_oContact.CompanyMainTelephoneNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a18

                                case "S3a18":
                                    m_oContact.Department = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a19

                                // Only this object's strOffice changes; the contact gets nothing
                                // from this column.
                                case "S3a19":
                                    strOffice = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case I3a4d

                                // Unlike the Gender key, this has no catch of its own, so
                                // non-numeric text reaches the per-key catch and is logged as an
                                // error.
                                case "I3a4d":
                                    m_oContact.Gender = int.Parse(l_arrVal[0].ToString());
                                    break;
                                #endregion
                                #region case S3a46

                                case "S3a46":
                                    m_oContact.Profession = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a17

                                case "S3a17":
                                    m_oContact.JobTitle = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a30

                                case "S3a30":
                                    m_oContact.AssistantName = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a2e

                                case "S3a2e":
                                    m_oContact.AssistantTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a4e

                                case "S3a4e":
                                    m_oContact.ManagerName = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a21

                                case "S3a21":
                                    m_oContact.PagerNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a1e

                                case "S3a1e":
                                    m_oContact.CarTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a1f

                                case "S3a1f":
                                    m_oContact.OtherTelephoneNumber = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S3a2d

                                // Also keeps the number in this object's strISDN.
                                case "S3a2d":
                                    strISDN = l_arrVal[0].ToString();
                                    m_oContact.ISDNNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S8106

                                // The only source of InternetFreeBusyAddress in this parser.
                                case "S8106":
                                    m_oContact.InternetFreeBusyAddress = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a25

                                case "S3a25":
                                    m_oContact.HomeFaxNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case S3a24

                                case "S3a24":
                                    m_oContact.BusinessFaxNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion

                                #region case S3a23

                                case "S3a23":
                                    m_oContact.OtherFaxNumber = l_arrVal[0].ToString();
                                    break;
                                #endregion

                                #region case S3a51

                                case "S3a51":
                                    m_oContact.WebPage = l_arrVal[0].ToString();

                                    break;
                                #endregion

                                #region case OtherEmail

                                // Uses the same test as HomeEmail: it replaces an empty first
                                // address or one without "@".
                                case "OtherEmail":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();
                                    }

                                    break;
                                #endregion
                                #region case WorkEmail

                                // The inner negation is reversed here: this replaces the address
                                // when Email1Address is null or empty or already contains "@", and
                                // keeps a non-empty value without "@". For example "a@b" is
                                // replaced and "x" is kept.
                                case "WorkEmail":
                                    if (!(Email1Address == null || !Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b0

                                case "S81b0":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }

                                    break;
                                #endregion
                                #region case S81b1

                                case "S81b1":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion

                                #region case S801f

                                // Unconditional. The same key is applied again after the loop, so
                                // a non-null S801f value ends up as Email1Address whatever order
                                // the keys arrive in.
                                case "S801f":
                                    Email1Address = l_arrVal[0].ToString();
                                    m_oContact.Email1Address = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S8014

                                // The second-slot version of the HomeEmail test, gated on
                                // Email2Address. S81b7, S81b3, S81b5, S81b6 and S8011 use the same
                                // test.
                                case "S8014":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S8013

                                // This test differs from HomeEmail's because its second half
                                // requires a non-empty value. It is false only when Email1Address
                                // is null: with "" the first half holds, and with any text the
                                // second half holds. So S8013 replaces the first address in every
                                // other case.
                                case "S8013":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || !string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S8015

                                // The third-slot version of the HomeEmail test, gated on
                                // Email3Address. S81bc, S81ba and S81bb use the same test.
                                case "S8015":
                                    if (!(Email3Address == null || Email3Address.Contains("@")) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b8

                                case "S81b8":
                                    if (!(Email1Address == null || Email1Address.Contains("@")) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b7

                                case "S81b7":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b3

                                case "S81b3":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b5

                                case "S81b5":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81b6

                                case "S81b6":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S8011

                                case "S8011":
                                    if (!(Email2Address == null || Email2Address.Contains("@")) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81bc

                                case "S81bc":
                                    if (!(Email3Address == null || Email3Address.Contains("@")) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81ba

                                case "S81ba":
                                    if (!(Email3Address == null || Email3Address.Contains("@")) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S81bb

                                case "S81bb":
                                    if (!(Email3Address == null || Email3Address.Contains("@")) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }
                                    break;
                                #endregion
                                #region case S8012

                                // Replaces the address when Email3Address is null or empty, or, at
                                // page size 8192 only, when it is not null and lacks "@". At other
                                // page sizes a filled slot is never replaced by this key. S802c,
                                // S802d and S802e apply the same rule to slots one, two and three.
                                case "S8012":
                                    if ((m_appVariables.m_intPageSize == 8192 && !(Email3Address == null || Email3Address.Contains("@"))) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }

                                    break;
                                #endregion
                                #region case S802c

                                case "S802c":
                                    if ((m_appVariables.m_intPageSize == 8192 && !(Email1Address == null || Email1Address.Contains("@"))) || string.IsNullOrEmpty(Email1Address))
                                    {
                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                    }

                                    break;
                                #endregion
                                #region case S802d

                                case "S802d":
                                    if ((m_appVariables.m_intPageSize == 8192 && !(Email2Address == null || Email2Address.Contains("@"))) || string.IsNullOrEmpty(Email2Address))
                                    {
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                    }

                                    break;
                                #endregion
                                #region case S802e

                                case "S802e":
                                    if ((m_appVariables.m_intPageSize == 8192 && !(Email3Address == null || Email3Address.Contains("@"))) || string.IsNullOrEmpty(Email3Address))
                                    {
                                        Email3Address = l_arrVal[0].ToString();
                                        m_oContact.Email3Address = l_arrVal[0].ToString();


                                    }

                                    break;
                                #endregion
                                #region case S81b4

                                // The display names for the second and third addresses come only
                                // from S81b4 and S81b9 in this parser.
                                case "S81b4":
                                    m_oContact.Email2DisplayName = l_arrVal[0].ToString();


                                    break;
                                #endregion
                                #region case S81b9

                                case "S81b9":
                                    m_oContact.Email3DisplayName = l_arrVal[0].ToString();


                                    break;
                                #endregion
                                #region case S8022

                                case "S8022":
                                    m_oContact.IMAddress = l_arrVal[0].ToString();


                                    break;
                                #endregion
                                #region case Q6748

                                // Sets the folder key that AddItemToGlobalHash needs; without this
                                // column that key stays null.
                                case "Q6748":
                                    strFolderId = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case N67b0

                                case "N67b0":
                                    strContactId = l_arrVal[0].ToString();

                                    break;
                                #endregion
                                #region case S1a

                                case "S1a":
                                    strType = l_arrVal[0].ToString();
                                    m_oContact.MessageClass = l_arrVal[0].ToString();
                                    break;
                                #endregion
                                #region case T39

                                // The column is a FILETIME count of 100-nanosecond ticks.
                                // FromFileTime converts it to local time, and the text form goes
                                // to strDate, so 10000000 is one second after the FILETIME base.
                                // Negative or out-of-range values throw, are logged at Info level
                                // and leave strDate as it was.
                                case "T39":
                                    try
                                    {
                                        Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());


                                        DateTime _date2 = DateTime.FromFileTime(l_i64Val);
                                        strDate = _date2.ToString();

                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                    }
                                    break;
                                #endregion
                                #region case T3008

                                // Used only at page size 4096. T3a42 writes Birthday at any page
                                // size, and the Birthdate key writes it from an OLE Automation bit
                                // pattern.
                                case "T3008":
                                    try
                                    {
                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());
                                            m_oContact.Birthday = DateTime.FromFileTime(l_i64Val);
                                        }
                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                    }
                                    break;
                                #endregion
                                #region case T3a42

                                case "T3a42":
                                    try
                                    {
                                        Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());
                                        m_oContact.Birthday = DateTime.FromFileTime(l_i64Val);
                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                    }
                                    break;
                                #endregion
                                #region case T3a41

                                case "T3a41":
                                    try
                                    {
                                        Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());
                                        m_oContact.Anniversary = DateTime.FromFileTime(l_i64Val);
                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                    }
                                    break;
                                #endregion
                                #region case N67b3

                                // The value is the attachment id text. When
                                // EdbAttachment.GetAttachmentIds succeeds with a non-null array,
                                // both the contact's attachment list and m_attachOffsetList are
                                // replaced with new lists. Each id that loads gets an AttachmentID
                                // and an offset record naming this table, the id, m_messageID and
                                // the file name, and an id that does not load is logged at Info
                                // level and skipped.
                                case "N67b3":
                                    ArrayList l_arrAttchments = null;
                                    string l_strAttchments = null;
                                    String[] l_arrAttIds = null;
                                    Attachment l_oMSGAttachment = null;
                                    try
                                    {
                                        // Looked up again by key, this is the same list as
                                        // l_arrVal.
                                        l_arrAttchments = p_dictColVal["N67b3"];
                                        if (l_arrAttchments[0] != null)
                                        {
                                            l_strAttchments = l_arrAttchments[0].ToString();
                                            l_arrAttIds = null;
                                            if (EdbAttachment.GetAttachmentIds(l_strAttchments, out l_arrAttIds))
                                            {
                                                if (l_arrAttIds != null)
                                                {

                                                    m_attachOffsetList = new ArrayList();
                                                    m_oContact.Attachments = new ArrayList();
                                                    for (int i = 0; i < l_arrAttIds.Length; i++)
                                                    {
                                                        l_oMSGAttachment = null;
                                                        EdbAttachment.GetAttachment(l_arrAttIds[i],false,p_strTableName,out l_oMSGAttachment, m_appVariables);

                                                        if (l_oMSGAttachment != null)
                                                        {
                                                            // Only the last of the five AttachmentID parts is
                                                            // filled, with the attachment id; the other four are
                                                            // empty strings.
                                                            l_oMSGAttachment.Attachment_ID = new AttachmentID("", "", "", "", l_arrAttIds[i]);
                                                            m_oContact.Attachments.Add(l_oMSGAttachment);
                                                            EdbEngine.AttachmentOffset l_oAttachmentOffset = new EdbEngine.AttachmentOffset(p_strTableName, l_arrAttIds[i], m_messageID, l_oMSGAttachment.FileName);
                                                            m_attachOffsetList.Add(l_oAttachmentOffset);
                                                        }
                                                        else
                                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    finally
                                    {
                                        l_arrAttchments = null;
                                        l_strAttchments = null;
                                        l_arrAttIds = null;
                                        l_oMSGAttachment = null;
                                    }
                                    break;
                                #endregion
                                #region case N1013

                                // Byte values are decoded as ASCII, where bytes above 0x7F become
                                // "?". Other values are the text already cleaned by Validate, so
                                // NUL characters and line breaks are gone from the HTML. l_arrCID
                                // is the same list as l_arrVal, so the type test and the read
                                // refer to one value.
                                case "N1013":
                                    try
                                    {
                                        String l_strval = "";
                                        objClone = new EdbContact(m_appVariables);
                                        ArrayList l_arrCID = null;
                                        l_arrCID = null;
                                        l_arrCID = p_dictColVal["N1013"];
                                        if (l_arrCID[0] != null)
                                        {
                                            if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                strHtmlBody = new System.Text.ASCIIEncoding().GetString((byte[])l_arrCID[0]);
                                            }
                                            else
                                                strHtmlBody = l_arrCID[0].ToString();

                                            m_oContact.HTMLBody = (strHtmlBody);

                                            strHtmlBody = null;
                                        }


                                    }
                                    catch
                                    {

                                    }
                                    break;
                                #endregion


                                #region case S1000 HTML/Native

                                // The same shape as N1013, but it writes HTMLBody directly.
                                // Whichever of N1013, S1000 and N827b is visited last supplies the
                                // HTML body.
                                case "S1000":
                                    try
                                    {
                                        ArrayList l_arrCID = null;
                                        l_arrCID = null;
                                        l_arrCID = p_dictColVal["S1000"];
                                        if (l_arrCID[0] != null)
                                        {
                                            if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                byte[] sourceBuffer = (byte[])l_arrVal[0];
                                                if (sourceBuffer != null)
                                                    m_oContact.HTMLBody = System.Text.Encoding.ASCII.GetString(sourceBuffer);
                                            }
                                            else
                                                m_oContact.HTMLBody = (l_arrCID[0].ToString());



                                        }


                                    }
                                    catch
                                    {

                                    }
                                    break;
                                #endregion

                                #region case N827b HTML/Native

                                // Besides raw bytes, a string value is treated as hex text and
                                // turned into bytes by EdbHelper.HexStringToByteArray before ASCII
                                // decoding. HTMLBody is assigned even when the buffer is null, and
                                // then it receives whatever strHtmlBody already held; afterwards
                                // strHtmlBody keeps the decoded text.
                                case "N827b":
                                    try
                                    {
                                        
                                        ArrayList l_arrCID_1 = null;
                                        l_arrCID_1 = null;
                                        l_arrCID_1 = p_dictColVal["N827b"];
                                        if (l_arrCID_1[0] != null)
                                        {
                                            byte[] l_sourceBuffer_1 =null;
                                            try
                                            {
                                                if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                {
                                                    l_sourceBuffer_1 = (byte[])l_arrVal[0];
                                                }
                                                else
                                                {
                                                    l_sourceBuffer_1 = EdbHelper.HexStringToByteArray(l_arrCID_1[0].ToString());
                                                }                                              
                                                if (l_sourceBuffer_1 != null)
                                                    strHtmlBody = new System.Text.ASCIIEncoding().GetString(l_sourceBuffer_1);
                                                m_oContact.HTMLBody = (strHtmlBody);
                                            }
                                            catch (Exception)
                                            {
                                                
                                            }

                                            l_sourceBuffer_1 = null;
                                        }


                                    }
                                    catch
                                    {

                                    }
                                    break;
                                #endregion
                                #region case N1009 RTF

                                // Byte values go through EdbHelper.LzfuDecoderVersion2, and
                                // RTFBody is set only when that reports success. A string value is
                                // stored as the RTF text unchanged, apart from the Validate
                                // cleaning it already had.
                                case "N1009":
                                    try
                                    {

                                        ArrayList l_arrCID = null;
                                        l_arrCID = null;
                                        l_arrCID = p_dictColVal["N1009"];
                                        if (l_arrCID[0] != null)
                                        {
                                           
                                            try
                                            {
                                                String l_strValCID;
                                                if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                {
                                                    if (EdbHelper.LzfuDecoderVersion2((byte[])l_arrCID[0], out l_strValCID))
                                                        m_oContact.RTFBody = l_strValCID;                                                                                                        
                                                   
                                                }
                                                else
                                                    m_oContact.RTFBody = (l_arrVal[0].ToString());
                                                l_strValCID = null;
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }


                                    }
                                    catch
                                    {

                                    }
                                    break;
                                #endregion
                            }


                        }
                    }
                    catch (Exception l_exp)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                    }

                }
                // Once all keys have been seen, a FullName that is still empty is composed from
                // the final first, middle and last names by the same rule as the FullName case, so
                // key order no longer matters for it.
                try
                {
                    if (!string.IsNullOrEmpty(m_oContact.FullName))
                    {
                        // Assigning FullName to itself leaves it unchanged; only the else branch
                        // does any work.
                        m_oContact.FullName = m_oContact.FullName;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_oContact.FirstName))
                        {
                            m_oContact.FullName = m_oContact.FirstName;
                            if (!string.IsNullOrEmpty(m_oContact.MiddleName))
                            {
                                m_oContact.FullName = m_oContact.FullName + " " + m_oContact.MiddleName;
                                if (!string.IsNullOrEmpty(m_oContact.LastName))
                                {
                                    m_oContact.FullName = m_oContact.FullName + " " + m_oContact.LastName;
                                }
                            }
                            else if (!string.IsNullOrEmpty(m_oContact.LastName))
                            {
                                m_oContact.FullName = m_oContact.FullName + " " + m_oContact.LastName;
                            }

                        }
                        else if (!string.IsNullOrEmpty(m_oContact.LastName))
                        {
                            m_oContact.FullName = m_oContact.LastName;
                        }

                    }
                }
                catch (Exception)
                {

                }

                // Fallbacks for page size 8192 on non-public scans: S80c7, S80c6 and S80cd fill
                // the post office box, postal code and state only when the loop left them null or
                // empty. These lists are indexed without a count or null check, so an empty list
                // or a null first element throws to the outer catch and the method returns false.
                if (8192 == m_appVariables.m_intPageSize && !(m_appVariables.isPublicFolderScan))
                {
                    ArrayList l_arValue = null;
                    if ((m_oContact.BusinessAddressPostOfficeBox == null || "" == m_oContact.BusinessAddressPostOfficeBox) && p_dictColVal.TryGetValue("S80c7", out l_arValue)) //Not to override if already found
                    {
                        m_oContact.BusinessAddressPostOfficeBox = l_arValue[0].ToString();
                    }
                    if ((m_oContact.BusinessAddressPostalCode == null || "" == m_oContact.BusinessAddressPostalCode) && p_dictColVal.TryGetValue("S80c6", out l_arValue)) //Not to override if already found
                    {
                        m_oContact.BusinessAddressPostalCode = l_arValue[0].ToString();
                    }
                    if ((m_oContact.BusinessAddressState == null || "" == m_oContact.BusinessAddressState) && p_dictColVal.TryGetValue("S80cd", out l_arValue)) //Not to override if already found
                    {
                        m_oContact.BusinessAddressState = l_arValue[0].ToString();
                    }

                }
                // On 8192-byte public-folder scans, the business address parts are filled from
                // these columns only when the contact's value is still empty. Empty lists
                // are skipped.
                if (8192 == m_appVariables.m_intPageSize && m_appVariables.isPublicFolderScan)//For PFS extraction
                {
                    ArrayList l_arValue = new ArrayList();
                    // S80db, S80e1, S80e2 and S80e8 feed the city, postal code, post office box
                    // and state. A list with a null first element still throws to the outer catch,
                    // which makes the method return false.
                    if ((m_oContact.BusinessAddressCity == null || "" == m_oContact.BusinessAddressCity) && p_dictColVal.TryGetValue("S80db", out l_arValue)) //Not to override if already found
                    {
                        if (l_arValue.Count != 0)
                        {
                            m_oContact.BusinessAddressCity = l_arValue[0].ToString();
                        }
                    }
                    if ((m_oContact.BusinessAddressPostalCode == null || "" == m_oContact.BusinessAddressPostalCode) && p_dictColVal.TryGetValue("S80e1", out l_arValue)) //Not to override if already found
                    {
                        if (l_arValue.Count != 0)
                        {
                            m_oContact.BusinessAddressPostalCode = l_arValue[0].ToString();
                        }
                    }
                    if ((m_oContact.BusinessAddressPostOfficeBox == null || "" == m_oContact.BusinessAddressPostOfficeBox) && p_dictColVal.TryGetValue("S80e2", out l_arValue)) //Not to override if already found
                    {
                        if (l_arValue.Count != 0)
                        {
                            m_oContact.BusinessAddressPostOfficeBox = l_arValue[0].ToString();
                        }
                    }
                    if ((m_oContact.BusinessAddressState == null || "" == m_oContact.BusinessAddressState) && p_dictColVal.TryGetValue("S80e8", out l_arValue)) //Not to override if already found
                    {
                        if (l_arValue.Count != 0)
                        {
                            m_oContact.BusinessAddressState = l_arValue[0].ToString();
                        }

                    }

                }

                #region Writing Email
                // Runs last, so a non-null S801f value overrides whatever the email gates chose.
                // Failures here are swallowed and do not affect the return value.
                try
                {
                    ArrayList l_arrValue = null;
                    if (p_dictColVal.TryGetValue("S801f", out l_arrValue))
                    {
                        if (l_arrValue[0] != null)
                        {
                            Email1Address = l_arrValue[0].ToString();
                            m_oContact.Email1Address = l_arrValue[0].ToString();

                        }
                    }

                }
                catch
                {

                }
                #endregion

                l_blnRes = true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return (l_blnRes);
        }
        #region For Office 2010
        /// <summary>
        /// Parses the same dictionary shape as SetMessageTableFields, with its own column map: one
        /// new ContactItem per call, keys visited in dictionary order, per-key failures logged, and
        /// true once the loop completes. No name composition or address fallback follows the loop,
        /// so FullName comes only from S80f9 and each field holds the last value its keys supplied.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool l_blnRes = false;
            EdbContact objClone = null;
            try
            {
                m_oContact = new TORTEZA.SysMessagingItems.ContactItem();
                m_oContact.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.ipcIPF_Contact;
                foreach (string l_strKey in p_dictColVal.Keys)
                {
                    ArrayList l_arrVal = p_dictColVal[l_strKey];

                    try
                    {
                        // Validation runs before the null check on the list, so a null list throws
                        // on [0] here, is logged by the per-key catch, and that key is skipped.
                        // Cleaned values are written back into the caller's list, as in the first
                        // parser.
                        if (l_arrVal[0] != null)
                        {
                            if (l_arrVal[0].GetType().ToString().ToLower() != "system.byte[]")
                            {
                                if (l_arrVal[0] != null) //Check null values
                                    l_arrVal[0] = Validate(l_arrVal[0].ToString());
                            }

                        }
                        if (l_arrVal != null)
                        {
                            if (l_arrVal[0] != null)
                            {

                                switch (l_strKey)
                                {
                                    // S800a always fills HomeAddress, while S8013 fills it only on
                                    // public-folder scans. In the first parser S8013 is an email
                                    // column instead.
                                    case "S800a":
                                        m_oContact.HomeAddress = l_arrVal[0].ToString();
                                        break;
                                    case "S8013":
                                        if (m_appVariables.isPublicFolderScan) //Only For Public
                                        {
                                            m_oContact.HomeAddress = l_arrVal[0].ToString();

                                        }
                                        break;
                                    // Both keys write the first address to this object and to the
                                    // contact without any gate; the later one visited wins.
                                    case "S8037":
                                    case "S8028":

                                        Email1Address = l_arrVal[0].ToString();
                                        m_oContact.Email1Address = l_arrVal[0].ToString();


                                        break;
                                    case "I3a4d":

                                        try
                                        {
                                            m_oContact.Gender = int.Parse(l_arrVal[0].ToString());

                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;


                                    case "S3a0c":
                                        m_oContact.Language = l_arrVal[0].ToString();

                                        break;
                                    // The only source of Email1DisplayName in this parser.
                                    case "S802b":
                                        m_oContact.Email1DisplayName = l_arrVal[0].ToString();
                                        break;
                                    // Writes only the contact's Email1Address and leaves this
                                    // object's Email1Address, which S8017 tests, unchanged.
                                    case "S800e":
                                        m_oContact.Email1Address = l_arrVal[0].ToString();
                                        break;

                                    // The same packed-list decoding as in SetMessageTableFields,
                                    // including the break that leaves the switch when end comes
                                    // out as 0 and the decimal reading of each hex header byte.
                                    case "MS3a58":
                                        #region Experimental
                                        MemoryStream memoryStream = null;
                                        BinaryReader binaryReader = null;
                                        byte[] l_AsciiBytes = null;
                                        try
                                        {
                                            Children = l_arrVal[0].ToString();
                                            l_AsciiBytes = System.Text.Encoding.UTF8.GetBytes(Children);

                                            int index = 0;
                                            int end = BitConverter.ToString(l_AsciiBytes).Replace("-", "").IndexOf("1A", StringComparison.OrdinalIgnoreCase) / 2;
                                            if (end == -1 || end == 0)
                                            {
                                                break;
                                            }


                                            memoryStream = new MemoryStream(l_AsciiBytes);
                                            binaryReader = new BinaryReader(memoryStream);


                                            binaryReader.BaseStream.Position = end + 1;
                                            Children = "";

                                            int lenstring = 0;
                                            int n = 0;


                                            for (index = 0; index < end; index++)
                                            {

                                                if (index != 0)
                                                {
                                                    lenstring = int.Parse(l_AsciiBytes[index].ToString("x")); //convert to hexa later to integer
                                                    lenstring -= n;
                                                }
                                                else
                                                {
                                                    lenstring = int.Parse(l_AsciiBytes[index].ToString("x")) - 1; //convert to hexa later to integer


                                                }
                                                Children += System.Text.Encoding.UTF8.GetString(binaryReader.ReadBytes(lenstring));
                                                Children += ",";
                                                n = lenstring;
                                            }
                                            int LastChar = (int)binaryReader.BaseStream.Position;
                                            Children += System.Text.Encoding.UTF8.GetString(binaryReader.ReadBytes(l_AsciiBytes.Length - LastChar));

                                            m_oContact.Children = Children;



                                        }
                                        catch (Exception)
                                        {

                                        }
                                        finally
                                        {
                                            // Cleaning up
                                            memoryStream = null;
                                            binaryReader = null;
                                            l_AsciiBytes = null;
                                        }
                                        #endregion


                                        break;

                                    // l_arrCID_1 is declared in this case section, but all
                                    // sections of a switch share one scope, so the L26 case below
                                    // reuses the variable as its TryGetValue output.
                                    case "N1009":
                                        #region Raw RTF


                                        ArrayList l_arrCID_1 = null;
                                        String l_strval = null;
                                        try
                                        {
                                            l_arrCID_1 = null;
                                            l_arrCID_1 = p_dictColVal["N1009"];
                                            if (l_arrCID_1[0] != null)
                                            {
                                                try
                                                {
                                                    if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                    {
                                                        if (EdbHelper.LzfuDecoderVersion2((byte[])l_arrCID_1[0], out l_strval))
                                                        {
                                                            m_oContact.RTFBody = l_strval;
                                                        }
                                                    }
                                                    else
                                                        m_oContact.RTFBody = (l_arrVal[0].ToString());
                                                }
                                                catch (Exception)
                                                {

                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        #endregion


                                        break;

                                    // The value is looked up again with TryGetValue and parsed
                                    // only when it is non-empty. The stored Importance is the
                                    // value plus one, as in the first parser, and parse failures
                                    // are swallowed.
                                    case "L26":



                                        try
                                        {
                                            String l_strNew = null;
                                            l_strNew= null;
                                            l_strNew = null;

                                            if (p_dictColVal.TryGetValue("L26", out l_arrCID_1))
                                            {
                                                l_strNew = l_arrCID_1[0].ToString();
                                                if (l_strNew != null && l_strNew != "")
                                                {
                                                    m_oContact.Importance = int.Parse(l_strNew);
                                                    m_oContact.Importance += 1;
                                                }
                                            }

                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;

                                    // The byte path decodes the bytes as ASCII. The text path
                                    // stores the value already cleaned by Validate, so line breaks
                                    // have been removed from it.
                                    case "N1013":
                                        String l_strval2 = "";
                                        try
                                        {
                                            l_strval2 = "";
                                            objClone = new EdbContact(m_appVariables);
                                            ArrayList l_arrCID = null;
                                            l_arrCID = null;
                                            l_arrCID = p_dictColVal["N1013"];
                                            if (l_arrCID[0] != null)
                                            {
                                                if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                {
                                                    strHtmlBody = new System.Text.ASCIIEncoding().GetString((byte[])l_arrCID[0]);
                                                    m_oContact.HTMLBody = (strHtmlBody);
                                                    strHtmlBody = null;
                                                }
                                                else
                                                    m_oContact.HTMLBody = (l_arrVal[0].ToString());
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;

                                    case "N67b0":
                                        strContactId = l_arrVal[0].ToString();
                                        break;
                                    // Here S800f is the second email address, written
                                    // unconditionally to both this object and the contact. In the
                                    // first parser the same key fills a home address.
                                    case "S800f":
                                        Email2Address = l_arrVal[0].ToString();
                                        m_oContact.Email2Address = l_arrVal[0].ToString();


                                        break;

                                    case "S811d":
                                        m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                        break;

                                    // The chained assignment sets BusinessAddressCountry and
                                    // CountryOrRegion on this object, then the contact's business
                                    // country.
                                    case "S3a26":

                                        BusinessAddressCountry = CountryOrRegion = l_arrVal[0].ToString();
                                        m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S8121":
                                        m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S8122":
                                        m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                        break;

                                    case "N67b3":
                                        #region Attachments
                                        ArrayList l_arrAttchments = null;
                                        string l_strAttchments = null;
                                        String[] l_arrAttIds = null;
                                        Attachment l_oMSGAttachment = null;
                                        try
                                        {
                                            l_arrAttchments = p_dictColVal["N67b3"];
                                            if (l_arrAttchments[0] != null)
                                            {
                                                l_strAttchments = null;
                                                l_strAttchments = l_arrAttchments[0].ToString();
                                                l_arrAttIds = null;

                                                if (EdbAttachment.GetAttachmentIds(l_strAttchments, out l_arrAttIds))
                                                {
                                                    if (l_arrAttIds != null)
                                                    {
                                                        m_oContact.Attachments = new ArrayList();
                                                        m_attachOffsetList = new ArrayList();
                                                        for (int i = 0; i < l_arrAttIds.Length; i++)
                                                        {
                                                            l_oMSGAttachment = null;
                                                            EdbAttachment.GetAttachment(l_arrAttIds[i],false, p_strTableName, out l_oMSGAttachment, m_appVariables);
                                                            if (l_oMSGAttachment != null)
                                                            {
                                                                l_oMSGAttachment.Attachment_ID = new AttachmentID("", "", "", "", l_arrAttIds[i]);
                                                                m_oContact.Attachments.Add(l_oMSGAttachment);
                                                                EdbEngine.AttachmentOffset l_oAttachmentOffset = new EdbEngine.AttachmentOffset(p_strTableName, l_arrAttIds[i], m_messageID, l_oMSGAttachment.FileName);
                                                                m_attachOffsetList.Add(l_oAttachmentOffset);
                                                            }
                                                            else
                                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        #endregion
                                        break;

                                    // Unlike the first parser, a string value is stored as text
                                    // directly rather than read as hex.
                                    case "N827b":
                                        try
                                        {
                                            ArrayList l_arrCID = null;
                                            l_arrCID = p_dictColVal["N827b"];
                                            if (l_arrCID[0] != null)
                                            {
                                                try
                                                {
                                                    if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                    {
                                                        m_oContact.HTMLBody = new System.Text.ASCIIEncoding().GetString((byte[])l_arrCID[0]);
                                                    }
                                                    else
                                                        m_oContact.HTMLBody = (l_arrVal[0].ToString());
                                                    strHtmlBody = null;
                                                }
                                                catch (Exception)
                                                {

                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;

                                    case "S3a00":
                                        m_oContact.ContactAccount = l_arrVal[0].ToString();
                                        break;
                                    case "S3a05":
                                        m_oContact.Suffix = l_arrVal[0].ToString();
                                        break;
                                    case "S3a10":
                                        m_oContact.OrganizationalIDNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a0d":
                                        m_oContact.Location = l_arrVal[0].ToString();
                                        break;

                                    // FileAs comes only from S3001 in this parser.
                                    case "S3001":
                                        m_oContact.FileAs = l_arrVal[0].ToString();

                                        break;
                                    case "S3a06":
                                        FirstName = l_arrVal[0].ToString();
                                        FirstName = FirstName.Replace("<", "");
                                        FirstName = FirstName.Replace(";", "");
                                        FirstName = FirstName.Replace("?", "");
                                        m_oContact.FirstName = FirstName;
                                        FirstName = null;
                                        break;
                                    case "S3a08":
                                        m_oContact.BusinessTelephoneNumber = l_arrVal[0].ToString();

                                        break;
                                    case "S3a09":
                                        m_oContact.HomeTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a16":
                                        Companies = l_arrVal[0].ToString();
                                        Companies = Companies.Replace("<", "");
                                        Companies = Companies.Replace(";", "");
                                        Companies = Companies.Replace("?", "");
                                        m_oContact.Companies = Companies;
                                        Companies = null;
                                        break;

                                    case "S3a17":
                                        m_oContact.JobTitle = l_arrVal[0].ToString();
                                        break;
                                    case "S3a18":
                                        m_oContact.Department = l_arrVal[0].ToString();
                                        break;
                                    // Only this object's strOffice changes; the contact gets
                                    // nothing from this column.
                                    case "S3a19":
                                        strOffice = l_arrVal[0].ToString();
                                        break;


                                    case "S3a02":
                                        m_oContact.CallbackTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a1a":
                                        m_oContact.PrimaryTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a1c":
                                        m_oContact.MobileTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a1d":
                                        m_oContact.RadioTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a2c":
                                        m_oContact.TelexNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a23":
                                        m_oContact.OtherFaxNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a24":
                                        m_oContact.BusinessFaxNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a25":
                                        m_oContact.HomeFaxNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a30":
                                        m_oContact.AssistantName = l_arrVal[0].ToString();
                                        break;
                                    case "S3a43":
                                        m_oContact.Hobby = l_arrVal[0].ToString();
                                        break;
                                    case "S3a44":
                                        strMiddleName = l_arrVal[0].ToString();
                                        strMiddleName = strMiddleName.Replace("<", "");
                                        strMiddleName = strMiddleName.Replace(";", "");
                                        strMiddleName = strMiddleName.Replace("?", "");
                                        m_oContact.MiddleName = strMiddleName;
                                        strMiddleName = null;
                                        break;
                                    case "S3a45":
                                        m_oContact.Title = l_arrVal[0].ToString();
                                        break;
                                    case "S3a46":
                                        m_oContact.Profession = l_arrVal[0].ToString();
                                        break;
                                    case "S3a47":
                                        m_oContact.ReferredBy = l_arrVal[0].ToString();
                                        break;
                                    case "S3a48":
                                        m_oContact.Spouse = l_arrVal[0].ToString();
                                        break;
                                    case "S3a49":
                                        m_oContact.ComputerNetworkName = l_arrVal[0].ToString();
                                        break;
                                    case "S3a50":
                                        m_oContact.PersonalHomePage = l_arrVal[0].ToString();
                                        break;
                                    case "S3a4b":
                                        m_oContact.TTYTDDTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a57":
                                        m_oContact.CompanyMainTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a59":
                                        m_oContact.HomeAddressCity = l_arrVal[0].ToString();
                                        break;
                                    case "S3a60":
                                        m_oContact.OtherAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S3a61":
                                        m_oContact.OtherAddressPostalCode = l_arrVal[0].ToString();
                                        break;
                                    case "S3a62":
                                        m_oContact.OtherAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S3a63":
                                        m_oContact.OtherAddressStreet = l_arrVal[0].ToString();
                                        break;
                                    case "S3a11":
                                        strLastName = l_arrVal[0].ToString();
                                        strLastName = strLastName.Replace("<", "");
                                        strLastName = strLastName.Replace(";", "");
                                        strLastName = strLastName.Replace("?", "");
                                        m_oContact.LastName = strLastName;
                                        strLastName = null;
                                        break;
                                    case "S3a1b":
                                        m_oContact.Business2TelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a2f":
                                        m_oContact.Home2TelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a4f":
                                        m_oContact.NickName = l_arrVal[0].ToString();
                                        break;
                                    case "S3a5a":
                                        m_oContact.HomeAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S3a5b":
                                        m_oContact.HomeAddressPostalCode = l_arrVal[0].ToString();
                                        break;
                                    case "S3a5c":
                                        m_oContact.HomeAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S3a5d":
                                        m_oContact.HomeAddressStreet = l_arrVal[0].ToString();
                                        break;
                                    case "S3a5f":
                                        m_oContact.OtherAddressCity = l_arrVal[0].ToString();
                                        break;
                                    // Business address parts have several writers each: city from
                                    // S811d, S80c6, S80de and S8159; country from S80c7, S80df,
                                    // S815c and S3a26; state from S8121, S80c9, S80e1 and S815a;
                                    // street from S8122, S80c5, S80e2 and S8158; post office box
                                    // from S80ca and S815b. The last key visited wins.
                                    case "S80c6":
                                        m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                        break;
                                    case "S80de":
                                        m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                        break;
                                    case "S80c7":
                                        m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S80df":
                                        m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S3a2a":
                                        m_oContact.BusinessAddressPostalCode = l_arrVal[0].ToString();
                                        break;
                                    case "S80c9":
                                        m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S80e1":
                                        m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S80c5":
                                        m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                        break;
                                    case "S80e2":
                                        m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                        break;
                                    case "S80ca":
                                        m_oContact.BusinessAddressPostOfficeBox = l_arrVal[0].ToString();
                                        break;
                                    case "S3a2e":
                                        m_oContact.AssistantTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a4e":
                                        m_oContact.ManagerName = l_arrVal[0].ToString();
                                        break;
                                    case "S3a21":
                                        m_oContact.PagerNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a1e":
                                        m_oContact.CarTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a1f":
                                        m_oContact.OtherTelephoneNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S3a2d":
                                        m_oContact.ISDNNumber = l_arrVal[0].ToString();
                                        break;
                                    case "S8006":
                                        m_oContact.BillingInformation = l_arrVal[0].ToString();
                                        break;
                                    case "S8091":
                                        FirstName = l_arrVal[0].ToString();
                                        FirstName = FirstName.Replace("<", "");
                                        FirstName = FirstName.Replace(";", "");
                                        FirstName = FirstName.Replace("?", "");
                                        m_oContact.FirstName = FirstName;
                                        FirstName = null;
                                        break;
                                    case "S8106":
                                        m_oContact.InternetFreeBusyAddress = l_arrVal[0].ToString();
                                        break;
                                    // The only FullName source in this parser.
                                    case "S80f9":
                                        m_oContact.FullName = l_arrVal[0].ToString();
                                        break;
                                    case "S3a51":
                                        m_oContact.WebPage = l_arrVal[0].ToString();
                                        break;
                                    // Removes "<", ";" and "?" through the Email1Address property,
                                    // writes the contact's first address and then sets the
                                    // property to null. S8017's emptiness test then treats that
                                    // null as an empty slot.
                                    case "S81ae":
                                        Email1Address = l_arrVal[0].ToString();
                                        Email1Address = Email1Address.Replace("<", "");
                                        Email1Address = Email1Address.Replace(";", "");
                                        Email1Address = Email1Address.Replace("?", "");
                                        m_oContact.Email1Address = Email1Address;
                                        Email1Address = null;
                                        break;
                                    // Taken only when the text contains "@"; S801b applies the
                                    // same check to the second address.
                                    case "S801a":
                                        if (l_arrVal[0].ToString().Contains("@"))
                                        {
                                            m_oContact.Email1Address = l_arrVal[0].ToString();
                                        }
                                        break;
                                    case "S801b":

                                        if (l_arrVal[0].ToString().Contains("@"))
                                        {
                                            m_oContact.Email2Address = l_arrVal[0].ToString();
                                        }
                                        break;
                                    case "S81b1":
                                        m_oContact.Email1Address = l_arrVal[0].ToString();
                                        break;
                                    case "S8010":
                                        m_oContact.Email3Address = l_arrVal[0].ToString();
                                        break;
                                    case "S8159":
                                        m_oContact.BusinessAddressCity = l_arrVal[0].ToString();
                                        break;
                                    case "S815c":
                                        m_oContact.BusinessAddressCountry = l_arrVal[0].ToString();
                                        break;
                                    case "S815a":
                                        m_oContact.BusinessAddressState = l_arrVal[0].ToString();
                                        break;
                                    case "S8158":
                                        m_oContact.BusinessAddressStreet = l_arrVal[0].ToString();
                                        break;
                                    case "S815b":
                                        m_oContact.BusinessAddressPostOfficeBox = l_arrVal[0].ToString();
                                        break;

                                    // S8017, S8018 and S8019 fill a slot only while this object's
                                    // matching property is null or empty. Email1Address changes
                                    // only through S8037, S8028 and S81ae here, Email2Address only
                                    // through S800f, and Email3Address not at all in this method.
                                    case "S8017":
                                        try
                                        {
                                            if (string.IsNullOrEmpty(Email1Address))
                                            {
                                                m_oContact.Email1Address = l_arrVal[0].ToString();
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }

                                        break;

                                    case "S8018":
                                        try
                                        {
                                            if (string.IsNullOrEmpty(Email2Address))
                                            {
                                                m_oContact.Email2Address = l_arrVal[0].ToString();
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;

                                    case "S8019":
                                        try
                                        {
                                            if (string.IsNullOrEmpty(Email3Address))
                                            {
                                                m_oContact.Email3Address = l_arrVal[0].ToString();
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    // S8023, S8024 and S8025 overwrite the three contact slots
                                    // without any gate.
                                    case "S8023":
                                        try
                                        {
                                            m_oContact.Email1Address = l_arrVal[0].ToString();

                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;



                                    case "S8024":
                                        try
                                        {
                                            m_oContact.Email2Address = l_arrVal[0].ToString();

                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;

                                    case "S8025":
                                        try
                                        {
                                            m_oContact.Email3Address = l_arrVal[0].ToString();

                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;

                                    // The first address has many writers here: S8037, S8028,
                                    // S800e, S81ae, S801a, S81b1, S8017, S8023, S801c and S81b8.
                                    // The last key visited that passes its own check decides the
                                    // value.
                                    case "S801c":
                                        m_oContact.Email1Address = l_arrVal[0].ToString();

                                        break;
                                    case "S81b8":
                                        m_oContact.Email1Address = l_arrVal[0].ToString();

                                        break;
                                    case "S800c":
                                        m_oContact.Email2Address = l_arrVal[0].ToString();

                                        break;
                                    case "S81b6":
                                        m_oContact.Email2Address = l_arrVal[0].ToString();

                                        break;
                                    case "S81bb":
                                        m_oContact.Email3Address = l_arrVal[0].ToString();

                                        break;
                                    case "S81b4":
                                        m_oContact.Email2DisplayName = l_arrVal[0].ToString();

                                        break;
                                    case "S81b9":
                                        m_oContact.Email3DisplayName = l_arrVal[0].ToString();

                                        break;
                                    case "S801d":
                                        m_oContact.IMAddress = l_arrVal[0].ToString();

                                        break;

                                    case "Se1d":
                                        strDisplayName = l_arrVal[0].ToString();
                                        break;
                                    case "Q6748":
                                        strFolderId = l_arrVal[0].ToString();
                                        break;

                                    case "S1a":
                                        strType = l_arrVal[0].ToString();
                                        m_oContact.MessageClass = l_arrVal[0].ToString();
                                        break;
                                    case "T39":
                                        try
                                        {
                                            Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());


                                            DateTime _date2 = DateTime.FromFileTime(l_i64Val);
                                            strDate = _date2.ToString();

                                        }
                                        catch (Exception l_exp)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                        }

                                        break;

                                    case "T3a42":
                                        try
                                        {
                                            Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());
                                            m_oContact.Birthday = DateTime.FromFileTime(l_i64Val);
                                        }
                                        catch (Exception l_exp)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                        }
                                        break;

                                    case "T3a41":
                                        try
                                        {
                                            Int64 l_i64Val = System.Convert.ToInt64(l_arrVal[0].ToString());
                                            m_oContact.Anniversary = DateTime.FromFileTime(l_i64Val);
                                        }
                                        catch (Exception l_exp)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(l_exp.StackTrace);
                                        }
                                        break;

                                    case "S1000":
                                        try
                                        {
                                            ArrayList l_arrCID = null;
                                            l_arrCID = null;
                                            l_arrCID = p_dictColVal["S1000"];
                                            if (l_arrCID[0] != null)
                                            {
                                                if (l_arrVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                {
                                                    byte[] sourceBuffer = (byte[])l_arrVal[0];
                                                    if (sourceBuffer != null)
                                                        m_oContact.HTMLBody = System.Text.Encoding.ASCII.GetString(sourceBuffer);
                                                }
                                                else
                                                    m_oContact.HTMLBody = (l_arrCID[0].ToString());

                                            }

                                        }
                                        catch
                                        {

                                        }
                                        break;







                                    // Columns without a case leave the contact unchanged.
                                    default:

                                        break;

                                }
                            }
                        }
                    }
                    catch (Exception l_exp)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                    }

                }
                // Set once the loop finishes, even if every key failed inside the per-key catch.
                // Only an exception outside that catch, such as one from creating the contact,
                // makes the method return false.
                l_blnRes = true;
            }

            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return (l_blnRes);
        }
        #endregion

        /// <summary>
        /// Validte 
        /// </summary>
        /// <param name="p_strValidate"></param>
        /// <returns></returns>
        private string Validate(string p_strValidate)
        {

            // Null or empty input becomes "", so callers never get null back. Otherwise NUL,
            // carriage return and line feed characters are removed throughout the text: "a\r\nb\0"
            // becomes "ab". Tabs, other control characters and spaces are kept.
            if (p_strValidate == null || p_strValidate == "") return "";
            else
            {
                string validStr = p_strValidate;
                try
                {
                    // Each Contains check only skips a Replace call that would find nothing to
                    // remove.
                    if (validStr.Contains('\0'))
                        validStr = validStr.Replace("\0", "");
                    if (validStr.Contains('\r'))
                        validStr = validStr.Replace("\r", "");
                    if (validStr.Contains('\n'))
                        validStr = validStr.Replace("\n", "");
                }
                catch (Exception l_exp)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                }
                return validStr;
            }
        }
        /// <summary>
        /// Used to create and add Datatbale to Global hashtbale for faster extraction 
        /// </summary>
        /// <returns></returns>
        internal bool AddItemToGlobalHash()
        {
            // Adds one row per call to the DataTable held for strFolderId in
            // m_appVariables.hshFidDatatableMap, creating the table and its columns the first time
            // a folder is seen. strFolderId must be set, normally by the Q6748 column, before this
            // runs: a null key makes Hashtable.Contains throw, which is logged and returns false.
            bool l_blnRes = false;
            DataTable l_dtabFolderItems = null;
            try
            {

                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {

                    l_dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    l_blnRes = SetDatatableValues(ref l_dtabFolderItems);


                    // The table was changed in place, so storing it back puts the same reference
                    // under the same key.
                    if (l_blnRes) //add back items
                        m_appVariables.hshFidDatatableMap[strFolderId] = l_dtabFolderItems;

                }
                else
                {
                    // A new table is stored only when both the columns and the first row were
                    // added, so a failure leaves the folder without a table and the next call
                    // starts again from an empty one.
                    l_dtabFolderItems = new DataTable();
                    l_blnRes = InitializeDatatable(ref l_dtabFolderItems);
                    if (l_blnRes)
                        l_blnRes = SetDatatableValues(ref l_dtabFolderItems);
                    if (l_blnRes) //new Items 
                        m_appVariables.hshFidDatatableMap[strFolderId] = l_dtabFolderItems;
                }


            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace.ToString());
            }
            return l_blnRes;
        }
        /// <summary>
        /// Initialize  Datatable
        /// </summary>
        /// <param name="p_dtabFolderItems"></param>
        /// <returns></returns>
        internal bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            // Adds eleven string columns whose names must match the indexers in SetDatatableValues
            // exactly. Calling it on a table that already has them throws DuplicateNameException,
            // which is logged and returns false.
            bool l_blnRes = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Display Name");
                p_dtabFolderItems.Columns.Add("First Name");
                p_dtabFolderItems.Columns.Add("Middle Name");
                p_dtabFolderItems.Columns.Add("Last Name");
                p_dtabFolderItems.Columns.Add("Email Address 1");
                p_dtabFolderItems.Columns.Add("Company");
                p_dtabFolderItems.Columns.Add("Profession");
                p_dtabFolderItems.Columns.Add("Folder Id");
                l_blnRes = true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnRes;
        }
        /// <summary>
        /// Sets Datatable Values
        /// </summary>
        /// <param name="p_dtabFolderItems"></param>
        /// <returns></returns>
        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            // Builds one row from this object's own properties, not from m_oContact, so each
            // column gets whatever the parse left on them, including the nulls that the
            // scratch-buffer cases leave behind. The row is appended only after each column
            // assignment has succeeded.
            bool l_blnRes = false;
            try
            {
                DataRow l_dtarMsgInfoRow = p_dtabFolderItems.NewRow();
                l_dtarMsgInfoRow["Display Name"] = strDisplayName;
                l_dtarMsgInfoRow["First Name"] = FirstName;
                l_dtarMsgInfoRow["Middle Name"] = strMiddleName;
                l_dtarMsgInfoRow["Last Name"] = strLastName;
                l_dtarMsgInfoRow["Email Address 1"] = Email1Address;
                l_dtarMsgInfoRow["Company"] = Companies;
                l_dtarMsgInfoRow["Profession"] = strProfession;
                l_dtarMsgInfoRow["Id"] = strContactId;
                l_dtarMsgInfoRow["Folder Id"] = strFolderId;
                // Date is left unset only when strDate is null, so that column then holds DBNull;
                // the constructor's "" is written as an empty string.
                if (strDate != null)
                    l_dtarMsgInfoRow["Date"] = strDate;
                l_dtarMsgInfoRow["Type"] = strType;
                p_dtabFolderItems.Rows.Add(l_dtarMsgInfoRow);
                l_blnRes = true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnRes;
        }

        /// <summary>
        /// Splits a distribution-list blob into EDBDistList records of name, address type and
        /// email. The first byte is read as a length L; L / 2 records are expected and the first
        /// one starts at offset L + 24. Each record holds three strings of little-endian 16-bit
        /// units, each ended by a zero unit, and 24 bytes are skipped between records but not after
        /// the last one. A first byte of 6, for example, means three records starting at offset 30.
        /// </summary>
        internal void ParseDistListMembers(ref byte[] p_btData, out ArrayList p_allRecords)
        {
            string l_strData = null;
            int l_iRecords = 0;
            string l_strValPassed = null;
            string l_strValPassed2 = null;
            string l_strValPassed3 = null;

            EdbEngine.EDBDistList l_oDistList = null;
            MemoryStream l_memStream = null;
            BinaryReader l_binReader = null;
            System.Text.StringBuilder l_strbPassed = null;

            short l_SS = 0;
            long l_iCurrentRecPos = 0;
            int l_length = 0;

            // The output list is created before anything is read, so callers get an empty list
            // rather than null when the blob cannot be parsed.
            p_allRecords = new ArrayList();
            try
            {

                l_oDistList = new EdbEngine.EDBDistList();
                l_strbPassed = new System.Text.StringBuilder();
                l_strData = BitConverter.ToString(p_btData).Replace("-", "");
                l_memStream = new MemoryStream(p_btData);
                l_binReader = new BinaryReader(l_memStream);


                // A single unsigned byte, so L runs from 0 to 255 and at most 127 records are
                // read; an odd L loses its remainder, so 7 gives 3 records.
                l_length = l_binReader.ReadByte();
                l_iRecords = l_length / 2;

                l_binReader.BaseStream.Position = l_length + 24;

                l_iCurrentRecPos = l_binReader.BaseStream.Position;
                for (int i = 0; i < l_iRecords; i++)
                {
                    try
                    {
                        // A fresh record on each pass, so each entry added to the list is a
                        // separate object.
                        l_oDistList = new EdbEngine.EDBDistList();

                        if (l_strbPassed.Length > 0)
                            l_strbPassed.Remove(0, l_strbPassed.Length);

                        l_oDistList.AddressType = null;
                        l_oDistList.Name = null;
                        l_oDistList.Email = null;
                        // ReadInt16 takes two bytes in little-endian order. A zero unit ends the
                        // string, and running off the end of the data throws EndOfStreamException,
                        // which abandons this record.
                        l_SS = l_binReader.ReadInt16(); //Read Data
                        while (l_SS != 0)
                        {
                            // Each unit is taken as one UTF-16 code unit, so surrogate pairs are
                            // kept as read.
                            l_strbPassed.Append((char)l_SS);
                            l_SS = l_binReader.ReadInt16(); //Read Data
                        }
                        l_strValPassed = l_strbPassed.ToString();
                        l_oDistList.Name = l_strValPassed;


                        l_strbPassed.Remove(0, l_strbPassed.Length);
                        l_SS = l_binReader.ReadInt16(); //Read Data
                        while (l_SS != 0)
                        {
                            l_strbPassed.Append((char)l_SS);
                            l_SS = l_binReader.ReadInt16(); //Read Data
                        }
                        l_strValPassed2 = l_strbPassed.ToString();
                        l_oDistList.AddressType = l_strValPassed2;

                        l_strbPassed.Remove(0, l_strbPassed.Length);
                        l_SS = l_binReader.ReadInt16(); //Read Data
                        while (l_SS != 0)
                        {
                            l_strbPassed.Append((char)l_SS);
                            l_SS = l_binReader.ReadInt16(); //Read Data
                        }
                        l_strValPassed3 = l_strbPassed.ToString();
                        l_oDistList.Email = l_strValPassed3;
                        p_allRecords.Add(l_oDistList);

                        if (i != (l_iRecords - 1))
                            l_binReader.BaseStream.Position = (l_binReader.BaseStream.Position + 24);

                    }
                    catch (Exception l_exp) //Just Dont Parse This Col
                    {
                        // A record that throws is logged and not added, and the loop goes on from
                        // wherever the reader stopped, so the following records are read from that
                        // position.
                        EdbEngine.ObjectHolder.m_objLogFile.Error("in loop");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                    }
                }
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
        }

        /// <summary>
        /// Sets the contact table feilds for Office 2013
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_strTableName"></param>
        /// <param name="p_strMailBoxID"></param>
        /// <returns></returns>
        internal bool SetMessageTableFields_2013(ref Dictionary<string,ArrayList> p_dictColVal,ref string p_strTableName,string p_strMailBoxID)
        {
            bool l_blnRes = false;
            ContactID l_objContactID = new ContactID();
            FolderID l_oFolderID = new FolderID();
            // Defaults used when the CodePage or BodyType value cannot be parsed.
            int l_iCodepage = 1252;
            int l_iBodyType = 3;
            byte[] l_btData = null;
            try
            {
                m_oContact = new TORTEZA.SysMessagingItems.ContactItem();
                m_oContact.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.ipcIPF_Contact;

                // Set Codepage
                ArrayList l_arrVal = p_dictColVal["CodePage"];
                // CodePage and BodyType are read with the indexer before the loop, so both keys
                // must be present: a missing one throws KeyNotFoundException to the outer catch,
                // and the method returns false without parsing anything. Reading them first lets
                // NativeBody use the right code page and body field whatever the key order.
                if (l_arrVal != null)
                {
                    try
                    {
                        l_iCodepage = Convert.ToInt32(l_arrVal[0].ToString());
                    }
                    catch(Exception)
                    {
                        // An empty list or non-numeric text falls back to code page 1252.
                        l_iCodepage = 1252;
                    }
                    m_oContact.InternetCodepage = l_iCodepage;
                }
                //Body Type
                 l_arrVal = p_dictColVal["BodyType"];
                if (l_arrVal != null)
                {
                    try
                    {
                        l_iBodyType = Convert.ToInt32(l_arrVal[0].ToString());
                    }
                    catch(Exception)
                    {
                        l_iBodyType = 3;
                    }
                    // In the NativeBody case, 1 selects Body and 2 selects RTFBody; any other
                    // value, including the default 3, selects HTMLBody.
                    m_oContact.BodyFormat = l_iBodyType;
                }

                // Unlike the older parsers, values are not passed through Validate here, so text
                // keeps its NUL characters and line breaks.
                foreach (string l_strKey in p_dictColVal.Keys)
                {
                    ArrayList l_arrVal2 = p_dictColVal[l_strKey];

                    try
                    {
                        if (l_arrVal2 != null && l_arrVal2[0] != null)
                        {
                            switch (l_strKey)
                            {
                                // DateTime.Parse uses the current culture, and a value it cannot
                                // read is logged by the per-key catch.
                                case "DateSent":
                                    m_oContact.SentOn = DateTime.Parse(l_arrVal2[0].ToString());
                                    break;
                                case "DateReceived":
                                    m_oContact.ReceivedTime = DateTime.Parse(l_arrVal2[0].ToString());
                                    break;
                                // Only text equal to "true", in any letter case, marks the contact
                                // as read; anything else, including "1", leaves it unread.
                                case "IsRead":
                                    if (l_arrVal2[0].ToString().ToLower().Equals("true"))
                                    {
                                        m_oContact.UnRead = false;
                                    }
                                    else
                                    {
                                        m_oContact.UnRead = true;
                                    }
                                    break;
                                // The column value itself is ignored; the contact id text comes
                                // from m_messageID.
                                case "MessageId":
                                    l_objContactID.strContactID = m_messageID;
                                    break;
                                // The folder id built here is attached to the contact id, which
                                // goes onto the contact after the loop.
                                case "FolderId":
                                    l_oFolderID.m_strFolderID = l_arrVal2[0].ToString();
                                    l_objContactID.m_objFolderID = l_oFolderID;
                                    break;
                                case "Size":
                                    // int.Parse throws for non-numeric or out-of-range sizes, and
                                    // the per-key catch logs that.
                                    m_oContact.Size = int.Parse(l_arrVal2[0].ToString());
                                    break;
                                // Stored as the value plus one, as in the other parsers.
                                case "Importance":
                                    m_oContact.Importance = int.Parse(l_arrVal2[0].ToString());
                                    m_oContact.Importance += 1;
                                    break;
                                case "MessageClass":
                                    m_oContact.MessageClass = l_arrVal2[0].ToString();
                                    break;
                                // Decoding order: data that EdbHelper.isLzfuDecoderVersion2Data
                                // accepts goes to LzfuDecoderVersion2; otherwise a first byte of
                                // 0x18 sends the data to EdbHelper.DecompressWin2k3, and the
                                // output is kept as hex text; anything else is decoded with the
                                // contact's InternetCodepage. The result then goes to the body
                                // field chosen by BodyFormat.
                                case "NativeBody":
                                    String l_strValCID = "";
                                    l_btData = null;
                                        
                                    if (l_arrVal2[0] != null)
                                    {
                                        // ToString of a byte array returns its type name,
                                        // "System.Byte[]", so this text comparison serves as a
                                        // type test; any other value is read as hex text.
                                        if (l_arrVal2[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            l_btData = (byte[])l_arrVal2[0];
                                        }
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_arrVal2[0].ToString());

                                        if (l_btData != null)
                                        {
                                            if (EdbHelper.isLzfuDecoderVersion2Data(l_btData))
                                                EdbHelper.LzfuDecoderVersion2(l_btData, out l_strValCID);
                                            else
                                            {                                             
                                                if(l_btData[0]==0x18)
                                                {
                                                    byte[] l_btDecompressed = null;
                                                    EdbHelper.DecompressWin2k3(ref l_btData, out l_btDecompressed);
                                                    if (l_btDecompressed != null)
                                                        l_strValCID = BitConverter.ToString(l_btDecompressed).Replace("-", "");                                                
                                                
                                                }
                                                else
                                                {
                                                                                          
                                                // Encoding.GetEncoding throws for a code page it
                                                // does not know, which skips the body through the
                                                // per-key catch. InternetCodepage may already have
                                                // been changed by a property blob visited earlier in
                                                // the loop.
                                                System.Text.Encoding l_encoding = System.Text.Encoding.GetEncoding(m_oContact.InternetCodepage);
                                                if (l_encoding != null)
                                                    l_strValCID = l_encoding.GetString(l_btData);
                                                }
                                            }
                                        }
                                            
                                    }
                                    // Runs even when decoding produced nothing, so the chosen body
                                    // field can be set to the initial "".
                                    switch (m_oContact.BodyFormat)
                                    {
                                        case 1:
                                            m_oContact.Body = l_strValCID;
                                            break;
                                        case 2:
                                            m_oContact.RTFBody = l_strValCID;
                                            break;
                                        default:
                                            m_oContact.HTMLBody = l_strValCID;
                                            break;
                                    }
                                    break;
                                // Property blobs are applied only when a mailbox id was given,
                                // since SetProperties_2013 uses that id to find the mailbox and
                                // its name mapping.
                                case "PropertyBlob":
                                    l_btData = null;
                                    if (l_arrVal2[0] != null)
                                    {
                                        if (l_arrVal2[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            l_btData = (byte[])l_arrVal2[0];
                                        }
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_arrVal2[0].ToString());
                                        if (l_btData != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                            SetProperties_2013(ref l_btData, p_strMailBoxID);
                                        
                                    }
                                    break;
                                // Handled the same way as PropertyBlob. Both blobs write into the
                                // same contact, so where they set the same field, the blob visited
                                // later wins.
                                case "OffPagePropertyBlob":
                                    l_btData = null;
                                    if (l_arrVal2[0] != null)
                                    {
                                        if (l_arrVal2[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            l_btData = (byte[])l_arrVal2[0];
                                        }
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_arrVal2[0].ToString());
                                        if (l_btData != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                            SetProperties_2013(ref l_btData, p_strMailBoxID);
                                    }
                                    break;
                                // Attachment ids are read from the blob's hex text and loaded from
                                // the table named "Attachment_" plus the mailbox id. Each id that
                                // loads is added to the contact and given an offset record, as in
                                // the older parsers.
                                case "SubobjectsBlob":
                                    
                                    //For Attachments
                                    

                                    ArrayList l_arrAttchments = null;
                                    String[] l_arrAttIds = null;
                                    Attachment l_oMSGAttachment = null;
                                    try
                                    {
                                        l_arrAttchments = p_dictColVal["SubobjectsBlob"];
                                        if (l_arrAttchments[0] != null)
                                        {
                                            string l_strAttchments = string.Empty;
                                            if (l_arrAttchments[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                l_strAttchments = BitConverter.ToString((byte[])l_arrAttchments[0]).Replace("-", "");
                                            else
                                                l_strAttchments = l_arrAttchments[0].ToString();

                                            l_arrAttIds = null;
                                            if(!string.IsNullOrEmpty(l_strAttchments))
                                                EdbAttachment.GetAttachmentIds_2013(l_strAttchments, out l_arrAttIds);
                                            if (l_arrAttIds != null)
                                            {
                                                m_oContact.Attachments = new ArrayList();
                                                m_attachOffsetList = new ArrayList();
                                                for (int i = 0; i < l_arrAttIds.Length; i++)
                                                {
                                                    l_oMSGAttachment = null;
                                                    string l_strTableName = "Attachment_" + p_strMailBoxID;
                                                    EdbAttachment.GetAttachment_2013(l_arrAttIds[i],p_strMailBoxID,false,l_strTableName,out l_oMSGAttachment,m_appVariables);
                                                        if (l_oMSGAttachment != null)
                                                        {
                                                            // An attachment whose file name contains
                                                            // "CONTACTPICTURE", in any case, is flagged as the
                                                            // contact photo only if HasPicture is already true.
                                                            // That requires a property blob with name id 0x8015
                                                            // and value 1 to have been processed earlier in this
                                                            // loop.
                                                            if (m_oContact.HasPicture)
                                                            {
                                                                if(!string.IsNullOrEmpty(l_oMSGAttachment.FileName))
                                                                {
                                                                if(l_oMSGAttachment.FileName.ToUpper().Contains("CONTACTPICTURE"))
                                                                    {
                                                                        l_oMSGAttachment.AttachmentContactPhoto = true;

                                                                    }
                                                                }
                                                            }
                                                            l_oMSGAttachment.Attachment_ID = new AttachmentID("", "", "", "", l_arrAttIds[i]);
                                                            m_oContact.Attachments.Add(l_oMSGAttachment);
                                                            EdbEngine.AttachmentOffset l_oAttachmentOffset = new EdbEngine.AttachmentOffset(l_strTableName, l_arrAttIds[i], m_messageID, l_oMSGAttachment.FileName);
                                                            m_attachOffsetList.Add(l_oAttachmentOffset);
                                                        }
                                                        else
                                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception l_exp)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                                    }
                                     
                                    break;
                                default:
                                    break;

                            }
                            
                        }
                    }
                    catch (Exception l_exp)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
                    }

                }

                // Assigned after the loop so that it carries the folder id and message id set by
                // their cases, whatever order they came in. If neither key appeared, it is still
                // the ContactID created at the start.
                m_oContact.Contact_ID = l_objContactID;
                l_blnRes = true;
            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnRes;
        }

        /// <summary>
        /// Sets the properties for the contact table for Office 2013
        /// </summary>
        /// <param name="p_btData"></param>
        /// <param name="p_strMailboxId"></param>
        /// <returns></returns>
        internal bool SetProperties_2013(ref byte[] p_btData, string p_strMailboxId)
        {
            bool l_blnRes = false;
            // Walks a property blob: after 6 skipped bytes comes a 16-bit count, then records of 8
            // bytes each, holding a 16-bit type, a 16-bit name id and a 32-bit value, all
            // little-endian. The type decides whether the value is a code page, an offset to a
            // FILETIME, or a value handed to an EdbHelper reader that returns text. The name id,
            // after optional remapping through the mailbox's name mapping, picks the contact
            // field.
            MemoryStream l_memStream = new MemoryStream(p_btData);
            BinaryReader l_binReader = new BinaryReader(l_memStream);
            UInt16 l_iRecordCount = 0;
            UInt32 l_uint32ColVal = 0;
            UInt16 l_iNameID = 0;
            UInt16 l_uint16Type = 0;
            UInt32 l_iCodePage = 0;
            UInt64 l_fileTime = 0;
            UInt16 l_iCurrentBinPos = 0;
            // Starts as the current time and is reset to it before each date read, so a date
            // record whose data cannot be read gives the current time.
            DateTime l_oDate = DateTime.Now;

            // Not cleared between records: a record whose type is not one of the text types leaves
            // the last text read in place for whatever field its name id selects.
            string l_strVal = "";

            try
            {
                // A mailbox id that is not in hshMailbox, or an entry of another type, gives null,
                // and then nothing is parsed.
                EdbMailbox l_DbMailBox = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;
                if (l_DbMailBox != null)
                {
                    // The stream and the reader share one position, so the count is read from
                    // offset 6.
                    l_memStream.Position = l_memStream.Position + 6; //Skip Six Bytes
                    l_iRecordCount = l_binReader.ReadUInt16();//Record count or No of Properties

                    while (l_iRecordCount > 0)
                    {
                        if ((l_binReader.BaseStream.Length - l_binReader.BaseStream.Position) < 8) //No More Data
                            break;

                        l_uint16Type = l_binReader.ReadUInt16();
                        l_iNameID = l_binReader.ReadUInt16();
                        l_uint32ColVal = l_binReader.ReadUInt32();
                        // For these two types the 32-bit value is itself the code page. It is
                        // remembered and applied when a record with name id 0x3FDE is reached,
                        // including this same record.
                        if (l_uint16Type == 0x1818 || l_uint16Type == 0x0808)
                        {
                            l_iCodePage = l_uint32ColVal;

                            
                        }
                        else if (l_uint16Type == 0x3838)//Set Current date if a millsec has come up due low value
                        {
                            // The value is an offset: the date is read from offset + 1, then the
                            // reader returns to the next record. If fewer than 8 bytes remain from
                            // there, the current time is kept.
                            l_iCurrentBinPos = (UInt16)l_binReader.BaseStream.Position;
                            l_oDate = DateTime.Now;
                            l_binReader.BaseStream.Position = l_uint32ColVal + 1;

                            try
                            {
                                if (!((l_binReader.BaseStream.Length - l_binReader.BaseStream.Position) < 8))
                                {
                                    l_fileTime = l_binReader.ReadUInt64();
                                    l_oDate = DateTime.FromFileTime((Int64)l_fileTime);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            l_binReader.BaseStream.Position = l_iCurrentBinPos;
                            
                        }
                        else if (l_uint16Type == 0xC8C8)
                        {
                          
                            // Multivalued data comes back from EdbHelper.ReadMultivaluedData_2013
                            // as one string.
                            EdbHelper.ReadMultivaluedData_2013(p_btData, l_uint32ColVal, out l_strVal);
                            
                        }
                        else if (l_uint16Type == 0x4848)
                        {

                            // Types 0x4848 and 0x5050 are read the same way, with the contact's
                            // InternetCodepage as it stands at this record.
                            EdbHelper.ReadRecord(p_btData, l_uint32ColVal, m_oContact.InternetCodepage, out l_strVal);
                            
                        }
                        else if (l_uint16Type == 0x5050)
                        {
                            EdbHelper.ReadRecord(p_btData, l_uint32ColVal, m_oContact.InternetCodepage, out l_strVal);
                            
                        }
                        // Mapping keys and values are decimal strings: the id is looked up by its
                        // ToString, and when a non-empty value is found, the id is replaced by
                        // that value parsed as UInt16. A key "300" mapped to "14854" makes the
                        // record fill FirstName (0x3A06). A value that does not fit UInt16 throws,
                        // is swallowed and keeps the original id.
                        if (l_DbMailBox.m_extendedPropertyNameMapping != null && l_DbMailBox.m_extendedPropertyNameMapping.ContainsKey(l_iNameID.ToString()))
                        {
                            try
                            {
                                String si = l_DbMailBox.m_extendedPropertyNameMapping[l_iNameID.ToString()] as String;
                                if (!string.IsNullOrEmpty(si))
                                    l_iNameID = Convert.ToUInt16(si);
                            }
                            catch (Exception)
                            {

                            }

                        }
                        switch (l_iNameID)
                        {
                            // 0x817E fills Companies only while it is empty, whereas 0x3A16 always
                            // overwrites it, so when 0x3A16 comes first, 0x817E has no effect.
                            case 0x817E: //33-150-Company Name
                                if (string.IsNullOrEmpty(m_oContact.Companies))
                                    m_oContact.Companies = l_strVal;
                                break;
                            case 0x3A16: //14-870 - Company
                                m_oContact.Companies = l_strVal;
                                break;
                            case 0x8152:
                                m_oContact.BillingInformation = l_strVal;
                                break;
                            case 0x817D:
                                m_oContact.Mileage = l_strVal;
                                break;
                            case 0x3FD9: //16-345 - Body
                                m_oContact.Body = l_strVal;
                                break;
                            case 0x3001: //12-289 DisplayName
                                m_oContact.FullName = l_strVal;
                                break;
                            case 0x3A08: //14-856 BusinessPrimaryTelefonNumber
                                m_oContact.BusinessTelephoneNumber = l_strVal;
                                break;
                            case 0x3A1B: //14-875 - Business2TelephoneNumber
                                m_oContact.Business2TelephoneNumber = l_strVal;
                                break;
                            case 0x3A09: //14-857 - HomePhone
                                m_oContact.HomeTelephoneNumber = l_strVal;
                                break;
                            case 0x3A2F: //14-895 - Home2TelephoneNumber
                                m_oContact.Home2TelephoneNumber = l_strVal;
                                break;
                            case 0x3A11: //14-865 - LastName
                                m_oContact.LastName = l_strVal;
                                break;

                            case 0x3A17: //14-871 - JobTitle
                                m_oContact.JobTitle = l_strVal;
                                break;
                            case 0x3A18: //14-872 - Department
                                m_oContact.Department = l_strVal;
                                break;
                            case 0x3A0D: //14-861 Location
                                m_oContact.Location = l_strVal;
                                break;
                            case 0x3A19: //14-873 - OfficeLocation
                                m_oContact.OfficeLocation = l_strVal;
                                break;
                            case 0x3A1A: //14-874 - PrimaryTelefonNumber
                                m_oContact.PrimaryTelephoneNumber = l_strVal;
                                break;
                            case 0x3A1C: //14-876 - MobileTelefonNumber
                                m_oContact.MobileTelephoneNumber = l_strVal;
                                break;
                            case 0x3A30: //14-896 - AssistantName
                                m_oContact.AssistantName = l_strVal;
                                break;
                            case 0x3A44: //14-916 - MiddleName
                                m_oContact.MiddleName = l_strVal;
                                break;
                            case 0x3A4E: //14-926 - ManagerName
                                m_oContact.ManagerName = l_strVal;
                                break;
                            case 0x3A59: //14-937  Home Address City
                                m_oContact.HomeAddressCity = l_strVal;
                                break;
                            case 0x3A5A: //14-938  Country
                                m_oContact.HomeAddressCountry = l_strVal;
                                break;
                            case 0x3A5B: //14-939 ZipCode 
                                m_oContact.HomeAddressPostalCode = l_strVal;
                                break;
                            case 0x3A5C: //14-940 - HomeAddresState 
                                m_oContact.HomeAddressState = l_strVal;
                                break;
                            case 0x3A5D: //14-941  Home Address Street
                                m_oContact.HomeAddressStreet = l_strVal;
                                break;
                            case 0x3A5E: //14-942  Home post office box
                                m_oContact.HomeAddressPostOfficeBox = l_strVal;
                                break;
                            case 0x3A5F: //14-943  City of Other Address
                                m_oContact.OtherAddressCity = l_strVal;
                                break;
                            case 0x3A60: //14-944  Country of other address
                                m_oContact.OtherAddressCountry = l_strVal;
                                break;
                            case 0x3A61: //14-945  Postal code
                                m_oContact.OtherAddressPostalCode = l_strVal;
                                break;
                            case 0x3A62: //14-946  State of other addre
                                m_oContact.OtherAddressState = l_strVal;
                                break;
                            case 0x3A63: //14-947  addre of other
                                m_oContact.OtherAddressStreet = l_strVal;
                                break;
                            case 0x3A64: //14-948  Post office box of Other Address
                                m_oContact.OtherAddressPostOfficeBox = l_strVal;
                                break;
                            // Takes the code page remembered from the latest 0x1818 or 0x0808
                            // record, not the text value; if no such record has been seen, it is
                            // 0.
                            case 0x3FDE: //16-350 InternetCodePage
                                m_oContact.InternetCodepage = (int)l_iCodePage;
                                break;
                            case 0x8080: //Orginal Display Name
                                m_oContact.Email1DisplayName = l_strVal;
                                break;
                            case 0x8083: //email1adress 
                                m_oContact.Email1Address = l_strVal;
                                break;
                            case 0x8082: //email1 address type
                                m_oContact.Email1AddressType = l_strVal;
                                break;
                            case 0x8093:
                                m_oContact.Email2Address = l_strVal;
                                break;
                            case 0x8092:
                                m_oContact.Email2AddressType = l_strVal;
                                break;
                            case 0x8090:
                                m_oContact.Email2DisplayName = l_strVal;
                                break;
                            case 0x80A3:
                                m_oContact.Email3Address = l_strVal;
                                break;
                            case 0x80A2:
                                m_oContact.Email3AddressType = l_strVal;
                                break;
                            case 0x80A0:
                                m_oContact.Email3DisplayName = l_strVal;
                                break;
                            case 0x8005: //File as
                                m_oContact.FileAs = l_strVal;
                                break;
                            case 0x8062: //IM-address
                                m_oContact.IMAddress = l_strVal;
                                break;
                            case 0x8046: //Business address City
                                m_oContact.BusinessAddressCity = l_strVal;
                                break;
                            case 0x8045: //Business address Street
                                m_oContact.BusinessAddressStreet = l_strVal;
                                break;
                            case 0x8047: //Business address State
                                m_oContact.BusinessAddressState = l_strVal;
                                break;
                            case 0x8049: //Business address Country
                                m_oContact.BusinessAddressCountry = l_strVal;
                                break;
                            case 0x8048: //Business address Postal code
                                m_oContact.BusinessAddressPostalCode = l_strVal;
                                break;
                            case 0x3A02: //14-850  CallBackTeleForNumber 
                                m_oContact.CallbackTelephoneNumber = l_strVal;
                                break;

                            case 0x3A06: //14-854  FirstName 
                                m_oContact.FirstName = l_strVal;
                                break;
                            case 0x3A1D: //14-877  RadioTelephoneNumber 
                                m_oContact.RadioTelephoneNumber = l_strVal;
                                break;
                            case 0x3A1E: //14-878  Phone (carphone)
                                m_oContact.CarTelephoneNumber = l_strVal;
                                break;
                            case 0x3A1F: //14-879 - OtherTelephoneNumber
                                m_oContact.OtherTelephoneNumber = l_strVal;
                                break;

                            case 0x3A21: //14-881 - BeeperNumber/PagerNumber
                                m_oContact.PagerNumber = l_strVal;
                                break;
                            case 0x3A24: //14-884 - BusinessFaxNumber
                                m_oContact.BusinessFaxNumber = l_strVal;
                                break;
                            case 0x3A23: //14-883 - OtherFaxNumber
                                m_oContact.OtherFaxNumber = l_strVal;
                                break;
                            case 0x3A25: //14-885 - HomeFaxTeleforNumber
                                m_oContact.HomeFaxNumber = l_strVal;
                                break;
                            case 0x3A2C: //14-892 - TelexNumber
                                m_oContact.TelexNumber = l_strVal;
                                break;
                            case 0x3A2E: //14-894 AssistantTelephoneNumber
                                m_oContact.AssistantTelephoneNumber = l_strVal;
                                break;
                            case 0x3A4B: //14-923 - TTYTDDTelephoneNumber
                                m_oContact.TTYTDDTelephoneNumber = l_strVal;
                                break;
                            case 0x3A57: //14-935 - CompanyMainTelephoneNumber
                                m_oContact.CompanyMainTelephoneNumber = l_strVal;
                                break;
                            case 0x3A46: //14-918 - Profession
                                m_oContact.Profession = l_strVal;
                                break;
                            case 0x3A48: //14-920 - Spouse
                                m_oContact.Spouse = l_strVal;
                                break;

                            case 0x3A50: //14-928 - PersonalHomePage
                                // PersonalHomePage, Hobby and, through 0x0e1d, Subject are set
                                // only while empty, so the first non-empty value read wins. 0x0037
                                // overwrites Subject unconditionally.
                                if (string.IsNullOrEmpty(m_oContact.PersonalHomePage))
                                    m_oContact.PersonalHomePage = l_strVal;
                                break;
                            case 0x3A51: //14-929 - WebPage
                                m_oContact.WebPage = l_strVal;
                                break;
                            case 0x3a43://(Hobby)
                                if (string.IsNullOrEmpty(m_oContact.Hobby))
                                    m_oContact.Hobby = l_strVal;
                                break;
                            case 0x0c1a:
                                m_oContact.SenderName = l_strVal;
                                break;
                            case 0x0C1F: // sender email
                                m_oContact.SenderEmailAddress = l_strVal;
                                break;
                            case 0x0c1e: // sender email type
                                m_oContact.SenderEmailType = l_strVal;
                                break;
                            case 0x3A05:
                                m_oContact.Suffix = l_strVal;
                                break;
                            case 0x3A0A:
                                m_oContact.Initials = l_strVal;
                                break;
                            // Anniversary and Birthday take l_oDate: the date read for this record
                            // when its type was the date type, otherwise the last date read, or
                            // the time when the method started if none was read.
                            case 0x3A41:
                                m_oContact.Anniversary = l_oDate;
                                break;
                            case 0x3A42:
                                m_oContact.Birthday = l_oDate;
                                break;
                            case 0x3A45:
                                m_oContact.Title = l_strVal;
                                break;
                            case 0x3A4F:
                                m_oContact.NickName = l_strVal;
                                break;

                            case 0x8015: //PhotoPresent

                                // Uses the raw 32-bit value: exactly 1 sets HasPicture and
                                // anything else clears it. SetMessageTableFields_2013 reads
                                // HasPicture when deciding which attachment is the contact photo.
                                if (l_uint32ColVal == 1)
                                    m_oContact.HasPicture = true;
                                else
                                    m_oContact.HasPicture = false;
                                break;

                            case 0x801A:
                                m_oContact.HomeAddress = l_strVal;
                                break;
                            case 0x801B:
                                m_oContact.BusinessAddress = l_strVal;
                                break;
                            case 0x801C:
                                m_oContact.OtherAddress = l_strVal;
                                break;
                            case 0x0037://55
                                m_oContact.Subject = l_strVal;
                                break;
                            case 0x0e1d:
                                if(string.IsNullOrEmpty(m_oContact.Subject))
                                    m_oContact.Subject = l_strVal;
                                break;
                           
                            default:
                            
                                break;
                        }


                        // Decremented once for each record read, whether or not its name id
                        // matched a case. A count larger than the records present ends through the
                        // 8-byte check at the top of the loop instead.
                        l_iRecordCount--;
                    }
                }

            }
            catch (Exception l_exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(l_exp.StackTrace);
            }
            return l_blnRes;
        }
    }
}
