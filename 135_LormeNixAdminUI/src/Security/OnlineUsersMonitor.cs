using System.Collections.Generic;
using LormeNix.Admin.UI.Services;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Windows.Threading;
using System;
using System.Collections.ObjectModel;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Singleton that keeps track of all currently logged users.
    /// </summary>
    public class OnlineUsersMonitor
    {
        /// <summary>
        /// Store for the online users
        /// </summary>
        private EntityCollection<User> _users;

        /// <summary>
        /// The timer to check periodically who is online
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// The instance where we keep track of the users.
        /// </summary>
        private static OnlineUsersMonitor _instance = new OnlineUsersMonitor();

        /// <summary>
        /// The interval to check for new users logins and logout
        /// </summary>
        private const int INTERVAL_SECONDS = 10;

        /// <summary>
        /// Singleton instance of the tracker.
        /// </summary>
        public static OnlineUsersMonitor Instance { get { return _instance; } }

        /// <summary>
        /// Singleton constructor
        /// </summary>
        private OnlineUsersMonitor()
        {
            // The collection instance is created once and never replaced, so bindings to
            // OnlineUsers stay valid across refreshes.
            _users = new EntityCollection<User>();
            // A DispatcherTimer ticks on the dispatcher thread it was created on, so the
            // collection is changed on that thread only.
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, INTERVAL_SECONDS);
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Triggers periodically to keep the collection of logged users upto date.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            LoginSecurityService loginService = new LoginSecurityService();
            IList<User> latest = loginService.GetListUsers();
            List<User> toBeRemoved = new List<User>();
            // Removals are gathered first because removing from the collection while enumerating
            // it would throw.
            foreach (User u in (Collection<User>)_users)
            {
                //if we can't find him in the server's list, we need to remove him as he has logged out
                if (!latest.Contains(u))
                {
                    // Membership is decided by Contains, so it depends on how User defines
                    // equality; without value equality every tick would replace every user.
                    toBeRemoved.Add(u);
                }
            }
            // Logged-out users are removed before new ones are added, so an entry present in both
            // lists is kept rather than duplicated.
            foreach (User u in toBeRemoved)
            {
                ((Collection<User>)_users).Remove(u);
            }
            // Existing entries are kept in place and only missing ones appended, so the grid
            // selection survives a refresh.
            foreach (User u in latest)
            {
                //any new logged user is added to the collection
                if (!((Collection<User>)_users).Contains(u))
                {
                    ((Collection<User>)_users).Add(u);
                }
            }
        }

        /// <summary>
        /// The collection with all currently online users.
        /// </summary>
        public EntityCollection<User> OnlineUsers { get { return _users; } }

        /// <summary>
        /// Start the monitoring of online users
        /// </summary>
        public void Start()
        {
            if (!_timer.IsEnabled)
            {
                // Without this the list would stay empty for the first ten seconds.
                Timer_Tick(this, new EventArgs()); //trigger an immediate update
                _timer.Start();
            }
        }

        /// <summary>
        /// Stops the monitorign of online users.
        /// </summary>
        public void Stop()
        {
            // Stopping leaves the last known users in the collection; the next Start refreshes it
            // immediately.
            if (_timer.IsEnabled)
            {
                _timer.Stop();
            }
        }
    }
}
