// Stand-in for Prism.Unity's UnityContainerExtension and PrismIocExtensions (Prism.Unity.Wpf): a Prism
// registry and provider over a Unity container, and GetContainer, which finds the Unity container
// under a registry, as the materials module (part 067) registers its types in it.
using System;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension()
            : this(new UnityContainer())
        {
        }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IUnityContainer Instance { get; }

        public object Resolve(Type type) => Instance.Resolve(type);
    }

    public static class PrismIocExtensions
    {
        /// <summary>The Unity container under the registry; a registry over no Unity container has none.</summary>
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            if (containerRegistry is IContainerExtension<IUnityContainer> extension)
            {
                return extension.Instance;
            }
            throw new InvalidOperationException("The container registry is not over a Unity container.");
        }
    }
}
