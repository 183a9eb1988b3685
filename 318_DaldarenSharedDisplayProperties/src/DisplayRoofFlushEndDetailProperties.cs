/*
 * Flush-end variant of the end-detail display wrapper. Each constructor wraps a newly built
 * FlushEndDetailProperties, either default or built from a source through its copy constructor.
 * DisplayLegDownProps returns false, which hides the leg-down settings and makes the gated
 * leg-down values report zero. It adds an offset distance limited from 0 to 10 inches and reports
 * it through IRoofFlushEndData in suite units.
 */
using System;
using System.ComponentModel;
using Daldaren.Declarations;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using MD = LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayRoofFlushEndDetailProperties : DisplayEndDetailPropertiesBase, IRoofFlushEndData
    {
        /// <summary>
        /// Hides the base class's private accessor with a typed cast of the same shared field,
        /// giving access to OffsetDistance.
        /// </summary>
        [Browsable(false)]
        public FlushEndDetailProperties ContainedProperties
        {
            get => this.containedProperties as FlushEndDetailProperties;
            set => this.containedProperties = value;
        }

        /// <summary>
        /// Always false, so no leg-down wrapper property is shown for flush ends.
        /// </summary>
        [Browsable(false)]
        public override bool DisplayLegDownProps => false;

        /// <summary>
        /// Per-instance sort hint, starting at 1, that can be changed through CategorySortHint.
        /// </summary>
        int categorySortHint = 1;

        public DisplayRoofFlushEndDetailProperties()
            : base(new FlushEndDetailProperties())
        {
        }

        /// <summary>
        /// Builds new properties from the source wrapper's properties rather than reusing its
        /// instance.
        /// </summary>
        public DisplayRoofFlushEndDetailProperties(DisplayRoofFlushEndDetailProperties dispProps)
            : base(new FlushEndDetailProperties(dispProps.ContainedProperties))
        {
        }

        public DisplayRoofFlushEndDetailProperties(FlushEndDetailProperties props)
            : base(new FlushEndDetailProperties(props))
        {
        }

        [Browsable(false)]
        public override IRoofTrussDetailProperty ContainedDetailProperties => this.GetBaseProperties() as IRoofTrussDetailProperty;

        [Browsable(false)]
        public override Strings.ID CategoryName => Strings.ID.TTD_FLUSH_DETAIL;

        [Browsable(false)]
        public override int CategorySortHint
        {
            get => this.categorySortHint;
            set => categorySortHint = value;
        }

        #region Non-Browsing Helper Properties

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(1)]
        [LocDisplayName(Strings.ID.TTD_OFFSETDISTANCE_DISPLAY_NAME)]
        [LocDescription(Strings.ID.TTD_OFFSETDISTANCE_DESC)]
        public Distance DisplayOffsetDistance
        {
            // Lower bound 0 and upper bound 10 inches in internal units; the setter stores Value.
            get => new Distance(this.ContainedProperties.OffsetDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches));
            set => this.ContainedProperties.OffsetDistance = value.Value;
        }

        #endregion Non-Browsing Helper Properties

        #region DisplayPropertiesBase Overrides

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.TTD_FLUSH_DETAIL);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.TTD_FLUSH_DETAIL);

        public override SettingCategory SettingDefaultCategory => Daldaren.Shared.DefaultSettingCategories.RoofTrussDetail;

        /// <summary>
        /// Builds a new Guid from the same constant on each read.
        /// </summary>
        [Browsable(false)]
        public override Guid SettingsID => new Guid("3B4E6977-75D0-4FEF-B7BD-9412B3D7315B");

        #endregion DisplayPropertiesBase Overrides

        #region IRoofFlushEndData Members

        /// <summary>
        /// Converts the stored internal distance to suite units.
        /// </summary>
        float IRoofFlushEndData.EndOffsetDistance
        {
            get
            {
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OffsetDistance);
            }
        }

        #endregion
    }
}
