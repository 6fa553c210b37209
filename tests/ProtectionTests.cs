using System.IO;
using TORTEZA.MailExaminerCommon;
using Xunit;

namespace Tests
{
	public class ProtectionTests
	{
		[Fact]
		public void TextAndXmlRoundTripAndLicencesAreRefused()
		{
			FileProtection objProtection = new FileProtection();
			string strCipher = objProtection.EnryptTextWithKey("secret text");
			Assert.NotEqual("secret text", strCipher);
			Assert.Equal("secret text", objProtection.DecryptTextWithKay(strCipher));
			Assert.False(objProtection.IsValidMailBeeLicense());
			Assert.False(objProtection.IsValidMailBeeLicense("8.1.2.456"));
			string strXml = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
			File.WriteAllText(strXml, "<?xml version=\"1.0\"?><a>b</a>");
			Assert.True(objProtection.EncryptXMLFile(strXml));
			Assert.False(File.ReadAllText(strXml).StartsWith("<?xml"));
			Assert.Equal("<?xml version=\"1.0\"?><a>b</a>", objProtection.DecryptXMLFile(strXml));
			string strLic = Path.GetTempFileName();
			File.WriteAllText(strLic, "licence");
			Assert.False(objProtection.IsValidAsposeLicense(strLic));
		}
	}
}
