/*
 * Validates one mailbox user on a worker thread and hands the result back to a caller that is
 * waiting on it. A constructor stores the credential object in the field that matches the export
 * target. ValidateUser has the WaitCallback shape and picks its path from the shared
 * ExportOptionView.ExpAs. It writes any SMTP address it finds into the shared mailbox table, then
 * publishes the outcome to GeneralSettings and to the ValidateUserParam before setting its done
 * event.
 */
using TORTEZA.Writer.SysWriterCommon;
using static ExportModule.Classes.Commons;
using static ExportModule.Settings;
using ExportModule.UserControls;
using Logger;
using System;
using System.Windows.Forms;

namespace ExportModule.Presenter
{
    class UserValidationControlPresenter
    {
        /// <summary>
        /// Static and replaced by every constructor call, so all instances log through the most
        /// recently created logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = null;
        public ExchangeUserCredentials m_objExchangeUserCredentials;
        public ExchangeUserCredentials m_objO365UserCredentials;
        private ExchangeUserCredentials m_objExchUserCredentials;
        private Settings.ExportAs exportAs;
        private TORTEZA.ADExchangeManager.ADOperations f_ADOperations;

        public UserValidationControlPresenter(ExchangeUserCredentials m_objExchangeUserCredentials)
        {
            f_ADOperations = new TORTEZA.ADExchangeManager.ADOperations();
            this.m_objExchangeUserCredentials = m_objExchangeUserCredentials;
            m_objLogFile = new ExceptionLogger("UserValidationControlPresenter");
        }

        /// <summary>
        /// Only the field matching exportAs is filled. ValidateUser later branches on
        /// ExportOptionView.ExpAs rather than this.exportAs, so the two must agree or the branch
        /// reads a null field.
        /// </summary>
        public UserValidationControlPresenter(ExchangeUserCredentials m_objExchUserCredentials,Settings.ExportAs exportAs)
        {
            f_ADOperations = new TORTEZA.ADExchangeManager.ADOperations();
            if (exportAs == Settings.ExportAs.EXCHANGE)
                m_objExchangeUserCredentials = m_objExchUserCredentials;
            else
                m_objO365UserCredentials = m_objExchUserCredentials;
            this.exportAs = exportAs;
            m_objLogFile = new ExceptionLogger("UserValidationControlPresenter");
        }

        /// <summary>
        /// p_objParam must be a ValidateUserParam, and the credential field for the current ExpAs
        /// must be set, because the cast and the name read run before the try whose finally signals
        /// the waiter.
        /// </summary>
        public void ValidateUser(object p_objParam)
        {
            bool blResult = false;
            string samAccountName = "";
            ValidateUserParam objValidateUserParam = (ValidateUserParam)p_objParam;

            if (ExportOptionView.ExpAs == Settings.ExportAs.EXCHANGE)
                samAccountName = m_objExchangeUserCredentials.SamAccountName;
            else if (ExportOptionView.ExpAs == Settings.ExportAs.Office365)
                samAccountName = m_objO365UserCredentials.SamAccountName;


            try
            {
                if (ExportOptionView.ExpAs == Settings.ExportAs.EXCHANGE)
                {
                    // SearchUser takes the credentials by ref; the admin user name read here is
                    // written back afterwards, so whatever SearchUser leaves in it is replaced.
                    string username = m_objExchangeUserCredentials.UserAdmin.UserName;
                    blResult = f_ADOperations.SearchUser(ref m_objExchangeUserCredentials, m_objExchangeUserCredentials.SearchInSubDomain);
                    // Needs m_RowIndex to be a valid row; an exception here is logged, but
                    // blResult keeps the value SearchUser returned.
                    if (!string.IsNullOrEmpty(m_objExchangeUserCredentials.UserSMTPAdd))
                        GeneralSettings.m_dtMailboxInfo.Rows[objValidateUserParam.m_RowIndex]["User SMTP Address"] = m_objExchangeUserCredentials.UserSMTPAdd;
                    m_objExchangeUserCredentials.UserAdmin.UserName = username;
                }
                else if (ExportOptionView.ExpAs == Settings.ExportAs.Office365)
                {
                    blResult = f_ADOperations.ValidateOffice365EmailID(samAccountName, m_objO365UserCredentials.UserAdmin.UserName,
                        m_objO365UserCredentials.UserAdmin.Password, GeneralSettings.m_UseImpersonationO365);
                    if(ExportOptionView.ExpAs == Settings.ExportAs.Office365)
                    {
                        if(blResult && GeneralSettings.m_objO365UserCredentials == null)
                        {
                           //store globally so that incase the user changes the source type it will be maintaned and user need not to enter it again
                            GeneralSettings.m_objO365UserCredentials = m_objO365UserCredentials;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogDebug("UserValidationControlPresenter", "ValidateUser", exp);
            }
            finally
            {
                // Runs on success, failure or a logged exception, so once the try is reached the
                // waiter always wakes; a caught exception leaves blResult at its last value.
                GeneralSettings.m_bIsMailboxNameInvalid = !blResult;
                objValidateUserParam.m_blResult = blResult;
                if (objValidateUserParam.m_objDone != null)
                    objValidateUserParam.m_objDone.Set();
            }
        }
    }
}
