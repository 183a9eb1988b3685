namespace LormeNix.Management.Common.UI.Services
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Infrastructure.SoftLocking.Entity;

	public interface ILockingService
	{
		/// <summary>
		/// Returns the most restrictive lock from the given entities.
		/// </summary>
		/// <param name="entityIds">Entities to check</param>
		/// <returns>Most restrictive lock</returns>
		EntityLock GetEntityLock(IEnumerable<Guid> entityIds);
	}
}
