namespace LormeNix.Administration.BusinessEntities
{
    using System;

    /// <summary>
    /// An defined type of usability based on this company.
    /// </summary>
    [Foundation.Utilities.Serialization.PersistentlySerializable]
    [Flags]
    public enum UserInputModeTypes : byte
    {
        /// <summary>
        /// None is used for inventory which is not takeoff-able
        /// </summary>
        None = 0,

        /// <summary>
        /// Use Quick to force only a quantity take off when a user wants to use this inventory
        /// </summary>
        Quick = 1,

        /// <summary>
        /// Linear should only measure using a linear measure - usually when counting
        /// </summary>
        Linear = 2,

        /// <summary>
        /// Area should only be used when measuring an area
        /// </summary>
        Area = 4,

        /// <summary>
        /// Volume should only be used when measuring a volume
        /// </summary>
        Volume = 8,
        ParametricInput = 16,
        PowerInput = 32,
        ProfileInput = 64,
        SubSetInput = 128
    }
}
