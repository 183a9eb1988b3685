using System;

namespace Daldaren.ServiceInterfaces
{
    // The managers part 088's auto-frame manager looks up: the managers of a kind among the job's
    // registered ones, and the truss manager (ManagerTruss.dll's, an ITrussManager).
    public partial class EntityManagers
    {
        /// <summary>
        /// The registered managers of the given type (a class or an interface they implement).
        /// </summary>
        public EntityManagers AllManagersOfType(Type type)
        {
            return Registered.AllManagersOfType(type);
        }
    }

    public partial class EntityManagerCollection
    {
        /// <summary>
        /// The truss manager among the managers, or null.
        /// </summary>
        public IEntityManager ManagerTruss
        {
            get { return FindManager(typeof(ITrussManager)); }
        }
    }
}
