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
        Opening,
        // The wall's nailing regions (part 204's wall nailing regions and their callers).
        WallingSheet,
        OpeningSheet,
        StairWellSheet,
        Sheathing,
        BeamPocketArea,
        BeamPocketRegion,
        BlockingArea,
        BlockingRegion,
        BottomPlateArea,
        BottomPlateRegion,
        TopPlateRegion,
        VeryTopPlateRegion,
        VeryBottomPlateRegion,
        WallHeaderRegion,
        Header,
        CrippleRegion,
        DoorRegion,
        WindowRegion,
        JackStud,
        JackStudRegion,
        KingStud,
        KingStudRegion,
        OpeningJackStud,
        OpeningKingStud,
        JunctionMemberRegion,
        ConnectingWall,
        Exterior,
        ManualNailRegion,
        ManualCondition
    }

    /// <summary>
    /// How the fasteners of a nailing line are set out: the fastener, the most spacing between
    /// them, the rows, their spacing and whether they stagger, and the gap kept at each end.
    /// </summary>
    [Serializable]
    public class NailingFastening
    {
        public NailingFastening()
        {
        }

        public NailingFastening(NailingFastening source)
        {
            FastenerMaterial = source.FastenerMaterial;
            MaxNailSpacing = source.MaxNailSpacing;
            DesiredRowCount = source.DesiredRowCount;
            RowSpacing = source.RowSpacing;
            StaggerRows = source.StaggerRows;
            FastenerEndGap = source.FastenerEndGap;
        }

        public Daldaren.Materials.NonDesignMaterialSelection FastenerMaterial { get; set; }

        public float MaxNailSpacing { get; set; }

        public int DesiredRowCount { get; set; } = 1;

        public float RowSpacing { get; set; }

        public bool StaggerRows { get; set; }

        public float FastenerEndGap { get; set; }

        internal string Key()
        {
            return string.Join("|", FastenerMaterial == null ? string.Empty : FastenerMaterial.ToString(), MaxNailSpacing, DesiredRowCount, RowSpacing, StaggerRows, FastenerEndGap);
        }
    }

    /// <summary>
    /// The nailing of one wall region, as a wall nailing template or a wall's region holds it: the
    /// region's kind and name, and the fastening at its edges and in its field. Settings of the
    /// same content are shared (Intern). Written from its callers (the wall nailing templates of
    /// this part, the nailing regions and their wall).
    /// </summary>
    [Serializable]
    public partial class NailingRegionProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private static readonly System.Collections.Generic.Dictionary<string, NailingRegionProperties> interned =
            new System.Collections.Generic.Dictionary<string, NailingRegionProperties>();

        private NailingRegionType regionType;
        private string regionName;
        private NailingFastening edgeFastening = new NailingFastening();
        private NailingFastening fieldFastening = new NailingFastening();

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
        /// A region of the type and name with the fastening of the given settings.
        /// </summary>
        public static NailingRegionProperties New(NailingRegionProperties fastening, NailingRegionType regionType, string regionName)
        {
            NailingRegionProperties properties = fastening == null ? new NailingRegionProperties(regionType) : Copy(fastening);
            properties.regionType = regionType;
            properties.regionName = regionName;
            return properties;
        }

        /// <summary>
        /// A copy of the region, edited apart from it.
        /// </summary>
        public static NailingRegionProperties Copy(NailingRegionProperties source)
        {
            if (source == null)
            {
                return null;
            }
            return new NailingRegionProperties(source.regionType)
            {
                regionName = source.regionName,
                edgeFastening = new NailingFastening(source.EdgeFastening),
                fieldFastening = new NailingFastening(source.FieldFastening)
            };
        }

        /// <summary>
        /// The shared settings of the same content as the given ones (the given ones, the first
        /// time such content is seen); null stays null.
        /// </summary>
        public static NailingRegionProperties Intern(NailingRegionProperties properties)
        {
            if (properties == null)
            {
                return null;
            }
            string key = properties.ContentKey();
            lock (interned)
            {
                NailingRegionProperties shared;
                if (interned.TryGetValue(key, out shared))
                {
                    return shared;
                }
                interned.Add(key, properties);
                return properties;
            }
        }

        public NailingRegionType RegionType
        {
            get { return regionType; }
        }

        public string RegionName
        {
            get { return regionName ?? string.Empty; }
        }

        /// <summary>The fastening along the region's edges (top, bottom, left and right).</summary>
        public NailingFastening EdgeFastening
        {
            get { return edgeFastening ?? (edgeFastening = new NailingFastening()); }
        }

        /// <summary>The fastening in the region's field.</summary>
        public NailingFastening FieldFastening
        {
            get { return fieldFastening ?? (fieldFastening = new NailingFastening()); }
        }

        /// <summary>Whether neither the edges nor the field name a fastener.</summary>
        public bool AllFastenersAreNone
        {
            get { return EdgeFastening.FastenerMaterial == null && FieldFastening.FastenerMaterial == null; }
        }

        private string ContentKey()
        {
            return string.Join("#", regionType, RegionName, EdgeFastening.Key(), FieldFastening.Key());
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
