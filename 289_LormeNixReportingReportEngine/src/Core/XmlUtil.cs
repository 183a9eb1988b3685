using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Values of the report definition's XML, and the reflection that expressions use.
    /// </summary>
    internal static class XmlUtil
    {
        /// <summary>True when the text can stand as the name of an element (an XML name without a prefix).</summary>
        internal static bool IsValidXmlTag(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            try
            {
                System.Xml.XmlConvert.VerifyNCName(text);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        /// <summary>The text as an element name: each character a name cannot hold is escaped (_xHHHH_).</summary>
        internal static string MakeValidXmlTag(string text)
        {
            return string.IsNullOrEmpty(text) ? text : System.Xml.XmlConvert.EncodeLocalName(text);
        }

        /// <summary>"true" or "false" in any case; anything else is logged (severity 4) and read as false.</summary>
        internal static bool Boolean(string text, ReportLog log)
        {
            if (bool.TryParse(text?.Trim(), out bool value))
                return value;
            log?.LogError(4, string.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionUserLanguage_BooleanConversionException"), text));
            return false;
        }

        internal static int Integer(string text)
        {
            return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>An HTML colour (#RRGGBB, #AARRGGBB or a name); the default, logged, when it does not read.</summary>
        internal static Color ColorFromHtml(string text, Color defaultColor, Report report)
        {
            if (string.IsNullOrWhiteSpace(text))
                return defaultColor;
            try
            {
                string colour = text.Trim();
                if (colour.StartsWith("#", StringComparison.Ordinal) && colour.Length == 9)
                    return Color.FromArgb(int.Parse(colour.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                return ColorTranslator.FromHtml(colour);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
            {
                report?.Log.LogError(4, string.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_XmlUtil_ColourError"), text));
                return defaultColor;
            }
        }

        internal static Type GetTypeFromTypeCode(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean: return typeof(bool);
                case TypeCode.Byte: return typeof(byte);
                case TypeCode.Char: return typeof(char);
                case TypeCode.DateTime: return typeof(DateTime);
                case TypeCode.Decimal: return typeof(decimal);
                case TypeCode.Double: return typeof(double);
                case TypeCode.Int16: return typeof(short);
                case TypeCode.Int32: return typeof(int);
                case TypeCode.Int64: return typeof(long);
                case TypeCode.SByte: return typeof(sbyte);
                case TypeCode.Single: return typeof(float);
                case TypeCode.String: return typeof(string);
                case TypeCode.UInt16: return typeof(ushort);
                case TypeCode.UInt32: return typeof(uint);
                case TypeCode.UInt64: return typeof(ulong);
                default: return typeof(object);
            }
        }

        /// <summary>The default value of the type code, for an argument that evaluated to null.</summary>
        internal static object GetConstFromTypeCode(TypeCode typeCode)
        {
            Type type = GetTypeFromTypeCode(typeCode);
            if (type == typeof(string))
                return string.Empty;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// The public method of the name whose parameters take the argument types (exactly, or
        /// else by widening or as object); null when none does.
        /// </summary>
        internal static MethodInfo GetMethod(Type type, string name, Type[] argumentTypes)
        {
            MethodInfo exact = type.GetMethod(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.IgnoreCase, null, argumentTypes, null);
            if (exact != null)
                return exact;
            return type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault(m =>
                {
                    ParameterInfo[] parameters = m.GetParameters();
                    return parameters.Length == argumentTypes.Length
                        && parameters.Select((p, i) => p.ParameterType.IsAssignableFrom(argumentTypes[i]) || IsWidening(argumentTypes[i], p.ParameterType)).All(ok => ok);
                });
        }

        private static bool IsWidening(Type from, Type to)
        {
            TypeCode source = Type.GetTypeCode(from);
            TypeCode target = Type.GetTypeCode(to);
            if (source == TypeCode.Int32)
                return target == TypeCode.Int64 || target == TypeCode.Double || target == TypeCode.Decimal || target == TypeCode.Single;
            if (source == TypeCode.Decimal || source == TypeCode.Single)
                return target == TypeCode.Double;
            return false;
        }

        internal static Assembly AssemblyLoadFrom(string path)
        {
            return Assembly.LoadFrom(path);
        }
    }
}
