using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a header (a shear panel's, an opening's or a standing header's): its style,
    /// the materials of its header, cap, filler, sill and backer members, the face it is built
    /// from, its fastener and its bracing. Written from its callers (this part's and part 204's),
    /// which make, copy and compare it.
    /// </summary>
    [Serializable]
    public class HeaderProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        protected HeaderProperties()
        {
            CustomMemberBracingProperties = new CustomMemberBracingProperties();
        }

        protected HeaderProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public static HeaderProperties NewInstance()
        {
            return new HeaderProperties();
        }

        /// <summary>
        /// A copy of the header's settings; a new header when there is none.
        /// </summary>
        public static HeaderProperties NewInstance(HeaderProperties source)
        {
            HeaderProperties copy = new HeaderProperties();
            if (source == null)
                return copy;
            copy.HeaderStyleProps = source.HeaderStyleProps;
            copy.HeaderMaterial = source.HeaderMaterial;
            copy.HeaderCapMaterial = source.HeaderCapMaterial;
            copy.HeaderFillerMaterial = source.HeaderFillerMaterial;
            copy.HeaderSillMaterial = source.HeaderSillMaterial;
            copy.WallHeaderBackerMaterial = source.WallHeaderBackerMaterial;
            copy.LeftSupportMaterial = source.LeftSupportMaterial;
            copy.RightSupportMaterial = source.RightSupportMaterial;
            copy.FabricateHeaderFromPrimarySide = source.FabricateHeaderFromPrimarySide;
            copy.PreferredFastener = source.PreferredFastener;
            copy.PreferredFastenerManufacturer = source.PreferredFastenerManufacturer;
            copy.CustomMemberBracingProperties = source.CustomMemberBracingProperties;
            copy.DeflectionProperties = source.DeflectionProperties?.GetCopy();
            if (source.HeaderPlyToPlyLaminationProperties != null)
                copy.HeaderPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties(source.HeaderPlyToPlyLaminationProperties);
            return copy;
        }

        /// <summary>The header's style: its members in order.</summary>
        public HeaderStylePropertiesBase HeaderStyleProps { get; set; }

        public DesignMaterialSelection HeaderMaterial { get; set; }

        public NonDesignMaterialSelection HeaderCapMaterial { get; set; }

        public NonDesignMaterialSelection HeaderFillerMaterial { get; set; }

        public NonDesignMaterialSelection HeaderSillMaterial { get; set; }

        public NonDesignMaterialSelection WallHeaderBackerMaterial { get; set; }

        /// <summary>The support under the header's left end (a plate header's).</summary>
        public NonDesignMaterialSelection LeftSupportMaterial { get; set; }

        public NonDesignMaterialSelection RightSupportMaterial { get; set; }

        /// <summary>How the header's plies are fastened to each other (the header design reads it).</summary>
        public PlyToPlyLaminationProperties HeaderPlyToPlyLaminationProperties { get; set; } = new PlyToPlyLaminationProperties();

        /// <summary>
        /// Takes the job's ply-to-ply fastening (a header of an older file had none of its own),
        /// unless the header keeps its own settings.
        /// </summary>
        public void SetPlyToPlyLaminationPropertiesFromJobProps(PlyToPlyLaminationProperties jobProperties)
        {
            if (jobProperties == null)
                return;
            if (HeaderPlyToPlyLaminationProperties == null)
                HeaderPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();
            if (!HeaderPlyToPlyLaminationProperties.IsUnique)
                HeaderPlyToPlyLaminationProperties.CopyPlyToPlyPropsFrom(jobProperties);
        }

        /// <summary>True when the header is built from the wall's primary face.</summary>
        public bool FabricateHeaderFromPrimarySide { get; set; }

        public Lormenix.Design.PreferredFastener PreferredFastener { get; set; }

        public FastenerManufacturer PreferredFastenerManufacturer { get; set; }

        /// <summary>How the header is braced along its top and bottom.</summary>
        public CustomMemberBracingProperties CustomMemberBracingProperties { get; set; }

        /// <summary>The deflection limits the header is designed to (the building code's for a header,
        /// or the user's), or null when none are given.</summary>
        public LormeNix.Engineering.BuildingCode.ISolidDeflectionProperties DeflectionProperties { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// Two headers are equal when they hold the same settings.
        /// </summary>
        public override bool Equals(object obj)
        {
            HeaderProperties other = obj as HeaderProperties;
            return other != null
                && Equals(HeaderStyleProps, other.HeaderStyleProps)
                && Equals(HeaderMaterial, other.HeaderMaterial)
                && Equals(HeaderCapMaterial, other.HeaderCapMaterial)
                && Equals(HeaderFillerMaterial, other.HeaderFillerMaterial)
                && Equals(HeaderSillMaterial, other.HeaderSillMaterial)
                && Equals(WallHeaderBackerMaterial, other.WallHeaderBackerMaterial)
                && Equals(LeftSupportMaterial, other.LeftSupportMaterial)
                && Equals(RightSupportMaterial, other.RightSupportMaterial)
                && FabricateHeaderFromPrimarySide == other.FabricateHeaderFromPrimarySide
                && PreferredFastener == other.PreferredFastener
                && PreferredFastenerManufacturer == other.PreferredFastenerManufacturer
                && Equals(CustomMemberBracingProperties, other.CustomMemberBracingProperties);
        }

        public override int GetHashCode()
        {
            return FabricateHeaderFromPrimarySide.GetHashCode() ^ PreferredFastener.GetHashCode() ^ (HeaderMaterial?.GetHashCode() ?? 0);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
