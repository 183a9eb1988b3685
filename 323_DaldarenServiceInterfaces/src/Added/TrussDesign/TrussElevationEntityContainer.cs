// The entities a truss shows in its elevation (its user loads and design entities there), which
// no part holds: written from part 004's outlooker truss, which lists them among its entities,
// with only what it reads.
namespace Daldaren.ServiceInterfaces
{
    public class TrussElevationEntityContainer
    {
        /// <summary>
        /// Every entity the elevation holds.
        /// </summary>
        public EntityCollection AllEntities { get; } = new EntityCollection();
    }
}
