using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.ModelApp.Interfaces;
using LormeNix.SortEngine.Shared;

namespace LormeNix.Management.ApplicationFramework
{
    /// <summary>
    /// Where Management finds the design programs' plug-ins: beside itself, or in the alternate
    /// design programs' folder that the program sets at start (empty where there is none).
    /// </summary>
    public static class PluginProvider
    {
        private static Type _sortProviderType;

        public static string AlternateDesignPath { get; set; }

        /// <summary>
        /// A new instance of the sort provider plug-in: the first class with a public parameterless
        /// constructor that implements <see cref="ISortProvider"/> in the assemblies beside the
        /// program; null where none is there.
        /// </summary>
        public static ISortProvider GetSortProviderPlugin()
        {
            if (_sortProviderType == null)
            {
                _sortProviderType = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                    .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                    .SelectMany(GetLoadableTypes)
                    .FirstOrDefault(IsPlugIn<ISortProvider>);
            }

            return _sortProviderType == null ? null : (ISortProvider)Activator.CreateInstance(_sortProviderType);
        }

        /// <summary>
        /// A new instance of the model program's plug-in: the first class with a public
        /// parameterless constructor that implements <see cref="IModelApp"/> in the assemblies of
        /// the alternate design programs' folder where that is asked for and set, else of the
        /// program's own folder; null where none is there.
        /// </summary>
        public static IModelApp GetModelApplicationPlugIn(bool useAlternateDesignPath)
        {
            string folder = useAlternateDesignPath && !string.IsNullOrEmpty(AlternateDesignPath) ? AlternateDesignPath : AppDomain.CurrentDomain.BaseDirectory;
            Type modelAppType;
            lock (_modelAppTypes)
            {
                if (!_modelAppTypes.TryGetValue(folder, out modelAppType))
                {
                    modelAppType = Directory.Exists(folder)
                        ? Directory.GetFiles(folder, "*.dll")
                            .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                            .SelectMany(GetLoadableTypes)
                            .FirstOrDefault(IsPlugIn<IModelApp>)
                        : null;
                    _modelAppTypes[folder] = modelAppType;
                }
            }

            return modelAppType == null ? null : (IModelApp)Activator.CreateInstance(modelAppType);
        }

        private static readonly Dictionary<string, Type> _modelAppTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A new instance of the engineering program's plug-in: the first class with a public
        /// parameterless constructor that implements <see cref="IEngineeringApp"/> in the
        /// assemblies of the alternate design programs' folder where that is asked for and set,
        /// else of the program's own folder; null where none is there.
        /// </summary>
        public static IEngineeringApp GetEngineeringApplicationPlugIn(bool useAlternateDesignPath)
        {
            string folder = useAlternateDesignPath && !string.IsNullOrEmpty(AlternateDesignPath) ? AlternateDesignPath : AppDomain.CurrentDomain.BaseDirectory;
            Type engineeringAppType;
            lock (_engineeringAppTypes)
            {
                if (!_engineeringAppTypes.TryGetValue(folder, out engineeringAppType))
                {
                    engineeringAppType = Directory.Exists(folder)
                        ? Directory.GetFiles(folder, "*.dll")
                            .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                            .SelectMany(GetLoadableTypes)
                            .FirstOrDefault(IsPlugIn<IEngineeringApp>)
                        : null;
                    _engineeringAppTypes[folder] = engineeringAppType;
                }
            }

            return engineeringAppType == null ? null : (IEngineeringApp)Activator.CreateInstance(engineeringAppType);
        }

        private static readonly Dictionary<string, Type> _engineeringAppTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A class with a public parameterless constructor that implements T. A type that can't be
        /// set up (under Mono, one whose parent or fields are WPF's, which does not run there) is
        /// none; on .NET every such type loads.
        /// </summary>
        private static bool IsPlugIn<T>(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(T).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static Type[] GetLoadableTypes(string assemblyPath)
        {
            try
            {
                return Assembly.LoadFrom(assemblyPath).GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToArray();
            }
            catch (BadImageFormatException)
            {
                return Type.EmptyTypes;
            }
            catch (FileLoadException)
            {
                return Type.EmptyTypes;
            }
        }
    }
}
