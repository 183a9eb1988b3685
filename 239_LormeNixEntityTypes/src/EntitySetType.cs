using LormeNix.Foundation.Utilities;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// None, with value 0, is the default for a set type that was never assigned.
    /// </summary>
    public enum EntitySetType
    {
        [NameTag("EST_None")]
        None     = 0,
        [NameTag("EST_HipSet")]
        HipSet   = 1,
        [NameTag("EST_ValleySet")]
        ValleySet  = 2,
        [NameTag("EST_GableSet")]
        GableSet   = 3,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        OneGroupEntitySet,
        OneSideEntitySet,
    }
}
