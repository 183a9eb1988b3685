using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Projects.UI.Services
{
	/// <summary>
	/// Gets one lock entry covering all the given entity ids.
	/// </summary>
	public interface ILockHelperService
	{
		EntityLock GetEntityLock(IEnumerable<Guid> entityIds);

		/// <summary>
		/// The lock on one entity (a transaction's, for the external programs it opens).
		/// </summary>
		EntityLock GetEntityLock(Guid entityId);
	}
}
