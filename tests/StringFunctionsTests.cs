/*
 * Checks the StringFunctions validators against sample inputs. They cover character filters for
 * free text, user IDs, passwords and paths, a digits-only test, and a routing-number check that
 * rejects a wrong length, a letter or a failing checksum.
 */
using Xunit;

namespace LandeNex.Tests
{
    public class StringFunctionsTests
    {
        [Fact]
        public void InputIsCheckedForAllowedCharacters()
        {
            Assert.True(StringFunctions.ValidateStringInput("Batch 12 (A-1): ok?"));
            Assert.False(StringFunctions.ValidateStringInput("<script>"));
            // Empty input is rejected here, and also for user IDs and digits-only values, so an
            // empty string never counts as valid by default.
            Assert.False(StringFunctions.ValidateStringInput(""));

            Assert.True(StringFunctions.ValidateUserID("o'brien_01"));
            // An apostrophe and an underscore are allowed in user IDs, but '@' is not.
            Assert.False(StringFunctions.ValidateUserID("jane@bank"));
            Assert.False(StringFunctions.ValidateUserID(""));

            Assert.True(StringFunctions.StringHasOnlyGoodCharacters("Smith, J. $10.00"));
            Assert.False(StringFunctions.StringHasOnlyGoodCharacters("a;b"));

            // The password set is wider than the general one: braces, semicolon, percent and pound
            // pass, though the semicolon fails above, yet angle brackets are still refused.
            Assert.True(StringFunctions.StringHasOnlyGoodCharactersPassword("P@ss{w0rd};%£"));
            Assert.False(StringFunctions.StringHasOnlyGoodCharactersPassword("pass<word>"));

            Assert.True(StringFunctions.StringHasOnlyGoodCharactersPath(@"C:\Data\Common/file.txt"));
            Assert.False(StringFunctions.StringHasOnlyGoodCharactersPath("file\"name"));
        }

        [Fact]
        public void NumbersAreDigitsOnly()
        {
            Assert.True(StringFunctions.StringHasOnlyNumbericalValues("0123"));
            Assert.False(StringFunctions.StringHasOnlyNumbericalValues("12a"));
            Assert.False(StringFunctions.StringHasOnlyNumbericalValues(""));
        }

        [Fact]
        public void RoutingNumbersPassTheChecksum()
        {
            Assert.True(StringFunctions.ABARTValid("011000015"));
            // All zeros is accepted, so the check does not reject a number just for being zero.
            Assert.True(StringFunctions.ABARTValid("000000000"));
            Assert.False(StringFunctions.ABARTValid("123456789"));
            Assert.False(StringFunctions.ABARTValid("01100001"));
            Assert.False(StringFunctions.ABARTValid("01100001A"));
        }
    }
}
