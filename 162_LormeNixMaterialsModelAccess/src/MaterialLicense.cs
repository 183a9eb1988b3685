/*
 * Filters material handles down to those whose manufacturer is licensed for inclusion, caching
 * each manufacturer's answer from LicenseHelper so it is asked once per manufacturer per instance.
 * Check looks only at the first handle to decide whether to filter the whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelAccess
{
    public class MaterialLicense
    {
        private readonly LicenseHelper _licenseHelper;
        private readonly Dictionary<Guid, bool> _licensedManufacturerIds;

        public MaterialLicense()
        {
            _licenseHelper = new LicenseHelper();
            _licensedManufacturerIds = new Dictionary<Guid, bool>();
        }

        public bool IsManufacturerLicensed(Guid manufacturersId)
        {
            // A cached false also ends the lookup here, so a manufacturer found unlicensed stays
            // unlicensed for this instance's lifetime.
            if (!_licensedManufacturerIds.TryGetValue(manufacturersId, out bool isLicensed))
            {
                isLicensed = GetManufacturerLicense(manufacturersId);
                _licensedManufacturerIds.Add(manufacturersId, isLicensed);
            }

                return isLicensed;
        }

        public bool IsLicensedForTraceMode()
        {
            return _licenseHelper.IsLicensedForTraceMode();
        }

        private bool GetManufacturerLicense(Guid manufacturersId)
        {
            LicensedFeatures features = _licenseHelper.GetManufacturerFeatures(manufacturersId);
            // Only the Inclusion flag counts; other feature flags have no effect.
            return features.HasFlag(LicensedFeatures.Inclusion);
        }

        internal IEnumerable<MaterialHandle> Check(IEnumerable<MaterialHandle> materials)
        {
            if (materials.Any() && materials.First() is IProprietaryMaterial)
            {
                // The filter is deferred, so license lookups run when the result is enumerated,
                // not when Check returns.
                return materials.Where(m => IsManufacturerLicensed(((IProprietaryMaterial)m).ManufacturerId));
            }
            else
            {
                return materials;
            }
        }
    }
}
