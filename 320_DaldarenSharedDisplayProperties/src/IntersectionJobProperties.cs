using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>How a plate's end is cut where it meets another wall at an angle.</summary>
    public enum AngledPlateCutting
    {
        AngleCut,
        Square,
        SquareShort,
        SquareLong
    }

    /// <summary>
    /// The job's settings for where wood walls meet: the gaps left between walls, the tolerance
    /// within which members count as nailed together, how plate ends are cut at an angled
    /// meeting, the material of the members that adjust a junction, and the very top plates'
    /// settings. Written from part 204's callers.
    /// </summary>
    [Serializable]
    public class IntersectionJobProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public IntersectionJobProperties()
        {
            VTP_JobProperties = new OuterIntersectionJobProperties();
        }

        public IntersectionJobProperties(IntersectionJobProperties source)
            : this()
        {
            if (source == null)
                return;
            NailingTolerance = source.NailingTolerance;
            VerticalOverlapTolerance = source.VerticalOverlapTolerance;
            WallGapEndtoSide = source.WallGapEndtoSide;
            WallGapEndtoEnd = source.WallGapEndtoEnd;
            PlateEndCutting = source.PlateEndCutting;
            SplicedPlateCutOnRakedWall = source.SplicedPlateCutOnRakedWall;
            JunctionAdjustMemberMaterialPicker = source.JunctionAdjustMemberMaterialPicker;
            VTP_JobProperties = source.VTP_JobProperties;
        }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>How close two members must be to count as nailed together.</summary>
        public float NailingTolerance { get; set; }

        public float VerticalOverlapTolerance { get; set; }

        /// <summary>The gap left where a wall's end meets another wall's side.</summary>
        public float WallGapEndtoSide { get; set; }

        /// <summary>The gap left where two walls meet end to end.</summary>
        public float WallGapEndtoEnd { get; set; }

        public AngledPlateCutting PlateEndCutting { get; set; }

        /// <summary>How a spliced plate is cut where it runs along a raked wall.</summary>
        public SplicedPlateCutType SplicedPlateCutOnRakedWall { get; set; }

        public NonDesignMaterialSelection JunctionAdjustMemberMaterialPicker { get; set; }

        /// <summary>The very top plates' settings where walls meet.</summary>
        public OuterIntersectionJobProperties VTP_JobProperties { get; set; }
    }

    /// <summary>The job's settings for the very top plates where walls meet: how far they
    /// overlap, and the tolerance within which one is extended to reach the other.</summary>
    [Serializable]
    public class OuterIntersectionJobProperties
    {
        /// <summary>The kind of meeting of two walls' very top plates.</summary>
        public enum CorneringType
        {
            Corner,
            Alcove,
            Gable,
            Hip
        }

        /// <summary>Which side of the meeting an angled very top plate is offset to.</summary>
        public enum Offset
        {
            Inside,
            Outside
        }

        public float PreferredOverlapDistance { get; set; }

        public float ExtensionTolerance { get; set; }

        /// <summary>True when the overlap is moved to end over the closest stud.</summary>
        public bool OverlapVTPToClosestStud { get; set; }

        /// <summary>The side the very top plates lapped to at each kind of meeting, as files
        /// kept it in the job's settings before each wall's top plate settings held it.</summary>
        public Offset CornerConnection { get; set; }

        public Offset AlcoveConnection { get; set; }

        public Offset GableConnection { get; set; }

        public Offset HipConnection { get; set; }

        /// <summary>The side the very top plates lapped to at a kind of meeting, as the job's
        /// settings held it (see TopPlateProperties.New_TopPlateProperties).</summary>
        public Offset GetOldConnectionType(CorneringType cornering)
        {
            switch (cornering)
            {
                case CorneringType.Alcove:
                    return AlcoveConnection;
                case CorneringType.Gable:
                    return GableConnection;
                case CorneringType.Hip:
                    return HipConnection;
                default:
                    return CornerConnection;
            }
        }
    }

    /// <summary>The job's settings for where wood walls meet, as the job's settings hold and
    /// show them.</summary>
    [Serializable]
    public class DisplayIntersectionJobProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayIntersectionJobProperties()
            : this(new IntersectionJobProperties())
        {
        }

        public DisplayIntersectionJobProperties(IntersectionJobProperties properties)
        {
            Properties = new IntersectionJobProperties(properties);
        }

        [System.ComponentModel.Browsable(false)]
        public IntersectionJobProperties Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
