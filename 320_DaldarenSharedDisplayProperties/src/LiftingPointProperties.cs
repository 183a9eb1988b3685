using System;

namespace Daldaren.Shared.DisplayProperties
{
    // LiftingPointShape, the shape of a lifting point's hole, is in part 323 (PanelLifting.cs),
    // since the lifting point's contract there reads it.

    /// <summary>
    /// The lifting points of a wood wall panel: the shape and size of the holes, how many are
    /// set side by side and how far apart, and how far below the member's top they are bored.
    /// </summary>
    [Serializable]
    public sealed class WoodWallLiftingPointProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.ServiceManager.PanelLifting.IPanelLiftingProperties
    {
        public override void InitializeDefaultValues()
        {
        }

        /// <summary>A copy of the settings (new settings when there are none).</summary>
        public static WoodWallLiftingPointProperties New(WoodWallLiftingPointProperties source)
        {
            return source == null ? new WoodWallLiftingPointProperties() : (WoodWallLiftingPointProperties)source.MemberwiseClone();
        }

        public LiftingPointShape Shape { get; set; }

        /// <summary>The diameter of a round hole.</summary>
        public float Diameter { get; set; }

        /// <summary>The width of a hole that is not round.</summary>
        public float Width { get; set; }

        public int NumberOfHoles { get; set; } = 1;

        /// <summary>How far each of two holes lies from the member's centre.</summary>
        public float DistanceFromMemberCenter { get; set; }

        public float DistanceFromMemberTop { get; set; }
    }

    /// <summary>The view of a panel's lifting point settings.</summary>
    [Serializable]
    public class DisplayWoodWallLiftingPointProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayWoodWallLiftingPointProperties(WoodWallLiftingPointProperties properties)
        {
            Properties = properties;
        }

        [System.ComponentModel.Browsable(false)]
        public WoodWallLiftingPointProperties Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
