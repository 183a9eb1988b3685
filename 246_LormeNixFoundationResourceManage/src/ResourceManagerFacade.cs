/*
 * Wraps a ResourceManager so it can be used as a string-keyed provider of strings and objects, and
 * builds such wrappers. The factory builds them in two ways. Create wraps one manager under a
 * random GUID name. GetResourceManagerFacades instead scans assemblies matching the given patterns
 * for types exposing a static ResourceManager property, naming each wrapper after the type that
 * exposes it. GlobalResources uses both paths and queries the resulting facades in list order,
 * taking the first non-null value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;

namespace LormeNix.Foundation.ResourceManagement
{
    /// <summary>
    /// Represents a resource manager that can provide objects/strings based on a string key. <see cref="GlobalResources"/>
    /// </summary>
    public class ResourceManagerFacade : IStringKeyedObjectProvider, IResourceItemProvider, IStringKeyedStringProvider
    {
        #region Fields (2)

        /// <summary>
        /// Returned as ProviderId; the constructor guarantees it is neither null nor empty.
        /// </summary>
        private string _name;
        private ResourceManager _resourceManager;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Creates a new instance of the ResourceManagerFacade class
        /// </summary>
        /// <param name="resourceManager">The ResourceManager that this object encapsulates</param>
        public ResourceManagerFacade(ResourceManager resourceManager, string name)
        {
            if (resourceManager == null)
            {
                throw new System.ArgumentNullException("resourceManager can't be null!");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentException("name can't be null or empty!");
            }

            _resourceManager = resourceManager;
            _name = name;
        }

        #endregion Constructors

        /// <summary>
        /// Exposes the wrapped instance so GlobalResources.RegisterResourceManager can skip a
        /// manager already registered, by reference comparison.
        /// </summary>
        public ResourceManager ResourceManager
        {
            get { return _resourceManager; }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public object GetObject(string key, CultureInfo resourceCulture)
        {
            // ResourceManager.GetObject returns null when the key is absent for the culture and
            // its fallbacks, which tells GlobalResources to try the next facade.
            return _resourceManager.GetObject(key, resourceCulture);
        }

        public ResourceKeyType ResourceKeyType
        {
            // Always String, because this provider is only queried with string keys.
            get { return ResourceKeyType.String; }
        }

        public string ProviderId
        {
            get { return _name; }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string GetString(string key, CultureInfo resourceCulture)
        {
            object checkObject = _resourceManager.GetObject(key, resourceCulture);
            // The value is fetched first as an object to check its type. Keys that hold
            // non-string resources, such as images, yield null here instead of the exception
            // ResourceManager.GetString would throw. This lets GlobalResources move on to the next
            // facade.
            if (checkObject == null || checkObject.GetType() != typeof(string)) return null;

            // A second lookup with the same key and culture; the check above has already shown the
            // value is a string.
            return _resourceManager.GetString(key, resourceCulture);
        }
    }

    internal class ResourceManagerFacadeFactory
    {
        #region Methods (6)

        // Public Methods (2) 

        public static ResourceManagerFacade Create(ResourceManager resourceManager)
        {
            if (resourceManager == null)
            {
                throw new System.ArgumentNullException("resourceManager");
            }

            // A fresh GUID makes each created facade's ProviderId unique, even for two facades
            // wrapping the same manager.
            return new ResourceManagerFacade(resourceManager, System.Guid.NewGuid().ToString());
        }

        public static System.Collections.Generic.IList<ResourceManagerFacade> GetResourceManagerFacades(System.Collections.Generic.IEnumerable<string> assembliesToSearch)
        {
            if (assembliesToSearch == null)
            {
                throw new System.ArgumentNullException("assembliesToSearch");
            }

            // Each pattern must be usable, so for example { "LormeNix.*.Resources*dll", "" } is
            // rejected before any search starts.
            if (System.Linq.Enumerable.Any<string>(assembliesToSearch, st => string.IsNullOrEmpty(st)))
            {
                throw new System.ArgumentException("No strings in assembliesToSearch can be null or empty!");
            }

            // A new factory instance per call holds the list the load handler fills, so each call
            // returns only the facades found during that call.
            ResourceManagerFacadeFactory resourceManagerFacadeFactory = new ResourceManagerFacadeFactory();
            LormeNix.Foundation.PluginsAPI.TypeSearcher typeSearcher = new LormeNix.Foundation.PluginsAPI.TypeSearcher(assembliesToSearch);

            // The handler is attached before loading starts so that load events raised by the next
            // call reach it.
            typeSearcher.LoadingAssembly += new System.AssemblyLoadEventHandler(resourceManagerFacadeFactory.RegisterAssemblyResourceManagers);
            // AssemblyHasResourceManagers is passed as the filter deciding which assemblies to
            // load.
            typeSearcher.LoadAssembliesWith(AssemblyHasResourceManagers);

            // The result is a copied array, so Add on the returned list throws; GlobalResources
            // copies the items into its own list instead.
            return System.Linq.Enumerable.ToArray<ResourceManagerFacade>(resourceManagerFacadeFactory._resourceManagerFacades);
        }

        // Private Methods (4) 

        private static bool AssemblyHasResourceManagers(System.Reflection.Assembly assembly)
        {
            ResourceManager resourceManager = null;
            foreach (System.Type type in assembly.GetTypes())
            {
                // Stops at the first type that yields a non-null manager; full collection happens
                // later in the load handler.
                if (TryGetResourceManager(type, out resourceManager)) return true;
            }
            return false;
        }

        private static bool TryGetResourceManager(System.Type type, out ResourceManager resourceManager)
        {
            resourceManager = null;
            // Static properties are matched whether public or not, which covers the internal
            // static ResourceManager property of designer-generated .resx classes.
            System.Reflection.PropertyInfo resourceManagerProperty = type.GetProperty("ResourceManager", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

            if (resourceManagerProperty == null)
            {
                return false;
            }

            // Exact type equality, so a property declared as a subclass of ResourceManager is not
            // accepted.
            if (resourceManagerProperty.PropertyType.Equals(typeof(ResourceManager)))
            {
                // Null target invokes the static getter; a getter returning null makes the type
                // count as having no manager.
                ResourceManager returnedResourceManager = (ResourceManager)resourceManagerProperty.GetValue(null, null);
                if (returnedResourceManager != null)
                {
                    resourceManager = returnedResourceManager;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one facade for every qualifying type, so an assembly with two resource classes
        /// contributes two facades.
        /// </summary>
        private void RegisterAssemblyResourceManagers(object sender, System.AssemblyLoadEventArgs args)
        {
            System.Reflection.Assembly loadedAssembly = args.LoadedAssembly;
            ResourceManager resourceManager = null;

            foreach (System.Type type in loadedAssembly.GetTypes())
            {
                if (TryGetResourceManager(type, out resourceManager))
                {
                    // The assembly-qualified type name becomes the facade's ProviderId, which is
                    // unique per type.
                    AddResourceManagerToList(resourceManager, type.AssemblyQualifiedName);
                }
            }
        }

        private void AddResourceManagerToList(ResourceManager resourceManager, string name)
        {
            _resourceManagerFacades.Add(new ResourceManagerFacade(resourceManager, name));
        }

        #endregion Methods

        /// <summary>
        /// Filled only by the load handler and read once when GetResourceManagerFacades copies it.
        /// </summary>
        private System.Collections.Generic.IList<ResourceManagerFacade> _resourceManagerFacades = new System.Collections.Generic.List<ResourceManagerFacade>();
    }
}
