using System;

// The member classifications of the search-and-view rows (no part declares them): written from
// part 200's caller, with only the members called.
namespace Daldaren.Shared.MemberClassifications
{
    /// <summary>
    /// The classification of a member: its kind within its family.
    /// </summary>
    [Serializable]
    public abstract class MemberClassification
    {
    }

    /// <summary>
    /// The member kinds of the post family.
    /// </summary>
    public enum PostMemberTypes
    {
        Posts
    }

    /// <summary>
    /// A member of the post family.
    /// </summary>
    [Serializable]
    public class PostClassification : MemberClassification
    {
        public PostClassification(PostMemberTypes memberType)
        {
            MemberType = memberType;
        }

        public PostMemberTypes MemberType { get; }
    }

    /// <summary>
    /// The member kinds of the beam family (part 087's non-modelled beams).
    /// </summary>
    public enum BeamMemberTypes
    {
        Standard,
        Roof,
        // Part 204's beam pocket: a capping plate laid as a beam (not a beam a pocket is cut for).
        CappingPlate
    }

    /// <summary>
    /// What a beam does beyond its kind.
    /// </summary>
    public enum BeamCharacteristics
    {
        Other
    }

    /// <summary>
    /// A member of the beam family.
    /// </summary>
    [Serializable]
    public class BeamClassification : MemberClassification
    {
        public BeamClassification(BeamMemberTypes memberType, BeamCharacteristics characteristic)
        {
            MemberType = memberType;
            Characteristic = characteristic;
        }

        public BeamMemberTypes MemberType { get; }

        public BeamCharacteristics Characteristic { get; }
    }

    /// <summary>
    /// The member kinds of the floor family.
    /// </summary>
    public enum FloorMemberTypes
    {
        Joist
    }

    /// <summary>
    /// A member of the floor family.
    /// </summary>
    [Serializable]
    public class FloorMemberClassification : MemberClassification
    {
        public FloorMemberClassification(FloorMemberTypes memberType)
        {
            MemberType = memberType;
        }

        public FloorMemberTypes MemberType { get; }
    }

    /// <summary>
    /// The member kinds of the roof solid family.
    /// </summary>
    public enum RoofMemberTypes
    {
        Joists,
        // Part 004: the outlookers.
        OutlookerInfill
    }

    /// <summary>
    /// A member of the roof solid family.
    /// </summary>
    [Serializable]
    public class RoofSolidClassification : MemberClassification
    {
        public RoofSolidClassification(RoofMemberTypes memberType)
        {
            MemberType = memberType;
        }

        public RoofMemberTypes MemberType { get; }
    }
}
