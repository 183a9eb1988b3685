using System;
using LormeNix.Defaults;
using LormeNix.Information;
using LormeNix.JobManSettings;

namespace LormeNix.Engineering.DisplayProperties
{
    // The job settings displays that part 077's job defaults read, one per settings block.

    [Serializable]
    public class DisplayBasicsDetailFloor : DisplayJobSettingsData<Basics>
    {
        public DisplayBasicsDetailFloor(Basics entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBasicsDetailRoof : DisplayJobSettingsData<Basics>
    {
        public DisplayBasicsDetailRoof(Basics entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBasicsShapeFloor : DisplayJobSettingsData<Basics>
    {
        public DisplayBasicsShapeFloor(Basics entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBasicsShapeRoof : DisplayJobSettingsData<Basics>
    {
        public DisplayBasicsShapeRoof(Basics entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBearingOptionsFloor : DisplayJobSettingsData<BearingOptions>
    {
        public DisplayBearingOptionsFloor(BearingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBearingOptionsRoof : DisplayJobSettingsData<BearingOptions>
    {
        public DisplayBearingOptionsRoof(BearingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBracingOptionsFloor : DisplayJobSettingsData<BracingOptions>
    {
        public DisplayBracingOptionsFloor(BracingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayBracingOptionsRoof : DisplayJobSettingsData<BracingOptions>
    {
        public DisplayBracingOptionsRoof(BracingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayProfessionalOptionsFloor : DisplayJobSettingsData<ProfessionalOptions>
    {
        public DisplayProfessionalOptionsFloor(ProfessionalOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayProfessionalOptionsRoof : DisplayJobSettingsData<ProfessionalOptions>
    {
        public DisplayProfessionalOptionsRoof(ProfessionalOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayFastenerSettingsFloor : DisplayJobSettingsData<FastenerSettings>
    {
        public DisplayFastenerSettingsFloor(FastenerSettings entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayFastenerSettingsRoof : DisplayJobSettingsData<FastenerSettings>
    {
        public DisplayFastenerSettingsRoof(FastenerSettings entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayFixityModel : DisplayJobSettingsData<FixityModel>
    {
        public DisplayFixityModel(FixityModel entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayFloorDefaults : DisplayJobSettingsData<FloorDefinitions>
    {
        public DisplayFloorDefaults(FloorDefinitions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayPlatingOptionsFloor : DisplayJobSettingsData<PlatingOptions>
    {
        public DisplayPlatingOptionsFloor(PlatingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayPlatingOptionsRoof : DisplayJobSettingsData<PlatingOptions>
    {
        public DisplayPlatingOptionsRoof(PlatingOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayGeneralPreferencesFloor : DisplayJobSettingsData<GeneralPreferences>
    {
        public DisplayGeneralPreferencesFloor(GeneralPreferences entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayGeneralPreferencesRoof : DisplayJobSettingsData<GeneralPreferences>
    {
        public DisplayGeneralPreferencesRoof(GeneralPreferences entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayGeneralSettings : DisplayJobSettingsData<GeneralSettings>
    {
        public DisplayGeneralSettings(GeneralSettings entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayGussetRepairOptionsFloor : DisplayJobSettingsData<GussetRepairOptions>
    {
        public DisplayGussetRepairOptionsFloor(GussetRepairOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayGussetRepairOptionsRoof : DisplayJobSettingsData<GussetRepairOptions>
    {
        public DisplayGussetRepairOptionsRoof(GussetRepairOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayRepairOptionsFloor : DisplayJobSettingsData<RepairOptions>
    {
        public DisplayRepairOptionsFloor(RepairOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayRepairOptionsRoof : DisplayJobSettingsData<RepairOptions>
    {
        public DisplayRepairOptionsRoof(RepairOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayHeelOptions : DisplayJobSettingsData<HeelOptions>
    {
        public DisplayHeelOptions(HeelOptions entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayMasterVariantSettings : DisplayJobSettingsData<MasterVariantSettings>
    {
        public DisplayMasterVariantSettings(MasterVariantSettings entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayStandardNotes : DisplayJobSettingsData<NotesList>
    {
        public DisplayStandardNotes(NotesList entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplaySpecialQuantities : DisplayJobSettingsData<SpecialQuantities>
    {
        public DisplaySpecialQuantities(SpecialQuantities entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayStructuralAssemblyInfo : DisplayJobSettingsData<StructuralAssemblyInfo>
    {
        public DisplayStructuralAssemblyInfo(StructuralAssemblyInfo entityData) : base(entityData) { }
    }

    [Serializable]
    public class DisplayTurbOWebDefaults : DisplayJobSettingsData<TurboWeb>
    {
        public DisplayTurbOWebDefaults(TurboWeb entityData) : base(entityData) { }
    }
}
