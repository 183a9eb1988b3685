using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The wall region a nailing template applies to.
    /// </summary>
    public enum NailingRegionType
    {
        Invalid,
        TopPlate,
        BottomPlate,
        VeryTopPlate,
        VeryBottomPlate,
        Plate,
        Jack,
        King,
        Junction,
        Opening
    }

    /// <summary>
    /// The nailing of one wall region, as a wall nailing template holds it. Written from its
    /// callers (the wall nailing templates of this part), with the members they use.
    /// </summary>
    [Serializable]
    public class NailingRegionProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private NailingRegionType regionType;

        private NailingRegionProperties(NailingRegionType regionType)
        {
            this.regionType = regionType;
        }

        private NailingRegionProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// A new region of the type.
        /// </summary>
        public static NailingRegionProperties New(NailingRegionType regionType)
        {
            return new NailingRegionProperties(regionType);
        }

        /// <summary>
        /// A copy of the region, edited apart from it.
        /// </summary>
        public static NailingRegionProperties Copy(NailingRegionProperties source)
        {
            return new NailingRegionProperties(source.regionType);
        }

        public NailingRegionType RegionType
        {
            get { return regionType; }
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
