using LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// The auditor as the containers hand it out (parts 153 and 183 resolve it; 153 registers its
	/// triggers' auditor under it): the facility a history record is written for comes from its
	/// facility id resolver.
	/// </summary>
	public interface IAuditor
	{
		FacilityIdResolver FacilityIdResolver { get; }
	}
}
