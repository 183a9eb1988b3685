using Daldaren.Geometry;

// The hole a member is designed with, as a member problem gives it (IMemberProblemHorizontalSolid.
// GetDesignHoles), which no part declares: written from its callers (part 186's hole master and
// panel cutting reports), with only the members they read.
namespace Daldaren.ServiceInterfaces.Holes
{
    /// <summary>
    /// A hole cut through a member for the entity (an obstruction) that passes through it: the
    /// entity's name, where the hole stands on the member and the hole as it is cut.
    /// </summary>
    public class DesignHole
    {
        public DesignHole(string nameImpactingMember, FPoint locationOnMember, DesignHoleProperties actualHoleProperties)
        {
            NameImpactingMember = nameImpactingMember;
            LocationOnMember = locationOnMember;
            ActualHoleProperties = actualHoleProperties;
        }

        /// <summary>The name of the entity that makes the hole.</summary>
        public string NameImpactingMember { get; }

        /// <summary>Where the hole stands on the member: X from its left end, Y from its bottom.</summary>
        public FPoint LocationOnMember { get; }

        /// <summary>The hole as it is cut (its shape and size).</summary>
        public DesignHoleProperties ActualHoleProperties { get; }
    }

    /// <summary>
    /// The shape and size of a hole.
    /// </summary>
    public class DesignHoleProperties
    {
        public DesignHoleProperties(LormeNix.ModeledWall.HoleShape type, float width, float height)
        {
            Type = type;
            Width = width;
            Height = height;
        }

        public LormeNix.ModeledWall.HoleShape Type { get; }

        public float Width { get; }

        public float Height { get; }
    }
}
