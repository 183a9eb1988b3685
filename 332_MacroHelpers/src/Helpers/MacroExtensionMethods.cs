/*
 * String helpers for macro keys: a type-plus-assembly name, an arrow-joined property path, and
 * parsing a pipe-separated key back into a type and a property.
 */
using LormeNix.DisplayProperties;
using System;
using System.Text.RegularExpressions;

namespace MacroHelpers.Helpers
{
    public static class MacroExtensionMethods
    {
        public static string GetMacroStandardTypeName(this object objToUse)
        {
            Type type = objToUse.GetType();
            // When the argument is itself a Type, that type is named rather than
            // System.RuntimeType.
            Type providedType = objToUse as Type;
            if (providedType is not null)
            {
                type = providedType;
            }

            string typeIden = type.FullName;
            // Keeps only the text before the first bracket, dropping generic arguments, so
            // "List`1[[System.Int32, ...]]" becomes "List`1".
            Match match = Regex.Match(typeIden, @"[^\[\]]+");
            if (match.Success)
            {
                typeIden = match.Value;
            }

            return typeIden + ", " + type.Assembly.GetName().Name;
        }

        public static string GetPathName(this DisplayPropertiesBase props, string curPath)
        {
            if (string.IsNullOrWhiteSpace(curPath))
            {
                curPath = props.DisplayPropertyName;
            }
            else
            {
                curPath += "->" + props.DisplayPropertyName;
            }

            return curPath;
        }

        public static string GetPathAndTypeFromKey(this string macroKey, out string typeName)
        {
            string[] keys = macroKey.Split('|');
            // The key needs at least two '|' parts. For example, "a|MyType|Cat:Prop" gives
            // typeName "MyType" and returns "Prop", the text after the last colon.
            typeName = keys[keys.Length - 2].Trim();

            string[] propertySplit = keys[keys.Length - 1].Split(':');
            return propertySplit[propertySplit.Length - 1].Trim();
        }
    }
}
