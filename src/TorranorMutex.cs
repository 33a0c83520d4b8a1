using System;
using System.Linq;
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;
using NLog;

namespace LandeNex
{
    public class TorranorMutex
    {
        private static Mutex mutex;

        public static bool CreateMutex(bool Global, string Name)
        {
            // If opening a global mutex, prepend the name with "Global\\"
            string MutexName = "";
            if (Global)
            {
                MutexName = String.Format(@"Global\{{{0}}}", Name);
            }
            else
            {
                MutexName = String.Format(@"{{{0}}}", Name);
            }


            // MutexAccessRule grants everyone (security identifier S-1-1-0) 'FullControl' rights
            // to the mutex, so that it can be opened from other accounts.
            MutexAccessRule mutexRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                              MutexRights.FullControl, AccessControlType.Allow);


            // MutexSecurity allows access to mutexes to be configured. 

            MutexSecurity mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(mutexRule);

            bool CreatedNew = false;

            try
            {
                mutex = new Mutex(true, MutexName, out CreatedNew, mutexSecurity);
                return CreatedNew;

            }
            catch (System.Threading.AbandonedMutexException)
            {
                return false;
            }
        }

        public static void ReleaseMutex()
        {
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
                mutex = null;
            }
        }
    }

}
