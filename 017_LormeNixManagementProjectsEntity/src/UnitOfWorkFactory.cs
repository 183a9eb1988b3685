/*
 * Creates units of work by resolving them from the Unity container, so their constructor
 * dependencies, such as the context, come from the container's registrations. Whether each call
 * yields a new instance depends on how the type was registered.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public sealed class UnitOfWorkFactory : IUnitOfWorkFactory
    {
        private readonly IUnityContainer _container;

        public UnitOfWorkFactory(IUnityContainer container)
        {
            this._container = container;
        }

        public TUnitOfWork Create<TUnitOfWork>()
        {
            return _container.Resolve<TUnitOfWork>();
        }
    }
}
