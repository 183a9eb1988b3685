using System.Collections.Generic;
using Daldaren.SuiteHelpers;
using LormeNix.Defaults.Interfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid of the truss materials settings: the lumber defaults of each truss type, and a
    /// copy made from the engineering level's settings.
    /// </summary>
    public abstract class DisplayTrussMaterialSettingsBase : DisplayPropertiesBase
    {
        /// <summary>The lumber defaults of each truss type.</summary>
        public abstract List<SuiteTrussLumberDefaultsDefinition> GetMaterials();

        /// <summary>A copy whose materials are the engineering level's.</summary>
        public abstract DisplayTrussMaterialSettingsBase CreateNewInstance(ITrussMaterialSettings engLevelMaterialSetting);
    }

    /// <summary>
    /// The job's truss materials settings (the job makes them by this type; the materials
    /// scheme settings are they).
    /// </summary>
    public abstract class DisplayTrussMaterialsJobSettings : DisplayTrussMaterialSettingsBase
    {
    }
}
