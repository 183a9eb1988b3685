using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Helper class that gets information of currently logged in user
	/// </summary>
    public static class LoggedInUserHelper
    {
		/// <summary>
		/// Gets the id of the currently logged in user
		/// </summary>
		public static Guid UserId
		{
			get
			{
				return LogonAPI.Instance.CurrentlyLoggedInUserId;
			}
		}
		
		/// <summary>
		/// Gets the username of the currently logged in user
		/// </summary>
        public static string UserName
		{
			get
			{
				// CurrentUser does a fresh lookup on every read, so reading UserName, FullName and
				// Alias costs one lookup each. A missing user gives an empty string, never null.
				return CurrentUser != null ? CurrentUser.UserName : string.Empty;
			}
		}

		/// <summary>
		/// Gets the full name of the currently logged in user
		/// </summary>
        public static string FullName
		{
			get
			{
				return CurrentUser != null ? CurrentUser.FullName : string.Empty;
			}
		}
		
		/// <summary>
		/// Gets the alias of the currently logged in user
		/// </summary>
        public static string Alias
		{
			get
			{
				return CurrentUser != null ? CurrentUser.Alias : string.Empty;
			}
		}
		
		/// <summary>
		/// Gets the cloud ID to use for licensing.
		/// </summary>
		public static string SeatId
		{
			get
			{
				return LormeNixLicensing.AlmedexLicensing.GetMe();
			}
		}

        /// <summary>
        /// Gets a flag indicating whether the current organizational hierarchy contains a single company with a single plant.
        /// </summary>
        public static bool IsSingleCompanyOrganization
        {
            get
            {
                bool retVal = false;

                // The organization counts as single-company only when the root has exactly one
                // child and that child is a facility. A root with no children also returns true,
                // and a missing root returns false.
                IOrganization enterprise = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
                if (enterprise != null)
                {
                    int childCount = 0;
                    retVal = true;
                    foreach (IOrganization child in enterprise.ChildOrganizations)
                    {
                        // A second child, or a first child that is not a facility, ends the check
                        // with false.
                        if (childCount > 0 || !child.IsFacility)
                        {
                            retVal = false;
                            break;
                        }
                        ++childCount;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
		/// Gets the currently logged-in User.
		/// </summary>
		private static User CurrentUser
		{
			get
			{
				// The current user id is looked up with no access-rights check, the same as the
				// per-id lookups below.
				return ((UserManagerBC)ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>()).Get(UserId, null);
			}
		}

		/// <summary>
		/// Gets or sets whether the mapping from userid to facility should be cached in memory.
		/// </summary>
		public static bool CacheUserFacilityMappings
		{
			get
			{
				return _cacheUserFacilityMappings;
			}
			set
			{
				_cacheUserFacilityMappings = value;
			}
		}

		/// <summary>
		/// Gets the user name for the given user Id.
		/// </summary>
		/// <remarks>If the Id is null, the current user is assumed.</remarks>
		/// <remarks>If the Id in not found, the current user is assumed.</remarks>
		/// <param name="userId">The unique user Id.</param>
		/// <returns>The user name.</returns>
		public static string GetUsernameForId(Guid? userId)
		{
			if (userId.HasValue)
			{
				// Bypass the usual LoggedInUser business manager method 
				// because we specifically don't want to check for access rights
				User user = ((UserManagerBC)(ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>())).Get(userId.Value, null); 
				if (user != null)
				{
					return user.UserName ;
				}
			}

			// Both a null id and an unknown id fall back to the current user's name, which may
			// itself be empty.
			return UserName;
		}

		/// <summary>
		/// Gets the full user name for the given user Id.
		/// </summary>
		/// <remarks>If the Id is null, the current user is assumed.</remarks>
		/// <remarks>If the Id in not found, the current user is assumed.</remarks>
		/// <param name="userId">The unique user Id.</param>
		/// <returns>The user full name.</returns>
		public static string GetFullNameForId(Guid? userId)
		{
			return GetFullNameForId(userId, true);
		}

		/// <summary>
		/// Gets the full user name for the given user Id.
		/// </summary>
		/// <remarks>If the Id is null, the current user is assumed.</remarks>
		/// <remarks>If the Id in not found and returnDefaultName parameter is set to true, the current user is assumed.</remarks>
		/// <param name="userId">The unique user Id.</param>
		/// <param name="returnDefaultName">Indicates if the default name should be returned if the user name can't be found</param>
		/// <returns>The user full name.</returns>
		public static string GetFullNameForId(Guid? userId, bool returnDefaultName)
		{
			if (userId.HasValue)
			{
				// Bypass the usual LoggedInUser business manager method 
				// because we specifically don't want to check for access rights
				User user = ((UserManagerBC)(ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>())).Get(userId.Value, null);
				if (user != null)
				{
					return user.FullName;
				}
			}

			// With returnDefaultName false, an unknown or null id gives null rather than an empty
			// string.
			return returnDefaultName ? FullName : null;
		}

		/// <summary>
		/// Gets the alias for the given user Id.
		/// </summary>
		/// <remarks>If the Id is null, the current user is assumed.</remarks>
		/// <remarks>If the Id in not found, the current user is assumed.</remarks>
		/// <param name="userId">The unique user Id.</param>
		/// <returns>The user alias.</returns>
		public static string GetAliasForId(Guid? userId)
		{
			if (userId.HasValue)
			{
				// Bypass the usual LoggedInUser business manager method 
				// because we specifically don't want to check for access rights
				User user = ((UserManagerBC)(ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>())).Get(userId.Value, null);
				if (user != null)
				{
					return user.Alias;
				}
			}

			return Alias;
		}
		
		/// <summary>
		/// Gets the facility for the user Id, or the facility for the currently logged in user if no User Id is provided.
		/// </summary>
		/// <param name="userId">The unique user Id.</param>
		/// <returns>The facility Id.</returns>
		public static Guid FacilityIdFromUserId(Guid? userId)
		{
			if (!userId.HasValue)
			{
				// A null id is mapped to the id of the currently logged in user, and the cache
				// stores it under that key.
				userId = UserId;
			}

			Guid facilityId;
			// With caching off, the facility is looked up every time and nothing is stored.
			// Entries are never evicted, so a cached mapping keeps its value after the user's
			// facility changes. The Dictionary has no locking.
			if (!_cacheUserFacilityMappings || !_userIdToFacilityIdMap.TryGetValue(userId.Value, out facilityId))
			{
				facilityId = GetFacilityIdFromUserId(userId.Value);

				if (_cacheUserFacilityMappings)
				{
					_userIdToFacilityIdMap.Add(userId.Value, facilityId);
				}
			}

			return facilityId;
		}
		
		/// <summary>
		/// Gets the operating company for the facility Id.
		/// </summary>
		/// <param name="facilityId">The facility Id.</param>
		/// <returns>The operating company Id.</returns>
		public static Guid OperatingCompanyIdFromFacilityId(Guid facilityId)
		{
			// The facilityId argument is not used. The answer is always the root organization's
			// id, or the generic id when there is no root.
			IOrganization organization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
			if (organization != null)
			{
				return organization.Id;
			}

			return ReportingSettingsManagerBC.GenericOperatingCompanyId;
		}
		
		/// <summary>
		/// Gets the ownerId values for the given owner types.
		/// </summary>
		/// <param name="userId">The currently logged in UserId.</param>
		/// <param name="ownerTypes">The owner types.</param>
		/// <returns>The owner Id values.</returns>
		public static Guid[] GetIdsForOwnerTypes(Guid userId, IEnumerable<ReportingSettingsOwnerType> ownerTypes)
		{
			// XML settings stored in more special areas should override the settings in
			// the generic areas, so we have to put it "in backward order".
			// To do this, we sort the settings in order from the top to the bottom 
			// determining the needed owner Ids as we go.  Then, we go from the bottom up
			// adding the Ids (so we are going most specific to most generic).
			List<Guid> ownerIds = new List<Guid>(8);
			List<ReportingSettingsOwnerType> orderedOwnerTypes = new List<ReportingSettingsOwnerType>(ownerTypes);
			Guid? facilityId = null;
			Guid? operatingCompanyId = null;

			if (orderedOwnerTypes.Count > 0)
			{
				// Sorting before the duplicate pass is needed because the pass only removes
				// neighbours that are equal. For example, [User, Facility, User] becomes two
				// adjacent Users after sorting, and one of them is removed.
				orderedOwnerTypes.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);

				// Remove duplicates
				for (int duplicateIndex = 1; duplicateIndex < orderedOwnerTypes.Count;)
				{
					if (orderedOwnerTypes[duplicateIndex] == orderedOwnerTypes[duplicateIndex - 1])
					{
						orderedOwnerTypes.RemoveAt(duplicateIndex);
					}
					else
					{
						++duplicateIndex;
					}
				}
			}

			// The walk goes from the end of the sorted list back to the start, so the result runs
			// from most specific to most generic. Each scoped type adds its generic id first and
			// the specific id after it.
			for (int index = orderedOwnerTypes.Count - 1; index >= 0; --index)
			{
				switch (orderedOwnerTypes[index])
				{
					case ReportingSettingsOwnerType.User:
						ownerIds.Add(userId);
						break;
					case ReportingSettingsOwnerType.Facility:
						if (!facilityId.HasValue)
						{
							// The facility is resolved at most once per call, and the
							// OperatingCompany case reuses it.
							facilityId = FacilityIdFromUserId(userId);
						}

						ownerIds.Add(ReportingSettingsManagerBC.GenericFacilityId);
						ownerIds.Add(facilityId.Value);
						break;
					case ReportingSettingsOwnerType.OperatingCompany:
						if (!operatingCompanyId.HasValue)
						{
							if (!facilityId.HasValue)
							{
								facilityId = FacilityIdFromUserId(userId);
							}

							operatingCompanyId = OperatingCompanyIdFromFacilityId(facilityId.Value);
						}

						ownerIds.Add(ReportingSettingsManagerBC.GenericOperatingCompanyId);
						ownerIds.Add(operatingCompanyId.Value);
						break;
					case ReportingSettingsOwnerType.LormeNix:
						ownerIds.Add(ReportingSettingsManagerBC.GenericLormeNixId);
						break;
					default:
						break;
				}
			}

			return ownerIds.ToArray();
		}

		/// <summary>
		/// Gets the owner Id for the given owner type.
		/// </summary>
		/// <remarks>If you are loading data and don't care whether the values are generic data or user-specific data.</remarks>
		/// <param name="ownerType">The owner type.</param>
		/// <param name="userId">The currently logged in UserId.</param>
		/// <returns>The owner Id.</returns>
		public static Guid OwnerIdFromType(ReportingSettingsOwnerType ownerType, Guid userId)
		{
			switch (ownerType)
			{
				case ReportingSettingsOwnerType.LormeNix:
					return ReportingSettingsManagerBC.GenericLormeNixId;
				case ReportingSettingsOwnerType.Facility:
					return FacilityIdFromUserId(userId);
				case ReportingSettingsOwnerType.User:
					return userId;
				case ReportingSettingsOwnerType.OperatingCompany:
					return OperatingCompanyIdFromFacilityId(FacilityIdFromUserId(userId));
				default:
					// Unknown owner types fall back to the user id, the same as User.
					return userId;
			}
		}

		/// <summary>
		/// Gets the facility for the user Id, or the facility for the currently logged in user if no User Id is provided.
		/// </summary>
		/// <param name="userId">The unique user Id.</param>
		/// <returns>The facility Id.</returns>
		private static Guid GetFacilityIdFromUserId(Guid userId)
		{
			string myFacilityName = null;
			// The empty id skips the user detail lookup and goes straight to the fallback
			// facility.
			if (userId != Guid.Empty)
			{
				try
				{
					UserDetail myUserDetail = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<UserDetail, UserDetailBC>(UserDetailBC.CustomFunction.GetUserDetailForUser, userId);
					myFacilityName = myUserDetail?.FacilityName;
				}
				catch (Exception ex)
				{
					// If the lookup fails, the exception is reported and the method falls through
					// to the first-facility fallback instead of throwing.
					ExceptionHelper.Instance.ProcessException(ex);
				}
			}

			IEnumerable<IOrganization> myFacilities = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetFacilities();
			if (myFacilities != null)
			{
				if (!String.IsNullOrEmpty(myFacilityName))
				{
					foreach (IOrganization myFacility in myFacilities)
					{
						// Names are matched by exact, case-sensitive equality, and the first
						// facility with that name wins.
						if (myFacility.Name == myFacilityName)
						{
							return myFacility.Id;
						}
					}
				}

				// When the name is unknown or not matched, the first facility in the list is used.
				// With no facilities at all, the generic facility id is returned.
				IOrganization myFirstFacility = myFacilities.FirstOrDefault();
				if (myFirstFacility != null)
				{
					return myFirstFacility.Id;
				}
			}

			return ReportingSettingsManagerBC.GenericFacilityId;
		}

		private static bool _cacheUserFacilityMappings = true;
		private static Dictionary<Guid, Guid> _userIdToFacilityIdMap = new Dictionary<Guid, Guid>();
    }
}
