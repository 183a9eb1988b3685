/*
 * Shows an audit configuration as a trigger: the property path joins its segments with " > "
 * (segments A and B give "A > B"), and the property id is null when no property configuration
 * exists.
 */
#region
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking.Configuration;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public sealed class DisplayAuditTrigger : DisplayTrigger
	{
		private AuditConfigurationInfo _auditInfo;

		public DisplayAuditTrigger(AuditConfigurationInfo auditInfo)
		{
			_auditInfo = auditInfo;
		}

		public string PropertyPath => string.Join(" > ", _auditInfo.Path.SplitPath);

		public Guid? AuditPropertyId => _auditInfo.PropertyConfiguration?.Id;
	}
}
