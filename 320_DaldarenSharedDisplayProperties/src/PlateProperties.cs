using System;
using System.Collections.Generic;
using Daldaren.Materials;
using LormeNix.Foundation.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The rows of a wood wall's top or bottom plates, numbered as the plate settings give them
    /// (GetNthPlateType): the outer plate first, then the plates from the studs outward, the
    /// capping plate, and the rows of the wall's header plates. Field marks a row that is nailed
    /// in the field and not at the edge.
    /// </summary>
    public enum PlateType
    {
        Outer,
        PlateC1U,
        PlateC1,
        PlateC2,
        PlateC3,
        PlateC4,
        CappingPlate,
        HeaderPlateC1U,
        HeaderPlateC1,
        HeaderPlateC2,
        HeaderPlateC3,
        HeaderPlateC4,
        Field,
        // Part 283 (the ShopNet EHX export) names the rows of a bottom plate by these.
        BottomPlate,
        Sole,
        DoubleBottomPlate,
        TripleBottomPlate,
        DoubleBottomPlateWithThirdGirt,
        BottomPlateWithThirdGirt
    }

    /// <summary>How the very top plates of two walls that meet in line are joined.</summary>
    public enum CollinearVTPConnection
    {
        TIED,
        CollinearWithHoldback,
        ContactPoint,
        OverlapSolid,
        Capping
    }

    /// <summary>
    /// The outer plate of a row of plates (the very top or very bottom plate): whether the wall
    /// has one, and whether it comes attached to the panel or loose, and its lengths.
    /// </summary>
    [Serializable]
    public sealed class OuterPlateProperties
    {
        public enum OPType
        {
            None,
            Attached,
            Loose,
        }

        public OuterPlateProperties(OPType type, float minLength, float maxLength)
        {
            Type = type;
            MinLength = minLength;
            MaxLength = maxLength;
        }

        public OPType Type { get; }

        /// <summary>The shortest piece of outer plate that is placed.</summary>
        public float MinLength { get; }

        /// <summary>The longest piece of outer plate; longer runs are spliced.</summary>
        public float MaxLength { get; }

        public override bool Equals(object obj)
        {
            return obj is OuterPlateProperties other && Type == other.Type && MinLength == other.MinLength && MaxLength == other.MaxLength;
        }

        public override int GetHashCode()
        {
            return ((int)Type * 397) ^ MinLength.GetHashCode() ^ MaxLength.GetHashCode();
        }
    }

    /// <summary>The plate settings every wall of a job shares: how far apart splices must be.</summary>
    [Serializable]
    public sealed partial class PerWallPlateProperties
    {
        private static readonly FlyweightPool<PerWallPlateProperties> pool = new FlyweightPool<PerWallPlateProperties>(EqualityComparer<PerWallPlateProperties>.Default, true);

        public PerWallPlateProperties(float minAdjacentSpliceOffset, float minTopAndBottomSpliceOffset)
        {
            MinAdjacentSpliceOffset = minAdjacentSpliceOffset;
            MinTopAndBottomSpliceOffset = minTopAndBottomSpliceOffset;
        }

        /// <summary>The least distance between splices in rows that lie on each other.</summary>
        public float MinAdjacentSpliceOffset { get; }

        /// <summary>The least distance between a splice of the top plates and one of the bottom plates.</summary>
        public float MinTopAndBottomSpliceOffset { get; }

        /// <summary>The one shared copy of settings equal to these.</summary>
        public static PerWallPlateProperties Intern(PerWallPlateProperties source)
        {
            return source == null ? null : pool.Intern(source);
        }

        public override bool Equals(object obj)
        {
            return obj is PerWallPlateProperties other && MinAdjacentSpliceOffset == other.MinAdjacentSpliceOffset && MinTopAndBottomSpliceOffset == other.MinTopAndBottomSpliceOffset
                && AutoSplice == other.AutoSplice && CreateWallHeaderPlacement == other.CreateWallHeaderPlacement;
        }

        public override int GetHashCode()
        {
            return MinAdjacentSpliceOffset.GetHashCode() ^ MinTopAndBottomSpliceOffset.GetHashCode() ^ ((int)CreateWallHeaderPlacement * 397) ^ (AutoSplice ? 1 : 0);
        }
    }

    /// <summary>
    /// The settings of a wood wall's top or bottom plates: how many plates, its outer plate, the
    /// plates of its header, where the rows are spliced and from which end they are laid out.
    /// The settings do not change once made; each New_ gives a copy with one setting replaced.
    /// </summary>
    [Serializable]
    public abstract class PlateProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public enum PlateLayoutDirection
        {
            LayoutLeft,
            LayoutRight
        }

        /// <summary>Which plates are spliced over a stud.</summary>
        public enum ForceSpliceAtStud
        {
            None,
            All,
            OnlyInnerMostPlate
        }

        protected PlateProperties()
        {
            InitializeDefaultValues();
        }

        protected PlateProperties(PlateProperties source)
            : base(source)
        {
            PlateCount = source.PlateCount;
            HeaderPlateCount = source.HeaderPlateCount;
            OuterPlateProps = source.OuterPlateProps;
            LayoutDirection = source.LayoutDirection;
            SpliceAtStud = source.SpliceAtStud;
            PerWallPlateProps = source.PerWallPlateProps;
            WallHeaderProperties = source.WallHeaderProperties;
            ExtendEndStuds = source.ExtendEndStuds;
            FileSerializedVersion = source.FileSerializedVersion;
        }

        /// <summary>A single plate, no outer plate, a single header plate, laid out from the left.</summary>
        public override void InitializeDefaultValues()
        {
            PlateCount = 1;
            HeaderPlateCount = 1;
            OuterPlateProps = new OuterPlateProperties(OuterPlateProperties.OPType.None, 0f, 0f);
            WallHeaderProperties = HeaderProperties.NewInstance();
            FileSerializedVersion = CurrentFileVersion;
        }

        /// <summary>The version of the settings' file form: settings of files below 1 carry
        /// their very top plates' corner connections in the job's settings.</summary>
        protected const int CurrentFileVersion = 1;

        /// <summary>The number of plates, the outer plate left out.</summary>
        public int PlateCount { get; protected set; }

        public int HeaderPlateCount { get; protected set; }

        public OuterPlateProperties OuterPlateProps { get; protected set; }

        public bool HasOuterPlate => OuterPlateProps.Type != OuterPlateProperties.OPType.None;

        public bool HasAttachedOuterPlate => OuterPlateProps.Type == OuterPlateProperties.OPType.Attached;

        public bool HasLooseOuterPlate => OuterPlateProps.Type == OuterPlateProperties.OPType.Loose;

        public PlateLayoutDirection LayoutDirection { get; protected set; }

        public ForceSpliceAtStud SpliceAtStud { get; protected set; }

        public PerWallPlateProperties PerWallPlateProps { get; protected set; }

        /// <summary>The settings of the header built in the plates.</summary>
        public HeaderProperties WallHeaderProperties { get; protected set; }

        /// <summary>True when the end studs run through the plates.</summary>
        public bool ExtendEndStuds { get; protected set; }

        public int FileSerializedVersion { get; protected set; }

        /// <summary>The row of the nth plate, the outer plate being the 0th.</summary>
        public PlateType GetNthPlateType(int n)
        {
            return (PlateType)((int)PlateType.Outer + n);
        }

        /// <summary>The row of the nth header plate, from the first (C1U).</summary>
        public PlateType GetNthHeaderPlateType(int n)
        {
            return (PlateType)((int)PlateType.HeaderPlateC1U + n);
        }

        public override bool Equals(object obj)
        {
            return obj is PlateProperties other && other.GetType() == GetType()
                && PlateCount == other.PlateCount && HeaderPlateCount == other.HeaderPlateCount
                && Equals(OuterPlateProps, other.OuterPlateProps) && LayoutDirection == other.LayoutDirection
                && SpliceAtStud == other.SpliceAtStud && Equals(PerWallPlateProps, other.PerWallPlateProps)
                && Equals(WallHeaderProperties, other.WallHeaderProperties) && ExtendEndStuds == other.ExtendEndStuds
                && FileSerializedVersion == other.FileSerializedVersion;
        }

        public override int GetHashCode()
        {
            return (PlateCount * 397) ^ (HeaderPlateCount * 31) ^ (int)OuterPlateProps.Type;
        }
    }

    /// <summary>The settings of a wood wall's top plates: its plates, its capping plate and how
    /// its very top plate joins other walls'.</summary>
    [Serializable]
    public sealed class TopPlateProperties : PlateProperties
    {
        /// <summary>The settings New_TopPlateProperties replaces: how the very top plate is
        /// joined at each kind of meeting of walls.</summary>
        public enum TopPlateProperties_ContainedProperties
        {
            CasedLapVertical,
            CasedLapHorizontal,
            DoubleDiagonal,
            UncasedLapVertical,
            AngledConnection
        }

        private static readonly FlyweightPool<TopPlateProperties> pool = new FlyweightPool<TopPlateProperties>(EqualityComparer<TopPlateProperties>.Default, true);

        private TopPlateProperties()
        {
        }

        private TopPlateProperties(TopPlateProperties source)
            : base(source)
        {
            HasCappingPlate = source.HasCappingPlate;
            CappingPlateJustification = source.CappingPlateJustification;
            CappingPlateChangesWallTopHeight = source.CappingPlateChangesWallTopHeight;
            CollinearConnection = source.CollinearConnection;
            CasedLapVertical = source.CasedLapVertical;
            CasedLapHorizontal = source.CasedLapHorizontal;
            DoubleDiagonal = source.DoubleDiagonal;
            UncasedLapVertical = source.UncasedLapVertical;
            AngledConnection = source.AngledConnection;
        }

        public static TopPlateProperties New()
        {
            return new TopPlateProperties();
        }

        public static TopPlateProperties New(TopPlateProperties source)
        {
            return source == null ? new TopPlateProperties() : new TopPlateProperties(source);
        }

        public static TopPlateProperties New_HeaderProps(TopPlateProperties source, HeaderProperties headerProps)
        {
            var result = New(source);
            result.WallHeaderProperties = headerProps;
            return result;
        }

        public static TopPlateProperties New_WallCapping(TopPlateProperties source, bool hasCappingPlate)
        {
            var result = New(source);
            result.HasCappingPlate = hasCappingPlate;
            return result;
        }

        /// <summary>A copy with one joint of the very top plate replaced; the copy is of the
        /// current file version.</summary>
        public static TopPlateProperties New_TopPlateProperties(TopPlateProperties source, TopPlateProperties_ContainedProperties property, OuterIntersectionJobProperties.Offset value)
        {
            var result = New(source);
            switch (property)
            {
                case TopPlateProperties_ContainedProperties.CasedLapVertical:
                    result.CasedLapVertical = value;
                    break;
                case TopPlateProperties_ContainedProperties.CasedLapHorizontal:
                    result.CasedLapHorizontal = value;
                    break;
                case TopPlateProperties_ContainedProperties.DoubleDiagonal:
                    result.DoubleDiagonal = value;
                    break;
                case TopPlateProperties_ContainedProperties.UncasedLapVertical:
                    result.UncasedLapVertical = value;
                    break;
                case TopPlateProperties_ContainedProperties.AngledConnection:
                    result.AngledConnection = value;
                    break;
            }
            result.FileSerializedVersion = CurrentFileVersion;
            return result;
        }

        /// <summary>The one shared copy of settings equal to these.</summary>
        public static TopPlateProperties Intern(TopPlateProperties source)
        {
            return source == null ? null : pool.Intern(source);
        }

        public bool HasCappingPlate { get; private set; }

        /// <summary>The face of the wall the capping plate is set flush with (or its centre).</summary>
        public MemberJustification CappingPlateJustification { get; private set; }

        public bool CappingPlateChangesWallTopHeight { get; private set; }

        public CollinearVTPConnection CollinearConnection { get; private set; }

        /// <summary>The side the very top plate laps to where the wall meets another at a gable.</summary>
        public OuterIntersectionJobProperties.Offset CasedLapVertical { get; private set; }

        /// <summary>The side the very top plate laps to at an alcove.</summary>
        public OuterIntersectionJobProperties.Offset CasedLapHorizontal { get; private set; }

        /// <summary>The side the very top plate laps to at a corner.</summary>
        public OuterIntersectionJobProperties.Offset DoubleDiagonal { get; private set; }

        /// <summary>The side the very top plate laps to at a hip.</summary>
        public OuterIntersectionJobProperties.Offset UncasedLapVertical { get; private set; }

        /// <summary>The side an angled very top plate is offset to.</summary>
        public OuterIntersectionJobProperties.Offset AngledConnection { get; private set; }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && obj is TopPlateProperties other
                && HasCappingPlate == other.HasCappingPlate && CappingPlateJustification == other.CappingPlateJustification
                && CappingPlateChangesWallTopHeight == other.CappingPlateChangesWallTopHeight
                && CollinearConnection == other.CollinearConnection && CasedLapVertical == other.CasedLapVertical
                && CasedLapHorizontal == other.CasedLapHorizontal && DoubleDiagonal == other.DoubleDiagonal
                && UncasedLapVertical == other.UncasedLapVertical && AngledConnection == other.AngledConnection;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (int)CollinearConnection;
        }
    }

    /// <summary>The settings of a wood wall's bottom plates: its plates and the packers under them.</summary>
    [Serializable]
    public sealed class BottomPlateProperties : PlateProperties
    {
        private static readonly FlyweightPool<BottomPlateProperties> pool = new FlyweightPool<BottomPlateProperties>(EqualityComparer<BottomPlateProperties>.Default, true);

        private BottomPlateProperties()
        {
        }

        private BottomPlateProperties(BottomPlateProperties source)
            : base(source)
        {
            BottomPlatePackerMaterialSelector = source.BottomPlatePackerMaterialSelector;
            BottomPlatePackersOff = source.BottomPlatePackersOff;
        }

        public static BottomPlateProperties New()
        {
            return new BottomPlateProperties();
        }

        public static BottomPlateProperties New(BottomPlateProperties source)
        {
            return source == null ? new BottomPlateProperties() : new BottomPlateProperties(source);
        }

        public static BottomPlateProperties New_HeaderProps(BottomPlateProperties source, HeaderProperties headerProps)
        {
            var result = New(source);
            result.WallHeaderProperties = headerProps;
            return result;
        }

        /// <summary>The one shared copy of settings equal to these.</summary>
        public static BottomPlateProperties Intern(BottomPlateProperties source)
        {
            return source == null ? null : pool.Intern(source);
        }

        /// <summary>The material of the packers under the bottom plates.</summary>
        public NonDesignMaterialSelection BottomPlatePackerMaterialSelector { get; private set; }

        /// <summary>True when the wall gets no bottom plate packers.</summary>
        public bool BottomPlatePackersOff { get; private set; }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && obj is BottomPlateProperties other
                && Equals(BottomPlatePackerMaterialSelector, other.BottomPlatePackerMaterialSelector)
                && BottomPlatePackersOff == other.BottomPlatePackersOff;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
