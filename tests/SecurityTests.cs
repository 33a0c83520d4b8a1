/*
 * Checks string encryption in Security and Secure, which give the same cipher text for the same
 * text and key. It also covers a URL-safe variant, twenty-minute time stamps and the key read from
 * the running program's configuration. LicensingInfo encrypts its fields into KeyInformation
 * through SetDataEnc, and the constructor decodes them when given the same key.
 */
using System;
using LandeNex.Encyption;
using LandeNex.Licensing;
using Xunit;

namespace LandeNex.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void EncryptedTextDecryptsWithItsKey()
        {
            string lvEncrypted = Security.EncryptString("Account 12345", "key-one");

            Assert.NotEqual("Account 12345", lvEncrypted);
            Assert.Equal("Account 12345", Security.DecryptString(lvEncrypted, "key-one"));
            // Encryption is repeatable: the same text and key give the same output, and Secure
            // decrypts what Security produced.
            Assert.Equal(lvEncrypted, Secure.EncryptString("Account 12345", "key-one"));
            Assert.Equal("Account 12345", Secure.DecryptString(lvEncrypted, "key-one"));
            // Changing the key changes the cipher text.
            Assert.NotEqual(lvEncrypted, Security.EncryptString("Account 12345", "key-two"));
        }

        [Fact]
        public void UrlKeyEncryptionIsUrlSafeAndDecrypts()
        {
            string lvText = "user=jane&amount=99.95?";
            string lvEncrypted = Security.EncryptStringToUrlKey(lvText, "url-key");

            // The URL form leaves out +, / and =, which would need escaping in a query string.
            Assert.DoesNotContain("+", lvEncrypted);
            Assert.DoesNotContain("/", lvEncrypted);
            Assert.DoesNotContain("=", lvEncrypted);
            Assert.Equal(lvText, Security.DecryptStringFromUrlKey(lvEncrypted, "url-key"));
            // Text that is not a URL token makes DecryptStringFromUrl throw.
            Assert.ThrowsAny<Exception>(() => Security.DecryptStringFromUrl("not a token"));
        }

        [Fact]
        public void TimeStampsAreValidForTwentyMinutes()
        {
            Assert.True(Secure.TimeStampIsValid(Secure.MakeTimeStamp()));
            // Stamps use the yyyyMMdd HH:mm:ss form. A stamp 19 minutes old is still valid and one
            // 21 minutes old is not, and text in any other form is refused.
            Assert.True(Secure.TimeStampIsValid(DateTime.Now.AddMinutes(-19).ToString("yyyyMMdd HH:mm:ss")));
            Assert.False(Secure.TimeStampIsValid(DateTime.Now.AddMinutes(-21).ToString("yyyyMMdd HH:mm:ss")));
            Assert.False(Secure.TimeStampIsValid("not a time stamp"));
        }

        [Fact]
        public void ConfiguredKeyComesFromTheCallersConfig()
        {
            // The key comes from the configuration of the running program, so the test project's
            // config must hold the expected value.
            string lvKey = ConfigSettings.GetTheEncString();

            Assert.Equal("TestSecretKey42", lvKey);
            Assert.Equal("secret", Secure.DecryptString(Secure.EncryptString("secret", lvKey), lvKey));
        }

        [Fact]
        public void LicenceDataEncodesAndDecodes()
        {
            LicensingInfo lvInfo = new LicensingInfo();
            lvInfo.DateTimeStamp = "20241201 10:00:00";
            lvInfo.ApplicationName = ApplicationNames.WEBREVIEW;
            lvInfo.UniqueKey = "U-42";
            lvInfo.Valid = true;
            lvInfo.NumberOfUsers = 25;
            // SetDataEnc fills KeyInformation and replaces UniqueKey with its encrypted form.
            lvInfo.SetDataEnc("licence-key");

            LicensingInfo lvDecoded = new LicensingInfo(lvInfo.KeyInformation, "licence-key");

            Assert.Equal("20241201 10:00:00", lvDecoded.DateTimeStamp);
            Assert.Equal("WebReview", lvDecoded.ApplicationName);
            Assert.Equal("U-42", lvDecoded.UniqueKey);
            Assert.True(lvDecoded.Valid);
            Assert.Equal(25, lvDecoded.NumberOfUsers);
            // The stored UniqueKey is encrypted text, which Secure.DecryptString turns back into
            // the plain key.
            Assert.Equal("U-42", Secure.DecryptString(lvInfo.UniqueKey, "licence-key"));
            // The constant's value is the text WebReview, and the constant appears in
            // ApplicationList.
            Assert.Contains(ApplicationNames.WEBREVIEW, ApplicationNames.ApplicationList);
        }
    }
}
