using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Resolves assemblies at runtime from the "Simpson" subfolder next to this assembly.
    ///
    /// Design goals:
    ///  - Newtonsoft.Json and protobuf-net are never resolved here; they are left to the runtime.
    ///  - If the requested version is already loaded, reuse that instance (no duplicates).
    ///  - Only return an assembly from the "Simpson" subfolder if AssemblyName matches exactly
    ///    (name + version + PublicKeyToken when specified by the requestor).
    ///  - Loads via Assembly.Load(byte[]) to avoid "dynamic location" issues.
    /// </summary>
    public static class AssemblyResolver
    {
        // Root directory where this assembly is executing.
        private static readonly string ExecutingDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        // Local override folder (next to this assembly): ...\Simpson\*.dll
        private static readonly string SimpsonFolder = Path.Combine(ExecutingDir, "Simpson");

        // Avoid loading these from Simpson to prevent "version already loaded" conflicts.
        private static readonly string[] ExcludeSimpleNames = new[]
        {
            "protobuf-net",
            "Newtonsoft.Json"
        };

        // Serialize setup attempts (avoid duplicate subscriptions)
        private static readonly object _gate = new object();
        /// <summary>
        /// Read once outside the lock for speed, then checked again inside it so only one handler
        /// is ever attached.
        /// </summary>
        private static bool _initialized;

        // Optional diagnostics sink; default: no-op to avoid noisy logs.
        public static Action<string> Trace { get; set; } = _ => { };

        /// <summary>
        /// Call once (e.g., at you add-in startup/first call). Subsequent calls are no-ops.
        /// </summary>
        public static void Init()
        {
            // very fast re-entrancy check first
            if (_initialized)
                return;

            lock (_gate)
            {
                if (_initialized)
                    return;

                // The handler runs only for assemblies the runtime could not find on its own.
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                _initialized = true;

                Trace($"[SimpsonAPI.AssemblyResolver] Initialized. ExecutingDir={ExecutingDir}, SimpsonFolder={SimpsonFolder}");
            }
        }

        /// <summary>
        /// The .NET resolution callback. Honors exact version + public key token (if specified)
        /// before probing the Simpson subfolder.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Parsing gives a name whose version and key token are missing when the requester left
            // them out.
            var requested = new AssemblyName(args.Name);
            var simple = requested.Name;

            // 1) Never try to resolve resource stubs
            if (simple.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
                return null;

            // 2) Excluded names are not handled here (leave to runtime)
            if (ExcludeSimpleNames.Any(x => simple.Equals(x, StringComparison.OrdinalIgnoreCase)))
            {
                Trace($"[AssemblyResolve] Excluded '{simple}' (requested by '{args.RequestingAssembly?.FullName ?? "(unknown)"}').");
                return null;
            }

            // 3) If already loaded exactly (name + version if specified + PKT if specified), reuse it
            var loaded = FindLoadedExact(requested);
            if (loaded != null)
            {
                Trace($"[AssemblyResolve] {requested} satisfied by already-loaded '{SafeLocation(loaded)}'.");
                return loaded;
            }

            // 4) Probe the Simpson folder for an exact match (name + version + PKT)
            var loadedFromSimpson = TryLoadExactFromFolder(requested, SimpsonFolder);
            if (loadedFromSimpson != null)
            {
                Trace($"[AssemblyResolve] {requested} loaded from '{SimpsonFolder}'.");
                return loadedFromSimpson;
            }

            // 5) Not found exactly -> return null so runtime can try global paths.
            Trace($"[AssemblyResolve] FAILED to resolve {requested} from '{SimpsonFolder}'.");
            return null;
        }

        // Try to find <Simpson>\<simpleName>.(dll|exe) and load with Assembly.Load(byte[]) only if it matches requested version/PKT.
        private static Assembly TryLoadExactFromFolder(AssemblyName requested, string folder)
        {
            if (!Directory.Exists(folder))
                return null;

            // Only the requested simple name is probed, first as .dll then as .exe.
            var dllPath = Path.Combine(folder, requested.Name + ".dll");
            var exePath = Path.Combine(folder, requested.Name + ".exe");

            var candidatePath =
                File.Exists(dllPath) ? dllPath :
                File.Exists(exePath) ? exePath :
                null;

            if (candidatePath == null)
                return null;

            // Inspect candidate's assembly name (fast method; no full load)
            AssemblyName onDiskName;
            try
            {
                // Reads only the assembly name; a non-assembly or unreadable file means no match.
                onDiskName = AssemblyName.GetAssemblyName(candidatePath);
            }
            catch
            {
                return null;
            }

            // Name must match (simple name)
            if (!onDiskName.Name.Equals(requested.Name, StringComparison.OrdinalIgnoreCase))
                return null;

            // If a version was request-ed, must match exactly
            if (HasNonZeroVersion(requested.Version) && requested.Version != onDiskName.Version)
                return null;

            // If a PKT was requested, must match exactly
            if (HasPublicKeyToken(requested) && !PktEquals(requested, onDiskName))
                return null;

            // Load from bytes to avoid dynamic-location/trust quirks and duplicate file handles
            try
            {
                var bytes = File.ReadAllBytes(candidatePath);
                // Loading from bytes gives the assembly no file location, which is why
                // SafeLocation guards access to it.
                return Assembly.Load(bytes);
            }
            catch (Exception ex)
            {
                Trace($"[AssemblyResolve] Loading '{candidatePath}' failed: {ex.Message}");
                return null;
            }
        }

        // Returns an already-loaded assembly that exactly matches the requested name (+ version/PKT when specified)
        private static Assembly FindLoadedExact(AssemblyName requested)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a =>
            {
                var an = a.GetName();

                if (!an.Name.Equals(requested.Name, StringComparison.OrdinalIgnoreCase))
                    return false;

                if (HasNonZeroVersion(requested.Version) && requested.Version != an.Version)
                    return false;

                if (HasPublicKeyToken(requested) && !PktEquals(requested, an))
                    return false;

                return true;
            });
        }

        private static bool HasNonZeroVersion(Version v)
        {
            return v != null && (v.Major != 0 || v.Minor != 0 || v.Build != 0 || v.Revision != 0);
        }

        private static bool HasPublicKeyToken(AssemblyName an)
        {
            var t = an.GetPublicKeyToken();
            return t != null && t.Length > 0;
        }

        private static bool PktEquals(AssemblyName a, AssemblyName b)
        {
            var ta = a.GetPublicKeyToken();
            var tb = b.GetPublicKeyToken();

            // A side with no token never matches, even when both lack one.
            if (ta == null || tb == null)
                return false;

            if (ta.Length != tb.Length)
                return false;

            for (int i = 0; i < ta.Length; i++)
            {
                if (ta[i] != tb[i])
                    return false;
            }

            return true;
        }

        private static string SafeLocation(Assembly a)
        {
            try { return a.Location; } catch { return "(dynamic/load-from-bytes)"; }
        }
    }
}
