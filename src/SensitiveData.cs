using System;
using System.Linq;
using System.Text.RegularExpressions;
using NLog;

namespace LandeNex
{
    public static class SensitiveData
    {

        static private string ovSenstiveData = "";
        static private bool HasChecked = false;

 
             /// <summary> check for sensitive data </summary>
        /// <param name="argLine">logging line </param> 
        /// <returns> adjusted logging line </returns>
        public static string CheckforSensitiveData(string argLine)
        {
            string[] lsFields;

            if (!HasChecked)
            {
                ConMan.GetSensitiveFieldsConfig(out ovSenstiveData);
                HasChecked = true;
            }

            if (ovSenstiveData.Length > 0)
            {

                lsFields = ovSenstiveData.Split(',');

                foreach (string logField in lsFields)
                {
                    argLine = PurgeLine(logField, argLine);
                }

                return argLine;
            }
            else
                return argLine;
        }


        /// <summary> check for sensitive data </summary>
        /// <param name="argLine">logging line </param> 
        /// <param name="AllData">log all </param> Any will remove the digits
        /// <returns> adjusted logging line </returns>
        public static string CheckforSensitiveData(string argLine, bool AllData)
        {
            if (AllData == false)
                return CheckforSensitiveData(argLine);

            if (!HasChecked)
            {
                ConMan.GetSensitiveFieldsConfig(out ovSenstiveData);
                HasChecked = true;
            }

            if (ovSenstiveData.Length > 0)
            {     
                return Regex.Replace(argLine, "[0-9]{2,}", "#");                
            }
            else
                return argLine;
        }


        /// <summary> Purge Line check</summary>
        /// <param name="argFieldName">Field name check is perform against</param> 
        /// <param name="argLine">logging line </param> 
        /// <returns> adjusted logging line </returns>
        private static string PurgeLine(string argFieldName,string argLine)
        {
            if (argLine.Contains(argFieldName)== true)
                return Regex.Replace(argLine, "[0-9]{2,}", "#");

            return argLine;
        }
   
    }
}
