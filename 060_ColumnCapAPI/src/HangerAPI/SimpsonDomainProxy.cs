using System;
using System.IO;
using System.Reflection;
using ColumnCapAPI.HangerAPI.SimpsonDtos;
using System.Linq;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Runs in SimpsonDomain.
    /// Loads DALTATO Connection Manager DLLs from the Simpson folder,
    /// then calls the isolated entry method with a Simpson-shaped input object.
    /// Includes AssemblyResolve fallbacks that load dependencies such as PSEngineDLL,
    /// DataProtocolBuffers and Newtonsoft.Json from the Simpson folder to avoid picking
    /// up the main domain's versions.
    /// </summary>
    public sealed class SimpsonDomainProxy : MarshalByRefObject
    {
        // Capture the Simpson folder at field-init time, before AssemblyResolve is ever wired up.
        // AppDomain.CurrentDomain.BaseDirectory inside the resolve handler may pick up
        // unexpected values depending on when the handler is invoked during domain construction.
        private static readonly string SimpsonBaseDir = AppDomain.CurrentDomain.BaseDirectory;

        // Folder that holds ColumnCapAPI.dll.
        private static readonly string MainApiDir =
            Path.GetDirectoryName(typeof(SimpsonDomainProxy).Assembly.Location);

        public SimpsonDomainProxy()
        {
            // Registered in the new domain so its dependency lookups go through this handler for
            // the proxy's whole life.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        /// <summary>
        /// Executes the isolated entry method inside this Simpson domain.
        /// </summary>
        public HangerOutputDto ExecuteSimple(
            string entryTypeName,
            string entryMethodName,
            object inputs,
            string clientId,
            string clientSecret,
            string environment = "DALTATO_Production",
            bool useOfflineApi = true,
            int timeoutMs = 3000)
        {
            if (inputs == null) throw new ArgumentNullException(nameof(inputs));

            var entryType = ResolveExternalType(entryTypeName);
            var method = entryType.GetMethod(
                entryMethodName,
                BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);

            if (method == null)
                throw new MissingMethodException(entryTypeName, entryMethodName);

            // The reflected method must take exactly these six arguments in this order; a return
            // of another type comes back as null.
            return method.Invoke(null, new object[] {
                inputs,
                clientId,
                clientSecret,
                environment,
                useOfflineApi,
                timeoutMs
            }) as HangerOutputDto;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var an = new AssemblyName(args.Name);
                var simple = an.Name;

                // 1) Already loaded? Reuse it.
                var loaded = AppDomain.CurrentDomain
                    .GetAssemblies()
                    .FirstOrDefault(a => string.Equals(
                        a.GetName().Name,
                        simple,
                        StringComparison.OrdinalIgnoreCase));

                // Returning an already loaded copy prevents two copies of one assembly, which
                // would make its types incompatible.
                if (loaded != null)
                    return loaded;

                // 2) ColumnCapAPI itself is always served from the main API folder.
                if (string.Equals(simple, "ColumnCapAPI", StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(MainApiDir))
                    {
                        string apiPath = Path.Combine(MainApiDir, simple + ".dll");
                        if (File.Exists(apiPath))
                        {
                            // ColumnCapAPI must come from the same file the proxy was created
                            // from, or the DTO types would not match across domains.
                            return Assembly.LoadFrom(apiPath);
                        }
                    }

                    return null;
                }

                // 3) Everything else (PSEngineDLL / DataProtocolBuffers / Newtonsoft.Json, ...)
                //    is served from the Simpson folder first, loaded from bytes so the files are not locked.
                string simpsonPath = Path.Combine(SimpsonBaseDir, simple + ".dll");
                if (File.Exists(simpsonPath))
                {
                    var bytes = File.ReadAllBytes(simpsonPath);
                    // Loading from bytes gives the assembly no file location, so code relying on
                    // Assembly.Location gets an empty path.
                    return Assembly.Load(bytes);
                }

                // Fallback: try main API folder
                if (!string.IsNullOrEmpty(MainApiDir))
                {
                    string candidate = Path.Combine(MainApiDir, simple + ".dll");
                    if (File.Exists(candidate))
                    {
                        return Assembly.LoadFrom(candidate);
                    }
                }
            }
            catch
            {
                // swallow - fall through to CLR default
            }

            // Null lets the runtime report its own load failure.
            return null;
        }

        private static Type ResolveExternalType(string fullName)
        {
            // Loaded assemblies are searched first, so a name match there wins over Type.GetType.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(fullName, throwOnError: false);
                if (t != null) return t;
            }

            var tByAqn = Type.GetType(fullName, throwOnError: false);
            if (tByAqn != null) return tByAqn;

            throw new System.TypeLoadException(
                "External type not found in SimpsonDomain: " + fullName);
        }

        public override object InitializeLifetimeService()
        {
            // Null lifetime keeps the remoting object from expiring between calls; it lives until
            // the domain is unloaded.
            return null; // infinite lifetime for the remoting proxy
        }
    }
}
