/*
 * Holds a user's full name in a serializable form and supplies two shared instances: a cached
 * blank user and the logged-on user. CurrentUser loads the logged-on user's record through the
 * user manager. It caches the result together with the id it was built for.
 */
using System;
using Daldaren.Configuration;
using LormeNix.Infrastructure.ManagerBC;

namespace Daldaren.SuiteHelpers
{
    [Serializable]
    public class StructureUser
    {

        private string fullName;
        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        private static StructureUser emptyUser;
        private static StructureUser currentUser;
        /// <summary>
        /// Typed as object and compared with object.Equals, so two boxed copies of the same id
        /// count as a match.
        /// </summary>
        private static object currentUserId;

        
        public StructureUser()
        {
            fullName = String.Empty;
        }

        /// <summary>
        /// A null user or an empty full name gives an empty string. Neither constructor leaves
        /// FullName null.
        /// </summary>
        public StructureUser(LormeNix.Infrastructure.SecurityFramework.Entity.User user)
        {
            if (user != null && !string.IsNullOrEmpty(user.FullName))
            {
                fullName = user.FullName;
            }
            else
            {
                fullName = string.Empty;
            }
        }

        /// <summary>
        /// Created lazily without a lock. Every caller shares this instance, so setting its
        /// FullName changes it for all of them.
        /// </summary>
        public static StructureUser EmptyUser
        {
            get
            {
                if (emptyUser == null)
                    emptyUser = new StructureUser();
                return emptyUser;
            }
        }

        public static StructureUser CurrentUser
        {
            get
            {
                // A resolved name is cached for the logged-on user id and resolved again
                // when a different user logs on.
                if (ConfigurationRouter.ReadFromDB && LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.IsUserLoggedOn(LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId))
                {
                    object loggedInUserId = LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId;
                    if (currentUser == null || !object.Equals(currentUserId, loggedInUserId))
                    {
                        currentUser = new StructureUser(ManagerBCMapper.Instance.GetManagerBC<LormeNix.Infrastructure.LogonComponent.BusinessManagers.UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().Get(LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId, null));
                        currentUserId = loggedInUserId;
                    }
                    return currentUser;
                }
                // When nobody is logged on, an empty user is returned without being cached,
                // so a later logon is picked up by this property.
                return new StructureUser();
            }
        }
    }
}
