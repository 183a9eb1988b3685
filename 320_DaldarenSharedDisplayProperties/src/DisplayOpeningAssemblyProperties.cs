using System;
using System.ComponentModel;
using Daldaren.Commonwall.Utilities;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A framed opening's settings as the property grid shows them (part 204's
    /// OpeningAssembly.DisplayOpeningAssemblyProperties and the wood wall's opening input
    /// settings): a copy of the opening's settings with its header's display and its rough
    /// opening's display as composite blocks, the load chart the header is sized from, and what
    /// the grid may show. Written from part 204's callers.
    /// </summary>
    [Serializable]
    public class DisplayOpeningAssemblyProperties : LormeNix.DisplayProperties.CompositeDisplayProperties, IDisplayOpeningAssemblyProperties
    {
        /// <summary>Empty settings (the plan checker's view).</summary>
        public DisplayOpeningAssemblyProperties()
            : this(new OpeningAssemblyProperties(), null, new RoughOpeningProperties(), 0f, false, false, false, false, false, null, null, null, null)
        {
        }

        /// <summary>An opening's settings outside a designed opening (a wall's opening input):
        /// no design results, trenching not shown.</summary>
        public DisplayOpeningAssemblyProperties(OpeningAssemblyProperties properties, RoughOpeningProperties roughProperties, float wallThickness,
            bool disableHeader, bool requiresBrowsableHeader, bool browsableLeftSupportMaterial, bool browsableRightSupportMaterial,
            ElevViewTransformer viewTransformer, OpeningLibraryCollection openingLibraries, IBuildingCode buildingCode, WallMemberProductionScheme memberProductionScheme)
            : this(properties, null, roughProperties, wallThickness, disableHeader, requiresBrowsableHeader, browsableLeftSupportMaterial, browsableRightSupportMaterial,
                  false, viewTransformer, openingLibraries, buildingCode, memberProductionScheme)
        {
        }

        /// <summary>An opening's settings with its header's design results; the king studs that are not
        /// fabricated show their support materials.</summary>
        public DisplayOpeningAssemblyProperties(OpeningAssemblyProperties properties, Lormenix.Design.IDesignStatusResults headerDesignResults, RoughOpeningProperties roughProperties, float wallThickness,
            bool disableHeader, bool requiresBrowsableHeader, bool browsableLeftSupportMaterial, bool browsableRightSupportMaterial, bool trenchingEnabled,
            ElevViewTransformer viewTransformer, OpeningLibraryCollection openingLibraries, IBuildingCode buildingCode, WallMemberProductionScheme memberProductionScheme)
        {
            ContainedProps = properties ?? new OpeningAssemblyProperties();
            WallThickness = wallThickness;
            DisableHeader = disableHeader;
            RequiresBrowsableHeader = requiresBrowsableHeader;
            TrenchingEnabled = trenchingEnabled;
            ViewTransformer = viewTransformer;
            OpeningLibraries = openingLibraries;
            BuildingCode = buildingCode;
            MemberProductionScheme = memberProductionScheme;
            DisplayIncludeHeader = ContainedProps.IncludeHeader;

            DisplayHeaderProps = new DisplayHeaderProperties(ContainedProps.WallHeaderProperties, headerDesignResults, ContainedProps.IncludeHeader,
                browsableLeftSupportMaterial, browsableRightSupportMaterial);
            DisplayedRoughProps = new DisplayRoughOpeningProperties(roughProperties);
            if (DisplayedRoughProps.ContainedProps.MemberProductionScheme == null)
                DisplayedRoughProps.ContainedProps.MemberProductionScheme = memberProductionScheme;

            CompositeProperties.Add(DisplayHeaderProps);
            CompositeProperties.Add(DisplayedRoughProps);
        }

        /// <summary>The opening's settings the grid edits.</summary>
        [Browsable(false)]
        public OpeningAssemblyProperties ContainedProps { get; set; }

        IOpeningAssemblyProperties IDisplayOpeningAssemblyProperties.ContainedProps
        {
            get { return ContainedProps; }
        }

        /// <summary>The opening's settings the grid edits, as the display's base settings.</summary>
        IOpeningAssemblyProperties IDisplayOpeningAssemblyProperties.GetBaseProperties()
        {
            return ContainedProps;
        }

        /// <summary>The header's block of the display.</summary>
        [Browsable(false)]
        public DisplayHeaderProperties DisplayHeaderProps { get; set; }

        /// <summary>The rough opening's block of the display.</summary>
        [Browsable(false)]
        public DisplayRoughOpeningProperties DisplayedRoughProps { get; set; }

        /// <summary>Whether the opening has a header, as shown.</summary>
        [Browsable(false)]
        public bool? DisplayIncludeHeader { get; set; }

        /// <summary>The load chart (its name) the opening's header is sized from: the wall's.</summary>
        [Browsable(false)]
        public string CurrentLoadChart { get; set; }

        /// <summary>True when the wall hides its settings from the grid.</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        /// <summary>True when the header is held by another opening sharing it (shown, not edited here).</summary>
        [Browsable(false)]
        public bool DisableHeader { get; }

        /// <summary>True when the opening shares a header it does not hold.</summary>
        [Browsable(false)]
        public bool RequiresBrowsableHeader { get; }

        [Browsable(false)]
        public bool TrenchingEnabled { get; }

        [Browsable(false)]
        public float WallThickness { get; }

        [Browsable(false)]
        public ElevViewTransformer ViewTransformer { get; }

        [Browsable(false)]
        public OpeningLibraryCollection OpeningLibraries { get; }

        [Browsable(false)]
        public IBuildingCode BuildingCode { get; }

        [Browsable(false)]
        public WallMemberProductionScheme MemberProductionScheme { get; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        /// <summary>The plies of the flush header cripples, left and right (none without settings).</summary>
        [Browsable(false)]
        public DisplayLeftRightPly DisplayFlushHeaderCripplePly =>
            new DisplayLeftRightPly(ContainedProps?.LeftFlushHeaderCripplePly, ContainedProps?.RightFlushHeaderCripplePly);

        /// <summary>The plies of the flush filler cripples, left and right (none without settings).</summary>
        [Browsable(false)]
        public DisplayLeftRightPly DisplayFlushFillerCripplePly =>
            new DisplayLeftRightPly(ContainedProps?.LeftFlushFillerCripplePly, ContainedProps?.RightFlushFillerCripplePly);

        /// <summary>The plies of the flush sill cripples, left and right (none without settings).</summary>
        [Browsable(false)]
        public DisplayLeftRightPly DisplayFlushSillCripplePly =>
            new DisplayLeftRightPly(ContainedProps?.LeftFlushSillCripplePly, ContainedProps?.RightFlushSillCripplePly);
    }

    /// <summary>A ply on the left and on the right of an opening, as its display shows them.</summary>
    public sealed class DisplayLeftRightPly
    {
        public DisplayLeftRightPly(int? left, int? right)
        {
            Left = left;
            Right = right;
        }

        public int? Left { get; }

        public int? Right { get; }
    }

    /// <summary>
    /// A rough opening's settings as the grid shows them inside an opening's display: a copy of
    /// the settings, the tallest header height the opening's wall leaves, and whether the opening's
    /// location is adjusted for the wall's brickwork (and whether that choice is shown).
    /// </summary>
    [Serializable]
    public class DisplayRoughOpeningProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayRoughOpeningProperties(RoughOpeningProperties properties)
        {
            ContainedProps = properties ?? new RoughOpeningProperties();
        }

        /// <summary>The settings the grid edits.</summary>
        [Browsable(false)]
        public RoughOpeningProperties ContainedProps { get; set; }

        /// <summary>The tallest header height the wall leaves for the opening.</summary>
        [Browsable(false)]
        public double CalculatedMaxHeaderHeight { get; set; }

        /// <summary>True when the opening's location is adjusted for the wall's brickwork.</summary>
        public bool AdjustLocationForBrickwork { get; set; }

        /// <summary>True when the wall has brickwork, so the adjustment is shown.</summary>
        [Browsable(false)]
        public bool ShowAdjustLocationForBrickwork { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
