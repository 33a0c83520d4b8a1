/*
 * Checks per-application encryption in CryptoAPI_Wrapper. CryptoAPI_SetupEncryptTorranorData
 * prepares an application id, CryptoAPI_EncryptTorranorData then turns text into Base64 cipher
 * text, and CryptoAPI_DecryptTorranorData restores it only under the same id. Each call returns 0
 * on success and a non-zero code otherwise.
 */
using Xunit;

namespace LandeNex.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void ApplicationDataIsEncryptedAndDecrypted()
        {
            TestSettings.Use();
            string lvEncrypted, lvDecrypted;

            Assert.Equal(0, CryptoAPI_Wrapper.CryptoAPI_SetupEncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian));
            Assert.Equal(0, CryptoAPI_Wrapper.CryptoAPI_EncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian,
                CryptoAPI_Wrapper.eAPPLICATION_TYPE.eWeb, "Card 4111 1111", out lvEncrypted));
            Assert.NotEqual("Card 4111 1111", lvEncrypted);
            // The result is Base64 whose decoded bytes must not carry the card digits, so a plain
            // Base64 encoding of the text would fail this check.
            Assert.DoesNotContain("4111", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(lvEncrypted)));

            // Setup runs again before decrypting, and decryption under the same id then returns
            // the original text.
            Assert.Equal(0, CryptoAPI_Wrapper.CryptoAPI_SetupEncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian));
            Assert.Equal(0, CryptoAPI_Wrapper.CryptoAPI_DecryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian, lvEncrypted, out lvDecrypted));
            Assert.Equal("Card 4111 1111", lvDecrypted);
        }

        [Fact]
        public void DataIsRefusedUnderAnotherKeyOrWithoutOne()
        {
            TestSettings.Use();
            string lvEncrypted, lvDecrypted;
            CryptoAPI_Wrapper.CryptoAPI_SetupEncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian);
            CryptoAPI_Wrapper.CryptoAPI_SetupEncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eAtlas);
            CryptoAPI_Wrapper.CryptoAPI_EncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eGuardian,
                CryptoAPI_Wrapper.eAPPLICATION_TYPE.eDesktop, "secret", out lvEncrypted);

            // Text encrypted under eGuardian fails to decrypt under eAtlas even though both were
            // set up, and the out value is left as an empty string.
            Assert.NotEqual(0, CryptoAPI_Wrapper.CryptoAPI_DecryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eAtlas, lvEncrypted, out lvDecrypted));
            Assert.Equal("", lvDecrypted);
            // eCuteFtp has had no setup call in this test, and encrypting for it is refused.
            Assert.NotEqual(0, CryptoAPI_Wrapper.CryptoAPI_EncryptTorranorData(CryptoAPI_Wrapper.eAPPLICATION_ID.eCuteFtp,
                CryptoAPI_Wrapper.eAPPLICATION_TYPE.eDesktop, "secret", out lvEncrypted));
        }
    }
}
