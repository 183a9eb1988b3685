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
            IncludeBearing = src.IncludeBearing;
            AllowBearing = src.AllowBearing;
        }

        public float DistanceToBearingX { get; set; }

        public float DistanceToBearingY { get; set; }

        public float SupportWidth { get; set; }

        public bool IsNonContinuousBearing { get; set; }

        /// <summary>The support is a bearing (else only a detail marks its place).</summary>
        public bool IncludeBearing { get; set; }

        /// <summary>A bearing may be chosen for this support.</summary>
        public bool AllowBearing { get; set; }

        public override void InitializeDefaultValues()
        {
            DistanceToBearingX = 0f;
            DistanceToBearingY = 0f;
            SupportWidth = 0f;
            IsNonContinuousBearing = false;
            IncludeBearing = false;
            AllowBearing = false;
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
            PosiTruss = src.PosiTruss;
        }

        [Browsable(false)]
        public string CategoryName { get; }

        [Browsable(false)]
        public ushort CategorySortHint { get; }

        [Browsable(false)]
        public float SpanForMeasureFromDisplay { get; }

        /// <summary>The truss is a strut (metal web) truss, whose details differ (its owner sets it).</summary>
        [Browsable(false)]
        public bool PosiTruss { get; set; }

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

        /// <summary>
        /// Brings the condition's details in line with its settings; a kind with details of its
        /// own rebuilds them, and the truss's grid is told.
        /// </summary>
        public virtual void UpdateInteriorDetailProperties()
        {
            UpdateTDEBearingPropertiesDisplay();
        }

        public abstract DisplayInteriorConditionProperties CreateDisplayInteriorConditionProperties(string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, float? defaultLocation);
    }
}
