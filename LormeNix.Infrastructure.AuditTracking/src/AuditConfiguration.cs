using System.Linq;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The stored audit configuration of an audited property.
    /// </summary>
    public static class AuditConfiguration
    {
        /// <summary>
        /// The configuration of the context's business property among the provider's; null where
        /// there is no context, no provider or no configuration of the property.
        /// </summary>
        public static AuditTrackingPropertyConfiguration GetPropertyConfiguration(IPropertyAuditContext context, IAuditTrackingConfigurationProvider provider)
        {
            if (context == null || provider == null)
            {
                return null;
            }

            return provider.GetConfigurations()
                .OfType<AuditTrackingPropertyConfiguration>()
                .FirstOrDefault(c => c.BusinessPropertyId == context.BusinessPropertyId);
        }
    }
}
