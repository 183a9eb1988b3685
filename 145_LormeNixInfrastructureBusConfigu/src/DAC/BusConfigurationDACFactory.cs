using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.DAC
{
    /// <summary>
    /// Settings are routed through GlobalSettingsDAC instead of a dedicated DAC.
    /// </summary>
    public class BusConfigurationDACFactory : BaseDACFactory
    {
        #region Overridden Methods

        protected override void AddTypesManually()
        {
            // This mapping is added before the base registrations run.
            AddTypeToMap<BusConfigurationSettings, GlobalSettingsDAC>();

            base.AddTypesManually();
        }

        #endregion
    }
}
