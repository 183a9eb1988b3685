using System;
using System.Linq;
using System.Reflection;
using ColumnCapAPI.HangerAPI.SimpsonDtos;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// This entry point keeps the Simpson dependency isolated inside ColumnCapAPI.HangerAPI.
    /// It resolves the fully-qualified name to avoid symbolic name/reference warnings when the Simpson assembly
    /// is provided as a blind reference.
    /// </summary>
    public static class SimpsonIsolatedEntry
    {
        // Use full names here to avoid symbolic-name warnings when referencing an assembly as a blind reference.
        private const string T_Settings = "NorreDex.DesktopAPI.Models.DesktopAPISettings";
        /// <summary>
        /// Nested types take a '+' between the outer and inner name in reflection lookups, not a
        /// dot.
        /// </summary>
        private const string T_EnvEnum  = "NorreDex.DesktopAPI.Models.Enums+APIenvironment";
        private const string T_Api      = "NorreDex.DesktopAPI.API";
        private const string M_GetHangers = "GetHangers";

        /// <summary>
        /// Calls Simpson GetHangers using reflection so ColumnCapAPI can expose a clean DTO-based API surface.
        /// </summary>
        public static HangerOutputDto GetHangers(FlushRequestDto flushDto, string clientId, string clientSecret, string environment = "DALTATO_Production", bool useOfflineApi = true, int timeoutMs = 3000)
        {
            // Blank or whitespace-only credentials are rejected with ArgumentNullException as well
            // as null ones.
            if (flushDto == null) throw new ArgumentNullException(nameof(flushDto));
            if (string.IsNullOrWhiteSpace(clientId)) throw new ArgumentNullException(nameof(clientId));
            if (string.IsNullOrWhiteSpace(clientSecret)) throw new ArgumentNullException(nameof(clientSecret));

            // Ensure Simpson assemblies are discoverable/loaded before resolving types.
            PreloadSimpsonAssemblies();

            // Convert DTO -> Simpson FlushRequest via mapper
            var simpsonRequest = GaltenixRequestReflectionMapper.ToGaltenixFlushRequest(flushDto);
            // Nothing has been created yet at this point, so a mapping failure stops before any
            // API object is built.
            if (simpsonRequest == null) throw new InvalidOperationException("Failed to map FlushRequestDto to Simpson FlushRequest.");

            // ResolveType returns null rather than throwing. A null settings type makes
            // Activator.CreateInstance throw, and a null enum type makes SetEnum throw.
            var settingsType = ResolveType(T_Settings);
            var envEnumType = ResolveType(T_EnvEnum);

            // Construct settings object
            object settings = Activator.CreateInstance(settingsType);

            // set environment enum value (if property exists)
            SetEnum(settings, "environment", environment, envEnumType);

            // set client id/secret/timeout/offline flag
            SetValue(settings, "clientID", clientId);
            SetValue(settings, "clientSecret", clientSecret);
            SetValue(settings, "timeoutMs", timeoutMs);
            SetValue(settings, "useOfflineAPI", useOfflineApi);

            var apiType = ResolveType(T_Api) ?? throw new TypeLoadException($"Could not resolve API type: {T_Api}");

            // find API instance (prefer (settings) ctor)
            object apiInstance;
            // The settings constructor is tried first. The parameterless one is used only when no
            // constructor accepts the settings object, and settings is then not passed to the API.
            try
            {
                apiInstance = Activator.CreateInstance(apiType, new object[] { settings });
            }
            catch (MissingMethodException)
            {
                apiInstance = Activator.CreateInstance(apiType);
            }

            // Matching uses the runtime type of the mapped request, so the mapper's actual output
            // decides which overload is found.
            var simpsonArg = simpsonRequest;
            var simpsonArgType = simpsonArg.GetType();

            // locate GetHangers(FlushRequest)
            MethodInfo getHangersMethod = apiType.GetMethod(M_GetHangers, new[] { simpsonArgType })
                ?? FindCompatibleSingleParamMethod(apiType, M_GetHangers, simpsonArgType)
                ?? throw new MissingMethodException($"{apiType.FullName}.GetHangers({simpsonArgType.FullName})");

            // invoke
            var simpsonOutput = getHangersMethod.Invoke(apiInstance, new object[] { simpsonArg });

            // map to ColumnCapAPI output DTO
            var outputDto = SimpsonOutputReflectionMapper.ToOutputDto(simpsonOutput);

            // The output mapper returns null only for a null result, so callers always receive a
            // non-null DTO.
            return outputDto ?? new HangerOutputDto();
        }

        /// <summary>
        /// Try to load known Simpson assemblies from the application base directory so their types can be resolved.
        /// This is best-effort; failures to load are ignored and ResolveType will still throw if the type can't be found.
        /// </summary>
        private static void PreloadSimpsonAssemblies()
        {
            // Only the application base directory is probed, and the candidates are loaded in the
            // order listed.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var candidates = new[] { "NorreDex.DesktopAPI.dll", "NorreDex.Core.dll", "GalraRen.dll" };
            foreach (var c in candidates)
            {
                try
                {
                    var path = System.IO.Path.Combine(baseDir, c);
                    if (System.IO.File.Exists(path))
                    {
                        // Load into the AppDomain if not already loaded
                        var asmName = System.IO.Path.GetFileNameWithoutExtension(path);
                        // The check is by simple name and ignores case, so an already loaded copy
                        // is never loaded a second time from this path.
                        var loaded = AppDomain.CurrentDomain.GetAssemblies().Any(a => string.Equals(a.GetName().Name, asmName, StringComparison.OrdinalIgnoreCase));
                        if (!loaded)
                        {
                            // LoadFrom loads into the load-from context, and dependencies are then
                            // resolved from this file's directory.
                            Assembly.LoadFrom(path);
                        }
                    }
                }
                catch (Exception) { /* best-effort only */ }
            }
        }

        /// <summary>
        /// Search loaded assemblies for a type with the given fully qualified name (tries fallback comparisons).
        /// Nothing is loaded here; PreloadSimpsonAssemblies handles that.
        /// </summary>
        private static Type ResolveType(string fullName)
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in asms)
            {
                // The exact full-name lookup runs across every assembly first, before the slower
                // scan of all types.
                var t = asm.GetType(fullName, throwOnError: false, ignoreCase: false);
                if (t != null) return t;
            }

            // Fallback: try a loose match by scanning types (in case of nested or slightly different naming)
            foreach (var asm in asms)
            {
                // The first assembly in load order with a matching type wins.
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                {
                    if (string.Equals(t.FullName, fullName, StringComparison.Ordinal)) return t;
                    // Also match nested naming written with '.' or '+' (e.g., Enums+APIenvironment)
                    if (string.Equals(t.FullName?.Replace('+', '.'), fullName.Replace('+', '.'), StringComparison.Ordinal)) return t;
                }
            }

            return null;
        }

        /// <summary>
        /// The input is returned unchanged when it is null, empty or has no dot.
        /// </summary>
        private static string TypeName(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return fullName;
            var idx = fullName.LastIndexOf('.');
            if (idx < 0) return fullName;
            return fullName.Substring(idx + 1);
        }

        private static void SetValue(object obj, string property, object value)
        {
            var p = obj.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
            if (p != null)
            {
                // Nullable properties convert to their underlying type, so an int goes to an int?
                // property as an int.
                var converted = ConvertSimple(value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                p.SetValue(obj, converted);
                return;
            }

            var f = obj.GetType().GetField(property, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
            {
                var converted = ConvertSimple(value, f.FieldType);
                f.SetValue(obj, converted);
            }
        }

        private static void SetEnum(object obj, string property, string enumName, Type enumType)
        {
            if (enumType == null) throw new ArgumentNullException(nameof(enumType));
            object enumVal = Enum.Parse(enumType, enumName, ignoreCase: false);

            var p = obj.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
            if (p != null)
            {
                p.SetValue(obj, enumVal);
                return;
            }

            var f = obj.GetType().GetField(property, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
            {
                f.SetValue(obj, enumVal);
            }
        }

        /// <summary>
        /// A value already assignable is returned as is. Enum targets go through Int32, and other
        /// targets through Convert.ChangeType, which throws when no conversion exists.
        /// </summary>
        private static object ConvertSimple(object value, Type targetType)
        {
            if (value == null) return null;
            if (targetType.IsAssignableFrom(value.GetType())) return value;
            if (targetType.IsEnum)
            {
                var i = Convert.ToInt32(value);
                return Enum.ToObject(targetType, i);
            }
            return Convert.ChangeType(value, targetType);
        }

        /// <summary>
        /// This accepts a parameter declared as a base type or interface of the argument type. The
        /// first match in GetMethods order is returned.
        /// </summary>
        private static MethodInfo FindCompatibleSingleParamMethod(Type t, string name, Type argType)
        {
            var methods = t.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            foreach (var m in methods)
            {
                if (!string.Equals(m.Name, name, StringComparison.Ordinal)) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))
                    return m;
            }
            return null;
        }
    }

}
