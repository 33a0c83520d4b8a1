/*
 * Keeps an in-memory record of the sessions open for one user name, capping how many may be open
 * at once and dropping those idle too long. ApplicationUserInformation holds a list of
 * ApplicationUserSessionInfo entries. Add admits a session, first evicting the one with the
 * earliest initial login when the cap is reached. UpdateSessionAlive refreshes a session's last
 * access and then purges expired ones. The cap and timeout are public fields read on each call, so
 * a change applies from the next Add or cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.SessionState;

namespace LandeNex.UserInformation
{
    public class CheckUserinformation
    {
        public class ApplicationUserInformation
        {
            private string ovUserName;
            public int MaxNumberofConnectionsForOneUser = 1;
            public int SessionTimeoutInMinutes = 20;
            private List<ApplicationUserSessionInfo> ovUserSessions;

            public ApplicationUserInformation()
            {
                ovUserSessions = new List<ApplicationUserSessionInfo>();
            }

            public ApplicationUserInformation(string argUserName, string argSession) : this()
            {
                this.Add(argUserName, argSession);
            }

            public bool SessionAlreadyExists(string argSession)
            {
                // Compares session strings with ==, which is ordinal and case-sensitive.
                return ovUserSessions.Find(item => item.Session == argSession) != null;
            }

            public class ApplicationUserSessionInfo
            {
                public string Session;
                public DateTime InitialLogin;
                public DateTime LastAccess;
            }

            /// <summary>
            /// Overwrites the stored user name on every call. Example with the cap at 1 and session
            /// "A" open: adding "B" evicts "A", the count drops to 0, and "B" is added (true);
            /// adding "A" again while it is open evicts nothing and, since 1 &lt; 1 fails, returns
            /// false without duplicating it. With a cap of 0 or less, an empty list still accepts
            /// one session through the NumberOfConnections == 0 branch.
            /// </summary>
            public bool Add(string argUserName, string argSession, DateTime argInitialLogin)
            {
                bool lvAdded = false;

                ovUserName = argUserName;

                // if we are here we may need to clear out session for this user
                // thus freeing up space for our new session if we exceed the alloted quota
                // But we don't need to because within this window a session is already available
                if (NumberOfConnections >= MaxNumberofConnectionsForOneUser && !SessionAlreadyExists(argSession))
                {
                    RemoveOldestSessionForUser();
                }

                if (NumberOfConnections == 0 || (NumberOfConnections < MaxNumberofConnectionsForOneUser && !SessionAlreadyExists(argSession)))
                {
                    ApplicationUserSessionInfo lvApplicationUserSessionInfo = new ApplicationUserSessionInfo();
                    lvApplicationUserSessionInfo.Session = argSession;
                    lvApplicationUserSessionInfo.InitialLogin = argInitialLogin;
                    lvApplicationUserSessionInfo.LastAccess = lvApplicationUserSessionInfo.InitialLogin;
                    ovUserSessions.Add(lvApplicationUserSessionInfo);
                    lvAdded = true;
                }

                return lvAdded;
            }

            public bool Add(string argUserName, string argSession)
            {
                return this.Add(argUserName, argSession, DateTime.Now);
            }

            public bool AddSession(string argSession)
            {
                return this.Add(ovUserName, argSession);
            }

            public bool RemoveSessionForUser(string argSession)
            {
                bool lvSessionRemoved = false;

                ApplicationUserSessionInfo lvApplicationUserSessionInfo = ovUserSessions.Find(item => item.Session == argSession);

                if (lvApplicationUserSessionInfo != null)
                {
                    ovUserSessions.Remove(lvApplicationUserSessionInfo);
                    lvSessionRemoved = true;
                }

                return lvSessionRemoved;
            }

            public bool RemoveOldestSessionForUser()
            {
                bool lvSessionRemoved = false;

                if (ovUserSessions.Count > 0)
                {
                    // Picks by InitialLogin, not LastAccess, so a long-lived but active session is
                    // evicted before a newer idle one; OrderBy is stable, so ties go to the
                    // earliest added.
                    ApplicationUserSessionInfo lvApplicationUserSessionInfo = ovUserSessions.OrderBy(item => item.InitialLogin).First();

                    if (lvApplicationUserSessionInfo != null)
                    {
                        ovUserSessions.Remove(lvApplicationUserSessionInfo);
                        lvSessionRemoved = true;
                    }
                }

                return lvSessionRemoved;
            }

            public void ClearAll()
            {
                ovUserSessions.Clear();
            }

            public bool UpdateSessionAlive(string argSession)
            {
                bool lvResult = false;

                ApplicationUserSessionInfo lvApplicationUserSessionInfo = ovUserSessions.Find(item => item.Session == argSession);

                if (lvApplicationUserSessionInfo != null)
                {
                    lvApplicationUserSessionInfo.LastAccess = DateTime.Now;
                    lvResult = true;
                }

                // Runs after the refresh, so the session just touched is never removed by it;
                // other idle sessions may be.
                CleanUpTimedOutSessions();

                return lvResult;
            }

            public int CleanUpTimedOutSessions()
            {
                // Removal uses a strict <: with a 20-minute timeout at 10:30 the cutoff is 10:10,
                // so a session last used at 10:09 goes and one used at 10:10 stays.
                DateTime lvTimeout = DateTime.Now.AddMinutes(-SessionTimeoutInMinutes);

                ovUserSessions.RemoveAll(item => item.LastAccess < lvTimeout);

                return ovUserSessions.Count;
            }

            public string UserName
            {
                get { return ovUserName; }
            }

            public int NumberOfConnections
            {
                get { return ovUserSessions.Count; }
            }
        }
    }
}
