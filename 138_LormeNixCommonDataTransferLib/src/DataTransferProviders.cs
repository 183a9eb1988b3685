using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.DataTransferLib.BuiltInProviders;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// The default data transfer providers.
    /// </summary>
    /// <remarks>Providers are all instances of<see cref="IDataTransferProvider"/> exposed
    /// by available plugins.
    /// </remarks>

    public sealed class DataTransferProviders
    {
        private MaterialsProvider _materialsProvider = new MaterialsProvider();
        private IEnumerable<ISystemDataTransferProvider> _sysProviders;
        private IEnumerable<IOrgDataTransferProvider> _orgProviders;
        private IEnumerable<IUserDataTransferProvider> _userProviders;
        private static DataTransferProviders _instance;



        /// <summary>
        /// Builds the shared instance from plugins in assemblies matching two name patterns, the
        /// second searched in the application folder. Plugins with an empty ProviderId are skipped.
        /// </summary>
        static DataTransferProviders()
        {
            _instance = new DataTransferProviders();


            // get plugins:  default + custom (structure related)

            var plugins = PluginsManager.GetPluginsFromAssembly<IDataTransferProvider>(
               $"LormeNix.DataTransfer.Provider.*").
               Where((p) => p.ProviderId != Guid.Empty);
            var plugins1 = PluginsManager.GetPluginsFromAssembly<IDataTransferProvider>(
                $"LormeNix.Structure.Data.Initializer.*", PluginsManager.SearchFolder.ApplicationFolder).
                Where((p) => p.ProviderId != Guid.Empty);
            // These queries are lazy, so the plugin lookups run again each time a provider list is
            // enumerated. A plugin that implements several level interfaces appears in each
            // matching list.
            var pluginsAll = plugins.Concat(plugins1);

            _instance.SysProviders = pluginsAll.OfType<ISystemDataTransferProvider>();
            _instance.OrgProviders = pluginsAll.OfType<IOrgDataTransferProvider>();
            _instance.UserProviders = pluginsAll.OfType<IUserDataTransferProvider>();


        }
        
        /// <summary>
        /// Constructs an instance of this class with no providers.
        /// </summary>

        public DataTransferProviders()
        {
            // Each setter turns null into an empty sequence, so the lists are never null.
            this.SysProviders = null;
            this.OrgProviders = null;
            this.UserProviders = null;
        }

        /// <summary>
        /// Gets the unique system-wide instance of this class.
        /// </summary>

        public static DataTransferProviders Instance
        {
            get { return _instance; }
            // Only this assembly can replace the shared instance, and null is rejected.
            internal set
            {
                if (value == null)
                { throw new ArgumentNullException(nameof(Instance)); }
                _instance = value;
            }
        }

        /// <summary>
        /// Gets the system-level providers.
        /// </summary>

        public IEnumerable<ISystemDataTransferProvider> SysProviders
        {
            get { return _sysProviders; }
            internal set { _sysProviders = value ?? Enumerable.Empty<ISystemDataTransferProvider>(); }
        }

        /// <summary>
        /// Gets the organization-level providers.
        /// </summary>

        public IEnumerable<IOrgDataTransferProvider> OrgProviders
        {
            get { return _orgProviders; }
            internal set { _orgProviders = value ?? Enumerable.Empty<IOrgDataTransferProvider>(); }
        }

        /// <summary>
        /// Gets the user-specific providers.
        /// </summary>
        
        public IEnumerable<IUserDataTransferProvider> UserProviders
        {
            get { return _userProviders; }
            internal set { _userProviders = value ?? Enumerable.Empty<IUserDataTransferProvider>(); }
        }

        public MaterialsProvider MaterialsProvider
        {
            get { return _materialsProvider; }
        }
        
        /// <summary>
        /// Returns all providers that can import or export data.
        /// </summary>
        /// <remarks>This excludes, for instance, the materials provider that must
        /// be specifically addressed.</remarks>
        
        public IEnumerable<IDataTransferProvider> NormalProviders
        { get { return _sysProviders.Cast<IDataTransferProvider>().
            Concat(_orgProviders).Concat(_userProviders); } }
    }
}
