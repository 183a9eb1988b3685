/*
 * Reads and updates dual-mode settings per facility, reports whether dual mode is configured, and
 * returns the data context for a dual-mode application and facility.
 */
using System;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Common;

namespace LormeNix.Projects.UI.Services
{
    public interface IDualModeSettingsService
    {
        DualModeSettings GetDualModeSettings(Guid facilityId);
        bool IsDualModeConfigured();
        void UpdateDualModeSettings(DualModeSettings settings);
        IDataContext GetDataContext(DualModeApplication application, Guid facilityId);
    }
}
