using System;
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Flags that can be used to specify a combination of QuickInputModeTypes.
    /// 
    [Flags]
    public enum QuickInputModeTypes : byte
    {
        /// <summary>
        /// Bits: Quick 1, Linear 2, Area 4, Volume 8; the combined members are ORs of these.
        /// </summary>
        None = 0,
        Quick = 1,                    // 00000001
        Linear = 2,                   // 00000010
        Area = 4,                     // 00000100
        Volume = 8,                   // 00001000
        QuickOrLinear = 3,            // 00000011
        AreaOrVolume = 12,            // 00001100
        All = 15,                     // 00001111
        // The add material screen's (part 182) linear and area entry.
        Both = Linear | Area,
        // The modes a material category offers for sheets: by count or area.
        SheetingAndFloorSheeting = Quick | Area,
        // The standard item list's input modes, at the bits UserInputModeTypes gives them.
        ParametricInput = 16,
        PowerInput = 32,
        ProfileInput = 64,
        SubSetInput = 128
    }
}
