/*
 * Holds the stock length, usage, cost, price and per-unit figures for one material piece as
 * settable values, and a copy constructor duplicates them. Two property pairs each share one
 * state: the usage pair reads and writes one field, and setting either unit base property updates
 * both fields.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.API
{
   public class MaterialPieceCost
   {
      /// <summary>
      /// Cost, price and both unit figures start at -1 until set, and the unit base starts as None
      /// with its matching type.
      /// </summary>
      private float _cost = -1.0f;
      private float _price = -1.0f;
      private float _stockLength;
      private ModelAccess.UnitBaseHandle _unitBase = ModelAccess.UnitBaseHandle.None;
      private Materials.Common.CostingUnitBaseType _unitBaseType = ModelAccess.UnitBaseHandle.None.Type;
      private float _unitCost = -1.0f;
      private float _unitPrice = -1.0f;
      private Materials.Common.StockLengthUsageTypes _costingUsage;

      public MaterialPieceCost()
      {
      }

      public MaterialPieceCost(MaterialPieceCost pieceCost)
      {
         // Copies all eight fields from pieceCost. A null argument throws ArgumentNullException
         // naming it.
         if (pieceCost == null)
         {
            throw new ArgumentNullException("pieceCost");
         }

         _stockLength = pieceCost.StockLength;
         _cost = pieceCost.Cost;
         _price = pieceCost.Price;
         _costingUsage = pieceCost._costingUsage;
         _unitBaseType = pieceCost.UnitBaseType;
         _unitBase = pieceCost._unitBase;
         _unitCost = pieceCost._unitCost;
         _unitPrice = pieceCost._unitPrice;
      }
      public float StockLength
      {
         get { return _stockLength; }
         set { _stockLength = value; }
      }

      /// <summary>
      /// Casts between the two usage enums over one field, so setting this also changes
      /// StockLengthUsage.
      /// </summary>
      public LormeNix.MaterialManagement.BusinessInterfaces.Usage CostingUsage
      {
         get => (LormeNix.MaterialManagement.BusinessInterfaces.Usage)_costingUsage;
         set => _costingUsage = (Materials.Common.StockLengthUsageTypes)value;
      }

      public Materials.Common.StockLengthUsageTypes StockLengthUsage
      {
         get => _costingUsage;
         set => _costingUsage = value;
      }

      public float Cost
      {
         get { return _cost; }
         set { _cost = value; }
      }

      public float Price
      {
         get { return _price; }
         set { _price = value; }
      }

      public Materials.Common.CostingUnitBaseType UnitBaseType
      {
         get { return _unitBaseType; }
         set
         {
            // Also replaces the handle with the one Get returns for this type, so UnitBase stays
            // matched.
            _unitBaseType = value;
            _unitBase = ModelAccess.UnitBaseHandle.Get(value, false);
         }
      }

      public Materials.ModelAccess.UnitBaseHandle UnitBase
      {
         get { return _unitBase; }
         set
         {
            // Also takes the handle's Type, keeping UnitBaseType matched.
            _unitBase = value;
            _unitBaseType = value.Type;
         }
      }

      public float UnitCost
      {
         get { return _unitCost; }
         set { _unitCost = value; }
      }

      public float UnitPrice
      {
         get { return _unitPrice; }
         set { _unitPrice = value; }
      }
   }
}
