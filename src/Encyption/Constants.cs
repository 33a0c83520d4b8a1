using System;

namespace LandeNex.Encyption
{
    /// <summary>
    /// defines constants that support security and encyption operations throught the program
    /// </summary>
    public class Constants
    {
        ///string set to zero group GUID
        public static readonly Guid GroupZero = new Guid("00000000-0000-0000-0000-000000000000");
    }
}
