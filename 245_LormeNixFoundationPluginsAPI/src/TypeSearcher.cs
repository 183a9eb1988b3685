/*
 * Finds types in assembly files on disk that meet name or inheritance requirements, can create
 * instances of them, and can load the assemblies that pass a caller's filter. A query goes from
 * the public entry points through GetAssembliesToCheck, which lists candidate .dll and .exe files
 * in the search folder and its plugin subfolder and removes an exclusion list. ExecuteQuery then
 * checks a process-wide cache before scanning the candidates in parallel. The nested
 * AssemblyTypeChecker examines each assembly and returns matching type names, which are resolved
 * to Type objects from the loaded assembly. Two static dictionaries, the query cache and a record
 * of which files carry the plugin marker attribute, are shared by every instance and thread and
 * guarded by locks on themselves. An optional PluginList.xml, read once at type initialization,
 * can narrow the candidates to files named for the required interfaces.
 */
namespace LormeNix.Foundation.PluginsAPI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using LormeNix.Foundation.Core;
    using LormeNix.Foundation.Utilities;

    /// <summary>
    /// Instances hold only the search folder, patterns and options, while the costly state is
    /// static, so separate instances share cached results and what is known about plugin markers.
    /// </summary>
    public sealed class TypeSearcher
    {
        /// <summary>
        /// Used by the parameterless constructor. It matches names such as "LormeNix.Core.dll" or
        /// any executable, ignoring case (see GetFilesIgnoringCase).
        /// </summary>
        private static readonly string[] _defaultAssemblySearchPatterns =
        {
            "LormeNix.*.dll",
            "*.exe",
        };

        /// <summary>
        /// Stays null when no PluginList.xml exists at type initialization, and then
        /// GetAssembliesImplementingTypesFromPluginList returns its input unchanged.
        /// </summary>
        private static readonly PluginList _pluginList = null;

        /// <summary>
        /// Name of the one subfolder under the search path that is also scanned when
        /// SearchRecursively is set. Because it is static, a change affects the later searches of
        /// every instance, and a null or empty value turns the subfolder scan off.
        /// </summary>
        private static string _pluginFolder = "AddIns";

        /// <summary>
        /// FilesThatMatchPattern compares these against file names only and uses at most one '*'
        /// per pattern. A listed name excludes that file in both the search folder and the plugin
        /// subfolder.
        /// </summary>
        private static readonly string[] _defaultExcludedAssemblyNamePatterns =
        {
            "iae.dll",                                                          // Runs in calling process with LormeNix.Infrastructure.Managed - causes issues loading order
            "Renderer*.dll",                                                    // Renderer*.dll
            "Microsoft*.dll",                                                   // Microsoft*.dll
            "ofscrypt*.dll",                                                    // ofscrypt*.dll
            "DevComponents.DotNetBar.dll",                                      // DevComponents.DotNetBar.dll
            "Hiddenline*.dll",                                                  // Hiddenline*.dll
            "msh_zwf.dll",                                                      // msh_zwf.dll
            "mfc*.dll",                                                         // mfc*.dll
            "msvc*.dll",                                                        // msvc*.dll
            "of20*.dll",                                                        // of20*.dll
            "ofanalyzeriface.dll",                                              // ofanalyzeriface.dll
            "point32.dll",                                                      // point32.dll
            "OFSCAD.dll",                                                       // OFSCAD.dll
            "DBXAdaptor.dll",                                                   // DBXAdaptor.dll
            "ActiproSoftware*.dll",                                             // ActiproSoftware*.dll
            "GeometryEA.dll",                                                   // GeometryEA.dll
            "Lormenix.CyberSort*.dll",                                             // Lormenix.CyberSort*.dll
            "csgl*.dll",                                                        // csgl*.dll
            "ICSharpLib.SharpZipLib.dll",                                       // ICSharpLib.SharpZipLib.dll
            "Mindscape*.dll",                                                   // Mindscape*.dll
            "PdfSharp.dll",                                                     // PdfSharp.dll
            "SampleCustomizableCRI.dll",                                        // SampleCustomizableCRI.dll
            "ac1st18.dll",// autocad
            "acdb18.dll",
            "acdb18enures.dll",
            "acdbmgd.dll",
            "acge18.dll",
            "AcGradient18.dll",
            "AcSceneRes.dll",
            "ad18asm215.dll",
            "ASMBASE215A.dll",
            "ASMconstrctobj215A.dll",
            "ASMFCT215A.dll",
            "ASMINTR215A.dll",
            "ASMKERN215A.dll",
            "ASMLAW215A.dll",
            "ASMm215enures.dll",
            "ASMMATRIX215A.dll",
            "atlst18.dll",
            "dboleutl18.dll",
            "erren.dll",
            "modlrrgn18.dll",
            "Mindscape*.dll",                                                   // Mindscape*.dll
            "PdfSharp.dll",                                                     // PdfSharp.dll
            "SampleCustomizableCRI.dll",                                        // SampleCustomizableCRI.dll
            "ManagedDWF.dll",
            "FitNesse*.dll",                                                    // FitNesse
            "acdbmgd.dll",                                                      // RealDWG
            "RealDWG*.dll",                                                     // RealDWG
            "almedex*.dll",                                                         // LormeNix Inventor addin
            "Mi2c*.dll",                                                        // LormeNix Inventor addin
            "Mi2d*.dll",                                                        // LormeNix Inventor addin
            "Mi2u*.dll",                                                        // LormeNix Inventor addin
            "Mi2v*.dll",                                                        // LormeNix Inventor addin
            "LormeNix.Infrastructure.EngineeringHelper.dll",                       // LormeNix.Infrastructure.EngineeringHelper
        };

        /// <summary>
        /// Maps each query to its result. Entries are added in ExecuteQuery and never removed here,
        /// so a repeated equal query returns the stored sequence without reading the files again.
        /// </summary>
        private static readonly Dictionary<TypeSearchQuery, IEnumerable<Type>> _typeCache = new Dictionary<TypeSearchQuery, IEnumerable<Type>>();

        /// <summary>
        /// Keyed by assembly file path, ignoring case; the value records whether the file carries
        /// PluginAssemblyAttribute. It is written only on the first scan of a path and read to skip
        /// files already known to have no plugins when SearchPluginDllsOnly is set.
        /// </summary>
        private static readonly Dictionary<string, bool> _assembliesEncountered = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        private readonly string _searchPath;
        /// <summary>
        /// Copied to an array in the constructor, so later changes to the caller's sequence do not
        /// alter this searcher.
        /// </summary>
        private readonly IList<string> _searchPatterns;

        private AssemblyLoadEventHandler _loadingAssembly;
        private TypeSearchOptions _searchOptions = TypeSearchOptions.SearchRecursively;

        /// <summary>
        /// Runs once before the type is first used. If PluginList.xml is malformed, the
        /// deserializer throws here, and that surfaces as a TypeInitializationException on any
        /// later use of TypeSearcher.
        /// </summary>
        static TypeSearcher()
        {
            string pluginFilePath = Path.Combine(RuntimeEnvironment.Instance.RuntimeDirectory, "PluginList.xml");
            if (File.Exists(pluginFilePath))
            {
                XmlSerializer xSerializer = new XmlSerializer(typeof(PluginList));
                using (Stream stream = File.OpenRead(pluginFilePath))
                    _pluginList = (PluginList)xSerializer.Deserialize(stream);
            }
        }

        public TypeSearcher()
            : this(RuntimeEnvironment.Instance.RuntimeDirectory, DefaultAssemblySearchPatterns)
        {
        }

        public TypeSearcher(IEnumerable<string> searchPatterns)
            : this(RuntimeEnvironment.Instance.RuntimeDirectory, searchPatterns)
        {
        }

        /// <summary>
        /// The folder must exist at construction but is not checked again before later searches. A
        /// folder removed afterwards shows up as an exception from Directory.GetFiles.
        /// </summary>
        public TypeSearcher(string searchPath, IEnumerable<string> searchPatterns)
        {
            if (string.IsNullOrEmpty(searchPath))
                throw new ArgumentNullException(nameof(searchPath));
            if (searchPatterns == null)
                throw new ArgumentNullException(nameof(searchPatterns));
            if (searchPatterns.Any(element => string.IsNullOrEmpty(element)))
                throw new ArgumentException("One or more search patterns are null or empty.", nameof(searchPatterns));
            if (!Directory.Exists(searchPath))
                throw new ArgumentException($"searchPath '{searchPath}' does not exist!");

            _searchPath = searchPath;
            _searchPatterns = searchPatterns.ToArray();
        }

        /// <summary>
        /// LoadAssembliesWith raises this once for each assembly, after loading it.
        /// </summary>
        public event AssemblyLoadEventHandler LoadingAssembly
        {
            add => _loadingAssembly += value;
            remove => _loadingAssembly -= value;
        }

        public static string PluginFolder
        {
            get { return _pluginFolder; }
            set { _pluginFolder = value; }
        }

        public string SearchPath => _searchPath;

        public IEnumerable<string> SearchPatterns => _searchPatterns;

        public TypeSearchOptions SearchOptions
        {
            get { return _searchOptions; }
            set { _searchOptions = value; }
        }

        public static IEnumerable<string> DefaultAssemblySearchPatterns => _defaultAssemblySearchPatterns;

        public static IEnumerable<TClassOrInterface> GetInstancesFromRootFolder<TClassOrInterface>(IEnumerable<string> assemblyPatterns)
        {
            return GetInstancesFromRootFolder<TClassOrInterface>(assemblyPatterns, null);
        }

        /// <summary>
        /// These overloads default typesToHave to null and the options to SearchRecursively.
        /// </summary>
        public static IEnumerable<TClassOrInterface> GetInstancesFromRootFolder<TClassOrInterface>(IEnumerable<string> assemblyPatterns, IEnumerable<Type> typesToHave)
        {
            return GetInstancesFromRootFolder<TClassOrInterface>(assemblyPatterns, typesToHave, TypeSearchOptions.SearchRecursively);
        }

        public static IEnumerable<TClassOrInterface> GetInstancesFromRootFolder<TClassOrInterface>(IEnumerable<string> assemblyPatterns, TypeSearchOptions searchOptions)
        {
            return GetInstancesFromRootFolder<TClassOrInterface>(assemblyPatterns, null, searchOptions);
        }

        public static IEnumerable<TClassOrInterface> GetInstancesFromRootFolder<TClassOrInterface>(IEnumerable<string> assemblyPatterns, IEnumerable<Type> typesToHave, TypeSearchOptions searchOptions)
        {
            return GetInstances<TClassOrInterface>(RuntimeEnvironment.Instance.RuntimeDirectory, assemblyPatterns, typesToHave, searchOptions);
        }

        public static IEnumerable<TClassOrInterface> GetInstances<TClassOrInterface>(string folderPath, IEnumerable<string> assemblyPatterns)
        {
            return GetInstances<TClassOrInterface>(folderPath, assemblyPatterns, null);
        }

        public static IEnumerable<TClassOrInterface> GetInstances<TClassOrInterface>(string folderPath, IEnumerable<string> assemblyPatterns, IEnumerable<Type> typesToHave)
        {
            return GetInstances<TClassOrInterface>(folderPath, assemblyPatterns, typesToHave, TypeSearchOptions.SearchRecursively);
        }

        public static IEnumerable<TClassOrInterface> GetInstances<TClassOrInterface>(string folderPath, IEnumerable<string> assemblyPatterns, TypeSearchOptions searchOptions)
        {
            return GetInstances<TClassOrInterface>(folderPath, assemblyPatterns, null, searchOptions);
        }

        /// <summary>
        /// Every static overload ends here. A new instance is built on each call, so folder and
        /// pattern checks run every time, while results are still shared through the static cache.
        /// pluginParameters go to the constructor of each created instance.
        /// </summary>
        public static IEnumerable<TClassOrInterface> GetInstances<TClassOrInterface>(string folderPath, IEnumerable<string> assemblyPatterns, IEnumerable<Type> typesToHave, TypeSearchOptions searchOptions, params object[] pluginParameters)
        {
            TypeSearcher typeSearcher = new TypeSearcher(folderPath, assemblyPatterns);
            typeSearcher.SearchOptions = searchOptions;
            return typeSearcher.GetInstances<TClassOrInterface>(typesToHave, pluginParameters);
        }

        /// <summary>
        /// Skips the pattern and exclusion filtering, so only the given file is examined. The
        /// result is null when the type is absent or no query is built.
        /// </summary>
        public static Type GetTypeByName(string namespaceQualifiedTypeName, string fullAssemblyPath, TypeSearchOptions searchOptions)
        {
            return GetTypeByName(namespaceQualifiedTypeName, new[] { fullAssemblyPath }, searchOptions);
        }

        /// <summary>
        /// Required names are full names when IgnoreAssembly is set and assembly-qualified
        /// otherwise, matching the two comparisons IsOfType makes. Candidate files are narrowed by
        /// the plugin list when UseExplicitAssemblyList applies. A null query yields an empty array
        /// instead of a search.
        /// </summary>
        public IEnumerable<Type> GetTypes(IEnumerable<Type> typesToHave)
        {
            if (typesToHave == null)
                throw new ArgumentNullException(nameof(typesToHave));

            TypeSearchQuery query = TypeSearchQuery.SearchByInheritance(typesToHave.Select(t => SearchOptions.HasFlag(TypeSearchOptions.IgnoreAssembly) ? t.FullName : t.AssemblyQualifiedName),
                                                                        GetAssembliesToCheck(typesToHave),
                                                                        SearchOptions);

            return query == null ?
                new Type[0] :
                ExecuteQuery(query);
        }

        public IEnumerable<T> GetInstances<T>()
        {
            return GetInstances<T>(null);
        }

        /// <summary>
        /// When T is object and typesToHave is given, object is left out so only those requirements
        /// apply; otherwise T becomes one more requirement. With T as object and typesToHave null,
        /// the only requirement is object. The base-class walk in IsOfType reaches object for every
        /// class, so every concrete class found is instantiated.
        /// </summary>
        public IEnumerable<T> GetInstances<T>(IEnumerable<Type> typesToHave, params object[] pluginParameters)
        {
            Type interfaceType = typeof(T);
            IEnumerable<Type> perspectiveTypes;
            if (interfaceType == typeof(object) && typesToHave != null)
            {
                perspectiveTypes = GetTypes(typesToHave);
            }
            else
            {
                List<Type> allTypesToHave = new List<Type>() { interfaceType };
                if (typesToHave != null)
                {
                    allTypesToHave.AddRange(typesToHave);
                }

                perspectiveTypes = GetTypes(allTypesToHave);
            }

            List<T> instances = new List<T>();
            foreach (Type type in perspectiveTypes)
            {
                // Interfaces, abstract classes, structs and generic types are skipped. Activator
                // picks the constructor that matches pluginParameters, and an empty array means
                // the parameterless one. A missing or throwing constructor propagates and aborts
                // the whole call.
                if (type.IsClass && type.IsAbstract == false && !type.IsGenericType)
                {
                    instances.Add((T)Activator.CreateInstance(type, pluginParameters));
                }
            }

            return instances;
        }

        /// <summary>
        /// Searches the filtered candidate files without plugin-list narrowing, because no required
        /// types reach GetAssembliesToCheck. When several files define the name, the type returned
        /// depends on the order in which the parallel scan finishes.
        /// </summary>
        public Type GetTypeByName(string namespaceQualifiedTypeName)
        {
            return GetTypeByName(namespaceQualifiedTypeName, GetAssembliesToCheck(), SearchOptions);
        }

        /// <summary>
        /// Errors while listing candidates are traced and rethrown. FilterAssemblies itself traces
        /// and skips each assembly that fails to load or whose filter throws. A null filter yields
        /// no assemblies and raises no events.
        /// </summary>
        public void LoadAssembliesWith(AssemblyTestFilter filter)
        {
            string[] assembliesWithPlugins = null;
            try
            {
                AssemblyTypeChecker assemblyTypeChecker = new AssemblyTypeChecker();
                string[] assembliesToCheck = GetAssembliesToCheck().ToArray();
                assembliesWithPlugins = assemblyTypeChecker.FilterAssemblies(assembliesToCheck, filter);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }

            if (assembliesWithPlugins != null)
            {
                // The paths are the Location values of assemblies loaded by identity in
                // FilterAssemblies. LoadFile then loads each one by path, and each is announced
                // through LoadingAssembly in list order.
                foreach (string assyFileName in assembliesWithPlugins)
                {
                    // Load them into the application domain
                    Assembly assy = Assembly.LoadFile(assyFileName);
                    OnLoadingAssembly(new AssemblyLoadEventArgs(assy));
                }
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from non-DEBUG builds. It reruns
        /// the same requirements with the two assembly-narrowing flags cleared.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyTypeSearchQueryResult(IEnumerable<Type> typesFound, IEnumerable<Type> typesToHave)
        {
            if ((SearchOptions.HasFlag(TypeSearchOptions.UseExplicitAssemblyList))
                || (SearchOptions.HasFlag(TypeSearchOptions.SearchPluginDllsOnly)))
            {
                TypeSearchOptions newOptions = SearchOptions;
                newOptions &= ~(TypeSearchOptions.UseExplicitAssemblyList | TypeSearchOptions.SearchPluginDllsOnly);

                IEnumerable<Type> typesNotFound = ExecuteQuery(
                    TypeSearchQuery.SearchByInheritance(typesToHave.Select(t => t.AssemblyQualifiedName),
                                                        GetAssembliesToCheck(),
                                                        newOptions))
                    .Except(typesFound);
            }
        }

        /// <summary>
        /// Uses double-checked caching. The lock is not held during the scan, so two threads asking
        /// the same new query may both scan. The second lock keeps whichever result was stored
        /// first, so every caller gets the same cached sequence.
        /// </summary>
        private static IEnumerable<Type> ExecuteQuery(TypeSearchQuery query)
        {
            IEnumerable<Type> types;
            lock (_typeCache)
            {
                if (_typeCache.TryGetValue(query, out types))
                {
                    return types;
                }
            }

            types = SearchForTypes(query);
            lock (_typeCache)
            {
                if (_typeCache.TryGetValue(query, out IEnumerable<Type> prev))
                {
                    types = prev;
                }
                else
                {
                    _typeCache.Add(query, types);
                }
            }

            return types;
        }

        private static IEnumerable<Type> SearchForTypes(TypeSearchQuery query)
        {
            IEnumerable<string> assemblies = query.AssemblyFiles;
            // Files already recorded as having no plugin attribute are dropped before the scan.
            // Files not yet seen are kept so that their scan can record the answer. The filtered
            // list is built while the lock is held.
            if (query.SearchOptions.HasFlag(TypeSearchOptions.SearchPluginDllsOnly))
            {
                // Don't search for plugin dlls that don't contain any plugins
                lock (_assembliesEncountered)
                {
                    assemblies = assemblies.Where(assm => !_assembliesEncountered.TryGetValue(assm, out bool containsPlugins) || containsPlugins).ToList();
                }
            }

            return SearchForTypes(new AssemblyTypeChecker(), query, assemblies);
        }

        /// <summary>
        /// Each worker fills its own list without locking, and the final delegate merges that list
        /// into result under a lock. The merged order is not deterministic, so a caller taking the
        /// first match can get different types on different runs.
        /// </summary>
        private static IEnumerable<Type> SearchForTypes(AssemblyTypeChecker assemblyTypeChecker, TypeSearchQuery query, IEnumerable<string> assemblies)
        {
            List<Type> result = new List<Type>();

            ParallelOptions parallelOptions = new ParallelOptions();
            // Limiting the scan to one thread while profiling keeps it sequential.
            if (DeveloperUtils.IsProfiling)
                parallelOptions.MaxDegreeOfParallelism = 1;

            Parallel.ForEach<string, List<Type>>(
                assemblies,
                parallelOptions,
                () => new List<Type>(),
                (assemblyName, loop, subResult) =>
                {
                    subResult.AddRange(SearchForTypes(assemblyTypeChecker,
                                                      query.SearchMethod,
                                                      query.TypeNames,
                                                      assemblyName,
                                                      query.SearchOptions));
                    return subResult;
                },
                (subResult) =>
                {
                    lock (result)
                    {
                        result.AddRange(subResult);
                    }
                });

            return result;
        }

        /// <summary>
        /// Returns null when SearchByTypeName builds no query. Otherwise it returns the first
        /// match, which is well defined only when at most one candidate file contains the name.
        /// </summary>
        private static Type GetTypeByName(string namespaceQualifiedTypeName,
                                          IEnumerable<string> fullAssemblyPaths,
                                          TypeSearchOptions searchOptions)
        {
            TypeSearchQuery query = TypeSearchQuery.SearchByTypeName(namespaceQualifiedTypeName, fullAssemblyPaths, searchOptions);
            return query == null ? null : ExecuteQuery(query).FirstOrDefault();
        }

        private void OnLoadingAssembly(AssemblyLoadEventArgs args)
        {
            // The null-conditional reads the delegate once, so a handler removed at the same
            // moment does not cause a call on null.
            _loadingAssembly?.Invoke(this, args);
        }

        /// <summary>
        /// Returns the list unnarrowed unless the full name of every required type appears as an
        /// interface name in the plugin list. The result is the union over all matching
        /// implementers, not a per-type intersection. For example, if IA lists "Alpha" and IB lists
        /// "Beta", requiring both keeps every file whose path contains either string.
        /// </summary>
        private IEnumerable<string> GetAssembliesImplementingTypesFromPluginList(IEnumerable<Type> typesToHave, IEnumerable<string> assembliesToCheck)
        {
            if (_pluginList == null)
                return assembliesToCheck;

            // Double negative here: Plugin list contains simple interface string names, but we don't know what assembly the interface is actually defined in. So we sloppily just check for strings.
            if (typesToHave.Any(t => !_pluginList.PluginImplementers.Any(pi => pi.InterfaceName == t.FullName)))
                return assembliesToCheck;

            List<string> resultList = new List<string>();
            foreach (PluginImplementer pluginImplementer in _pluginList.PluginImplementers.Where(pi => typesToHave.Any(t => t.FullName == pi.InterfaceName)))
            {
                // The implementer name is matched case-insensitively as a substring of the whole
                // path. For example, "Foo" matches "C:\\App\\AddIns\\LormeNix.Foo.Bar.dll". An
                // assembly listed under several implementers is de-duplicated below.
                resultList.AddRange(assembliesToCheck.Where(assemblyName => pluginImplementer.AssemblyNames.Any(an => assemblyName.ToLowerInvariant().IndexOf(an.ToLowerInvariant()) >= 0)));
            }

            return resultList.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
        }

        // A search pattern matches file names whatever their case, as on Windows (Mono's
        // Directory.GetFiles matches case on Linux).
        private static IEnumerable<string> GetFilesIgnoringCase(string folder, string searchPattern)
        {
            // Converts the glob to a regex. Regex.Escape turns '*' and '?' into "\*" and "\?",
            // which are replaced by ".*" and ".", and the anchors force a whole-name match. For
            // example, "LormeNix.*.dll" becomes "^LormeNix\..*\.dll$", which matches
            // "lormenix.core.dll" but not "LormeNix.dll". Only files directly in the folder are
            // listed.
            var pattern = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return Directory.GetFiles(folder).Where(file => pattern.IsMatch(Path.GetFileName(file)));
        }

        private IEnumerable<string> GetFiles(string searchPattern)
        {
            // Reads only the search folder and the one named plugin subfolder, with no further
            // descent. The final filter keeps only .dll and .exe files whatever the pattern, so
            // "*.*" yields only assemblies.
            List<string> files = new List<string>(GetFilesIgnoringCase(_searchPath, searchPattern));
            if (_searchOptions.HasFlag(TypeSearchOptions.SearchRecursively) && !string.IsNullOrEmpty(_pluginFolder))
            {
                string pluginFolderLocation = Path.Combine(_searchPath, _pluginFolder);
                if (Directory.Exists(pluginFolderLocation))
                    files.AddRange(GetFilesIgnoringCase(pluginFolderLocation, searchPattern));
            }

            return files.Where(file => file.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase)
                                    || file.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Exclusions come from matching the exclusion patterns against every assembly file in the
        /// same folders and comparing lower-cased file names, so an exclusion ignores case and
        /// folder. The returned sequence is a deferred filter over lists already built, so
        /// enumerating it again reruns the filter but does not reread the folders. Plugin-list
        /// narrowing runs last and only when UseExplicitAssemblyList is set and at least one
        /// required type is given.
        /// </summary>
        private IEnumerable<string> GetAssembliesToCheck(IEnumerable<Type> typesToHave = null)
        {
            List<string> assembliesToSearch = new List<string>();
            foreach (string searchPattern in _searchPatterns)
            {
                assembliesToSearch.AddRange(GetFiles(searchPattern));
            }

            List<string> excludedAssemblyFileNames = new List<string>();
            IEnumerable<string> allFiles = GetFiles("*.*");
            foreach (string pattern in _defaultExcludedAssemblyNamePatterns)
            {
                excludedAssemblyFileNames.AddRange(FilesThatMatchPattern(allFiles, pattern));
            }

            IEnumerable<string> assemblies = assembliesToSearch.Where(assy => !excludedAssemblyFileNames.Contains(Path.GetFileName(assy).ToLowerInvariant()));

            if (_searchOptions.HasFlag(TypeSearchOptions.UseExplicitAssemblyList)
                && typesToHave != null
                && typesToHave.Any())
            {
                assemblies = GetAssembliesImplementingTypesFromPluginList(typesToHave, assemblies);
            }

            return assemblies;
        }

        /// <summary>
        /// Splits the pattern at '*' and tests a case-insensitive prefix. When a star exists, it
        /// also tests a case-insensitive suffix using the text after the first star, and any later
        /// pieces are ignored. Without a star, the whole pattern is a prefix test. For example,
        /// "Renderer*.dll" splits into "Renderer" and ".dll", so "Renderer3D.dll" is returned as
        /// "renderer3d.dll".
        /// </summary>
        private List<string> FilesThatMatchPattern(IEnumerable<string> allFiles, string pattern)
        {
            List<string> files = new List<string>();
            string[] patternPieces = pattern.Split('*');
            string file;
            foreach (string path in allFiles)
            {
                file = Path.GetFileName(path);
                if (file.StartsWith(patternPieces[0], true, null))
                {
                    if (patternPieces.Length == 1
                        || file.EndsWith(patternPieces[1], true, null))
                    {
                        files.Add(file.ToLowerInvariant());
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Loads by the identity read from the file's metadata rather than by path. A file that is
        /// not a managed assembly makes GetAssemblyName throw BadImageFormatException, which the
        /// methods of AssemblyTypeChecker catch and trace.
        /// </summary>
        private static Assembly LoadAssembly(string path)
        {
            return Assembly.Load(AssemblyName.GetAssemblyName(path));
        }

        /// <summary>
        /// The checker reports type names, not Type objects, so the assembly is loaded again by
        /// identity here and each name is resolved; names that do not resolve are dropped. If
        /// loading failed in the checker, containsPlugins keeps its default of true. Such a file is
        /// then recorded as containing plugins and is tried again on later scans.
        /// </summary>
        private static List<Type> SearchForTypes(AssemblyTypeChecker assemblyTypeChecker,
                                                 TypeSearchMethod searchMethod,
                                                 IEnumerable<string> typeNames,
                                                 string assemblyName,
                                                 TypeSearchOptions searchOptions)
        {
            List<Type> typesFound = new List<Type>();
            bool checkForPlugins;
            // The check and the later write use separate locks, so two threads scanning the same
            // new path may both look for plugins. Both then store the same answer.
            lock (_assembliesEncountered)
            {
                checkForPlugins = !_assembliesEncountered.ContainsKey(assemblyName);
            }

            AssemblyTypeChecker.SearchResult searchResult = assemblyTypeChecker.SearchForTypes(searchMethod, typeNames, assemblyName, checkForPlugins, searchOptions);

            if (checkForPlugins)
            {
                lock (_assembliesEncountered)
                {
                    _assembliesEncountered[assemblyName] = searchResult.AssemblyContainsPlugins;
                }
            }

            if (searchResult.NamespaceQualifiedTypeNames.Any())
            {
                Assembly assy = LoadAssembly(assemblyName);
                foreach (string typeName in searchResult.NamespaceQualifiedTypeNames)
                {
                    Type foundType = assy.GetType(typeName);
                    if (foundType != null)
                        typesFound.Add(foundType);
                }
            }

            return typesFound;
        }

        internal static bool IsOfType<T>(Type t)
        {
            return IsOfType(typeof(T), t);
        }

        /// <summary>
        /// Matches only interfaces, by full name, so an interface from a separately loaded copy of
        /// its assembly still counts. Base classes and the type itself never match.
        /// </summary>
        internal static bool IsOfType(Type requiredType, Type type)
        {
            Type[] interfaces = type.GetInterfaces();
            foreach (Type interfaceType in interfaces)
            {
                if (interfaceType.FullName == requiredType.FullName)
                {
                    return true;
                }
            }

            return false;
        }

        internal static bool IsOfType(string assemblyQualifiedTypeName, Type type)
        {
            if (string.IsNullOrEmpty(assemblyQualifiedTypeName))
                throw new ArgumentNullException(nameof(assemblyQualifiedTypeName));
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            // Interfaces are compared case-insensitively on the assembly-qualified name. The class
            // chain is walked from the type itself up to object and compared exactly, so a class
            // also counts as "of" its own type. A name without its assembly (IgnoreAssembly)
            // matches the namespace-qualified name.
            if (type.GetInterfaces().Any(t => string.Compare(t.AssemblyQualifiedName, assemblyQualifiedTypeName, true) == 0 || t.FullName == assemblyQualifiedTypeName))
                return true;

            // Interfaces and value types skip the walk. An interface therefore never matches its
            // own name here, and a struct matches only through its interfaces.
            if (type.IsClass)
            {
                do
                {
                    if (type.AssemblyQualifiedName == assemblyQualifiedTypeName || type.FullName == assemblyQualifiedTypeName)
                        return true;

                    type = type.BaseType;
                } while (type != null);
            }

            return false;
        }

        /// <summary>
        /// Holds no state, and one instance is shared by all parallel workers of a search.
        /// </summary>
        private class AssemblyTypeChecker
        {
            public AssemblyTypeChecker()
            {
            }

            /// <summary>
            /// containsPlugins starts as true so that the search is not suppressed when the plugin
            /// check is skipped or loading fails. Any failure is traced and the names gathered so
            /// far are returned, unless ThrowExceptions is set. A native DLL is one example of such
            /// a failure.
            /// </summary>
            public SearchResult SearchForTypes(TypeSearchMethod searchMethod,
                                               IEnumerable<string> typeNames,
                                               string assemblyName,
                                               bool checkForPlugins,
                                               TypeSearchOptions searchOptions)
            {
                int numberOfTypesGiven;
                List<string> namespaceQualifiedTypeNames = new List<string>();
                bool containsPlugins = true;
                try
                {
                    Assembly assy = LoadAssembly(assemblyName);
                    if (checkForPlugins)
                    {
                        // CustomAttributeData reads attribute metadata without constructing the
                        // attributes. The full-name comparison also matches a marker attribute
                        // type from another loaded copy of its assembly.
                        containsPlugins = CustomAttributeData.GetCustomAttributes(assy)
                            .Any(cad => cad.Constructor.DeclaringType.FullName == typeof(PluginAssemblyAttribute).FullName);
                    }

                    // Don't search for types if we only need plugins, and this assembly doesn't contain any
                    if (!searchOptions.HasFlag(TypeSearchOptions.SearchPluginDllsOnly) || containsPlugins)
                    {
                        Type type;
                        switch (searchMethod)
                        {
                            // Only the first name is used. An empty name list makes First() throw,
                            // and the general catch traces it.
                            case TypeSearchMethod.FindByName:
                                type = assy.GetType(typeNames.First());
                                if (type != null)
                                    namespaceQualifiedTypeNames.Add(type.FullName);
                                break;

                            case TypeSearchMethod.FindByInheritance:
                                // All types need to satisfy all passed in type requirements in some capacity (either via class inheritance, or interface implementation)
                                numberOfTypesGiven = typeNames.Count();
                                // A type is kept when the number of requirements it meets equals
                                // the number given. For example, with IA and IB required, a class
                                // implementing only IA scores 1 of 2 and is dropped. An empty list
                                // lets every type through, since 0 equals 0. IncludeNonPublic
                                // widens the scan from exported types to all types.
                                IEnumerable<Type> assemblyTypesMatchingInterfaces = (searchOptions.HasFlag(TypeSearchOptions.IncludeNonPublic) ? assy.GetTypes() : assy.GetExportedTypes())
                                    .Where(t => typeNames.Count(tth => IsOfType(tth, t)) == numberOfTypesGiven);

                                namespaceQualifiedTypeNames.AddRange(assemblyTypesMatchingInterfaces.Select(t => t.FullName));
                                break;
                        }
                    }
                }
                catch (BadImageFormatException ex)
                {
                    // Trace the exception and, unless told to throw, continue checking the rest of the assemblies.
                    Trace.WriteLine(ex.ToString());
                    if (searchOptions.HasFlag(TypeSearchOptions.ThrowExceptions))
                        throw;
                }
                catch (Exception ex)
                {
                    // Trace the exception and, unless told to throw, continue checking the rest of the assemblies.
                    Trace.WriteLine(ex.ToString());
                    if (searchOptions.HasFlag(TypeSearchOptions.ThrowExceptions))
                        throw;
                }

                return new SearchResult(namespaceQualifiedTypeNames, containsPlugins);
            }

            /// <summary>
            /// Returns the Location values of the loaded assemblies rather than the input paths.
            /// Because each file is handled alone, one bad file does not stop the rest.
            /// </summary>
            public string[] FilterAssemblies(IEnumerable<string> assemblies, AssemblyTestFilter filter)
            {
                List<string> assemblyNames = new List<string>();
                if (filter != null)
                {
                    foreach (string fileName in assemblies)
                    {
                        try
                        {
                            Assembly assembly = LoadAssembly(fileName);
                            if (assembly != null && filter(assembly))
                                assemblyNames.Add(assembly.Location);
                        }
                        catch (BadImageFormatException ex)
                        {
                            // Trace the exception and continue checking the rest of the assemblies.
                            Trace.WriteLine(ex.ToString());
                        }
                        catch (Exception ex)
                        {
                            // Trace the exception and continue checking the rest of the assemblies.
                            Trace.WriteLine(ex.ToString());
                        }
                    }
                }

                return assemblyNames.ToArray();
            }

            /// <summary>
            /// An immutable pair handed from the checker to the outer search. A null name list is
            /// rejected, so callers can call Any() on it directly.
            /// </summary>
            public class SearchResult
            {
                private readonly IEnumerable<string> _namespaceQualifiedTypeNames;
                private readonly bool _assemblyContainsPlugins;

                public SearchResult(IEnumerable<string> namespaceQualifiedTypeNames, bool assemblyContainsPlugins)
                {
                    _namespaceQualifiedTypeNames = namespaceQualifiedTypeNames ?? throw new ArgumentNullException(nameof(namespaceQualifiedTypeNames));
                    _assemblyContainsPlugins = assemblyContainsPlugins;
                }

                public IEnumerable<string> NamespaceQualifiedTypeNames => _namespaceQualifiedTypeNames;

                public bool AssemblyContainsPlugins => _assemblyContainsPlugins;
            }
        }
    }
}
