using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
	public sealed partial class SecurityAPI
	{
		/// <summary>
		/// The facilities at which the stored role is given to users (the qualifiers of its
		/// assignments), each once; none where the role is not stored or given nowhere in particular.
		/// </summary>
		public IEnumerable<Guid> GetUniqueQualifiers(Guid roleId)
		{
			Role role = ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().Get(roleId, true);
			if (role?.UserRoles == null)
			{
				return new List<Guid>();
			}

			return role.UserRoles.Where(userRole => userRole.FacilitiesId.HasValue)
				.Select(userRole => userRole.FacilitiesId.Value).Distinct().ToList();
		}
	}
}
