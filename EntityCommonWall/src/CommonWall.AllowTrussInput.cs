using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// Trusses may be input to end at a wall: its selectable truss lines (GetSelectableTrussLines,
    /// which each kind of wall gives) are the ones part 088 trims a gap truss at.
    /// </summary>
    public abstract partial class CommonWall : IAllowTrussInput
    {
    }
}
