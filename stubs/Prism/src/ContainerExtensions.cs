// Stand-in for more of Prism.Ioc (Prism.Core): the container extension that gives access to the
// container under a Prism registry, and the typed Resolve of a container provider, as the materials
// module (part 067) calls them.
using System;

namespace Prism.Ioc
{
    /// <summary>A Prism registry and provider over a container of the given kind.</summary>
    public interface IContainerExtension<TContainer> : IContainerProvider, IContainerRegistry
    {
        TContainer Instance { get; }
    }

    public static class IContainerProviderExtensions
    {
        /// <summary>Resolves the type from the provider.</summary>
        public static T Resolve<T>(this IContainerProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }
            return (T)provider.Resolve(typeof(T));
        }
    }
}
