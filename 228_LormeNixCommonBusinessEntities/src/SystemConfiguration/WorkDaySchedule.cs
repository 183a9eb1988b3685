/*
 * Named work day schedule entity, cacheable through ICacheable; the name setter goes through Set,
 * while the id constructor assigns the name directly.
 */
using System;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	public sealed class WorkDaySchedule : BaseEntity, ICacheable
	{
		private string _name;

		public WorkDaySchedule()
		{
		}

		public WorkDaySchedule(Guid id, string name ) 
			: base(id)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
			set { Set( ref _name, value, "Name" ); }
		}
	}
}
