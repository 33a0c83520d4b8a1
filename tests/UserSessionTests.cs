/*
 * Exercises ApplicationUserInformation's session list for one user. It covers adding within a
 * connection limit, refusing duplicates, evicting by login time, and refreshing or timing out
 * sessions.
 */
using System;
using LandeNex.UserInformation;
using Xunit;

namespace LandeNex.Tests
{
    public class UserSessionTests
    {
        [Fact]
        public void SessionsOfAUserAreKeptWithinTheLimit()
        {
            // The constructor registers the first session, so one AddSession later brings the
            // count to 2.
            var lvUser = new CheckUserinformation.ApplicationUserInformation("jane", "s1");
            lvUser.MaxNumberofConnectionsForOneUser = 2;

            Assert.True(lvUser.AddSession("s2"));
            Assert.Equal("jane", lvUser.UserName);
            Assert.Equal(2, lvUser.NumberOfConnections);

            // At the limit of 2, adding s3 still succeeds: s1, the first session, is dropped to
            // make room, so the count stays 2.
            Assert.True(lvUser.AddSession("s3"));
            Assert.Equal(2, lvUser.NumberOfConnections);
            Assert.False(lvUser.SessionAlreadyExists("s1"));
            Assert.True(lvUser.SessionAlreadyExists("s3"));

            Assert.True(lvUser.RemoveSessionForUser("s2"));
            // Removing a session that is already gone returns false rather than throwing.
            Assert.False(lvUser.RemoveSessionForUser("s2"));
            lvUser.ClearAll();
            Assert.Equal(0, lvUser.NumberOfConnections);
        }

        [Fact]
        public void ASessionAlreadyHeldIsNotAddedTwice()
        {
            var lvUser = new CheckUserinformation.ApplicationUserInformation("jane", "s1");
            lvUser.MaxNumberofConnectionsForOneUser = 2;
            lvUser.AddSession("s2");

            // Repeating a session the user already holds returns false and evicts nothing, so s1
            // survives.
            Assert.False(lvUser.AddSession("s2"));
            Assert.Equal(2, lvUser.NumberOfConnections);
            Assert.True(lvUser.SessionAlreadyExists("s1"));
        }

        [Fact]
        public void TheOldestLoginIsRemovedFirst()
        {
            var lvUser = new CheckUserinformation.ApplicationUserInformation();
            lvUser.MaxNumberofConnectionsForOneUser = 3;
            lvUser.Add("jane", "late", DateTime.Now);
            // Eviction goes by login time, not by insertion order: "early" was added second but is
            // five minutes older, so it is the one removed.
            lvUser.Add("jane", "early", DateTime.Now.AddMinutes(-5));

            Assert.True(lvUser.RemoveOldestSessionForUser());
            Assert.False(lvUser.SessionAlreadyExists("early"));
            Assert.True(lvUser.SessionAlreadyExists("late"));
        }

        [Fact]
        public void KeepAliveAndTimeOuts()
        {
            var lvUser = new CheckUserinformation.ApplicationUserInformation();
            lvUser.MaxNumberofConnectionsForOneUser = 3;
            lvUser.Add("jane", "idle", DateTime.Now.AddMinutes(-30));
            lvUser.Add("jane", "active", DateTime.Now.AddMinutes(-30));

            // Both sessions start 30 minutes old. Refreshing "active" keeps it, while "idle" is
            // gone after these calls, so the refresh path also drops sessions past the timeout.
            Assert.True(lvUser.UpdateSessionAlive("active"));
            Assert.False(lvUser.UpdateSessionAlive("unknown"));
            Assert.False(lvUser.SessionAlreadyExists("idle"));
            Assert.True(lvUser.SessionAlreadyExists("active"));

            // With a negative timeout, cleanup is expected to remove nothing and to return 0.
            lvUser.SessionTimeoutInMinutes = -1;
            Assert.Equal(0, lvUser.CleanUpTimedOutSessions());
        }
    }
}
