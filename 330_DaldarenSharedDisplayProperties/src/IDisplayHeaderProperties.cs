using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a header's settings that a header holder hands out (part 204's
    /// IContainHeaderInfo.GetHeaderDisplayProperties): its style and the materials of its
    /// header, cap, filler and sill members and of its supports. Written from part 204's callers;
    /// the grid's view that implements it comes with the header settings it shows.
    /// </summary>
    public interface IDisplayHeaderProperties : LormeNix.Engineering.BuildingCode.IAllowSMDEDeflections
    {
        /// <summary>True when the header's material is one of the Boise engineered products (whose
        /// ply to ply settings come from the job).</summary>
        bool IsDordatixMaterial { get; }

        HeaderStylePropertiesBase HeaderStyleProps { get; }

        DesignMaterialSelection HeaderMaterial { get; }

        NonDesignMaterialSelection HeaderCapMaterial { get; }

        NonDesignMaterialSelection HeaderFillerMaterial { get; }

        NonDesignMaterialSelection HeaderSillMaterial { get; }

        NonDesignMaterialSelection LeftSupportMaterial { get; }

        NonDesignMaterialSelection RightSupportMaterial { get; }

        PlyToPlyLaminationProperties HeaderPlyToPlyLaminationProperties { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A header's settings as the property grid shows them (an opening's, a plate row's or a
    /// standing header's): a copy of the settings that the grid edits and the holder takes back
    /// (IContainHeaderInfo.SetHeaderDisplayProperties), the header's design results, whether the
    /// holder has a header at all and whether its supports are shown.
    /// </summary>
    [System.Serializable]
    public class DisplayHeaderProperties : LormeNix.DisplayProperties.DisplayPropertiesBase, IDisplayHeaderProperties
    {
        /// <summary>The settings of a holder that may leave its header out; no supports shown.</summary>
        public DisplayHeaderProperties(HeaderProperties properties, Lormenix.Design.IDesignStatusResults designResults, bool includeHeader)
            : this(properties, designResults, includeHeader, false, false)
        {
        }

        /// <summary>The settings with both supports shown or both hidden.</summary>
        public DisplayHeaderProperties(HeaderProperties properties, Lormenix.Design.IDesignStatusResults designResults, bool includeHeader, bool browsableSupports)
            : this(properties, designResults, includeHeader, browsableSupports, browsableSupports)
        {
        }

        public DisplayHeaderProperties(HeaderProperties properties, Lormenix.Design.IDesignStatusResults designResults, bool includeHeader, bool browsableLeftSupportMaterial, bool browsableRightSupportMaterial)
        {
            ContainedProperties = properties ?? HeaderProperties.NewInstance();
            DesignResults = designResults;
            IncludeHeader = includeHeader;
            BrowsableLeftSupportMaterial = browsableLeftSupportMaterial;
            BrowsableRightSupportMaterial = browsableRightSupportMaterial;
        }

        /// <summary>The settings the grid edits.</summary>
        [System.ComponentModel.Browsable(false)]
        public HeaderProperties ContainedProperties { get; set; }

        /// <summary>The settings the grid edits (the holders' name for them).</summary>
        [System.ComponentModel.Browsable(false)]
        public HeaderProperties HeaderProperties
        {
            get { return ContainedProperties; }
        }

        /// <summary>The header's design results, when it was designed.</summary>
        [System.ComponentModel.Browsable(false)]
        public Lormenix.Design.IDesignStatusResults DesignResults { get; }

        [System.ComponentModel.Browsable(false)]
        public bool IncludeHeader { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public bool BrowsableLeftSupportMaterial { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public bool BrowsableRightSupportMaterial { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public HeaderStylePropertiesBase HeaderStyleProps => ContainedProperties.HeaderStyleProps;

        [System.ComponentModel.Browsable(false)]
        public DesignMaterialSelection HeaderMaterial => ContainedProperties.HeaderMaterial;

        public PlyToPlyLaminationProperties HeaderPlyToPlyLaminationProperties => ContainedProperties.HeaderPlyToPlyLaminationProperties;

        [System.ComponentModel.Browsable(false)]
        public NonDesignMaterialSelection HeaderCapMaterial => ContainedProperties.HeaderCapMaterial;

        [System.ComponentModel.Browsable(false)]
        public NonDesignMaterialSelection HeaderFillerMaterial => ContainedProperties.HeaderFillerMaterial;

        [System.ComponentModel.Browsable(false)]
        public NonDesignMaterialSelection HeaderSillMaterial => ContainedProperties.HeaderSillMaterial;

        [System.ComponentModel.Browsable(false)]
        public NonDesignMaterialSelection LeftSupportMaterial => ContainedProperties.LeftSupportMaterial;

        [System.ComponentModel.Browsable(false)]
        public NonDesignMaterialSelection RightSupportMaterial => ContainedProperties.RightSupportMaterial;

        [System.ComponentModel.Browsable(false)]
        public bool IsDordatixMaterial => HeaderMaterial?.SelectedInventoryMaterial?.Manufacturer != null
            && HeaderMaterial.SelectedInventoryMaterial.Manufacturer.ID == MaterialManufacturers.BoiseID;

        /// <summary>The deflection limits the header is designed to (its settings'); none until the
        /// building code's are given to the settings.</summary>
        [System.ComponentModel.Browsable(false)]
        public LormeNix.Engineering.BuildingCode.ISolidDeflectionProperties ContainedDeflections => ContainedProperties.DeflectionProperties;

        private LormeNix.Engineering.BuildingCode.IAllowSMDEDeflections Deflections => ContainedDeflections as LormeNix.Engineering.BuildingCode.IAllowSMDEDeflections;

        /// <summary>True when the header's settings carry deflection limits (the limits below read 0 otherwise).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool ValidData => Deflections != null && Deflections.ValidData;

        [System.ComponentModel.Browsable(false)]
        public float SpanLiveLoadLimit => Deflections?.SpanLiveLoadLimit ?? 0f;

        [System.ComponentModel.Browsable(false)]
        public float SpanLiveLoadLOverRatio => Deflections?.SpanLiveLoadLOverRatio ?? 0f;

        [System.ComponentModel.Browsable(false)]
        public float SpanTotalLoadLimit => Deflections?.SpanTotalLoadLimit ?? 0f;

        [System.ComponentModel.Browsable(false)]
        public float SpanTotalLoadLOverRatio => Deflections?.SpanTotalLoadLOverRatio ?? 0f;

        [System.ComponentModel.Browsable(false)]
        public float CantLiveLoadLOverRatio => Deflections?.CantLiveLoadLOverRatio ?? 0f;

        [System.ComponentModel.Browsable(false)]
        public float CantTotalLoadLOverRatio => Deflections?.CantTotalLoadLOverRatio ?? 0f;

        /// <summary>Whether the user changed the header's deflection limits from the building code's.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool UserAltered
        {
            get { return Deflections != null && Deflections.UserAltered; }
            set
            {
                if (Deflections != null)
                    Deflections.UserAltered = value;
            }
        }

        /// <summary>Sets what the grid shows of the header: whether there is a header, whether its
        /// block is shown, the name its cap choice is shown under, whether it has a cap and a sill,
        /// and which support materials are shown (an opening's king studs not fabricated).</summary>
        public void SetupBrowsable(bool includeHeader, bool browsableHeader, Daldaren.LocalizedStrings.Strings.ID includeHeaderCapName,
            bool includeHeaderCap, bool includeHeaderSill, bool browsableLeftSupportMaterial, bool browsableRightSupportMaterial)
        {
            IncludeHeader = includeHeader;
            BrowsableHeader = browsableHeader;
            IncludeHeaderCapName = includeHeaderCapName;
            IncludeHeaderCap = includeHeaderCap;
            IncludeHeaderSill = includeHeaderSill;
            BrowsableLeftSupportMaterial = browsableLeftSupportMaterial;
            BrowsableRightSupportMaterial = browsableRightSupportMaterial;
        }

        /// <summary>True when the header's block is shown.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool BrowsableHeader { get; private set; } = true;

        /// <summary>The name the header's cap choice is shown under.</summary>
        [System.ComponentModel.Browsable(false)]
        public Daldaren.LocalizedStrings.Strings.ID IncludeHeaderCapName { get; private set; }

        /// <summary>True when the header has a cap (its material is shown).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool IncludeHeaderCap { get; private set; }

        /// <summary>True when the header has a sill (its material is shown).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool IncludeHeaderSill { get; private set; }

        public void RefreshUserAlteredState(LormeNix.Engineering.BuildingCode.ISolidDeflectionProvider deflectionProvider)
        {
            Deflections?.RefreshUserAlteredState(deflectionProvider);
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
