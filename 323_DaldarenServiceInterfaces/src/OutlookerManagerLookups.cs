namespace Daldaren.ServiceInterfaces
{
    // The managers part 088's outlooker framing adds its input command to: the roof joist framing
    // manager (ManagerRoofJoistFraming, not in any part) and the beam manager (ManagerBeam.dll's,
    // an IBeamManager), and a manager by its class name.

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

        /// <summary>
        /// The first manager whose class has the given name: its full name, or its full name's
        /// end after a dot ("EntityManager.AutoFrameManager" names Daldaren.EntityManager's
        /// AutoFrameManager). Null when none has.
        /// </summary>
        public IEntityManager FindManager(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            return Find(manager =>
            {
                string fullName = manager.GetType().FullName;
                return fullName == typeName || fullName.EndsWith("." + typeName, System.StringComparison.Ordinal);
            });
        }
    }
}
