namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Structure used to remove items earlier to markAsPrivilage Methods
    /// </summary>
    public class SkipItemParams
    {
        public string ItemID;

        public SkipItemParams()
        {
            // Starts as an empty string rather than null, so callers can compare or concatenate
            // ItemID without a null check.
            ItemID = "";
        }
    }
}
