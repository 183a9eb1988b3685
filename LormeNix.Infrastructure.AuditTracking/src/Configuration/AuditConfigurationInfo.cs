using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// A stored audit tracking configuration with the display path of what it tracks (business
    /// object, dynamic object, property or the added or deleted object).
    /// </summary>
    public sealed class AuditConfigurationInfo
    {
        public AuditConfigurationInfo(AuditTrackingConfiguration configuration, PropertyPath path)
        {
            Configuration = configuration;
            Path = path;
        }

        public AuditTrackingConfiguration Configuration { get; }

        /// <summary>
        /// The configuration as a property's; null for an added or deleted object's.
        /// </summary>
        public AuditTrackingPropertyConfiguration PropertyConfiguration => Configuration as AuditTrackingPropertyConfiguration;

        public PropertyPath Path { get; }
    }
}
