/*
 * Wraps a DualModeSettingsAPI bound to the default data context, so callers can read, check and
 * update dual-mode settings through an interface. Each instance method forwards directly to that
 * API object.
 */
using System;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;

namespace LormeNix.Projects.UI.Services
{
    public sealed class DualModeSettingsService : IDualModeSettingsService
    {
        private readonly DualModeSettingsAPI _api;

        public DualModeSettingsService()
        {
            _api = new DualModeSettingsAPI(DataContextBuilder.DefaultContext);
        }

        #region IDualModeSettingsService
        /// <summary>
        /// This calls the static API member, so the result does not depend on the context this
        /// instance was built with.
        /// </summary>
        public IDataContext GetDataContext(DualModeApplication application, Guid facilityId)
        {
            return DualModeSettingsAPI.GetDataContext(application, facilityId);
        }

        public DualModeSettings GetDualModeSettings(Guid facilityId)
        {
            return _api.GetDualModeSettings(facilityId);
        }

        public bool IsDualModeConfigured()
        {
            return _api.IsDualModeConfigured();
        }

        public void UpdateDualModeSettings(DualModeSettings settings)
        {
            _api.UpdateDualModeSettings(settings);
        }
        #endregion
    }
}
