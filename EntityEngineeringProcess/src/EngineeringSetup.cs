using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The job's engineering setup (IJob.EngineeringSetup), saved with the job: its structure check
    /// settings, building code settings and design preferences, taken from the job's own settings of
    /// each kind when first asked, and replaced by those the job keeps after an edit
    /// (SavePropertiesType). The building code's ranges and loading standard follow the building code.
    /// </summary>
    [Serializable]
    public class EngineeringSetup : IEngineeringSetup
    {
        private readonly IJob job;

        private StructureCheckSettings structureCheckSettings;

        private BuildingCodeJobSettings buildingCodeSettings;

        private DesignPreferencesProperties designPreferences;

        [NonSerialized]
        private BuildingCodeSettingRanges buildingCodeRanges;

        [NonSerialized]
        private ILoadingStandard loadingStandard;

        public EngineeringSetup(IJob job)
        {
            this.job = job;
        }

        public IStructureCheckSettings StructureCheckSettings
            => structureCheckSettings ?? (structureCheckSettings = (StructureCheckSettings)job.CreatePropertiesType<DisplayStructureCheckSettingsProperties>().GetBaseProperties());

        public IDesignPreferences DesignPreferences
            => designPreferences ?? (designPreferences = job.CreatePropertiesType<DisplayDesignPreferencesProperties>().Properties);

        private BuildingCodeJobSettings BuildingCodeSettings
            => buildingCodeSettings ?? (buildingCodeSettings = job.CreatePropertiesType<DisplayBuildingCodeJobSettings>().ContainedProperties);

        /// <summary>The code the job's building code settings hold (made by the code's factory).</summary>
        public IBuildingCode BuildingCode => BuildingCodeSettings.BuildingCode;

        /// <summary>The ranges the building code's display gives its loads.</summary>
        public BuildingCodeSettingRanges BuildingCodeRanges
            => buildingCodeRanges ?? (buildingCodeRanges = new DisplayBuildingCodeJobSettings(BuildingCodeSettings).Ranges);

        /// <summary>
        /// The loading standard of the building code's loading standard properties, from the
        /// installed standard that supports them (null where none does).
        /// </summary>
        public ILoadingStandard LoadingStandard
            => loadingStandard ?? (loadingStandard = BuildingCode?.LoadingStandardProperties == null ? null : LoadingStandardLookup.CreateLoadingStandard(BuildingCode.LoadingStandardProperties));

        /// <summary>
        /// The job keeps edited settings: those of a kind the setup holds become the setup's.
        /// </summary>
        public void SavePropertiesType(DisplayPropertiesBase properties)
        {
            switch (properties?.GetBaseProperties())
            {
                case StructureCheckSettings settings:
                    structureCheckSettings = settings;
                    break;
                case DesignPreferencesProperties preferences:
                    designPreferences = preferences;
                    break;
                case BuildingCodeJobSettings settings:
                    buildingCodeSettings = settings;
                    buildingCodeRanges = null;
                    loadingStandard = null;
                    break;
            }
        }
    }
}
