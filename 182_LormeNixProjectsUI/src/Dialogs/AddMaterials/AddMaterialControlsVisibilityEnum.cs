/*
 * Bit flags for the configurable controls of the Add Material window, stored in a uint so that
 * settings can OR them together. For example, LinearInput | PartCode gives 0x1 | 0x8 = 0x9.
 */
using System;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// Controls of the Add Material window whose visibility can be configured.
    /// </summary>
    [Flags]
    public enum AddMaterialControlsVisibilityEnum : uint
    {
        LinearInput = 0x1,
        QuickEntry = 0x2,
        VolumeInput = 0x4,
        PartCode = 0x8,
        Label = 0x10,
        QuantityFormula = 0x20,
        CalculatedQuantity = 0x40,
        WastageQuantity = 0x80,
        UnitCost = 0x100,
        AlternateLength = 0x200,
        DiscountAllow = 0x400,
        Discount = 0x800,
        Markup = 0x1000,
        UnitPrice = 0x2000,
        StandardNotes = 0x4000,
        ProjectTreeHierarchy = 0x8000,
        MaterialCostCategory = 0x10000,
        /// <summary>
        /// No member uses bits 0x20000 through 0x800000, so the values jump from 0x10000 to
        /// 0x1000000.
        /// </summary>
        UserQuantity = 0x1000000,
        LabelSuffix = 0x2000000,
        MaterialDescription = 0x4000000,
        IsSpecialOrder = 0x8000000,
    }
}
