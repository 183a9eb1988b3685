/*
 * Converts an object graph known only at runtime into ColumnCap DTOs by reading public members by
 * name, without compile-time references to the source types. ToOutputDto walks ResultList and
 * hands each item to MapHangerResults, which walks Outputs through MapDaltatoHgrOut6 and maps
 * Status through MapConnectorStatus. Every read goes through GetProp, which returns null for a
 * missing member. The typed helpers then turn null or unconvertible values into defaults, so a
 * missing member never throws. The class is static and keeps no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ColumnCapAPI.HangerAPI.SimpsonDtos;
using GalraRen.Enums;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Reflection-based mapper for converting Simpson's HangerOutput objects into the ColumnCap DTO shape.
    /// This no longer references Simpson types directly (so it compiles without Simpson assemblies),
    /// but works against the runtime object graph by using reflection.
    /// </summary>
    public static class SimpsonOutputReflectionMapper
    {
        /// <summary>
        /// A null input gives null, which SimpsonIsolatedEntry.GetHangers replaces with an empty
        /// HangerOutputDto. A missing or non-enumerable ResultList leaves the DTO's result list as
        /// it was constructed.
        /// </summary>
        public static HangerOutputDto ToOutputDto(object simpsonHangerOutput)
        {
            if (simpsonHangerOutput == null) return null;

            var outDto = new HangerOutputDto();

            // Try to get properties that likely exist on Simpson's HangerOutput
            var resultListObj = GetProp(simpsonHangerOutput, "ResultList");
            if (resultListObj is IEnumerable)
            {
                foreach (var r in (IEnumerable)resultListObj)
                {
                    var rDto = MapHangerResults(r);
                    // Null items in the source list return null from MapHangerResults and are
                    // dropped here rather than added as empty entries.
                    if (rDto != null) outDto.ResultList.Add(rDto);
                }
            }

            // no other top-level properties expected
            return outDto;
        }

        public static HangerResultsDto MapHangerResults(object simpsonHangerResults)
        {
            if (simpsonHangerResults == null) return null;

            var dto = new HangerResultsDto();

            // Outputs
            var outputsObj = GetProp(simpsonHangerResults, "Outputs");
            if (outputsObj is IEnumerable)
            {
                foreach (var o in (IEnumerable)outputsObj)
                {
                    var v6 = MapDaltatoHgrOut6(o);
                    if (v6 != null) dto.Outputs.Add(v6);
                }
            }

            // Status (DALTATOConnectorStatus)
            var statusObj = GetProp(simpsonHangerResults, "Status");
            if (statusObj != null)
            {
                dto.Status = MapConnectorStatus(statusObj);
            }

            // errors
            var errObj = GetProp(simpsonHangerResults, "errors");
            // errors is kept only if it is really a string; any other type, or a missing member,
            // leaves the DTO's own default value.
            dto.errors = errObj as string ?? dto.errors;

            return dto;
        }

        private static DALTATOConnectorStatusDto MapConnectorStatus(object statusObj)
        {
            var s = new DALTATOConnectorStatusDto();

            s.Text = GetString(statusObj, "Text");
            s.ErrorName = GetString(statusObj, "ErrorName");
            // A missing IsAlternative, or one Convert.ToBoolean rejects, becomes false.
            s.IsAlternative = GetBool(statusObj, "IsAlternative") ?? false;

            // Code might be an enum in the Simpson type; map via string parsing or numeric cast
            var codeObj = GetProp(statusObj, "Code");
            // The value is matched first by name, then by number. An unconvertible or missing Code
            // becomes DALTATO_ERROR_NONE.
            s.Code = MapEnumFromObject(codeObj, DALTATOConnectorError.DALTATO_ERROR_NONE);

            // Fallback: If Text is null, maybe a ToString() is available
            if (string.IsNullOrEmpty(s.Text))
            {
                // When Text is empty, the object's ToString is used instead; for a type that
                // doesn't override it, that is the type's full name. Any exception from ToString
                // is swallowed and Text stays empty.
                try
                {
                    s.Text = statusObj.ToString();
                }
                catch { }
            }

            return s;
        }

        /// <summary>
        /// Numeric fields default to 0 and enum fields to their NONE or NO member when absent. The
        /// two hNail arrays stay null when the member is missing, unlike notes, which falls back to
        /// an empty list.
        /// </summary>
        public static DaltatoHgrOut6Dto MapDaltatoHgrOut6(object simpsonOut6)
        {
            if (simpsonOut6 == null) return null;

            var o = new DaltatoHgrOut6Dto();

            o.modelID = GetString(simpsonOut6, "modelID");
            o.backBlock = MapEnumFromObject(GetProp(simpsonOut6, "backBlock"), SSTHGR_BACKBLOCK.SSTHGR_BACKBLOCK_NO);
            o.spec = GetString(simpsonOut6, "spec");
            o.msrp = GetDouble(simpsonOut6, "msrp") ?? 0.0;
            o.ici = GetInt(simpsonOut6, "ici") ?? 0;
            o.uplift = GetInt(simpsonOut6, "uplift") ?? 0;
            o.load = GetInt(simpsonOut6, "load") ?? 0;

            o.tfNailQty = GetInt(simpsonOut6, "tfNailQty") ?? 0;
            o.tfNailType = MapEnumFromObject(GetProp(simpsonOut6, "tfNailType"), DALTATO_NAIL.DALTATO_NAIL_NONE);

            o.jNailQty = GetInt(simpsonOut6, "jNailQty") ?? 0;
            o.jNailType = MapEnumFromObject(GetProp(simpsonOut6, "jNailType"), DALTATO_NAIL.DALTATO_NAIL_NONE);

            // Elements that fail conversion are skipped. The quantity and type arrays can
            // therefore end up with different lengths from the source and from each other.
            o.hNailQty = GetIntArray(simpsonOut6, "hNailQty");
            o.hNailType = GetEnumArray<DALTATO_NAIL>(simpsonOut6, "hNailType");

            o.notes = GetStringList(simpsonOut6, "notes") ?? new List<string>();
            o.note = MapEnumFromObject(GetProp(simpsonOut6, "note"), SSTHGR_NOTES.SSTHGR_NOTE_NONE);

            o.tfSize = GetDouble(simpsonOut6, "tfSize") ?? 0.0;
            o.bSize = GetDouble(simpsonOut6, "bSize") ?? 0.0;
            o.hSize = GetDouble(simpsonOut6, "hSize") ?? 0.0;
            o.wSize = GetDouble(simpsonOut6, "wSize") ?? 0.0;
            o.fastenersProvided = GetBool(simpsonOut6, "fastenersProvided") ?? false;
            o.catalog = GetString(simpsonOut6, "catalog");
            o.model = GetString(simpsonOut6, "model");
            o.modelSpec = GetString(simpsonOut6, "modelSpec");

            return o;
        }        

        // -------------------------
        // Generic property helpers
        // -------------------------
        private static object GetProp(object obj, string name)
        {
            if (obj == null) return null;
            var t = obj.GetType();

            // The lookup order is the exact property name, then a Pascal variant, then a camel
            // variant, then a public field under the exact name only. For example, "errors" tries
            // property "errors", then "Errors", then field "errors"; its camel form equals the
            // name, so that try is skipped.
            var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null) return p.GetValue(obj, null);

            // try PascalCase/camelCase variations
            var alt = ToPascal(name);
            if (!string.Equals(alt, name, StringComparison.Ordinal))
            {
                p = t.GetProperty(alt, BindingFlags.Public | BindingFlags.Instance);
                if (p != null) return p.GetValue(obj, null);
            }

            var alt2 = ToCamel(name);
            if (!string.Equals(alt2, name, StringComparison.Ordinal))
            {
                p = t.GetProperty(alt2, BindingFlags.Public | BindingFlags.Instance);
                if (p != null) return p.GetValue(obj, null);
            }

            // As a fallback, check fields
            var f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null) return f.GetValue(obj);

            return null;
        }

        private static string GetString(object obj, string name)
        {
            var v = GetProp(obj, name);
            // Non-string values fall back to ToString, so an enum value comes back as its member
            // name and a number as its text.
            return v as string ?? v?.ToString();
        }

        private static int? GetInt(object obj, string name)
        {
            var v = GetProp(obj, name);
            if (v == null) return null;
            // Overflow, format or invalid-cast failures become null, so the caller's ?? default
            // applies. A double rounds to the nearest integer with ties to even, so 2.5 gives 2.
            try { return Convert.ToInt32(v); } catch { return null; }
        }

        private static double? GetDouble(object obj, string name)
        {
            var v = GetProp(obj, name);
            if (v == null) return null;
            try { return Convert.ToDouble(v); } catch { return null; }
        }

        private static bool? GetBool(object obj, string name)
        {
            var v = GetProp(obj, name);
            if (v == null) return null;
            // Convert.ToBoolean accepts "true" or "False" text and numbers (nonzero is true); text
            // such as "yes" throws and becomes null.
            try { return Convert.ToBoolean(v); } catch { return null; }
        }

        private static int[] GetIntArray(object obj, string name)
        {
            var v = GetProp(obj, name);
            if (v == null) return null;
            if (v is IEnumerable e)
            {
                var list = new List<int>();
                foreach (var x in e)
                {
                    // Elements that cannot convert are dropped silently rather than stored as 0.
                    try { list.Add(Convert.ToInt32(x)); } catch { }
                }
                return list.ToArray();
            }
            return null;
        }

        private static TEnum[] GetEnumArray<TEnum>(object obj, string name) where TEnum : struct
        {
            var v = GetProp(obj, name);
            if (v == null) return null;
            if (v is IEnumerable e)
            {
                var list = new List<TEnum>();
                foreach (var x in e)
                {
                    // Null elements are dropped here, whereas GetStringList keeps them as null
                    // entries.
                    if (x == null) continue;
                    // Try parse by name
                    if (Enum.TryParse<TEnum>(x.ToString(), out var parsed))
                    {
                        list.Add(parsed);
                        continue;
                    }

                    // Try numeric
                    try
                    {
                        var num = Convert.ToInt32(x);
                        list.Add((TEnum)Enum.ToObject(typeof(TEnum), num));
                    }
                    catch
                    {
                        // ignore
                    }
                }
                return list.ToArray();
            }
            return null;
        }

        private static TEnum MapEnumFromObject<TEnum>(object enumObj, TEnum defaultValue) where TEnum : struct
        {
            // Matching by name comes first, so a source enum member carries over when the target
            // enum has a member with the same case-sensitive name. Otherwise a source enum
            // converts through Convert.ToInt32 to its underlying number. Anything else that fails
            // returns defaultValue.
            if (enumObj == null) return defaultValue;
            // try direct enum parse by name
            if (Enum.TryParse<TEnum>(enumObj.ToString(), out var parsed)) return parsed;

            // try numeric conversion
            try
            {
                var num = Convert.ToInt32(enumObj);
                return (TEnum)Enum.ToObject(typeof(TEnum), num);
            }
            catch
            {
                return defaultValue;
            }
        }

        private static string ToPascal(string s)
        {
            // "modelID" becomes "ModelID". A name already starting in upper case comes back
            // unchanged, which makes GetProp skip the redundant retry.
            if (string.IsNullOrEmpty(s)) return s;
            if (char.IsUpper(s[0])) return s;
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }

        private static string ToCamel(string s)
        {
            // "ResultList" becomes "resultList"; a name already starting in lower case comes back
            // unchanged.
            if (string.IsNullOrEmpty(s)) return s;
            if (char.IsLower(s[0])) return s;
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
        
        private static List<string> GetStringList(object obj, string name)
        {
            var v = GetProp(obj, name);
            if (v == null) return null;

            var list = new List<string>();

            // If it's an enumerable (including IEnumerable[string])
            if (v is System.Collections.IEnumerable e && !(v is string))
            {
                foreach (var x in e)
                {
                    // Null elements are kept as null entries so positions match the source
                    // sequence.
                    if (x == null) list.Add(null);
                    else
                    {
                        // If it's already a string, use it; otherwise use ToString()
                        var s = x as string ?? x.ToString();
                        list.Add(s);
                    }
                }
                return list;
            }

            // Single value
            var single = v as string ?? v.ToString();
            // A single non-collection value, such as one string, becomes a one-element list.
            return new List<string> { single };
        }
    }
}
