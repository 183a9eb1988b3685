/*
 * Combines the current user's privilege for one material permission across a list of facilities by
 * OR-ing each facility's result. When the list is null or empty, it asks SecurityLogicAPI once
 * with a null facility instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Materials.Security
{
	public class SecurityHelper
	{
		#region Constants

		private const int AllPrivileges = 4379;

		#endregion

		#region Public Methods

		public static Privilege GetCurrentUserPrivileges(MaterialPermission permission, IList<Guid> facilitiesId)
		{
			Privilege finalPrivilege = Privilege.None;
			if (facilitiesId != null && facilitiesId.Any())
			{
				foreach (Guid facilityId in facilitiesId)
				{
					finalPrivilege |= SecurityLogicAPI.GetCurrentUserPrivilege(permission, facilityId);
					// Stops the loop once the combined flags equal AllPrivileges, so any remaining
					// facilities are not queried.
					if ((int)finalPrivilege == AllPrivileges)
					{
						break;
					}
				}
			}
			else
			{
				finalPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(permission, default(Guid?));
			}

			return finalPrivilege;
		}

		#endregion
	}
}
