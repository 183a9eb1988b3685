using System;

namespace LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver
{
	/// <summary>
	/// Gives the facility an audited change belongs to, through the delegate the screen sets.
	/// </summary>
	public class FacilityIdResolver
	{
		public ResolveFacilityId ResolveFacilityIdDelegate { get; set; }

		/// <summary>The facility from the delegate; Guid.Empty where none is set.</summary>
		public Guid ResolveFacilityId()
		{
			return ResolveFacilityIdDelegate == null ? Guid.Empty : ResolveFacilityIdDelegate();
		}
	}

	/// <summary>
	/// The facility of an audited change, as a screen gives it (the screens name the delegate's
	/// type, or cast their lambdas to it).
	/// </summary>
	public delegate Guid ResolveFacilityId();
}

namespace LormeNix.Infrastructure.AuditTracking.Formatters.AssociateNameResolver
{
	/// <summary>
	/// Gives the name of an associated entity (a facility, a status, …) that an audited value holds
	/// by id, through the delegate the screen sets.
	/// </summary>
	public class AssociateNameResolver
	{
		public Func<Guid, string> ResolveAssociateNameDelegate { get; set; }

		/// <summary>The name from the delegate; null where no delegate is set.</summary>
		public string ResolveAssociateName(Guid associateId)
		{
			return ResolveAssociateNameDelegate?.Invoke(associateId);
		}
	}
}
