using System;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    /// <summary>
    /// ItemSummaries provides summary information about a medley of object types such as order transaction and set schedule entries.     
    /// </summary>
    [Serializable]
    public class ItemSummaries : ObservableObject, ICloneable
    {
        #region fields
        private int? _totalComponentQuantity;
        private int? _totalNumberOfUniqueDesigns;
        private int? _totalComponentLumberPieces;
        private double? _maximumComponentShippingHeight;
        private double? _maximumComponentShippingLength;
        private double? _totalItemWeight;
        private double? _totalComponentNominalVolume;
        private decimal? _totalComponentPlateCost;
        private decimal? _totalComponentLumberCost;
        private decimal? _totalComponentLaborCost;
        private decimal? _totalLooseItemCost;
        private double? _totalComponentPlateWeight;
        private double? _totalEWPLength;
        private double? _totalWorkUnits;
        private int? _totalSpecialOrderItemQuantity;
        private double? _maximumComponentAlternateShippingHeight;
        private double? _maximumComponentAlternateShippingLength;

        #endregion fields

        #region Constructors
        // no constructors as the default constructor works best.
        #endregion

        #region public Properties
        /// <summary>
        /// Gets/Sets the combined quantity of Component HardwareSchedule entries and Loose Item HardwareSchedule entries.
        /// </summary>
        public int? TotalComponentQuantity
        {
            get { return _totalComponentQuantity; }
            set { Set(ref _totalComponentQuantity, value); }
        }

        /// <summary>
        /// Gets/Sets the combined total of unique designs of Component HardwareSchedule entries and Loose Item HardwareSchedule entries.
        /// </summary>
        public int? TotalNumberOfUniqueDesigns
        {
            get { return _totalNumberOfUniqueDesigns; }
            set { Set(ref _totalNumberOfUniqueDesigns, value); }
        }

        /// <summary>
        /// Gets/Sets the combined number of lumber used to manufacture Component HardwareSchedule entries.
        /// </summary>
        public int? TotalComponentLumberPieces
        {
            get { return _totalComponentLumberPieces; }
            set { Set(ref _totalComponentLumberPieces, value); }
        }

        /// <summary>
        /// Gets/Sets the max value for Component HardwareSchedule entries in feet of the shipping requirement.
        /// </summary>
        public double? MaximumComponentShippingHeight
        {
            get { return _maximumComponentShippingHeight; }
            set { Set(ref _maximumComponentShippingHeight, value); }
        }

        /// <summary>
        /// Gets/Sets the max value for Component HardwareSchedule entries in feet of the shipping requirement.
        /// </summary>
        public double? MaximumComponentShippingLength
        {
            get { return _maximumComponentShippingLength; }
            set { Set(ref _maximumComponentShippingLength, value); }
        }

        /// <summary>
        /// Gets the combined weight of Component HardwareSchedule entries plus Loose Item HardwareSchedule entries.
        /// </summary>
        public double? TotalItemWeight
        {
            get { return _totalItemWeight; }
            set { Set(ref _totalItemWeight, value); }
        }

        /// <summary>
        /// Gets the total nominal volume of all Component HardwareSchedule entries and Structure HardwareSchedule entries destined to be 
        /// loaded into a truck.
        /// </summary>
        public double? TotalComponentNominalVolume
        {
            get { return _totalComponentNominalVolume; }
            set { Set(ref _totalComponentNominalVolume, value); }
        }

        /// <summary>
        /// Gets/Sets the combined cost of plate item in all line items.
        /// </summary>
        public decimal? TotalComponentPlateCost
        {
            get { return _totalComponentPlateCost; }
            set { Set(ref _totalComponentPlateCost, value); }
        }

        /// <summary>
        /// Gets/Sets the combined cost of lumber item in all line items.
        /// </summary>
        public decimal? TotalComponentLumberCost
        {
            get { return _totalComponentLumberCost; }
            set { Set(ref _totalComponentLumberCost, value); }
        }

        /// <summary>
        /// Gets/Sets the combined cost of labor item in all line items.
        /// </summary>
        public decimal? TotalComponentLaborCost
        {
            get { return _totalComponentLaborCost; }
            set { Set(ref _totalComponentLaborCost, value); }
        }

        /// <summary>
        /// Gets the total cost of all Loose Item HardwareSchedule entries, supplements, taxes, etc.
        /// </summary>
        public decimal? TotalLooseItemCost
        {
            get { return _totalLooseItemCost; }
            set { Set(ref _totalLooseItemCost, value); }
        }

        /// <summary>
        /// Gets/Sets the combined weight of all plates used to manufacture all Component HardwareSchedule entries.
        /// </summary>
        public double? TotalComponentPlateWeight
        {
            get { return _totalComponentPlateWeight; }
            set { Set(ref _totalComponentPlateWeight, value); }
        }

        /// <summary>
        /// Gets/Sets the total EWP length.
        /// </summary>
        public double? TotalEWPLength
        {
            get { return _totalEWPLength; }
            set { Set(ref _totalEWPLength, value); }
        }

        /// <summary>
        /// Gets/Sets the total work units of all Component HardwareSchedule entries.
        /// </summary>
        public double? TotalWorkUnits
        {
            get { return _totalWorkUnits; }
            set { Set(ref _totalWorkUnits, value); }
        }

        /// <summary>
        /// Gets/Sets the combined quantity of SpecialOrderItem HardwareSchedule entries.
        /// </summary>
        public int? TotalSpecialOrderItemQuantity
        {
            get { return _totalSpecialOrderItemQuantity; }
            set { Set(ref _totalSpecialOrderItemQuantity, value); }
        }

        /// <summary>
        /// Gets/sets the maximum component alternate shipping height of the set entry.
        /// </summary>
        public double? MaximumComponentAlternateShippingHeight
        {
            get { return _maximumComponentAlternateShippingHeight; }
            set { Set(ref _maximumComponentAlternateShippingHeight, value); }
        }

        /// <summary>
        /// Gets/sets the maximum component alternate shipping length of the set entry.
        /// </summary>
        public double? MaximumComponentAlternateShippingLength
        {
            get { return _maximumComponentAlternateShippingLength; }
            set { Set(ref _maximumComponentAlternateShippingLength, value); }
        }
        #endregion public Properties

        #region public methods

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Compares Summaries for info equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null, or an object of another type, is never equal. Every nullable total must match,
            // and two nulls count as equal.
            ItemSummaries summaries = obj as ItemSummaries;
            if (summaries != null)
            {
                // This is an exact comparison, including for the double totals. Values that differ
                // only by rounding compare unequal, and PrecisionHelper exists for tolerant
                // comparison.
                if (this.TotalLooseItemCost == summaries.TotalLooseItemCost &&
                this.TotalComponentLaborCost == summaries.TotalComponentLaborCost &&
                this.TotalComponentLumberCost == summaries.TotalComponentLumberCost &&
                this.TotalComponentPlateCost == summaries.TotalComponentPlateCost &&
                this.TotalComponentNominalVolume == summaries.TotalComponentNominalVolume &&
                this.TotalItemWeight == summaries.TotalItemWeight &&
                this.MaximumComponentShippingLength == summaries.MaximumComponentShippingLength &&
                this.MaximumComponentShippingHeight == summaries.MaximumComponentShippingHeight &&
                this.TotalComponentLumberPieces == summaries.TotalComponentLumberPieces &&
                this.TotalNumberOfUniqueDesigns == summaries.TotalNumberOfUniqueDesigns &&
                this.TotalComponentQuantity == summaries.TotalComponentQuantity &&
                this.TotalComponentPlateWeight == summaries.TotalComponentPlateWeight &&
                this.TotalEWPLength == summaries.TotalEWPLength &&
                this.TotalWorkUnits == summaries.TotalWorkUnits &&
                this.TotalSpecialOrderItemQuantity == summaries.TotalSpecialOrderItemQuantity &&
                this.MaximumComponentAlternateShippingLength == summaries.MaximumComponentAlternateShippingLength &&
                this.MaximumComponentAlternateShippingHeight == summaries.MaximumComponentAlternateShippingHeight)
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Returns a hash built from the same totals that Equals compares, so summaries that are
        /// equal hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + _totalComponentQuantity.GetHashCode();
                hash = hash * 31 + _totalNumberOfUniqueDesigns.GetHashCode();
                hash = hash * 31 + _totalComponentLumberPieces.GetHashCode();
                hash = hash * 31 + _maximumComponentShippingHeight.GetHashCode();
                hash = hash * 31 + _maximumComponentShippingLength.GetHashCode();
                hash = hash * 31 + _totalItemWeight.GetHashCode();
                hash = hash * 31 + _totalComponentNominalVolume.GetHashCode();
                hash = hash * 31 + _totalComponentPlateCost.GetHashCode();
                hash = hash * 31 + _totalComponentLumberCost.GetHashCode();
                hash = hash * 31 + _totalComponentLaborCost.GetHashCode();
                hash = hash * 31 + _totalLooseItemCost.GetHashCode();
                hash = hash * 31 + _totalComponentPlateWeight.GetHashCode();
                hash = hash * 31 + _totalEWPLength.GetHashCode();
                hash = hash * 31 + _totalWorkUnits.GetHashCode();
                hash = hash * 31 + _totalSpecialOrderItemQuantity.GetHashCode();
                hash = hash * 31 + _maximumComponentAlternateShippingHeight.GetHashCode();
                hash = hash * 31 + _maximumComponentAlternateShippingLength.GetHashCode();
                return hash;
            }
        }

        #endregion public methods
    }

    /// <summary>
    /// Comparison helpers whose tolerance grows with the kind of value. For example, 5.00 and 5.05
    /// pass as Quantity (0.1) but fail as Regular (0.0001).
    /// </summary>
    public static class PrecisionHelper
    {
        public enum PropertyType
        {
            Regular,
            Volume,
            SpecialQuantity,
            Quantity
        };

        public static bool IsWithinTolerance(double valueA, double valueB, PropertyType propertyType = PropertyType.Regular)
        {
            bool isWithinTolerance = false;
            // An enum value outside the four cases falls through and yields false.
            switch (propertyType)
            {
                case PropertyType.Regular:
                    isWithinTolerance = LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(valueA, valueB, 0.0001);
                    break;
                case PropertyType.Volume:
                    isWithinTolerance = LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(valueA, valueB, 0.001);
                    break;
                case PropertyType.SpecialQuantity:
                    isWithinTolerance = LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(valueA, valueB, 0.01);
                    break;
                case PropertyType.Quantity:
                    isWithinTolerance = LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(valueA, valueB, 0.1);
                    break;
            }
            return isWithinTolerance;
        }

        public static bool IsWithinTolerance(double? valueA, double? valueB, PropertyType propertyType = PropertyType.Regular)
        {
            bool success;
            // When either side is null, the values match only if both are null.
            if (valueA != null && valueB != null)
                success = IsWithinTolerance(valueA.Value, valueB.Value, propertyType);
            else
                success = valueA == valueB;

            return success;
        }

        /// <summary>
        /// This method is added to prevent floating point precision issue during comparison between values.
        /// </summary>
        public static bool IsWithinTolerance(decimal valueA, decimal valueB, int roundingAmount = 4)
        {
            // Both values are rounded to the given number of decimal places, using banker's
            // rounding by default. For example, 1.23455 and 1.23465 both become 1.2346 at 4 places
            // and compare equal. A roundingAmount outside 0 to 28 throws.
            return Math.Round(valueA, roundingAmount) == Math.Round(valueB, roundingAmount);
        }
    }
}
