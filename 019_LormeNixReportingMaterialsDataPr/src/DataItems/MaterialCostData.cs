/*
 * Mutable record of public fields describing one material's cost, dimensions, stock flags and part
 * codes, which callers fill in field by field. Only StockLengthUsage has logic: it gives a second
 * enum view of the Usage field.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
  public class MaterialCostData
  {
    public string Name;
    public string Description;
    public string MaterialCategory;
    public string MaterialSubCategory;
    public float Length;
    public float Cost;
    public float Price;
    public string CostPer;
    public Usage Usage;
    public string DisplayedUsage;
    public bool InStock;
    public bool IsUsedForCosting;
    public string Size;
    public bool IsPlate;
    public bool IsOverLength;
    public bool IsRandom;

    public float Width;
    public float Depth;
    public float CostPerUnitWeight;

    public string Manufacturer;
    public string Product;
    public string Group;
    public string CostType;
    public string CostTypeHint;
    public string Species;
    public string Grade;
    public string PlateType;
    public string SystemPartCode;
    public string SystemPartCodeUnit;
    public string FacilityPartCode;
    public string FacilityPartCodeUnit;
    public Guid Id;
    public bool IsStockLength;
    
    /// <summary>
    /// Casts by underlying numeric value in both directions, so reading and writing share the one
    /// Usage field. The two enums must keep matching numbers, and a value with no counterpart
    /// passes through unchecked.
    /// </summary>
    public StockLengthUsageTypes StockLengthUsage
    {
      get { return (StockLengthUsageTypes)Usage; }
      set { Usage = (LormeNix.MaterialManagement.BusinessInterfaces.Usage)value; }
    }
  }
}
