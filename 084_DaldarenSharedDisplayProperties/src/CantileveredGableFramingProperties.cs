using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    using Units = Daldaren.Shared.Units;

    /// <summary>
    /// The settings of a cantilevered gable framing set, which no part declares (written from part
    /// 004's gable framing factory and part 088's gable framing manager and fabricator, which make, copy
    /// and read them): the sprockets' material, plies, spacing and end offset and the waling plate's
    /// material. A <c>PropertiesBase</c>, as the set's grid hands it on.
    /// </summary>
    [Serializable]
    public class CantileveredGableFramingProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The sprockets stand 24 inches apart unless set otherwise (the spacing of the trusses they
        /// stand in for).
        /// </summary>
        public override void InitializeDefaultValues()
        {
            SprocketSpacing = UnitsFactory.DefaultInstance.DistanceToInternal(24f, Units.LengthUnits.Inches);
        }

        public CantileveredGableFramingProperties()
        {
            InitializeDefaultValues();
        }

        public CantileveredGableFramingProperties(CantileveredGableFramingProperties source)
        {
            SprocketPly = source.SprocketPly;
            EndProcketOffset = source.EndProcketOffset;
            WalingPlateMaterial = source.WalingPlateMaterial;
            SprocketMaterial = source.SprocketMaterial;
            SprocketSpacing = source.SprocketSpacing;
        }

        public int SprocketPly { get; set; }

        /// <summary>
        /// How far the end sprockets are moved in from the gable's ends.
        /// </summary>
        public float EndProcketOffset { get; set; }

        /// <summary>
        /// The waling plate's material; none: the set has no waling plate.
        /// </summary>
        public DesignMaterialSelection WalingPlateMaterial { get; set; }

        /// <summary>
        /// The material of the support members (sprockets) (part 088's input command takes it from the
        /// job's outlooker sprocket material).
        /// </summary>
        public DesignMaterialSelection SprocketMaterial { get; set; }

        /// <summary>
        /// The greatest distance between the support members laid out between the outer ones.
        /// </summary>
        public float SprocketSpacing { get; set; }
    }
}
