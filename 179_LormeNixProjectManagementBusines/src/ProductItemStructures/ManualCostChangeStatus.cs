/*
 * Flag set of cost changes made by hand. The combined names are ORs of the low bits: 5 is labor 1
 * plus material adder 4. AllCostManuallyChanged is just 7, leaving out 8 and every higher flag,
 * and None equals NoChange.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Flags]
    public enum ManualCostChangeStatus
    {
        NoChange = 0,
        LaborCostChange = 1,
        MaterialCostChange = 2,
        LaborAndMaterialCostChange = 3,
        MaterialAdderCostChange = 4,
        ProductionMethodChange = 8,
        LaborAndMaterialAdderCostChange = 5,
        MaterialCostAndMaterialAdderCostChange = 6,
        AllCostManuallyChanged = 7,
        IndividualItemUnitPriceChange = 16,
        ItemCostChange = 32,
        LaborCost = 64,
        ManualChangeNoRealTimeUpdate = 128,
        Measures = 256,
        None = 0,
        TransactionLaborCostChange = 1024,
    }
}
