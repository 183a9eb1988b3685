/*
 * Exposes FacilitySettingsDAC's truss-frame and facility-id lookups through the
 * IFacilitySettingsHelper interface, so callers reach the shared static cache through an interface
 * instance.
 */
using LormeNix.JobManSettings;
using System;

namespace LormeNix.Engineering.FacilityManager
{
    public class FacilitySettingsHelper : IFacilitySettingsHelper
    {
        FacilitySettings IFacilitySettingsHelper.GetFacilitySettingsForTruss(ModeledTruss.IModeledTrussFrame modeledTruss)
        {
            return FacilitySettingsDAC.GetFacilitySettingsForTruss(modeledTruss);
        }

        FacilitySettings IFacilitySettingsHelper.GetFacilitySettingsForFacilityId(Guid facilityId)
        {
            return FacilitySettingsDAC.GetFacilitySettingsForFacilityId(facilityId);
        }
    }
}
