using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a holdown assembly in a wood wall: the clearance kept free beside the
    /// holdowns, the studs placed next to and opposite them (with their material and plies), the
    /// wall's stud material, and the settings of the holdowns on the top and bottom plates.
    /// </summary>
    [Serializable]
    public class HoldownComponentProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public HoldownComponentProperties()
        {
            InitializeDefaultValues();
        }

        public HoldownComponentProperties(HoldownComponentProperties source)
        {
            if (source == null)
            {
                InitializeDefaultValues();
                return;
            }
            MinimumClearance = source.MinimumClearance;
            PlaceAdjacentStuds = source.PlaceAdjacentStuds;
            UseCustomAdjacentStudMaterial = source.UseCustomAdjacentStudMaterial;
            AdjacentStudMaterial = source.AdjacentStudMaterial;
            WallStudMaterial = source.WallStudMaterial;
            PlaceOppositeStuds = source.PlaceOppositeStuds;
            OppositeStudPly = source.OppositeStudPly;
            AdjacentStudPly = source.AdjacentStudPly;
            Mirrored = source.Mirrored;
            TopHoldownProperties = source.TopHoldownProperties == null ? null : new HoldownProperties(source.TopHoldownProperties);
            BottomHoldownProperties = source.BottomHoldownProperties == null ? null : new HoldownProperties(source.BottomHoldownProperties);
        }

        private HoldownComponentProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// A six inch clearance, with studs placed on both sides of the holdowns (one ply opposite).
        /// </summary>
        public override void InitializeDefaultValues()
        {
            MinimumClearance = Units.TolSixInchToInternal;
            PlaceAdjacentStuds = true;
            PlaceOppositeStuds = true;
            OppositeStudPly = 1;
            AdjacentStudPly = 1;
        }

        /// <summary>The width kept free of other members beside a holdown.</summary>
        public float MinimumClearance { get; set; }

        public bool PlaceAdjacentStuds { get; set; }

        /// <summary>True when the adjacent studs take AdjacentStudMaterial rather than the wall's studs'.</summary>
        public bool UseCustomAdjacentStudMaterial { get; set; }

        public NonDesignMaterialSelection AdjacentStudMaterial { get; set; }

        /// <summary>The material of the wall's studs, which the adjacent studs take by default.</summary>
        public NonDesignMaterialSelection WallStudMaterial { get; set; }

        public bool PlaceOppositeStuds { get; set; }

        public int OppositeStudPly { get; set; }

        /// <summary>The plies of the studs placed beside the holdown (when PlaceAdjacentStuds).</summary>
        public int AdjacentStudPly { get; set; }

        /// <summary>True when the holdown is placed mirrored (facing the other way along the wall).</summary>
        public bool Mirrored { get; set; }

        /// <summary>The settings of the assembly's holdowns on the top plate (null: none there).</summary>
        public HoldownProperties TopHoldownProperties { get; set; }

        /// <summary>The settings of the assembly's holdowns on the bottom plate (null: none there).</summary>
        public HoldownProperties BottomHoldownProperties { get; set; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
