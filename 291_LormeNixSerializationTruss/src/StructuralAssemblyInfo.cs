#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class StructuralAssemblyInfo
    {
        public double? SpringConstant { get; set; }
        public SubFloor? SubFloor { get; set; }
        public FinishFloor? FinishFloor { get; set; }
        public Ceiling? Ceiling { get; set; }
        public Strapping? Strapping { get; set; }
        public StrongBack? StrongBack { get; set; }
        public VibrationProperties? VibrationProp { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public bool? IsInitialized { get; set; }
        public string? SettingName { get; set; }
        public float? MaximumVibrationRatio { get; set; }
        public bool? Unique { get; set; }

        public StructuralAssemblyInfo()
        {
        }

        public StructuralAssemblyInfo(
            double? springConstant,
            SubFloor? subFloor,
            FinishFloor? finishFloor,
            Ceiling? ceiling,
            Strapping? strapping,
            StrongBack? strongBack,
            VibrationProperties? vibrationProp,
            PersistedPropertiesFlags? settingFlags,
            bool? isInitialized,
            string? settingName,
            float? maximumVibrationRatio,
            bool? unique)
        {
            SpringConstant = springConstant;
            SubFloor = subFloor;
            FinishFloor = finishFloor;
            Ceiling = ceiling;
            Strapping = strapping;
            StrongBack = strongBack;
            VibrationProp = vibrationProp;
            SettingFlags = settingFlags;
            IsInitialized = isInitialized;
            SettingName = settingName;
            MaximumVibrationRatio = maximumVibrationRatio;
            Unique = unique;
        }
    }
}
