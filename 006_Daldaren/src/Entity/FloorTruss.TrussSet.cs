// ITrussSetGroupingEntity.IsInTrussSet (part 088 skips the trusses of a set when it regroups), for
// the floor truss: like part 204's truss header, it records no truss set, so it stands in none.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        public bool IsInTrussSet
        {
            get { return false; }
        }
    }
}
