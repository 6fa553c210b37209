/*
 * Carries one user's ID, password, token path and site URL, and whether impersonation is used.
 */
namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// UserInfo class
    /// </summary>
    public class UserInfoParams
    {
        public string UserID;
        public string UserPwd;
        public string TokenPath;
        public string SiteUrl;
        public bool IsImpersonationUsed;
    }
}
