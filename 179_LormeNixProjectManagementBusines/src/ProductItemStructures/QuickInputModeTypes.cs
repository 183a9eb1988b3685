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
        // The add material screen's names (part 182). Plain entry has no quick mode; each entry mode
        // is its input's bit (the linear/area mode is linear, its inverse area), so every linear,
        // area and volume mode is above Quick.
        Basic = None,
        QuickEntry = Quick,
        LinearInput = Linear,
        AreaInput = Area,
        LinearArea = Linear,
        LinearAreaInverse = Area,
        Both = Linear | Area,
        QuickLinearSingleEntry = Linear,
        QuickLinearAreaMultiEntry = Area,
        QuickVolumeEntry = Volume,
        // The modes a material category offers: members and beams by count or length, sheets by
        // count or area, strip bracing by count or length; a user-defined stock-length category
        // by its own length, any other by its children's measures.
        TrussInputSet = QuickOrLinear,
        SheetingAndFloorSheeting = Quick | Area,
        StripBracing = QuickOrLinear,
        IcmQSelf = QuickOrLinear,
        IcmQChildLen = All,
        // The standard item list's input modes, at the bits UserInputModeTypes gives them.
        ParametricInput = 16,
        PowerInput = 32,
        ProfileInput = 64,
        SubSetInput = 128
    }
}
