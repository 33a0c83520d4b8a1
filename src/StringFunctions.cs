/*
 * Whitelist checks for entered strings, each a single anchored regex over allowed characters, plus
 * a weighted-digit checksum on nine-digit numbers. The methods differ in the characters they allow
 * and in how they treat an empty string.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using LandeNex;

namespace LandeNex
{
    public class StringFunctions
    {
        // checks a string for allowed characters
        public static Boolean ValidateStringInput(string inString)
        {
            Boolean bStringEntered = false;

            // An empty string returns false here even though the pattern alone would match it; a
            // null argument throws.
            if(inString.Length > 0)
            {
                // \s admits tabs and line breaks as well as spaces.
                bStringEntered = Regex.IsMatch(inString, @"^[A-Za-z0-9\s()\-_:@&*?/]*$");
            }

            return bStringEntered;
        }

        public static Boolean ValidateUserID(string inString)
        {
            Boolean bStringEntered = false;

            if(inString.Length > 0)
            {
                bStringEntered = Regex.IsMatch(inString, @"^[A-Za-z0-9\s\-_*?']*$");
            }

            return bStringEntered;
        }


        public static Boolean StringHasOnlyGoodCharacters(string argValueToTest)
        {
            // There is no length check, so an empty string passes.
            return Regex.IsMatch(argValueToTest, @"^[A-Za-z0-9\s()\-_:&,'.@$?*]*$");
        }

        //Add {},;% To List #21394
        public static Boolean StringHasOnlyGoodCharactersPassword(string argValueToTest)
        {
            // An empty string also passes; characters listed twice, such as ':' and '&', change
            // nothing in a character class.
            return Regex.IsMatch(argValueToTest, @"^[A-Za-z0-9\s(){}:;%\-_:&,'.!@$#^&£+=~?*|]*$");
        }

        /// <summary>
        /// Same set as StringHasOnlyGoodCharacters plus '|', '/' and '\', so both slash styles
        /// pass; an empty string passes.
        /// </summary>
        public static Boolean StringHasOnlyGoodCharactersPath(string argValueToTest)
        {
            //Added a double backslash to regex in the set up of [V1BNKG-16880]
            return Regex.IsMatch(argValueToTest, @"^[A-Za-z0-9\s()\-_:&,'.@$?*|/\\]*$");
        }

        /// <summary>
        /// checks string for only numbers
        /// </summary>
        /// <param name="argValueToTest">string to test</param>
        /// <returns>good == true</returns>
        public static Boolean StringHasOnlyNumbericalValues(string argValueToTest)
        {
            // [0-9] admits only ASCII digits, so other Unicode digits fail.
            if (argValueToTest.Length > 0)
                return Regex.IsMatch(argValueToTest, @"^[0-9]+$");
            else
                return false;
        }

        /// <summary>
        /// Valid means nine ASCII digits whose products with the weights 3, 7, 1 (repeating) sum to
        /// a multiple of 10. Example: "111000025" gives 3+7+1+0+0+0+0+14+5 = 30, which is valid;
        /// with a last digit of 6 the sum is 31, which is invalid.
        /// </summary>
        public static Boolean ABARTValid(string argValueToTest)
        {
            var valid = false;
            int[] weights = { 3, 7, 1 };
            Int32 checksum = 0;
            if (argValueToTest.Length == 9 && StringHasOnlyNumbericalValues(argValueToTest))
            {
                for (int i = 0; i < 9; i++)
                {
                    // Subtracting '0' turns the character into its digit value.
                    checksum += (argValueToTest[i] - '0') * weights[i % 3];
                }
                valid = checksum % 10 == 0;
            }
            return valid;
        }
    }
}
