using System;
using System.ComponentModel;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a custom component's cripples are laid out: one cripple, against the studs beside the
    /// region, from the middle of the wall, equally spaced, or bonded to the wall's stud grid.
    /// </summary>
    public enum CrippleLayout
    {
        Single,
        AdjacentStuds,
        MiddleOfWall,
        Equalized,
        StudBonded
    }

    /// <summary>
    /// Which studs beside a custom component's cripple region get flush cripples: the single stud
    /// next to it, every stud, or the second stud from the ledger.
    /// </summary>
    public enum FlushCrippleOption
    {
        OnSingleStud,
        AtAllStuds,
        OnSecondStudFromLedger
    }

    /// <summary>
    /// Where a custom component's cripple spacing comes from: the wall's stud spacing, or the
    /// cripples' own (user-defined) spacing.
    /// </summary>
    public enum CrippleSpacingMethod
    {
        Stud,
        CrippleSpacing,
    }

    /// <summary>
    /// Where a custom component's cripples or nailers take their material: the wall's material
    /// category, or as the user set it.
    /// </summary>
    public enum CrippleMaterialMethod
    {
        MaterialCategory,
        UserDefined
    }

    /// <summary>
    /// The settings of a custom component template's cripple: its name in the template, the kind
    /// of assembly, its layout, spacing and plies, its nailers and flush cripples, the sill's slope
    /// and the materials. Written from its callers (part 204's custom component, its cripple and
    /// its cripple template member).
    /// </summary>
    [Serializable]
    public class CustomComponentCrippleProperties : LormeNix.DisplayProperties.PropertiesBase, ICustomComponentMemberProperties
    {
        public CustomComponentCrippleProperties(string componentName, CrippleType assemblyType)
        {
            ID = Guid.NewGuid();
            ComponentName = componentName;
            AssemblyType = assemblyType;
            CreateCrippleMembers = true;
            CripplePly = 1;
            TopNailerPly = 1;
            BottomNailerPly = 1;
        }

        public CustomComponentCrippleProperties(CustomComponentCrippleProperties source)
        {
            ID = source.ID;
            ComponentName = source.ComponentName;
            AssemblyType = source.AssemblyType;
            Layout = source.Layout;
            CreateCrippleMembers = source.CreateCrippleMembers;
            CreateTopNailer = source.CreateTopNailer;
            CreateBottomNailer = source.CreateBottomNailer;
            RunTopNailerOverShoulderMembers = source.RunTopNailerOverShoulderMembers;
            RunBottomNailerUnderShoulderMembers = source.RunBottomNailerUnderShoulderMembers;
            FlushOption = source.FlushOption;
            CrippleSpacingMethod = source.CrippleSpacingMethod;
            CrippleSpacing = source.CrippleSpacing;
            MinimumCrippleLength = source.MinimumCrippleLength;
            CripplePly = source.CripplePly;
            TopNailerPly = source.TopNailerPly;
            BottomNailerPly = source.BottomNailerPly;
            StartFlushCripplePly = source.StartFlushCripplePly;
            EndFlushCripplePly = source.EndFlushCripplePly;
            LeftFlushSillCrippleType = source.LeftFlushSillCrippleType;
            LeftFlushSillCrippleLength = source.LeftFlushSillCrippleLength;
            RightFlushSillCrippleType = source.RightFlushSillCrippleType;
            RightFlushSillCrippleLength = source.RightFlushSillCrippleLength;
            SlopeSill = source.SlopeSill;
            SillAngle = source.SillAngle;
            MaterialMethod_Cripple = source.MaterialMethod_Cripple;
            MaterialMethod_Nailer = source.MaterialMethod_Nailer;
            CrippleMaterial = source.CrippleMaterial;
            TopNailerMaterial = source.TopNailerMaterial;
            BottomNailerMaterial = source.BottomNailerMaterial;
        }

        public override void InitializeDefaultValues()
        {
        }

        public Guid ID { get; set; }

        public string ComponentName { get; set; }

        public CrippleType AssemblyType { get; set; }

        /// <summary>How the cripples are laid out across the region.</summary>
        public CrippleLayout Layout { get; set; }

        public bool CreateCrippleMembers { get; set; }

        public bool CreateTopNailer { get; set; }

        public bool CreateBottomNailer { get; set; }

        /// <summary>How the top nailer meets the shoulder members beside it (stops, runs on over them, or their jamb runs through).</summary>
        public NailerOverShoulderOptions RunTopNailerOverShoulderMembers { get; set; }

        /// <summary>Whether a through cripple's bottom nailer runs on under the shoulder members.</summary>
        public bool RunBottomNailerUnderShoulderMembers { get; set; }

        /// <summary>Which studs beside the region get flush cripples.</summary>
        public FlushCrippleOption FlushOption { get; set; }

        public CrippleSpacingMethod CrippleSpacingMethod { get; set; }

        /// <summary>The cripples' own spacing (used with CrippleSpacingMethod.CrippleSpacing).</summary>
        public float CrippleSpacing { get; set; }

        /// <summary>Regions shorter than this get no cripples.</summary>
        public float MinimumCrippleLength { get; set; }

        public int CripplePly { get; set; }

        public int TopNailerPly { get; set; }

        public int BottomNailerPly { get; set; }

        /// <summary>Plies of the flush cripple at the region's start (0: none).</summary>
        public int StartFlushCripplePly { get; set; }

        /// <summary>Plies of the flush cripple at the region's end (0: none).</summary>
        public int EndFlushCripplePly { get; set; }

        public FlushSillCrippleType LeftFlushSillCrippleType { get; set; }

        public float LeftFlushSillCrippleLength { get; set; }

        public FlushSillCrippleType RightFlushSillCrippleType { get; set; }

        public float RightFlushSillCrippleLength { get; set; }

        public bool SlopeSill { get; set; }

        /// <summary>The sill's slope (radians), used when SlopeSill is set.</summary>
        public float SillAngle { get; set; }

        /// <summary>Where the cripples take their material.</summary>
        public CrippleMaterialMethod MaterialMethod_Cripple { get; set; }

        /// <summary>Where the nailers take their material.</summary>
        public CrippleMaterialMethod MaterialMethod_Nailer { get; set; }

        public NonDesignMaterialSelection CrippleMaterial { get; set; }

        public NonDesignMaterialSelection TopNailerMaterial { get; set; }

        public NonDesignMaterialSelection BottomNailerMaterial { get; set; }

        /// <summary>
        /// Whether the other settings make the same cripple: every setting alike.
        /// </summary>
        public bool EquivalentProperties(ICustomComponentMemberProperties otherProperties)
        {
            CustomComponentCrippleProperties other = otherProperties as CustomComponentCrippleProperties;
            return other != null && ComponentName == other.ComponentName
                && AssemblyType == other.AssemblyType
                && Layout == other.Layout
                && CreateCrippleMembers == other.CreateCrippleMembers
                && CreateTopNailer == other.CreateTopNailer
                && CreateBottomNailer == other.CreateBottomNailer
                && RunTopNailerOverShoulderMembers == other.RunTopNailerOverShoulderMembers
                && RunBottomNailerUnderShoulderMembers == other.RunBottomNailerUnderShoulderMembers
                && FlushOption == other.FlushOption
                && CrippleSpacingMethod == other.CrippleSpacingMethod
                && Math.Abs(CrippleSpacing - other.CrippleSpacing) < 1e-6f
                && Math.Abs(MinimumCrippleLength - other.MinimumCrippleLength) < 1e-6f
                && CripplePly == other.CripplePly
                && TopNailerPly == other.TopNailerPly
                && BottomNailerPly == other.BottomNailerPly
                && StartFlushCripplePly == other.StartFlushCripplePly
                && EndFlushCripplePly == other.EndFlushCripplePly
                && LeftFlushSillCrippleType == other.LeftFlushSillCrippleType
                && Math.Abs(LeftFlushSillCrippleLength - other.LeftFlushSillCrippleLength) < 1e-6f
                && RightFlushSillCrippleType == other.RightFlushSillCrippleType
                && Math.Abs(RightFlushSillCrippleLength - other.RightFlushSillCrippleLength) < 1e-6f
                && SlopeSill == other.SlopeSill
                && Math.Abs(SillAngle - other.SillAngle) < 1e-6f
                && MaterialMethod_Cripple == other.MaterialMethod_Cripple
                && MaterialMethod_Nailer == other.MaterialMethod_Nailer
                && Equals(CrippleMaterial, other.CrippleMaterial)
                && Equals(TopNailerMaterial, other.TopNailerMaterial)
                && Equals(BottomNailerMaterial, other.BottomNailerMaterial);
        }
    }

    /// <summary>
    /// A custom component cripple's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentCrippleProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly CustomComponentCrippleProperties properties;

        public DisplayCustomComponentCrippleProperties(CustomComponentCrippleProperties properties)
            : this(properties, false)
        {
        }

        /// <param name="properties">The cripple's settings.</param>
        /// <param name="inTemplate">Whether the cripple is shown in its template (its name may then change).</param>
        public DisplayCustomComponentCrippleProperties(CustomComponentCrippleProperties properties, bool inTemplate)
        {
            this.properties = new CustomComponentCrippleProperties(properties);
            InTemplate = inTemplate;
        }

        [Browsable(false)]
        public bool InTemplate { get; }

        /// <summary>Asked before the member's name changes: the template refuses a name another of its members has.</summary>
        public event NameChangedEventHandler MemberNameChanged;

        /// <summary>Asked before the member's name in the mirrored template changes (the template refuses a name another of its members has; the settings hold no mirrored name yet, so nothing asks it).</summary>
        public event MirroredNameChangedEventHandler MemberMirroredNameChanged;

        public string ComponentName
        {
            get { return properties.ComponentName; }
            set
            {
                if (InTemplate && NameChangedEvents.Accepts(MemberNameChanged, value))
                {
                    properties.ComponentName = value;
                }
            }
        }

        public CrippleType AssemblyType
        {
            get { return properties.AssemblyType; }
            set { properties.AssemblyType = value; }
        }

        public CrippleLayout Layout
        {
            get { return properties.Layout; }
            set { properties.Layout = value; }
        }

        public bool CreateCrippleMembers
        {
            get { return properties.CreateCrippleMembers; }
            set { properties.CreateCrippleMembers = value; }
        }

        public bool CreateTopNailer
        {
            get { return properties.CreateTopNailer; }
            set { properties.CreateTopNailer = value; }
        }

        public bool CreateBottomNailer
        {
            get { return properties.CreateBottomNailer; }
            set { properties.CreateBottomNailer = value; }
        }

        public NailerOverShoulderOptions RunTopNailerOverShoulderMembers
        {
            get { return properties.RunTopNailerOverShoulderMembers; }
            set { properties.RunTopNailerOverShoulderMembers = value; }
        }

        public bool RunBottomNailerUnderShoulderMembers
        {
            get { return properties.RunBottomNailerUnderShoulderMembers; }
            set { properties.RunBottomNailerUnderShoulderMembers = value; }
        }

        public FlushCrippleOption FlushOption
        {
            get { return properties.FlushOption; }
            set { properties.FlushOption = value; }
        }

        public CrippleSpacingMethod CrippleSpacingMethod
        {
            get { return properties.CrippleSpacingMethod; }
            set { properties.CrippleSpacingMethod = value; }
        }

        public float CrippleSpacing
        {
            get { return properties.CrippleSpacing; }
            set { properties.CrippleSpacing = value; }
        }

        public float MinimumCrippleLength
        {
            get { return properties.MinimumCrippleLength; }
            set { properties.MinimumCrippleLength = value; }
        }

        public int CripplePly
        {
            get { return properties.CripplePly; }
            set { properties.CripplePly = value; }
        }

        public int TopNailerPly
        {
            get { return properties.TopNailerPly; }
            set { properties.TopNailerPly = value; }
        }

        public int BottomNailerPly
        {
            get { return properties.BottomNailerPly; }
            set { properties.BottomNailerPly = value; }
        }

        public int StartFlushCripplePly
        {
            get { return properties.StartFlushCripplePly; }
            set { properties.StartFlushCripplePly = value; }
        }

        public int EndFlushCripplePly
        {
            get { return properties.EndFlushCripplePly; }
            set { properties.EndFlushCripplePly = value; }
        }

        public FlushSillCrippleType LeftFlushSillCrippleType
        {
            get { return properties.LeftFlushSillCrippleType; }
            set { properties.LeftFlushSillCrippleType = value; }
        }

        public float LeftFlushSillCrippleLength
        {
            get { return properties.LeftFlushSillCrippleLength; }
            set { properties.LeftFlushSillCrippleLength = value; }
        }

        public FlushSillCrippleType RightFlushSillCrippleType
        {
            get { return properties.RightFlushSillCrippleType; }
            set { properties.RightFlushSillCrippleType = value; }
        }

        public float RightFlushSillCrippleLength
        {
            get { return properties.RightFlushSillCrippleLength; }
            set { properties.RightFlushSillCrippleLength = value; }
        }

        public bool SlopeSill
        {
            get { return properties.SlopeSill; }
            set { properties.SlopeSill = value; }
        }

        public float SillAngle
        {
            get { return properties.SillAngle; }
            set { properties.SillAngle = value; }
        }

        public CrippleMaterialMethod MaterialMethod_Cripple
        {
            get { return properties.MaterialMethod_Cripple; }
            set { properties.MaterialMethod_Cripple = value; }
        }

        public CrippleMaterialMethod MaterialMethod_Nailer
        {
            get { return properties.MaterialMethod_Nailer; }
            set { properties.MaterialMethod_Nailer = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.ComponentName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
