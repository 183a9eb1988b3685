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

        /// <summary>
        /// Both singletons are created lazily without locking.
        /// </summary>
        private static StructureUser emptyUser;
        private static StructureUser currentUser;

        
        public StructureUser()
        {
            fullName = String.Empty;
        }

        public StructureUser(LormeNix.Infrastructure.SecurityFramework.Entity.User user)
        {
            // A null user, or one with no full name, gives an empty string rather than null.
            if (user != null && !string.IsNullOrEmpty(user.FullName))
            {
                fullName = user.FullName;
            }
            else
            {
                fullName = string.Empty;
            }
        }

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
                // Once a name has been resolved it is cached for the rest of the process, so
                // logging in as a different user later still returns the first user's name.
                if (currentUser == null)
                {
                    if (ConfigurationRouter.ReadFromDB && LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.IsUserLoggedOn(LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId))
                    {
                        currentUser = new StructureUser(ManagerBCMapper.Instance.GetManagerBC<LormeNix.Infrastructure.LogonComponent.BusinessManagers.UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().Get(LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId, null));
                    }
                }
                // When nobody is logged on, an empty user is cached, so a later logon is not
                // picked up by this property.
                if (currentUser == null)
                    currentUser = new StructureUser();

                return currentUser;
            }
        }
    }
}
