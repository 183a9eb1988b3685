using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// One audited property of an entity: the value it had when the context was made and the value
	/// it has now, which UpdateCurrentValue reads again.
	/// </summary>
	public interface IPropertyAuditContext
	{
		IAuditableEntity Entity { get; }

		string PropertyPath { get; }

		/// <summary>The id of the business property whose configuration says whether it is tracked.</summary>
		Guid BusinessPropertyId { get; }

		object OriginalValue { get; }

		object CurrentValue { get; }

		void UpdateCurrentValue();
	}
}
