// Stand-in for Prism.Ioc's container abstractions and Prism.Modularity's module catalog (Prism.Core):
// the catalog lists the module types a bootstrapper makes and initializes, in the order added.
using System;
using System.Collections.Generic;

namespace Prism.Ioc
{
    /// <summary>What a module may resolve from.</summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    /// <summary>What a module registers its types in.</summary>
    public interface IContainerRegistry
    {
    }
}

namespace Prism.Modularity
{
    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }

        IModuleCatalog AddModule(Type moduleType);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> _modules = new List<Type>();

        public IEnumerable<Type> Modules => _modules;

        public IModuleCatalog AddModule(Type moduleType)
        {
            if (moduleType == null) throw new ArgumentNullException(nameof(moduleType));
            if (!typeof(IModule).IsAssignableFrom(moduleType))
            {
                throw new ArgumentException($"{moduleType.FullName} is not a module.", nameof(moduleType));
            }
            _modules.Add(moduleType);
            return this;
        }
    }
}
