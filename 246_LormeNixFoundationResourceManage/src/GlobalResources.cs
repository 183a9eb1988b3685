using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace LormeNix.Foundation.ResourceManagement
{
    /// <summary>
    /// Provides access to all of the resources by the framework that have been registered with the global resource manager
    /// </summary>
    public class GlobalResources
    {
        /// <summary>
        /// File-name pattern passed to the type searcher to find the resource libraries that are
        /// loaded on first use.
        /// </summary>
        public static readonly string ResourcesAssembliesPattern = "LormeNix.*.Resources*dll";

        /// <summary>
        /// Single shared instance behind all the static members. It is created when the type
        /// initializes, but its resource libraries are not loaded until they are first needed.
        /// </summary>
        private static GlobalResources _instance = new GlobalResources();

        /// <summary>
        /// Searched in list order by the string-keyed GetString and GetObject, and the first
        /// non-null result wins.
        /// </summary>
        private IList<ResourceManagerFacade> _resourceManagerFacades = new List<ResourceManagerFacade>();

        /// <summary>
        /// Searched in list order by GetString(Enum, CultureInfo). Entries are unique by
        /// ProviderId, and a later provider with an id already present is ignored.
        /// </summary>
        private IList<IEnumKeyedStringProvider> _enumKeyedStringProvider = new List<IEnumKeyedStringProvider>();
        /// <summary>
        /// Set once the default libraries have been scanned, so the scan runs at most once per
        /// instance.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Gets the list of registered resource managers on which the resource values are found.
        /// It will get them from the LormeNix.*.Resources*.dll libraries
        /// </summary>
        protected IList<ResourceManagerFacade> ResourceManagerFacades
        {
            get
            {
                // The scan is deferred to the first access so that merely touching the class does
                // not load assemblies. There is no locking, so two threads making the first access
                // together could both run the scan.
                if (!_initialized)
                {
                    foreach (ResourceManagerFacade rmf in ResourceManagerFacadeFactory.GetResourceManagerFacades(new string[] { ResourcesAssembliesPattern }))
                    {
                        _resourceManagerFacades.Add(rmf);
                    }
                    _initialized = true;
                }
                return _resourceManagerFacades;
            }
        }

        /// <summary>
        /// Registers a resource manager, using its BaseName as identifier
        /// </summary>
        /// <param name="resourceManager"></param>
        /// <remarks>Please note that registered resource managers will be looked up BEFORE the resource managers retrieved by default from the resource assemblies!</remarks>
        public static void RegisterResourceManager(ResourceManager resourceManager)
        {
            // Reading the property here triggers the default scan first if it has not yet run. A
            // manager that is already registered, matched by reference, is skipped.
            if (_instance.ResourceManagerFacades.Any(rmf => rmf.ResourceManager == resourceManager)) return;

            // The factory gives the facade a new Guid as its id, so each id is unique.
            _instance.ResourceManagerFacades.Add(ResourceManagerFacadeFactory.Create(resourceManager));
            // Already true at this point, because reading ResourceManagerFacades above ran the
            // scan.
            _instance._initialized = true;
        }

        /// <summary>
        /// Registers a string provider, using its ID as identifier
        /// </summary>
        /// <param name="stringProviders"></param>
        /// <remarks>Please note that registered string providers will be looked up BEFORE the resource managers retrieved by default from the resource assemblies!</remarks>
        public static void RegisterStringProvider(params IEnumKeyedStringProvider[] stringProviders)
        {
            // A null array is rejected. A null element in the array is not checked, and it fails
            // when its ProviderId is read.
            if (stringProviders == null)
            {
                throw new ArgumentNullException("stringProviders");
            }

            foreach (var stringProvider in stringProviders)
            {
                // The first provider registered for a given ProviderId keeps its place, and later
                // duplicates are silently dropped.
                if (!_instance._enumKeyedStringProvider.Any(sp => sp.ProviderId.Equals(stringProvider.ProviderId)))
                {
                    _instance._enumKeyedStringProvider.Add(stringProvider);
                }
            }
        }

        /// <summary>
        /// Retrieves a string using the current culture. Useful to be used as a shortcut, 
        /// since it saves from having to use the Thread.CurrentThread.CurrentCulture every time
        /// </summary>
        /// <param name="textId"></param>
        public static string Text(Enum textId)
        {
            return GetString(textId, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Retrieves a string using the current culture. Useful to be used as a shortcut, 
        /// since it saves from having to use the Thread.CurrentThread.CurrentCulture every time
        /// </summary>
        /// <param name="textId"></param>
        public static string GetString(Enum textId)
        {
            return GetString(textId, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Retrieves a string using the specified resource CultureInfo
        /// </summary>
        /// <param name="textId"></param>
        /// <param name="resourceCulture"></param>
        public static string GetString(Enum textId, CultureInfo resourceCulture)
        {
            // Only the culture is checked. A null textId makes ToString throw, at the latest on
            // the fallback return.
            if (resourceCulture == null)
            {
                throw new ArgumentNullException("resourceCulture");
            }

            foreach (var stringProvider in _instance._enumKeyedStringProvider)
            {
                try
                {
                    string retVal = stringProvider.GetString(textId, resourceCulture);
                    // A null result means this provider has no text for the key, so the next
                    // provider is tried.
                    if (retVal != null) return retVal;
                }
                catch (Exception ex)
                {
                    // Provider failures are wrapped with the provider type and the full enum
                    // member name, for example "SomeEnum.Member", so the failing lookup can be
                    // identified. Providers after it are not tried.
                    throw new Exception(stringProvider.GetType().FullName + ".GetString threw an exception on " + textId.GetType().FullName + "." + textId.ToString(), ex);
                }
            }

            // With no provider, or none that answers, the enum member name itself is returned, so
            // callers never receive null.
            return textId.ToString();
        }

        /// <summary>
        /// Retrieves a string using the current culture info
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        public static string GetString(string resourceKey)
        {
            return GetString(resourceKey, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Retrieves a string using the specified resource CultureInfo
        /// </summary>
        /// <param name="resourceKey">The resource key or the actual value if the resource key can't be resolved</param>
        /// returns the string for the specified resource key
        public static string GetString(string resourceKey, CultureInfo cultureInfo)
        {
            if (resourceKey == null)
            {
                throw new ArgumentNullException("resourceKey");
            }
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            foreach (ResourceManagerFacade resourceManagerFacade in _instance.ResourceManagerFacades)
            {
                //Note that a null resource type could mean that the retrieved value was null or was nothing retrieved at all
                string resource = resourceManagerFacade.GetString(resourceKey, cultureInfo);
                // The first facade that returns a string decides the result. Facades later in the
                // list cannot override it.
                if (resource != null) return resource;
            }
            // This call is compiled only in DEBUG builds, because of the Conditional attribute.
            ShowResourceKeyNotFound(resourceKey);
            // An unresolved key is returned as it is, so callers always get a non-null string.
            return resourceKey;
        }

        /// <summary>
        /// In non-DEBUG builds, calls to this method are removed together with their arguments.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ShowResourceKeyNotFound(string resourceKey)
        {
            // Without a running WPF application there is no dispatcher to post to.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            }
        }

        /// <summary>
        /// Retrieves an object using the current culture info
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        public static object GetObject(string resourceKey)
        {
            return GetObject(resourceKey, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Retrieves an object using the specified resource CultureInfo
        /// </summary>
        /// <param name="resourceKey">The resource key or the actual value if the resource key can't be resolved</param>
        /// returns the string for the specified resource key
        public static object GetObject(string resourceKey, CultureInfo cultureInfo)
        {
            if (resourceKey == null)
            {
                throw new ArgumentNullException("resourceKey");
            }
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            foreach (ResourceManagerFacade resourceManagerFacade in _instance.ResourceManagerFacades)
            {
                //Note that a null resource type could mean that the retrieved value was null or was nothing retrieved at all
                object resource = resourceManagerFacade.GetObject(resourceKey, cultureInfo);
                // A null from a facade cannot be told apart from a missing key, so both fall
                // through to the next facade.
                if (resource != null) return resource;
            }
            // With no match, the key string itself is returned, not null, so the result may be a
            // string even where an object was expected.
            return resourceKey;
        }

        /// <summary>
        /// Gets an object from the current Application.Current.Resources
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        public static object GetApplicationResource(object resourceKey)
        {
            if (resourceKey == null)
            {
                throw new ArgumentNullException("resourceKey");
            }

            // Returns null when no WPF application is running or the key is not found. It never
            // throws for a missing key.
            if (Application.Current != null)
            {
                return Application.Current.TryFindResource(resourceKey);
            }

            return null;
        }

        /// <summary>
        /// Gets an embedded resource from the assembly
        /// </summary>
        /// <param name="asm">The assembly to be examined for getting an embedded resource</param>
        /// <param name="resourceName">The resource to be retrieved</param>
        /// <returns></returns>
        public static Stream GetEmbeddedResource(Assembly asm, string resourceName)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }

            if (resourceName == null)
            {
                throw new ArgumentNullException("resourceName");
            }

            // Returns null when the assembly has no resource with exactly this name.
            return asm.GetManifestResourceStream(resourceName);
        }
    }
}
