using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Projects.UI.Services
{
	/// <summary>
	/// The lock look-up the projects shells register for <see cref="ILockHelperService"/>: the
	/// static <see cref="LockHelper"/> behind an instance.
	/// </summary>
	public class LockHelperService : ILockHelperService
	{
		public EntityLock GetEntityLock(IEnumerable<Guid> entityIds)
		{
			return LockHelper.GetEntityLock(entityIds);
		}

		/// <summary>
		/// The lock on one entity.
		/// </summary>
		public EntityLock GetEntityLock(Guid entityId)
		{
			return LockHelper.GetEntityLock(new[] { entityId });
		}
	}
}
