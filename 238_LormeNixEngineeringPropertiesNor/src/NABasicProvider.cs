/*
 * Abstract base for North American engineering-properties providers that return design values for
 * a material. Subclasses supply RefreshSnapShot and GetProperties, and the base calls
 * RefreshSnapShot when snapshot mode is switched off or the design code changes.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
    public abstract class NABasicProvider<TDesignValues,TMaterial> : 
        IEngineeringPropertiesProvider<TDesignValues,TMaterial>
        where TDesignValues : IDesignValues
        where TMaterial : IMaterial
    {
        /// <summary>
        /// Defaults to true, so lumber treatment factors apply unless a caller turns them off.
        /// </summary>
        bool _applyLumberTreatmentFactors = true;
        private bool _usingSnapShotMode;
        private DesignStandard _designCode;

        public abstract void RefreshSnapShot();
        public abstract TDesignValues GetProperties(TMaterial mat);

        public bool UsingSnapShotMode
        {
            get { return _usingSnapShotMode; }
            set
            {
                _usingSnapShotMode = value;
                // Only switching snapshot mode off triggers a refresh; switching it on does not.
                if (!_usingSnapShotMode) {
                    RefreshSnapShot();
                }
            }
        }

        public DesignStandard DesignCode
        {
            get => _designCode; 
            set
            {
                // The refresh runs before the new code is stored, so RefreshSnapShot still sees
                // the old DesignCode.
                if (_designCode != value)
                {
                    RefreshSnapShot();
                }
                _designCode = value;
            }
        }

        IDesignValues IBasicProvider.GetProperties(IMaterial mat)
        {
            // Passing a material that is not a TMaterial throws InvalidCastException here.
            return GetProperties((TMaterial)mat);
        }

        public bool ApplyLumberTreatmentFactors
        {
            get { return _applyLumberTreatmentFactors; }
            set { _applyLumberTreatmentFactors = value; }
        }
    }
}
