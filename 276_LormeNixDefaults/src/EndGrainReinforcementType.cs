namespace LormeNix.Defaults {
    using System;

    /// <summary> Values that represent EndGrainReinforcementType. </summary>
    [Serializable]
    public enum EndGrainReinforcementType {
        /// <summary> An enum constant representing the Uplift Only option. </summary>
        UpliftOnly,

        /// <summary> An enum constant representing the Always option. </summary>
        Always,

        /// <summary> An enum constant representing the No option. </summary>
        No,
    }
}
