/*
 * Holds cost and price figures for an item, such as unit cost, labor cost and hours, markup,
 * overhead and unit price, and exposes a reduced view of them through ICostInformation. Initialize
 * zeros every number, empties the category name and clears Valid, so a new instance reports
 * IsCurrent as false until a caller sets it. Clone makes a shallow copy, and Copy assigns all ten
 * fields into an existing instance.
 */
using System;
using LormeNix.TrussHelper;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for PricingInfo.
   /// </summary>
   /// 
   [Serializable]
   public class PricingInfo : System.ICloneable, ICostInformation
   {
      #region	storage
      private float extraCost;
      private float unitCost;
      private float laborHours;
      private float markupRate;
      private float unitPrice;
      private string markupCategoryName;
      private bool valid;
      private bool useUnitCostAndPrice;
      private float laborCost;
      private float overhead;
      #endregion

      #region	accessor/mutator methods for member variables
      public float ExtraCost
      {
         get { return extraCost; }
         set { extraCost = value; }
      }
      public float UnitCost
      {
         get { return unitCost; }
         set { unitCost = value; }
      }
      public float LaborHours
      {
         get { return laborHours; }
         set { laborHours = value; }
      }
      public float MarkupRate
      {
         get { return markupRate; }
         set { markupRate = value; }
      }
      public float UnitPrice
      {
         get { return unitPrice; }
         set { unitPrice = value; }
      }
      public string MarkupCategoryName
      {
         get { return markupCategoryName; }
         set { markupCategoryName = value; }
      }
      public bool Valid
      {
         get { return valid; }
         set { valid = value; }
      }
      public bool UseUnitCostAndPrice
      {
         get { return useUnitCostAndPrice; }
         set { useUnitCostAndPrice = value; }
      }

      public float LaborCost
      {
         get { return laborCost; }
         set { laborCost = value; }
      }

      public float Overhead
      {
         get { return overhead; }
         set { overhead = value; }
      }
      #endregion //accessor/mutator methods for member variables

      // Construction / Destruction
      public PricingInfo()
      {
         Initialize();
      }

      #region	implementation
      /// <summary>
      /// Initializes the <see cref="PricingInfo"/> instace.
      /// </summary>
      public virtual void Initialize()
      {
         ExtraCost = 0;
         UnitCost = 0;
         LaborHours = 0;
         MarkupRate = 0;
         UnitPrice = 0;
         MarkupCategoryName = "";
         Valid = false;
         UseUnitCostAndPrice = false;
         LaborCost = 0;
         Overhead = 0;
      }
      #endregion	//	implementation

      #region ICloneable members
      /// <summary>
      /// MemberwiseClone gives an independent copy because the only reference field is the category
      /// string, which is immutable.
      /// </summary>
      public virtual object Clone()
      {
         return MemberwiseClone();
      }

      public virtual void Copy(PricingInfo from)
      {
         if (from == null) return;
         if (ReferenceEquals(this, from))
            return;
         ExtraCost = from.ExtraCost;
         UnitCost = from.UnitCost;
         LaborHours = from.LaborHours;
         MarkupRate = from.MarkupRate;
         UnitPrice = from.UnitPrice;
         MarkupCategoryName = from.MarkupCategoryName;
         Valid = from.Valid;
         UseUnitCostAndPrice = from.UseUnitCostAndPrice;
         // Overhead and LaborCost are copied in the reverse order of their declaration; the order
         // does not matter since the setters only store values.
         Overhead = from.Overhead;
         LaborCost = from.LaborCost;
      }
      #endregion

      #region ICostInformation members
      /// <summary>
      /// IsCurrent, LaborWorkUnit and SellPrice read the backing fields of Valid, LaborHours and
      /// UnitPrice directly.
      /// </summary>
      public bool IsCurrent { get { return valid; } }
      public float LaborWorkUnit { get { return laborHours; } }
      /// <summary>
      /// Material cost is derived, not stored: unit cost minus labor cost, so 120 minus 45 gives
      /// 75. No clamping is applied, so a labor cost above the unit cost yields a negative result.
      /// </summary>
      public float MaterialCost { get { return unitCost - laborCost; } }
      public float SellPrice { get { return unitPrice; } }
      #endregion //ICostInformation members
   }
}
