/*
 * Groups four UnitMemberLoads sets for a member: back side, front side, top only, and a general
 * Loads set. Nothing here sums the side sets into Loads or checks them against one another.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MbrLoads
    {
        public MbrLoads()
        {
        }

        public MbrLoads(UnitMemberLoads loadsBackSide, UnitMemberLoads loadsFrontSide, UnitMemberLoads loadsTopOnly, UnitMemberLoads loads)
        {
            LoadsBackSide = loadsBackSide;
            LoadsFrontSide = loadsFrontSide;
            LoadsTopOnly = loadsTopOnly;
            Loads = loads;
        }

        public UnitMemberLoads LoadsBackSide { get; set; }
        public UnitMemberLoads LoadsFrontSide { get; set; }
        public UnitMemberLoads LoadsTopOnly { get; set; }
        public UnitMemberLoads Loads { get; set; }
    }
}
