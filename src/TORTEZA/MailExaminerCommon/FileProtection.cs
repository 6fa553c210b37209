/*
 * Groups the program's symmetric protection helpers: Triple DES encryption of strings to and from
 * Base64, Rijndael encryption and decryption of whole XML files, an XOR transform applied to an
 * Aspose license file before it is loaded into Aspose.Email, and selection of a MailBee license
 * key. Most errors are caught and logged through the ExceptionLogger built in the constructor, so
 * callers get null, false or an empty string instead of an exception; EncryptAsposeLicFile
 * rethrows instead. EncryptXMLFile and DecryptXMLFile share the 16-byte key field as both key and
 * IV. DecryptXMLFile first calls IsXmlEncrypted so that files already starting with an XML
 * declaration are returned as read.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using Logger;
using System.Security.Principal;
using Aspose.Email;
using MailBee;
using MailBee.Security;
using System.Text;



namespace TORTEZA.MailExaminerCommon
{
   /// <summary>
   /// Each instance owns its logger and its key arrays, while DataEncryptkey and ChunkSize are
   /// static and shared by all instances.
   /// </summary>
   public class FileProtection : IDisposable
   {
       /// <summary>
       /// Most catch blocks in this class write here, tagged with CLASS_NAME; it is public, so
       /// callers can log through it too.
       /// </summary>
       public Logger.ExceptionLogger m_objLogFile;
       /// <summary>
       /// Passed as the first argument of every LogError call in this class.
       /// </summary>
       private string CLASS_NAME = " FileProtection ";
       /// <summary>
       /// Passphrase that both text methods hash with MD5 to get the Triple DES key; it is static
       /// and public, so changing it affects every instance, and text encrypted under the old value
       /// no longer decrypts to the original.
       /// </summary>
       public static string DataEncryptkey = "DATA_ENCRYPTION_KEY_PLACEHOLDER";

       private static string initialVector = "INITIAL_VECTOR_PLACEHOLDER";
       private static string hashAlgorithm = "SHA1";
       private static string salt = "SALT_PLACEHOLDER";
       private static int passwordIterations = 2;
       private static int keySize = 256;

       /// <summary>
       /// Passed as both key and IV to Rijndael in EncryptXMLFile and DecryptXMLFile; 16 bytes give
       /// a 128-bit key and match Rijndael's default 128-bit block, which the IV length must equal,
       /// and both methods must see the same bytes.
       /// </summary>
       private byte[] key = new byte[16];
       private byte[] Generalkey = new byte[16];

       /// <summary>
       /// 2097152 bytes is 2 MiB (2 × 1024 × 1024).
       /// </summary>
       public static int ChunkSize = 2097152;

       /// <summary>
       /// Key stream for EncryptDecryptLicense, which pairs byte i of the license with byte i of
       /// this array, so a license longer than 1024 bytes cannot be transformed.
       /// </summary>
       private byte[] AsposeEncryptionKEY = new byte[1024];

      #region Constructor
      public FileProtection()
      {
          // Every logging path uses this logger, so it must exist before any other member is
          // called.
          m_objLogFile = new ExceptionLogger("FileProtection");
      }
      #endregion

      #region Encryption & Decryption

      /// <summary>
        /// this method encrypt the given text
        /// </summary>
        /// <param name="originalString"></param>
        /// <returns></returns>
        public string EnryptTextWithKey(string originalString)
        {
            string encrString="";

            // Always true, so the else branch is never taken and the key is always the MD5 hash.
            bool isHashing = true;
            try
            {
                byte[] keyArray;
                // A null input throws here; the catch then logs and the method returns null.
                byte[] encryData = System.Text.Encoding.UTF8.GetBytes(originalString);

                if (isHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    // MD5 yields 16 bytes, which Triple DES accepts as a 128-bit two-part key, so
                    // a passphrase of any length gives a valid key size.
                    keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(DataEncryptkey));
                    hashmd5.Clear();
                }
                else
                {
                    keyArray = System.Text.Encoding.UTF8.GetBytes(DataEncryptkey);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                // DecryptTextWithKay must use the same ECB mode and PKCS7 padding; PKCS7 rounds
                // output up to the next 8-byte block, so 5 input bytes give 8 and 8 give 16.
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateEncryptor();
                byte[] encrArray = cTransform.TransformFinalBlock(encryData, 0,encryData.Length);
                tdes.Clear();
                // Base64 turns every 3 bytes into 4 characters, so 16 bytes of ciphertext become
                // 24 characters.
                encrString = Convert.ToBase64String(encrArray, 0, encrArray.Length);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnryptTextWithKey", ex.Message);
                // Failure is reported as null, not as an empty string.
                return null;
            }

            return encrString;
        }

        /// <summary>
        /// this method decrypt the text
        /// </summary>
        /// <param name="Base64String"></param>
        /// <returns></returns>
        public string DecryptTextWithKay(string Base64String)
        {
            bool isHashing = true;

            try
            {
                byte[] keyArray;
                // Text that is not valid Base64, or a null argument, throws here and leads to a
                // null return.
                byte[] decrArray = Convert.FromBase64String(Base64String);

                if (isHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    // Must derive the same MD5 key as EnryptTextWithKey from the same
                    // DataEncryptkey, or the result is not the original text.
                    keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(DataEncryptkey));
                    hashmd5.Clear();
                }
                else
                {
                    keyArray = System.Text.Encoding.UTF8.GetBytes(DataEncryptkey);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();
                byte[] resultArray = cTransform.TransformFinalBlock(decrArray, 0,decrArray.Length);
                tdes.Clear();
                return System.Text.Encoding.UTF8.GetString(resultArray);
            }
            catch (Exception ex)
            {
                // Logged under the name Decrypt, so search the log for that name.
                m_objLogFile.LogError(CLASS_NAME, "Decrypt", ex.Message);
                return null;
            }
        }
        #endregion

      #region encrypting & Decrypting  XML File
       /// <summary>
       /// Encrypts a file in place: the ciphertext goes to a sibling file named with a _Temp
       /// suffix, then the original is deleted and the temp file is renamed to the original path;
       /// any error is logged and gives false.
       /// </summary>
       public bool EncryptXMLFile(string p_FilePath)
       {
           try
           {
               int theByte = 0;
               string FileName = Path.GetFileNameWithoutExtension(p_FilePath);
               // Example: C:\data\case.xml gives C:\data\case_Temp.xml.
               string temPath = Path.GetDirectoryName(p_FilePath) + @"\" + FileName + "_Temp" + Path.GetExtension(p_FilePath);
               // FileMode.Create overwrites a leftover temp file of the same name.
               FileStream fsEncrypted = new FileStream(temPath, FileMode.Create);
               RijndaelManaged RMCrypto = new RijndaelManaged();

               CryptoStream cs = new CryptoStream(fsEncrypted,//Write Mode  
                 RMCrypto.CreateEncryptor(key, key),
                 CryptoStreamMode.Write);

               FileStream fsInput = new FileStream(p_FilePath, FileMode.Open);
               // Copies one byte at a time; the CryptoStream gathers them into 16-byte blocks
               // before encrypting.
               while ((theByte = fsInput.ReadByte()) != -1)
               {
                   cs.WriteByte((byte)theByte);
               }

               fsInput.Close();
               // Closing the CryptoStream writes the final padded block, so this must happen
               // before the temp file is moved.
               cs.Close();
               fsEncrypted.Close();

               // The original is deleted first because File.Move fails when the destination
               // exists; if the move then fails, only the _Temp file remains.
               File.Delete(p_FilePath);
               File.Move(temPath, p_FilePath);
           }
           catch (Exception ex)
           {
               m_objLogFile.LogError(CLASS_NAME, "EncryptXMLFile", ex.Message);
               return false;
           }
           return true;
       }


       /// <summary>
       /// Returns the file's XML text: plain files are returned as IsXmlEncrypted read them, and
       /// other files are decrypted with the key field. A missing file or empty path makes
       /// IsXmlEncrypted report true, the open below then throws, and the result is an empty
       /// string.
       /// </summary>
       public string DecryptXMLFile(string p_FilePath)
       {
           string returnString = string.Empty;
           try
           {
               // The out value is the raw text read from disk and becomes the result only when the
               // file is not treated as encrypted.
               if (IsXmlEncrypted(p_FilePath , out returnString))
               {
                   // FileShare.ReadWrite allows the open while other handles have the file open
                   // for reading or writing.
                   FileStream fsread = new FileStream(p_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                   RijndaelManaged RMCrypto = new RijndaelManaged();
                   // Key and IV must be the same bytes EncryptXMLFile used.
                   var cryptostream = new CryptoStream(fsread, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);
                   // StreamReader detects the encoding from a byte order mark and otherwise reads
                   // UTF-8.
                   returnString = new StreamReader(cryptostream).ReadToEnd();
                   cryptostream.Close();
                   fsread.Close();
               }
           }
           catch (Exception ex)
           {
               m_objLogFile.LogError(CLASS_NAME, "DecryptXMLFile", ex.Message);
               returnString = string.Empty;
           }
           return returnString;
       }

       /// <summary>
       /// Returns true for anything not beginning with "&lt;?xml", including an empty path, a
       /// missing file, and XML with leading whitespace or no declaration; xmlString stays null in
       /// the first two cases.
       /// </summary>
       internal bool IsXmlEncrypted(string p_filePath , out string xmlString)
       {
           bool isXmlEncrypted = true ;
           xmlString = null;
           if (!string.IsNullOrEmpty(p_filePath) && File.Exists(p_filePath))
           {
               // Reads the whole file as text even when it is ciphertext; the caller reopens it to
               // decrypt.
               xmlString = File.ReadAllText(p_filePath);
               if (xmlString.StartsWith("<?xml"))
               {
                   isXmlEncrypted = false;
               }
           }
           return isXmlEncrypted;
       }

      #endregion

       #region AsposeLicenseValidation
       /// <summary>
       /// Reverses the XOR transform on the license file and passes the result to Aspose.Email's
       /// License.SetLicense; it returns true only if reading, transforming and SetLicense all
       /// finish without an exception.
       /// </summary>
       public bool IsValidAsposeLicense(string LicPath)
        {
            bool IsValidAsposeLicense = false;
            try
            {
                if (string.IsNullOrEmpty(LicPath) || !File.Exists(LicPath))
                {
                    m_objLogFile.LogError(CLASS_NAME, " === IsValidAsposeLicense ===> License file not exists.", "");
                    return IsValidAsposeLicense;
                }
                byte[] bt = File.ReadAllBytes(LicPath);
                // A file longer than AsposeEncryptionKEY makes the transform throw, and the catch
                // turns that into false.
                MemoryStream ms = new MemoryStream(EncryptDecryptLicense(bt, AsposeEncryptionKEY));
                Aspose.Email.License objAsposeLicense = new Aspose.Email.License();
                // Makes sure SetLicense reads the stream from its first byte.
                ms.Position = 0;
                objAsposeLicense.SetLicense(ms);
            }
            catch (Exception)
            {
                // No exception detail is logged; the failure shows only as false.
                return IsValidAsposeLicense = false;
            }
            return IsValidAsposeLicense = true;
        }

        /// <summary>
        /// Writes the file IsValidAsposeLicense expects by applying the same XOR transform to a
        /// plain license; exceptions reach the caller.
        /// </summary>
        public void EncryptAsposeLicFile(string LicFile, string EncryptedFile)
        {
            try
            {

                byte[] bt = File.ReadAllBytes(LicFile);
                File.WriteAllBytes(EncryptedFile, EncryptDecryptLicense(bt, AsposeEncryptionKEY));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// XORs byte i of the input with byte i of pkey, so running it twice with the same key
        /// restores the input: 0x3C ^ 0x5A = 0x66 and 0x66 ^ 0x5A = 0x3C. pkey must be at least as
        /// long as licBytes or an IndexOutOfRangeException is thrown; empty input gives an empty
        /// array.
        /// </summary>
        private byte[] EncryptDecryptLicense(byte[] licBytes, byte[] pkey)
        {
            byte[] temp = new byte[licBytes.Length];
            for (int i = 0; i < licBytes.Length; i++)
            {
                // The XOR of two bytes is an int from 0 to 255, so Convert.ToByte cannot overflow.
                temp[i] = Convert.ToByte(licBytes[i] ^ pkey[i]);
            }
            return temp;
        }
        #endregion

        #region MailBeeLicenseValidation
        public bool IsValidMailBeeLicense(String license_version = "")
        {

            String user_method = "IsValidMailBeeLicense";
            bool license = false;
            try
            {
                // A null or empty version uses the fallback chain in the else branch instead of
                // the switch.
                if (!String.IsNullOrEmpty(license_version))
                {
                    switch (license_version)
                    {
                        case "8.1.2.456":
                            MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V8_PLACEHOLDER";
                            license = true;
                            break;
                        case "7.2.2.366":
                            MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V7_PLACEHOLDER";
                            license = true;
                            break;
                        case "5.6":
                            MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V5_PLACEHOLDER";
                            license = true;
                            break;
                        // Unrecognised versions get the same key as 8.1.2.456.
                        default:
                            MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V8_PLACEHOLDER";
                            license = true;
                            break;
                    }

                    if (license == false)
                    {
                        m_objLogFile.LogError(CLASS_NAME, user_method, " ===> License is Invalid.");
                    }
                }
                else
                {
                    try
                    {
                        // The chain moves to the next key only when this assignment throws.
                        MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V8_PLACEHOLDER";
                        license = true;
                    }
                    catch (Exception)
                    {
                        try
                        {
                            MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V7_PLACEHOLDER";
                            license = true;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                MailBee.Global.LicenseKey = "MAILBEE_LICENSE_KEY_V5_PLACEHOLDER";
                                license = true;
                            }
                            catch (Exception ex2)
                            {
                                // Reached only when all three assignments throw; license stays
                                // false.
                                m_objLogFile.LogError(CLASS_NAME, user_method, ex2.ToString());
                                m_objLogFile.LogError(CLASS_NAME, user_method, " ===> License is invalid.");

                            }

                        }
                    }

                    if (license == false)
                    {
                        m_objLogFile.LogError(CLASS_NAME, user_method, " ===> License is Invalid.");
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, user_method, ex.ToString());
                m_objLogFile.LogError(CLASS_NAME, user_method, " ===> License is invalid.");
            }

            return license;
        }
        #endregion

        #region IDisposable Members
       /// <summary>
       /// Empty, so a using block around an instance releases nothing.
       /// </summary>
       public void Dispose()
        {
        }
        #endregion
    }
}
