/*
 * Builds an object of a flush-request type found only by its full name in a loaded assembly, so
 * this code needs no compile-time reference to that assembly. ToGaltenixFlushRequest creates the
 * root object and then calls one Map method per nested DTO. Each Map method resolves its target
 * type, creates an instance through the public parameterless constructor, and fills it through
 * SetEnum, SetInt, SetDouble or SetValue. Those setters find properties through FindProp and
 * silently skip names the target lacks, while ResolveType throws when a whole type is missing.
 * Nested objects are built only for non-null DTO parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ColumnCapAPI.HangerAPI.SimpsonDtos;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Holds only constants. Every call resolves types afresh, so a target assembly loaded after an
    /// earlier failure is found on the next call.
    /// </summary>
    public static class GaltenixRequestReflectionMapper
    {
        // type names (fully-qualified) from your DLL catalog
        private const string T_FlushRequest = "NorreDex.DesktopAPI.Models.Request.FlushRequest";
        /// <summary>
        /// Each name must match the target type exactly, including case, because ResolveType passes
        /// ignoreCase false.
        /// </summary>
        private const string T_HangerOptionsModel = "NorreDex.DesktopAPI.Models.Request.HangerOptionsModel";
        private const string T_TopFlangeOptionsModel = "NorreDex.DesktopAPI.Models.Request.TopFlangeOptionsModel";
        private const string T_FlushCarryingModel = "NorreDex.DesktopAPI.Models.Request.FlushCarryingModel";
        private const string T_JoistCarriedModel = "NorreDex.DesktopAPI.Models.Request.JoistCarriedModel";
        private const string T_MemberLoadModel = "NorreDex.DesktopAPI.Models.Request.MemberLoadModel";
        private const string T_AngleOptionsModel = "NorreDex.DesktopAPI.Models.Request.AngleOptionsModel";
        private const string T_DesignInformationsModel = "NorreDex.DesktopAPI.Models.Request.DesignInformationsModel";
        private const string T_FiltersModel = "NorreDex.DesktopAPI.Models.Request.FiltersModel";

        // enum full names for target enums (same names in second assembly)
        private const string E_SSTHGR_ANSITPI = "NorreDex.Core.SSTHGR_ANSITPI";
        /// <summary>
        /// SetEnum resolves these only when the target property turns out to be an enum. The two
        /// GalraRen names are the same full names as the enums the DTOs use.
        /// </summary>
        private const string E_SSTHGR_STYLE = "NorreDex.Core.SSTHGR_STYLE";
        private const string E_SSTHGR_FASTENER_TYPE = "NorreDex.Core.SSTHGR_FASTENER_TYPE";
        private const string E_SSTHGR_CONCEALED_FLANGE = "NorreDex.Core.SSTHGR_CONCEALED_FLANGE";
        private const string E_DALTATO_MANUFACTURER = "GalraRen.Enums.DALTATO_MANUFACTURER";
        private const string E_DALTATO_BUILDING_CODE = "GalraRen.Enums.DALTATO_BUILDING_CODE";
        private const string E_SSTHGR_SORT = "NorreDex.Core.SSTHGR_SORT";
        private const string E_SSTHGR_LEDGER = "NorreDex.Core.SSTHGR_LEDGER";
        private const string E_SSTHGR_MATL = "NorreDex.Core.SSTHGR_MATL";
        private const string E_SSTHGR_SKEW = "NorreDex.Core.SSTHGR_SKEW";
        private const string E_SSTHGR_SLOPE = "NorreDex.Core.SSTHGR_SLOPE";
        private const string E_SSTHGR_TFOC = "NorreDex.Core.SSTHGR_TFOC";
        private const string E_SSTHGR_TFSL = "NorreDex.Core.SSTHGR_TFSL";
        private const string E_SSTHGR_TFOS = "NorreDex.Core.SSTHGR_TFOS";
        /// <summary>
        /// The plus sign is reflection's separator for a nested type, so this names
        /// SSTHGR_WEB_STIFFENER declared inside DaltatoHgrFilterIn.
        /// </summary>
        private const string E_SSTHGR_WEB_STIFFENER =
            "NorreDex.Core.DaltatoHgrFilterIn+SSTHGR_WEB_STIFFENER";

        /// <summary>
        /// Converts the DTO into an instance of the second assembly's FlushRequest
        /// by assigning name-matching props and mapping enums by name where types differ.
        /// </summary>
        public static object ToGaltenixFlushRequest(FlushRequestDto dto)
        {
            // A null DTO gives null rather than an empty request.
            if (dto == null) return null;

            var resultType = ResolveType(T_FlushRequest); // throws if missing
            // Needs a public parameterless constructor on the target type.
            var obj = Activator.CreateInstance(resultType);

            // Map base request props:
            SetEnum(obj, "Style", dto.Style, E_SSTHGR_STYLE);
            // Base enums are always written, even when the DTO holds 0, so an unset DTO enum
            // replaces any other default the target constructor set.
            SetEnum(obj, "FastenerType", dto.FastenerType, E_SSTHGR_FASTENER_TYPE);
            SetEnum(obj, "Concealed", dto.Concealed, E_SSTHGR_CONCEALED_FLANGE);
            SetEnum(obj, "Manufacturer", dto.Manufacturer, E_DALTATO_MANUFACTURER);
            SetEnum(obj, "BuildingCode", dto.BuildingCode, E_DALTATO_BUILDING_CODE);
            SetEnum(obj, "Sort", dto.Sort, E_SSTHGR_SORT);
            SetEnum(obj, "Ledger", dto.Ledger, E_SSTHGR_LEDGER);

            // Nested parts are written only when present. A null part leaves the target property
            // at its constructed value instead of writing null.
            if (dto.DesignInformations != null)
            {
                var di = MapDesignInformations(dto.DesignInformations);
                SetValue(obj, "DesignInformations", di);
            }

            if (dto.Filters != null)
            {
                var fl = MapFilters(dto.Filters);
                SetValue(obj, "Filters", fl);
            }

            // Map FlushRequest specifics:
            SetEnum(obj, "ANSITPI", dto.ANSITPI, E_SSTHGR_ANSITPI);

            if (dto.HangerOptions != null)
            {
                var ho = MapHangerOptions(dto.HangerOptions);
                SetValue(obj, "HangerOptions", ho);
            }

            if (dto.CarryingMember != null)
            {
                var cm = MapFlushCarrying(dto.CarryingMember);
                SetValue(obj, "CarryingMember", cm);
            }

            if (dto.CarriedMembers != null)
            {
                // The list is a List of the resolved target joist type, so ChangeType can pass it
                // through unchanged to a property that accepts that list type.
                var list = CreateList(ResolveType(T_JoistCarriedModel));
                foreach (var jc in dto.CarriedMembers)
                {
                    // Null entries map to null and AddToList drops them. For example, [a, null, b]
                    // becomes a two-element list whose indexes no longer match the DTO list.
                    var jcObj = jc == null ? null : MapJoistCarried(jc);
                    AddToList(list, jcObj);
                }
                SetValue(obj, "CarriedMembers", list);
            }

            // Null and empty strings are both skipped, so the target keeps its own FlushOption.
            if (!string.IsNullOrEmpty(dto.FlushOption))
                SetValue(obj, "FlushOption", dto.FlushOption);

            return obj;
        }

        /// <summary>
        /// Always returns a new options object, even when TopFlangeOptions is null.
        /// </summary>
        private static object MapHangerOptions(HangerOptionsDto dto)
        {
            var t = ResolveType(T_HangerOptionsModel);
            var o = Activator.CreateInstance(t);

            if (dto.TopFlangeOptions != null)
            {
                var tf = MapTopFlangeOptions(dto.TopFlangeOptions);
                SetValue(o, "TopFlangeOptions", tf);
            }

            return o;
        }

        /// <summary>
        /// Copies the three top flange enums by name and both angles as doubles.
        /// </summary>
        private static object MapTopFlangeOptions(TopFlangeOptionsDto dto)
        {
            var t = ResolveType(T_TopFlangeOptionsModel);
            var o = Activator.CreateInstance(t);

            SetEnum(o, "TopFlangeOpenClosedType", dto.TopFlangeOpenClosedType, E_SSTHGR_TFOC);
            SetDouble(o, "TopFlangeOpenClosedAngle", dto.TopFlangeOpenClosedAngle);
            SetEnum(o, "TopFlangeSlopedDownType", dto.TopFlangeSlopedDownType, E_SSTHGR_TFSL);
            SetDouble(o, "TopFlangeSlopedDownAngle", dto.TopFlangeSlopedDownAngle);
            SetEnum(o, "TopFlangeOffset", dto.TopFlangeOffset, E_SSTHGR_TFOS);

            return o;
        }

        /// <summary>
        /// Copies the four shared MemberModelDto fields the same way MapJoistCarried does, then the
        /// four carrying-only values.
        /// </summary>
        private static object MapFlushCarrying(FlushCarryingDto dto)
        {
            var t = ResolveType(T_FlushCarryingModel);
            var o = Activator.CreateInstance(t);

            SetEnum(o, "Material", dto.Material, E_SSTHGR_MATL);
            SetDouble(o, "Width", dto.Width);
            SetDouble(o, "Depth", dto.Depth);
            SetInt(o, "Ply", dto.Ply);
            SetInt(o, "TopChordPly", dto.TopChordPly);
            SetDouble(o, "KingHeight", dto.KingHeight);
            SetDouble(o, "KingWidth", dto.KingWidth);
            SetInt(o, "TopChord", dto.TopChord);

            return o;
        }

        /// <summary>
        /// Called once for each non-null entry of CarriedMembers. The nested Loads and Angle
        /// objects are built only when present.
        /// </summary>
        private static object MapJoistCarried(JoistCarriedDto dto)
        {
            var t = ResolveType(T_JoistCarriedModel);
            var o = Activator.CreateInstance(t);

            SetEnum(o, "Material", dto.Material, E_SSTHGR_MATL);
            SetDouble(o, "Width", dto.Width);
            SetDouble(o, "Depth", dto.Depth);
            SetInt(o, "Ply", dto.Ply);

            if (dto.Loads != null)
            {
                var mlm = MapMemberLoad(dto.Loads);
                SetValue(o, "Loads", mlm);
            }

            if (dto.Angle != null)
            {
                var ap = MapAngleOptions(dto.Angle);
                SetValue(o, "Angle", ap);
            }

            return o;
        }

        private static object MapMemberLoad(MemberLoadDto dto)
        {
            var t = ResolveType(T_MemberLoadModel);
            var o = Activator.CreateInstance(t);

            SetInt(o, "Load", dto.Load);
            SetInt(o, "Uplift", dto.Uplift);

            return o;
        }

        private static object MapAngleOptions(AngleOptionsDto dto)
        {
            var t = ResolveType(T_AngleOptionsModel);
            var o = Activator.CreateInstance(t);

            SetEnum(o, "SkewType", dto.SkewType, E_SSTHGR_SKEW);
            SetDouble(o, "SkewAngle", dto.SkewAngle);
            SetEnum(o, "SlopeType", dto.SlopeType, E_SSTHGR_SLOPE);
            SetDouble(o, "SlopeAngle", dto.SlopeAngle);

            return o;
        }

        /// <summary>
        /// Both values go through SetInt, so they are matched by number only.
        /// </summary>
        private static object MapDesignInformations(DesignInformationsDto dto)
        {
            var t = ResolveType(T_DesignInformationsModel);
            var o = Activator.CreateInstance(t);

            SetInt(o, "DownloadDurationType", dto.DownloadDurationType);
            SetInt(o, "UpliftLoadDurationType", dto.UpliftLoadDurationType);

            return o;
        }

        /// <summary>
        /// Series and Model go through SetValue, so a null string is written as null rather than
        /// skipped.
        /// </summary>
        private static object MapFilters(FiltersDto dto)
        {
            var t = ResolveType(T_FiltersModel);
            var o = Activator.CreateInstance(t);

            SetDouble(o, "Width", dto.Width);
            SetDouble(o, "Depth", dto.Depth);
            SetEnum(o, "WebStiffeners", dto.WebStiffeners, E_SSTHGR_WEB_STIFFENER);
            SetValue(o, "Series", dto.Series);
            SetValue(o, "Model", dto.Model);

            return o;
        }

        // ---------------- Reflection helpers ----------------

        private static Type ResolveType(string fullName)
        {
            // The first loaded assembly defining the name wins. If two assemblies share a full
            // type name, the result depends on the order GetAssemblies returns.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(fullName, throwOnError: false, ignoreCase: false);
                if (t != null) return t;
            }

            // A name without an assembly qualifier makes Type.GetType look only in the calling
            // assembly and the core library, so this catches types defined there.
            var t2 = Type.GetType(fullName, throwOnError: false, ignoreCase: false);
            if (t2 != null) return t2;

            // Any unresolved request or enum type fails the whole conversion, not just one
            // property.
            throw new TypeLoadException("Type not found in current AppDomain: " + fullName);
        }

        private static void SetValue(object obj, string propName, object value)
        {
            var pi = FindProp(obj, propName);
            // A property missing from the target is skipped silently, so a renamed target property
            // simply stops receiving its value.
            if (pi == null) return;
            // ChangeType returns the value unchanged when it is already assignable, which is how
            // nested target objects and the built list are stored.
            var converted = ChangeType(value, pi.PropertyType);
            pi.SetValue(obj, converted, null);
        }

        private static void SetInt(object obj, string propName, int value)
        {
            var pi = FindProp(obj, propName);
            if (pi == null) return;
            // Converts to the property's type, for example int 3 into a double property becomes
            // 3.0.
            pi.SetValue(obj, Convert.ChangeType(value, pi.PropertyType), null);
        }

        private static void SetDouble(object obj, string propName, double value)
        {
            var pi = FindProp(obj, propName);
            if (pi == null) return;
            // A double written to an int property is rounded to the nearest integer, with ties
            // going to even: 2.5 becomes 2 and 3.5 becomes 4.
            pi.SetValue(obj, Convert.ChangeType(value, pi.PropertyType), null);
        }

        private static void SetEnum<TEnum>(object obj, string propName, TEnum value, string targetEnumFullName)
            where TEnum : struct
        {
            var pi = FindProp(obj, propName);
            if (pi == null) return;

            // Unwraps Nullable<T>, so a nullable enum property is still handled as an enum.
            Type pt = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
            if (!pt.IsEnum)
            {
                // Non-enum target, such as an int property: ChangeType turns the DTO enum into its
                // number, for example SSTHGR_STYLE_TF becomes 2.
                pi.SetValue(obj, ChangeType(value, pi.PropertyType), null);
                return;
            }

            // The enum is resolved from the given full name, not taken from the property type.
            var targetEnumType = ResolveType(targetEnumFullName); // real enum in Core

            // enum -> enum = name first, numeric fallback
            object raw = null;
            try
            {
                // Matches by member name, so SSTHGR_SKEW_LEFT maps to the target member of that
                // name whatever its number. A DTO value with no name prints as digits, and
                // Enum.Parse accepts numeric strings, so such a value also parses here.
                raw = Enum.Parse(targetEnumType, value.ToString());
            }
            catch
            {
                // Reached when the target has no member of that name. The number is reused, and
                // Enum.ToObject does not check that the number is defined in the target enum.
                int num = Convert.ToInt32(value);
                raw = Enum.ToObject(targetEnumType, num);
            }

            pi.SetValue(obj, raw, null);
        }

        private static PropertyInfo FindProp(object obj, string name)
        {
            var t = obj.GetType();
            // Lookup order is the exact name, then the first letter upper-cased, then the first
            // letter lower-cased, and each later step runs only if it differs from the name. Every
            // caller here passes a name that starts upper-case, so in practice only the camel step
            // is a fallback, for example Style, then style.
            var pi = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (pi != null) return pi;

            var pascal = ToPascal(name);
            if (!string.Equals(pascal, name, StringComparison.Ordinal))
            {
                pi = t.GetProperty(pascal, BindingFlags.Public | BindingFlags.Instance);
                if (pi != null) return pi;
            }

            var camel = ToCamel(name);
            if (!string.Equals(camel, name, StringComparison.Ordinal))
            {
                pi = t.GetProperty(camel, BindingFlags.Public | BindingFlags.Instance);
            }

            return pi;
        }

        private static string ToPascal(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // Returns the input unchanged when it is empty or already starts upper-case, which
            // lets FindProp skip a repeated lookup.
            if (char.IsUpper(s[0])) return s;
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }

        private static string ToCamel(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            if (char.IsLower(s[0])) return s;
            // Uses the invariant culture, so the result does not depend on the machine's locale.
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        private static object ChangeType(object value, Type targetType)
        {
            // Null in gives null out, which lets SetValue clear a property.
            if (value == null) return null;

            var nt = Nullable.GetUnderlyingType(targetType);
            // Nullable targets convert to the underlying type before any other check, and the
            // boxed result is accepted by the nullable property.
            if (nt != null) return Convert.ChangeType(value, nt);

            // Already-built target objects and strings pass through unchanged.
            if (targetType.IsAssignableFrom(value.GetType()))
                return value;

            if (targetType.IsEnum)
            {
                // Numeric route for enum targets: an int 2 becomes the target member numbered 2,
                // whether or not that number is defined.
                int num = Convert.ToInt32(value);
                return Enum.ToObject(targetType, num);
            }

            // Last resort for IConvertible values such as numbers; a value that does not implement
            // IConvertible throws.
            return Convert.ChangeType(value, targetType);
        }

        private static object CreateList(Type elementType)
        {
            // The element type is known only at run time, so the generic List is closed through
            // reflection.
            var listType = typeof(List<>).MakeGenericType(elementType);
            return Activator.CreateInstance(listType);
        }

        private static void AddToList(object list, object item)
        {
            // A null item is dropped instead of being added, which keeps null entries out of the
            // carried-member list.
            if (list == null || item == null) return;
            // Add is looked up by name because the list's element type is not known at compile
            // time.
            var mi = list.GetType().GetMethod("Add", BindingFlags.Public | BindingFlags.Instance);
            if (mi != null) mi.Invoke(list, new object[] { item });
        }
    }
}
