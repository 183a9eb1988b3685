namespace Daldaren.ServiceInterfaces
{
    // The managers part 088's outlooker framing adds its input command to: the roof joist framing
    // manager (ManagerRoofJoistFraming, not in any part) and the beam manager (ManagerBeam.dll's,
    // an IBeamManager).

    /// <summary>
    /// The manager of roof joist framing.
    /// </summary>
    public interface IRoofJoistFramingManager : IEntityManager
    {
    }

    public partial class EntityManagerCollection
    {
        /// <summary>
        /// The roof joist framing manager among the managers, or null.
        /// </summary>
        public IEntityManager ManagerRoofJoistFraming
        {
            get { return FindManager(typeof(IRoofJoistFramingManager)); }
        }

        /// <summary>
        /// The beam manager among the managers, or null.
        /// </summary>
        public IEntityManager ManagerBeam
        {
            get { return FindManager(typeof(IBeamManager)); }
        }
    }
}
