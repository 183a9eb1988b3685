/*
 * A single ManagerBCFactory, created once by the static field and reachable only through Instance,
 * since the constructor is private; ManagerBCMapper asks it to create controllers.
 */
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Infrastructure.ManagerBC
{
    public sealed class ManagerBCFactory : CompositeFactory<IBusinessController>
    {
        #region Constructors

        private ManagerBCFactory()
        {
        }

        #endregion

        #region Poperties

        private static readonly ManagerBCFactory _instance = new ManagerBCFactory();
        public static ManagerBCFactory Instance { get { return _instance; } }

        #endregion
    }
}
