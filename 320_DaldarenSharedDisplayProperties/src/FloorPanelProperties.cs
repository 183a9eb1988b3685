using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A floor panel's settings (part 204's FloorPanelEntity, a cassette of a floor): its label,
    /// the gap kept between it and the panels around it, the weight it is shipped at (worked out
    /// by the panel from what it holds) and its lifting points, which are set as a wood wall
    /// panel's are. Distances are in internal units.
    /// </summary>
    [Serializable]
    public class FloorPanelProperties : PropertiesBase
    {
        public FloorPanelProperties()
        {
            InitializeDefaultValues();
        }

        public FloorPanelProperties(FloorPanelProperties source)
        {
            Label = source.Label;
            Gap = source.Gap;
            PanelShippingWeight = source.PanelShippingWeight;
            LiftingPointProps = WoodWallLiftingPointProperties.New(source.LiftingPointProps);
        }

        /// <summary>The panel's label; none names it by its kind.</summary>
        public string Label { get; set; }

        /// <summary>The gap between the panel and each panel beside it (half of it is the panel's).</summary>
        public float Gap { get; set; }

        /// <summary>The weight of the panel with all it holds, as it was last worked out.</summary>
        public float PanelShippingWeight { get; set; }

        /// <summary>The panel's lifting points.</summary>
        public WoodWallLiftingPointProperties LiftingPointProps { get; set; }

        /// <summary>No label, no gap, no weight yet, lifting points as a new wall panel's.</summary>
        public override void InitializeDefaultValues()
        {
            Label = string.Empty;
            Gap = 0f;
            PanelShippingWeight = 0f;
            LiftingPointProps = new WoodWallLiftingPointProperties();
        }
    }
}
