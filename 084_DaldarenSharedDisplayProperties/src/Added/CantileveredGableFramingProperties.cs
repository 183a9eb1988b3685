using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a cantilevered gable framing set, which no part declares (written from part
    /// 004's gable framing factory and part 088's gable framing manager and fabricator, which make, copy
    /// and read them): the sprockets' plies and end offset and the waling plate's material.
    /// </summary>
    [Serializable]
    public class CantileveredGableFramingProperties
    {
        public CantileveredGableFramingProperties()
        {
        }

        public CantileveredGableFramingProperties(CantileveredGableFramingProperties source)
        {
            SprocketPly = source.SprocketPly;
            EndProcketOffset = source.EndProcketOffset;
            WalingPlateMaterial = source.WalingPlateMaterial;
        }

        public int SprocketPly { get; set; }

        /// <summary>
        /// How far the end sprockets are moved in from the gable's ends.
        /// </summary>
        public float EndProcketOffset { get; set; }

        public DesignMaterialSelection WalingPlateMaterial { get; set; }
    }
}
