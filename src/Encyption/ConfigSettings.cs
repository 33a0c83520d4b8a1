using System.Configuration;

namespace LandeNex.Encyption
{
    /// <summary>
    /// This class converts config file values atributes into required system defaults.
    /// </summary>

    public class ConfigSettings
    {
        /// <summary>
        /// GetTheEncString(): gets the current value of the encription string used by the Secure Class.
        /// </summary>
        /// <returns>The configured encryption key.</returns>
        public static string  GetTheEncString()
        {
            string s2 = ConfigurationManager.AppSettings["SECENCKEY"];
            return s2;
        }

        /// <summary>
        /// ConfigSettings: constructor for the ConfigSettings Class.
        /// </summary>
        public ConfigSettings()
        { }

    }
}
