namespace TORTEZA.MailExaminerCommon
{
    public class SearchUserControlDisplayOptions
    {
        /// <summary>
        /// If true search icon is shown in search user control else only stop and back button is shown
        /// </summary>
        public bool DropDownSearch;

        /// <summary>
        /// No default is assigned, so a new instance starts with this false.
        /// </summary>
        public bool btnStartNewSearch;

        public bool btnStopSearch;

        /// <summary>
        /// If true show open from save file button else not
        /// </summary>
        public bool btnOpenSearchSavedResult;

        /// <summary>
        /// If true show Save button else not
        /// </summary>
        public bool btnSaveSearchResult;

        /// <summary>
        /// If true show Save button else not
        /// </summary>
        public bool btnToolStripSave;

        /// <summary>
        /// Show close search result button in search user control
        /// </summary>
        public bool btnCloseSearchResult;

        /// <summary>
        /// If true show AUtoPreview button else not
        /// </summary>
        public bool btnAutoPreview;

        /// <summary>
        /// btnLookFor and btnRemoveDuplicates start true in the constructor, while btnAddKeywords
        /// starts false.
        /// </summary>
        public bool btnLookFor;
        public bool btnAddKeywords;
        public bool btnRemoveDuplicates;

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchUserControlDisplayOptions()
        {
            // Fields not set here keep the bool default of false, so DropDownSearch,
            // btnStartNewSearch, btnStopSearch, btnToolStripSave and btnAddKeywords start hidden;
            // a caller must switch them on.
            btnOpenSearchSavedResult = true;
            btnSaveSearchResult = true;
            btnCloseSearchResult = true;
            btnAutoPreview = true;
            btnLookFor = true;
            btnRemoveDuplicates = true;
        }
    }
}
