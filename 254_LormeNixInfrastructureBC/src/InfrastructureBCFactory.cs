/*
 * Business-controller factory that adds two manual mappings on top of the base factory's
 * registrations.
 */
using System; using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.BC
{
    public class InfrastructureBCFactory : BaseBCFactory
	{
		#region Protected virtual methods

		protected override void AddTypesManually()
		{
			// Both audit-tracking configuration entity types resolve to the same
			// AuditTrackingConfigurationBC.
			base.AddTypeToMap<AuditTrackingObjectConfiguration, AuditTrackingConfigurationBC>();
			base.AddTypeToMap<AuditTrackingPropertyConfiguration, AuditTrackingConfigurationBC>();
		}
		#endregion Protected virtual methods
	}
}
