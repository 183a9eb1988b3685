using System;
using System.Collections.Generic;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>What a critical stud is placed for (what it supports or the rule it follows)
    /// and where its material comes from. BeamPocket is the other callers' name of Beampocket.
    /// </summary>
    public enum CriticalStudsCreationType
    {
        Manual,
        Customized,
        Opening,
        Header,
        Jack,
        Beam,
        Beampocket,
        BeampocketAbove,
        Bearing,
        CollAbove,
        EndStud,
        RegularSupport,
        AutomaticSupport,
        CriticalSupportStud,
        DirectLoadTransfer,
        AUTOMATIC_LOAD_TRANSFER_STUDS,
        CeilingTransferedLoad,
        RoofTransferedLoad,
        POST_DROPOFF,
        AutoCalcInt,
        FillNailer,
        TemporaryNailer,
        BetweenSheetsWithEdgeNailing,
        BetweenSheetsWithEdgeNailingMainMember,
        NAILER_FOR_SENSITIVE_SHEETING_NAILERS,
        NAILER_FOR_SENSITIVE_SHEETING_BOTH_FACE,
        CREATE_FROM_COMMON_STUDS,
        CreateFrom,
        CreateFromSpf,
        CreateFromSpfFheta,
        CreateFromSeed,
        CreateFromSeedFheta,
        CreateSeedFromBearingMaterial,
        CreateFrom3PlyStudWall,
        CreateFrom3PlyAnyWall,
        RoofCutParam,
        FoundationCutParam,
    }

    /// <summary>Where the studs that join two sheets stand: between the sheets' edges, or
    /// spanning the seam.</summary>
    public enum JoiningStudPlacement
    {
        Sandwich,
        Span
    }

    /// <summary>Which a nailing stud gives way to when the wall is fabricated.</summary>
    public enum NailingStudPriority
    {
        InFrontOfStud,
        Face_Sheeting,
        PreferCripple
    }

    /// <summary>Where an edge stud stands at a lone sheet seam.</summary>
    public enum AlignmentEdgeStud
    {
        Centered,
        Left,
        Right
    }

    /// <summary>
    /// How a wood wall places its critical studs by itself: the plies and material for each kind
    /// of support (a uniform load, a beam pocket, a girder, a truss or other supported entity, a
    /// load transfer), the nailing, joining and edge studs at sheet seams, and the limits. A kind
    /// with no material of its own takes the material under a uniform load. The settings do not
    /// change once made.
    /// </summary>
    [Serializable]
    public sealed partial class AutoStudProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        private static readonly List<AutoStudProperties> Interned = new List<AutoStudProperties>();

        private AutoStudProperties()
        {
            PliesUDL = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderBeampocket = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderGirder = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderTruss = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderLoadTransferStud = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderManualStud = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderOpening = CriticalStudProperties.CriticalStudPlies.None;
            NailingStudPly = 1;
            JoiningStudPly = 1;
            EdgeStudPly = 1;
            CreateCriticalCrippleDirectLoad = true;
            CreateCriticalCrippleIndirectLoad = true;
        }

        private AutoStudProperties(AutoStudProperties source)
        {
            MatUnderUDL = source.MatUnderUDL;
            MatBeampocket = source.MatBeampocket;
            MatUnderGirder = source.MatUnderGirder;
            MatUnderTruss = source.MatUnderTruss;
            MatLoadTransfer = source.MatLoadTransfer;
            MatNailingStud = source.MatNailingStud;
            MatJoiningStud = source.MatJoiningStud;
            MatEdgeStud = source.MatEdgeStud;
            PliesUDL = source.PliesUDL;
            PlyUnderBeampocket = source.PlyUnderBeampocket;
            PlyUnderGirder = source.PlyUnderGirder;
            PlyUnderTruss = source.PlyUnderTruss;
            PlyUnderLoadTransferStud = source.PlyUnderLoadTransferStud;
            PlyUnderManualStud = source.PlyUnderManualStud;
            PlyUnderOpening = source.PlyUnderOpening;
            AdditionalPlies = source.AdditionalPlies;
            NailingStudPly = source.NailingStudPly;
            JoiningStudPly = source.JoiningStudPly;
            EdgeStudPly = source.EdgeStudPly;
            UseJoiningAndEdgeNailing = source.UseJoiningAndEdgeNailing;
            AutoCreateNailingStuds = source.AutoCreateNailingStuds;
            StudPlacementNailer = source.StudPlacementNailer;
            EdgeStudAlignment = source.EdgeStudAlignment;
            NailingStudFabricationPriority = source.NailingStudFabricationPriority;
            CreateCriticalCrippleDirectLoad = source.CreateCriticalCrippleDirectLoad;
            CreateCriticalCrippleIndirectLoad = source.CreateCriticalCrippleIndirectLoad;
            DirectLoadTransferSettingsScheme = source.DirectLoadTransferSettingsScheme;
            MaximumDepth = source.MaximumDepth;
            DistanceToExisting = source.DistanceToExisting;
            MinimumSeamLength = source.MinimumSeamLength;
            MinimumOpeningWidth = source.MinimumOpeningWidth;
        }

        public static AutoStudProperties New()
        {
            return new AutoStudProperties();
        }

        public static AutoStudProperties New(AutoStudProperties source)
        {
            return source == null ? new AutoStudProperties() : new AutoStudProperties(source);
        }

        /// <summary>A copy with every material it places studs of set to one.</summary>
        public static AutoStudProperties New_ResetAllMaterials(AutoStudProperties source, NonDesignMaterialSelection material)
        {
            var result = New(source);
            result.MatUnderUDL = material;
            result.MatBeampocket = material;
            result.MatUnderGirder = material;
            result.MatUnderTruss = material;
            result.MatLoadTransfer = material;
            result.MatNailingStud = material;
            result.MatJoiningStud = material;
            result.MatEdgeStud = material;
            return result;
        }

        /// <summary>The shared instance of the settings equal to these (the same values, the
        /// same materials): the first of them interned.</summary>
        public static AutoStudProperties Intern(AutoStudProperties properties)
        {
            if (properties == null)
                return null;
            lock (Interned)
            {
                foreach (var shared in Interned)
                {
                    if (shared.SameAs(properties))
                        return shared;
                }
                Interned.Add(properties);
                return properties;
            }
        }

        /// <summary>The material of the studs under a uniform load.</summary>
        public NonDesignMaterialSelection MatUnderUDL { get; private set; }

        public NonDesignMaterialSelection MatBeampocket { get; private set; }

        public NonDesignMaterialSelection MatUnderGirder { get; private set; }

        /// <summary>The material under a truss or another supported entity that is no girder.</summary>
        public NonDesignMaterialSelection MatUnderTruss { get; private set; }

        /// <summary>The material of the studs that carry a load down from above (direct,
        /// ceiling, roof or post loads).</summary>
        public NonDesignMaterialSelection MatLoadTransfer { get; private set; }

        public NonDesignMaterialSelection MatNailingStud { get; private set; }

        public NonDesignMaterialSelection MatJoiningStud { get; private set; }

        public NonDesignMaterialSelection MatEdgeStud { get; private set; }

        /// <summary>The plies under a uniform load (a count).</summary>
        public CriticalStudProperties.CriticalStudPlies PliesUDL { get; private set; }

        public CriticalStudProperties.CriticalStudPlies PlyUnderBeampocket { get; private set; }

        public CriticalStudProperties.CriticalStudPlies PlyUnderGirder { get; private set; }

        public CriticalStudProperties.CriticalStudPlies PlyUnderTruss { get; private set; }

        public CriticalStudProperties.CriticalStudPlies PlyUnderLoadTransferStud { get; private set; }

        public CriticalStudProperties.CriticalStudPlies PlyUnderManualStud { get; private set; }

        /// <summary>The plies below an opening; none places no stud there.</summary>
        public CriticalStudProperties.CriticalStudPlies PlyUnderOpening { get; private set; }

        /// <summary>The plies the standard rule adds to those that cover the width.</summary>
        public int AdditionalPlies { get; private set; }

        public int NailingStudPly { get; private set; }

        public int JoiningStudPly { get; private set; }

        public int EdgeStudPly { get; private set; }

        /// <summary>Sheet seams get joining and edge studs.</summary>
        public bool UseJoiningAndEdgeNailing { get; private set; }

        public bool AutoCreateNailingStuds { get; private set; }

        public JoiningStudPlacement StudPlacementNailer { get; private set; }

        public AlignmentEdgeStud EdgeStudAlignment { get; private set; }

        public NailingStudPriority NailingStudFabricationPriority { get; private set; }

        public bool CreateCriticalCrippleDirectLoad { get; private set; }

        public bool CreateCriticalCrippleIndirectLoad { get; private set; }

        /// <summary>The name of the direct load transfer settings the wall uses.</summary>
        public string DirectLoadTransferSettingsScheme { get; private set; }

        /// <summary>The greatest gap between this wall's top and the bottom of the wall above
        /// that still carries a load down through studs.</summary>
        public float MaximumDepth { get; private set; }

        /// <summary>A new stud this close to an existing one is not placed.</summary>
        public float DistanceToExisting { get; private set; }

        /// <summary>A sheet seam shorter than this gets no stud.</summary>
        public float MinimumSeamLength { get; private set; }

        /// <summary>An opening narrower than this gets no studs below it.</summary>
        public float MinimumOpeningWidth { get; private set; }

        /// <summary>A girder is what the entity carries.</summary>
        public bool IsGirder(IStructural supported)
        {
            return supported != null && supported.StructureType == StructuralType.Girder;
        }

        /// <summary>Studs are placed below an opening of this width.</summary>
        public bool CreateCriticalStudsBelowOpeningOfWidth(float width)
        {
            return (int)PlyUnderOpening > 0 && width >= MinimumOpeningWidth - Units.ToleranceDistance;
        }

        /// <summary>The material of a stud placed for the given reason under the given entity
        /// (none for a uniform load or a load from above).</summary>
        public NonDesignMaterialSelection GetStudMaterial(CriticalStudsCreationType creationType, IStructural supported)
        {
            NonDesignMaterialSelection material;
            switch (creationType)
            {
                case CriticalStudsCreationType.Beampocket:
                case CriticalStudsCreationType.BeampocketAbove:
                    material = MatBeampocket;
                    break;
                case CriticalStudsCreationType.DirectLoadTransfer:
                case CriticalStudsCreationType.AUTOMATIC_LOAD_TRANSFER_STUDS:
                case CriticalStudsCreationType.CeilingTransferedLoad:
                case CriticalStudsCreationType.RoofTransferedLoad:
                case CriticalStudsCreationType.POST_DROPOFF:
                    material = MatLoadTransfer;
                    break;
                case CriticalStudsCreationType.FillNailer:
                case CriticalStudsCreationType.TemporaryNailer:
                    material = MatNailingStud;
                    break;
                default:
                    material = IsGirder(supported) ? MatUnderGirder : supported != null ? MatUnderTruss : null;
                    break;
            }
            return material ?? MatUnderUDL;
        }

        /// <summary>The material of a stud under a bearing's supported entity.</summary>
        public NonDesignMaterialSelection GetStudMaterial(IStructural supported)
        {
            return GetStudMaterial(CriticalStudsCreationType.Bearing, supported);
        }

        /// <summary>The plies of a stud placed for the given reason under the given entity, and
        /// the plies the standard rule adds.</summary>
        public CriticalStudProperties.CriticalStudPlies GetPlies(CriticalStudsCreationType creationType, IStructural supported, out int extraPlies)
        {
            extraPlies = AdditionalPlies;
            switch (creationType)
            {
                case CriticalStudsCreationType.Beampocket:
                case CriticalStudsCreationType.BeampocketAbove:
                    return PlyUnderBeampocket;
                case CriticalStudsCreationType.DirectLoadTransfer:
                case CriticalStudsCreationType.AUTOMATIC_LOAD_TRANSFER_STUDS:
                case CriticalStudsCreationType.CeilingTransferedLoad:
                case CriticalStudsCreationType.RoofTransferedLoad:
                case CriticalStudsCreationType.POST_DROPOFF:
                    return PlyUnderLoadTransferStud;
                case CriticalStudsCreationType.Manual:
                case CriticalStudsCreationType.Customized:
                    return PlyUnderManualStud;
                case CriticalStudsCreationType.Opening:
                    return PlyUnderOpening;
                default:
                    if (IsGirder(supported))
                        return PlyUnderGirder;
                    return supported != null ? PlyUnderTruss : PliesUDL;
            }
        }

        /// <summary>The material of a stud at a sheet seam: a nailing stud inside a nailing zone,
        /// else a joining stud under joined sheets and an edge stud under a lone edge.</summary>
        public NonDesignMaterialSelection GetNailingMaterial(bool inNailingZone, CriticalStudsCreationType creationType)
        {
            NonDesignMaterialSelection material;
            if (inNailingZone)
                material = MatNailingStud;
            else if (creationType == CriticalStudsCreationType.BetweenSheetsWithEdgeNailingMainMember)
                material = MatJoiningStud;
            else if (creationType == CriticalStudsCreationType.BetweenSheetsWithEdgeNailing)
                material = MatEdgeStud;
            else
                material = MatNailingStud;
            return material ?? MatUnderUDL;
        }

        /// <summary>The plies of a stud at a sheet seam, as GetNailingMaterial picks it; joining
        /// and edge studs get none unless the wall uses joining and edge nailing.</summary>
        public int GetNailingMaterialPly(bool inNailingZone, CriticalStudsCreationType creationType)
        {
            if (inNailingZone)
                return NailingStudPly;
            if (creationType == CriticalStudsCreationType.BetweenSheetsWithEdgeNailingMainMember)
                return UseJoiningAndEdgeNailing ? JoiningStudPly : 0;
            if (creationType == CriticalStudsCreationType.BetweenSheetsWithEdgeNailing)
                return UseJoiningAndEdgeNailing ? EdgeStudPly : 0;
            return NailingStudPly;
        }

        private bool SameAs(AutoStudProperties other)
        {
            return Same(MatUnderUDL, other.MatUnderUDL) && Same(MatBeampocket, other.MatBeampocket)
                && Same(MatUnderGirder, other.MatUnderGirder) && Same(MatUnderTruss, other.MatUnderTruss)
                && Same(MatLoadTransfer, other.MatLoadTransfer) && Same(MatNailingStud, other.MatNailingStud)
                && Same(MatJoiningStud, other.MatJoiningStud) && Same(MatEdgeStud, other.MatEdgeStud)
                && PliesUDL == other.PliesUDL && PlyUnderBeampocket == other.PlyUnderBeampocket
                && PlyUnderGirder == other.PlyUnderGirder && PlyUnderTruss == other.PlyUnderTruss
                && PlyUnderLoadTransferStud == other.PlyUnderLoadTransferStud
                && PlyUnderManualStud == other.PlyUnderManualStud && PlyUnderOpening == other.PlyUnderOpening
                && AdditionalPlies == other.AdditionalPlies && NailingStudPly == other.NailingStudPly
                && JoiningStudPly == other.JoiningStudPly && EdgeStudPly == other.EdgeStudPly
                && UseJoiningAndEdgeNailing == other.UseJoiningAndEdgeNailing
                && AutoCreateNailingStuds == other.AutoCreateNailingStuds
                && StudPlacementNailer == other.StudPlacementNailer && EdgeStudAlignment == other.EdgeStudAlignment
                && NailingStudFabricationPriority == other.NailingStudFabricationPriority
                && CreateCriticalCrippleDirectLoad == other.CreateCriticalCrippleDirectLoad
                && CreateCriticalCrippleIndirectLoad == other.CreateCriticalCrippleIndirectLoad
                && DirectLoadTransferSettingsScheme == other.DirectLoadTransferSettingsScheme
                && MaximumDepth == other.MaximumDepth && DistanceToExisting == other.DistanceToExisting
                && MinimumSeamLength == other.MinimumSeamLength && MinimumOpeningWidth == other.MinimumOpeningWidth;
        }

        private static bool Same(NonDesignMaterialSelection a, NonDesignMaterialSelection b)
        {
            return a == null ? b == null : a.SameContents(b);
        }
    }

    /// <summary>
    /// The studs at a wood wall's ends: their materials and how a mitred end is framed. The
    /// settings do not change once made; each New gives a copy with one setting replaced.
    /// </summary>
    [Serializable]
    public sealed partial class OuterStudProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>The setting a New call replaces; the material selectors are set under either
        /// name.</summary>
        public enum Property
        {
            EndStudMaterial,
            RippedStudMaterial,
            AngledStudMaterial,
            MiteredEnd,
            FreeEndSubComponentSelection,
            AngleEndSubComponentSelection,
            SquareEndSubComponentSelection,
        }

        /// <summary>How the end of a wall that meets another on a mitre is framed.</summary>
        public enum MiteredEndStud
        {
            Present,
            Around,
            CornerPost,
            FourFiveFiller,
            Filler45Degrees
        }

        private OuterStudProperties()
        {
        }

        private OuterStudProperties(OuterStudProperties source)
            : base(source)
        {
            EndStudMaterialSelector = source.EndStudMaterialSelector;
            RippedStudMaterialSelector = source.RippedStudMaterialSelector;
            AngledOuterStudMaterialSelector = source.AngledOuterStudMaterialSelector;
            MiteredEnd = source.MiteredEnd;
            ExtendPlatesSelector = source.ExtendPlatesSelector;
            SquareEndFraming = source.SquareEndFraming;
            AngleEndFraming = source.AngleEndFraming;
            FreeEndFraming = source.FreeEndFraming;
            EndPly = source.EndPly;
            FreeEndPly = source.FreeEndPly;
            FreeEndSubComponentSelection = source.FreeEndSubComponentSelection;
            AngleEndSubComponentSelection = source.AngleEndSubComponentSelection;
            SquareEndSubComponentSelection = source.SquareEndSubComponentSelection;
            UseOldJunctionProperties = source.UseOldJunctionProperties;
            OldFreeEnd = source.OldFreeEnd;
            OldAngleEnd = source.OldAngleEnd;
            OldSquareEnd = source.OldSquareEnd;
            CollinearEndsShareStuds = source.CollinearEndsShareStuds;
        }

        /// <summary>How a square wall end is framed: with end studs, or from a junction template (a sub-component).</summary>
        public enum SquareEndFramingType
        {
            EndStud,
            Subcomponent
        }

        /// <summary>How an angled wall end is framed: end studs, an angled or a ripped stud, or a junction template.</summary>
        public enum AngleEndFramingType
        {
            EndStud,
            Angled,
            Ripped,
            Subcomponent
        }

        /// <summary>How a free wall end (one meeting no wall) is framed: end studs, or a junction template.</summary>
        public enum FreeEndFramingType
        {
            EndStud,
            Subcomponent
        }

        public SquareEndFramingType SquareEndFraming { get; set; }

        public AngleEndFramingType AngleEndFraming { get; set; }

        public FreeEndFramingType FreeEndFraming { get; set; }

        /// <summary>The plies of the end studs at a square or angled end, and at a free end.</summary>
        public int EndPly { get; set; } = 1;

        public int FreeEndPly { get; set; } = 1;

        /// <summary>The junction templates a free, angled or square end framed as a sub-component takes.</summary>
        public JunctionTemplateSelection FreeEndSubComponentSelection { get; set; }

        public JunctionTemplateSelection AngleEndSubComponentSelection { get; set; }

        public JunctionTemplateSelection SquareEndSubComponentSelection { get; set; }

        /// <summary>
        /// True while the ends still hold the junction kinds of a file from before junction
        /// templates (the old names below), until they are mapped to templates.
        /// </summary>
        public bool UseOldJunctionProperties { get; set; }

        public string OldFreeEnd { get; set; }

        public string OldAngleEnd { get; set; }

        public string OldSquareEnd { get; set; }

        /// <summary>
        /// Takes the templates the old junction kinds map to (a kind that maps to none keeps its
        /// selection) and drops the old kinds.
        /// </summary>
        public void ApplyJunctionMapping(JunctionTemplateSelection free, JunctionTemplateSelection angle, JunctionTemplateSelection square)
        {
            if (free != null)
                FreeEndSubComponentSelection = free;
            if (angle != null)
                AngleEndSubComponentSelection = angle;
            if (square != null)
                SquareEndSubComponentSelection = square;
            UseOldJunctionProperties = false;
        }

        public override void InitializeDefaultValues()
        {
        }

        public static OuterStudProperties New()
        {
            return new OuterStudProperties();
        }

        public static OuterStudProperties New(OuterStudProperties source)
        {
            return source == null ? new OuterStudProperties() : new OuterStudProperties(source);
        }

        /// <summary>A copy with one setting replaced; a value of the wrong type throws.</summary>
        public static OuterStudProperties New(OuterStudProperties source, Property property, object value)
        {
            var result = New(source);
            switch (property)
            {
                case Property.EndStudMaterial:
                    result.EndStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.RippedStudMaterial:
                    result.RippedStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.AngledStudMaterial:
                    result.AngledOuterStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.MiteredEnd:
                    result.MiteredEnd = (MiteredEndStud)value;
                    break;
            }
            return result;
        }

        public NonDesignMaterialSelection EndStudMaterialSelector { get; private set; }

        public NonDesignMaterialSelection RippedStudMaterialSelector { get; private set; }

        public NonDesignMaterialSelection AngledOuterStudMaterialSelector { get; private set; }

        public MiteredEndStud MiteredEnd { get; private set; }

        /// <summary>The wall plates the end studs run through.</summary>
        public PlatesToExtendComponentsThrough ExtendPlatesSelector { get; private set; }
    }
}
