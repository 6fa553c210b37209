/*
 * Adds Google Drive connection settings to UserInfoParams as public fields: client credentials,
 * service-account P12 key bytes and password, and an application name.
 */
namespace TORTEZA.MailExaminerCommon
{
    public class GDriveUserInfoParams:UserInfoParams
    {
        public GDriveUserInfoParams()
        {
      
        }

        public string ClientID;

        public string SecretKey;

        public string P12Password;

        public byte[] p12KeyData;

        public string ServiceAccoutEmail;

        public string AppName;
        
        public bool IsSameUser;

        public bool IsScopeDefined;
    }
}
