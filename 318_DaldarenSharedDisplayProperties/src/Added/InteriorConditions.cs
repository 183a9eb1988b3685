using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A support inside a described truss (an interior bearing): where it is (its distance to
    /// the bearing along and across the truss), how wide it is, and whether the bearing is not
    /// continuous (then it takes a detail). Distances are in display units.
    /// </summary>
    [Serializable]
    public class DescriptiveSupporterProperties : PropertiesBase
    {
        public DescriptiveSupporterProperties()
        {
            InitializeDefaultValues();
        }

        public DescriptiveSupporterProperties(DescriptiveSupporterProperties src)
        {
            DistanceToBearingX = src.DistanceToBearingX;
            DistanceToBearingY = src.DistanceToBearingY;
            SupportWidth = src.SupportWidth;
            IsNonContinuousBearing = src.IsNonContinuousBearing;
        }

        public float DistanceToBearingX { get; set; }

        public float DistanceToBearingY { get; set; }

        public float SupportWidth { get; set; }

        public bool IsNonContinuousBearing { get; set; }

        public override void InitializeDefaultValues()
        {
            DistanceToBearingX = 0f;
            DistanceToBearingY = 0f;
            SupportWidth = 0f;
            IsNonContinuousBearing = false;
        }
    }

    /// <summary>
    /// The grid of a support of a described truss; each kind of truss gives its own (and a copy).
    /// </summary>
    public abstract class DisplayDescriptiveSupporterProperties : CompositeDisplayProperties
    {
        protected DisplayDescriptiveSupporterProperties()
        {
        }

        protected DisplayDescriptiveSupporterProperties(DisplayDescriptiveSupporterProperties src)
        {
            RecursivelySetFacilityAccessor(src.FacilityAccessor);
        }

        [Browsable(false)]
        public abstract DescriptiveSupporterProperties ContainedProperties { get; }

        public abstract DisplayDescriptiveSupporterProperties Copy();

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// The grid of an interior condition of a described truss, in a category of its own (a
    /// truss shows several), with the span its distances are measured along.
    /// </summary>
    public abstract class DisplayInteriorConditionProperties : DisplayDescriptiveSupporterProperties
    {
        protected DisplayInteriorConditionProperties(string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay)
        {
            CategoryName = categoryName;
            CategorySortHint = categorySortHint;
            SpanForMeasureFromDisplay = spanForMeasureFromDisplay;
        }

        protected DisplayInteriorConditionProperties(DisplayInteriorConditionProperties src)
            : base(src)
        {
            CategoryName = src.CategoryName;
            CategorySortHint = src.CategorySortHint;
            SpanForMeasureFromDisplay = src.SpanForMeasureFromDisplay;
        }

        [Browsable(false)]
        public string CategoryName { get; }

        [Browsable(false)]
        public ushort CategorySortHint { get; }

        [Browsable(false)]
        public float SpanForMeasureFromDisplay { get; }

        [Browsable(false)]
        public override string DisplayPropertyName => CategoryName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();

        /// <summary>
        /// Tells the truss's grid that this condition's bearing groups changed (after a kind
        /// rebuilds its detail groups).
        /// </summary>
        protected void UpdateTDEBearingPropertiesDisplay()
        {
            PropertyValueChanged?.Invoke(this);
        }

        public abstract DisplayInteriorConditionProperties CreateDisplayInteriorConditionProperties(string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, float? defaultLocation);
    }
}
