/*
 * Converts a cost quoted per one costing unit into a cost per another unit for one item of given
 * dimension, length and quantity. Convert fails on a None unit, passes equal units straight
 * through, and otherwise scales the old cost by the ratio of the two multipliers that
 * CostMultiplier returns as the total amount in each unit.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
  internal static class CostPerConverter
  {
    internal static bool Convert(out float newCost, UnitBaseHandle newCostPer, float oldCost, UnitBaseHandle oldCostPer,
                                 MaterialDimension dimension, float length, int quantity)
    {
      if (newCostPer == UnitBaseHandle.None || oldCostPer == UnitBaseHandle.None)
      {
        newCost = -1;
        return false;
      }

      if (oldCostPer == newCostPer)
      {
        newCost = oldCost;
        return true;
      }

      float oldMultiplier = CostMultiplier(oldCostPer, dimension, length, quantity);
      // A multiplier near zero fails the conversion with -1 rather than dividing by it; this
      // covers zero length, quantity or dimension, and any unit not matched below, which leaves
      // the multiplier at 0.
      if (Math.Abs(oldMultiplier) < 0.00001f)
      {
        newCost = -1;
        return false;
      }

      float newMultiplier = CostMultiplier(newCostPer, dimension, length, quantity);
      if (Math.Abs(newMultiplier) < 0.00001f)
      {
        newCost = -1;
        return false;
      }

      // Example: 48 per Piece (multiplier 1) to per Length with length 12 and quantity 2
      // (multiplier 24) gives 48 * 1 / 24 = 2.
      newCost = oldCost * oldMultiplier / newMultiplier;

      return true;
    }

    private static float CostMultiplier(UnitBaseHandle costingUnit, MaterialDimension dimension, float length, int quantity)
    {
      float multiplier = 0;
      if (costingUnit == UnitBaseHandle.Piece)
      {
        multiplier = 1;
      }
      else if (costingUnit == UnitBaseHandle.Length)
      {
        multiplier = length * quantity;
      }
      else if (costingUnit == UnitBaseHandle.Actual_Volume)
      {
        multiplier = length * dimension.ActualWidth * dimension.ActualDepth * quantity;
      }
      else if (costingUnit == UnitBaseHandle.Nominal_Volume)
      {
        // A nominal width or depth that is not positive falls back to the actual one.
        float actualWidth = dimension.NominalWidth > 0 ? dimension.NominalWidth : dimension.ActualWidth;
        float actualDepth = dimension.NominalDepth > 0 ? dimension.NominalDepth : dimension.ActualDepth;
        multiplier = length * actualWidth * actualDepth * quantity;
      }
      else if (costingUnit == UnitBaseHandle.AreaSmall || costingUnit == UnitBaseHandle.AreaLarge)
      {
        multiplier = dimension.Area * quantity;
      }
      else if (costingUnit == UnitBaseHandle.Weight)
      {
        multiplier = dimension.Weight * quantity;
      }

      return multiplier;
    }
  }
}
