/*
 * Writes and reads report-definition XML for designer objects. The Serialize overloads extend
 * XmlWriter and mostly emit an element only when there is something to say: an item that reports
 * itself populated, a non-empty string, or a value that differs from a given default, so an
 * omitted element stands for the default. Prefixed overloads turn a prefix into a namespace URI
 * through PrefixToNamespaceURI. The reading side turns an XML fragment into either plain text, for
 * Expression and Size elements, or a design node. Constructors and factory methods are found by
 * reflection: the design type's constructor reveals the concrete link type, and that type's own
 * constructor, or a matching ObservableItem method, then builds the underlying link object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal static class RdlPersistenceHelper
    {
        /// <summary>
        /// The rd and fyi prefixes pair with these URIs through PrefixToNamespaceURI; the plain
        /// report-definition URI is used for an empty prefix.
        /// </summary>
        public static readonly string ReportDesignerNamespaceURI = "http://schemas.microsoft.com/sqlserver/reporting/reportdesigner";
        public static readonly string ReportDesignerNamespace = "rd";
        public static readonly string RDLNamespaceURI = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
        public static readonly string FyiNamespace = "fyi";
        public static readonly string FyiNamespaceURI = "http://www.fyireporting.com/schemas";

        public static void Serialize(this XmlWriter writer, string localName, ObservableItem item)
        {
            // Unpopulated items produce nothing at all, not even an empty element, so a reader
            // sees the element as absent.
            if (item.IsPopulated)
            {
                writer.WriteStartElement(localName);
                item.ToXml(writer);
                writer.WriteEndElement();
            }
        }

        public static void Serialize(this XmlWriter writer, string ns, string localName, ObservableItem item)
        {
            if (item.IsPopulated)
            {
                // An empty or null prefix maps to the report-definition URI. For a prefix
                // PrefixToNamespaceURI does not know, the first branch hands ns to the writer in
                // the namespace-URI position.
                string namespaceURI = PrefixToNamespaceURI(ns);
                if (string.IsNullOrEmpty(namespaceURI))
                {
                    writer.WriteStartElement(localName, ns);
                }
                else
                {
                    writer.WriteStartElement(ns, localName, namespaceURI);
                }
                item.ToXml(writer);
                writer.WriteEndElement();
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, TypeCode dataType, bool usePrefix)
        {
            // Maps a CLR type code onto a presentation type name; codes not listed, such as Object
            // or UInt32, leave it null and nothing is written. Example: Int16 becomes "Integer"
            // and Single becomes "Double", while Int32 keeps its own name "Int32".
            string presentationType = null;
            switch (dataType)
            {
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.DateTime:
                    presentationType = dataType.ToString();
                    break;
                case TypeCode.Char:
                case TypeCode.String:
                    presentationType = "String";
                    break;
                case TypeCode.Byte:
                case TypeCode.Int16:
                    presentationType = "Integer";
                    break;
                case TypeCode.Single:
                    presentationType = "Double";
                    break;
            }

            if (presentationType != null)
            {
                if (usePrefix)
                {
                    // note that it doesn't matter what we use as prefix as long as it is not empty.
                    // the prefix will be mapped to the ReportDesginerNamespaceURI
                    // and RS will replace the prefix by its own
                    writer.WriteElementString(RdlPersistenceHelper.ReportDesignerNamespace, localName, ReportDesignerNamespaceURI, "System." + presentationType);
                }
                else
                {
                    // Without the prefix the bare name is written, e.g. "Integer", whereas the
                    // prefixed form writes "System.Integer".
                    writer.WriteElementString(localName, presentationType);
                }
            }
        }

        /// <summary>
        /// Always writes the element; booleans use lower-case "true"/"false" rather than the
        /// capitalised form bool.ToString() gives.
        /// </summary>
        public static void Serialize(this XmlWriter writer, string localName, bool flagValue)
        {
            writer.WriteElementString(localName, flagValue ? "true" : "false");
        }

        public static void Serialize(this XmlWriter writer, string prefix, string localName, bool flagValue)
        {
            string namespaceURI = PrefixToNamespaceURI(prefix);
            if (string.IsNullOrEmpty(namespaceURI))
            {
                writer.WriteElementString(localName, flagValue ? "true" : "false");
            }
            else
            {
                writer.WriteElementString(prefix, localName, namespaceURI, flagValue ? "true" : "false");
            }
        }

        /// <summary>
        /// Omits the element when the flag equals its default; e.g. flagValue false with
        /// defaultValue false writes nothing.
        /// </summary>
        public static void Serialize(this XmlWriter writer, string localName, bool flagValue, bool defaultValue)
        {
            if (flagValue != defaultValue)
            {
                writer.WriteElementString(localName, flagValue ? "true" : "false");
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, int value, int defaultValue)
        {
            // Writes only non-default values; value 0 with default 0 is omitted.
            if (value != defaultValue)
            {
                writer.WriteElementString(localName, value.ToString());
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, double value, double defaultValue)
        {
            // Exact floating comparison: any difference from the default, however small, causes
            // output. The text uses the invariant culture, so 1.5 is written as "1.5" in every
            // locale.
            if (value != defaultValue)
            {
                writer.WriteElementString(localName, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, string textValue)
        {
            // Null and empty strings are both treated as absent.
            if (!string.IsNullOrEmpty(textValue))
            {
                writer.WriteElementString(localName, textValue);
            }
        }

        /// <summary>
        /// Not an extension method, so it is called as a plain static method.
        /// </summary>
        public static void SerializeWithNamespace(XmlWriter writer, string prefix, string localName, string textValue)
        {
            if (!string.IsNullOrEmpty(textValue))
            {
                string namespaceURI = PrefixToNamespaceURI(prefix);
                if (string.IsNullOrEmpty(namespaceURI))
                {
                    writer.WriteElementString(localName, prefix, textValue);
                }
                else
                {
                    writer.WriteElementString(prefix, localName, namespaceURI, textValue);
                }
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, string textValue, string defaultValue)
        {
            // The comparison with the default is case-sensitive here, unlike the DesignExpression
            // and DesignRSize overloads, which ignore case. An empty textValue is skipped even
            // when the default is non-empty.
            if (!string.IsNullOrEmpty(textValue) && 0 != string.Compare(textValue, defaultValue))
            {
                writer.WriteElementString(localName, textValue);
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, DesignExpression exp, string defaultValue)
        {
            // Case-insensitive: an expression of "TRUE" against a default of "true" is omitted.
            if (!string.IsNullOrEmpty(exp.Expression) && 0 != string.Compare(exp.Expression, defaultValue, true))
            {
                writer.WriteElementString(localName, exp.Expression);
            }
        }

        public static void Serialize(this XmlWriter writer, string ns, string localName, DesignExpression exp, string defaultValue)
        {
            if (!string.IsNullOrEmpty(exp.Expression) && 0 != string.Compare(exp.Expression, defaultValue, true))
            {
                string namespaceURI = PrefixToNamespaceURI(ns);
                if (string.IsNullOrEmpty(namespaceURI))
                {
                    writer.WriteElementString(localName, ns, exp.Expression);
                }
                else
                {
                    writer.WriteElementString(ns, localName, namespaceURI, exp.Expression);
                }
            }
        }

        public static void Serialize(this XmlWriter writer, string localName, DesignRSize size, string defaultValue)
        {
            // Writes size.Original, the stored text, after comparing it to the default with case
            // ignored.
            if (!string.IsNullOrEmpty(size.Original) && 0 != string.Compare(size.Original, defaultValue, true))
            {
                writer.WriteElementString(localName, size.Original);
            }
        }

        public static void Serialize(this XmlWriter writer, ObservableItem item)
        {
            if (item.IsPopulated)
            {
                item.ToXml(writer);
            }
        }

        public static void Serialize(this XmlWriter writer, ObservableItem item, bool forceOutput)
        {
            // forceOutput bypasses the populated check, so even an unpopulated item writes its
            // XML.
            if (forceOutput || item.IsPopulated)
            {
                item.ToXml(writer);
            }
        }

        public static void Serialize(this XmlWriter writer, DesignItems items)
        {
            if (items.IsPopulated)
            {
                items.ToXml(writer);
            }
        }

        /// <summary>
        /// Produces localName wrapping a Default element around the expression's own XML, or
        /// nothing when unpopulated.
        /// </summary>
        public static void SerializeDefault(XmlWriter writer, string localName, DesignExpression item)
        {
            if (item.IsPopulated)
            {
                writer.WriteStartElement(localName);
                writer.WriteStartElement("Default");
                item.ToXml(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Skips null or empty values so no empty attribute appears. XmlWriter accepts the call
        /// only while a start element is open and before any content is written.
        /// </summary>
        public static void SerializeAttribute(XmlWriter writer, string localName, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                writer.WriteAttributeString(localName, value);
            }
        }

        public static void SerializeCollection(XmlWriter writer, string collectionName, ICollection items)
        {
            if (items.Count > 0)
            {
                // Despite its name this flag records whether the wrapper element has been opened.
                // It is opened lazily at the first populated ObservableItem, so a collection whose
                // items are all unpopulated, or are not ObservableItem, writes no wrapper.
                // Example: three items where only the second is populated yield one wrapper
                // holding one child.
                bool firstPopulatedItem = false;

                foreach (object childItem in items)
                {
                    ObservableItem observableItem = childItem as ObservableItem;
                    if (observableItem != null && observableItem.IsPopulated)
                    {
                        if (!firstPopulatedItem)
                        {
                            writer.WriteStartElement(collectionName);
                            firstPopulatedItem = true;
                        }
                        observableItem.ToXml(writer);
                    }
                }

                // Closes the wrapper only if it was opened, keeping start and end elements
                // balanced.
                if (firstPopulatedItem)
                {
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Turns a single node into an XML string; null gives an empty string.
        /// </summary>
        internal static string SerializeNode(ObservableItem node)
        {
            if (node == null)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(builder))
            {
                // Expressions and sizes are wrapped in an Expression or Size element, the two root
                // names DeserializeNode treats as plain text; other nodes write their own element.
                bool wrapNode = true;
                if (node is DesignExpression)
                {
                    writer.WriteStartElement("Expression");
                }
                else if (node is DesignRSize)
                {
                    writer.WriteStartElement("Size");
                }
                else
                {
                    wrapNode = false;
                }

                node.ToXml(writer, true);
                if (wrapNode)
                {
                    writer.WriteEndElement();
                }
            }

            // The builder holds the full text only after the using block has disposed, and so
            // flushed, the writer.
            return builder.ToString();
        }

        internal static object DeserializeNode(BaseDesignItem parent, Type nodeDataType, string xmlSource)
        {
            // Blank input means no value: the two text-valued types get an empty string, anything
            // else null.
            if (string.IsNullOrWhiteSpace(xmlSource))
            {
                return nodeDataType == typeof(DesignExpression) || nodeDataType == typeof(DesignRSize) ? string.Empty : null;
            }

            XmlNode root = ObservableItem.CreateRDLFragment(xmlSource);
            // For an Expression or Size root the result is a string, not a design node, so callers
            // must expect either kind. Example: "<Size>2in</Size>" returns "2in".
            if (root.LocalName == "Expression" || root.LocalName == "Size")
            {
                return root.InnerText;
            }

            return ConstructDesignNode(parent, nodeDataType, root);
        }

        internal static object DeserializeNode(BaseDesignItem parent, Type nodeDataType, XmlReader xmlInput)
        {
            // Converts the reader's element to a string through XmlHelper, then defers to the
            // string overload.
            string xmlSource = XmlHelper.ReadOuterElementAsXml(xmlInput);

            return DeserializeNode(parent, nodeDataType, xmlSource);
        }

        internal static List<TRdlItem> DeserializeCollection<TRdlItem>(BaseDesignItem parent, XmlNode root)
            where TRdlItem : ReportLink
        {
            List<TRdlItem> items = new List<TRdlItem>();
            // TRdlItem needs a constructor taking ReportDefn, ReportLink and XmlNode, or subtypes
            // of them; without one the result is an empty list. Each child node of root becomes
            // one item, with parent.Link passed as the item's parent link.
            if (TryFindConstructor(typeof(TRdlItem), new Type[] { typeof(ReportDefn), typeof(ReportLink), typeof(XmlNode) }, out ConstructorInfo constructor))
            {
                // The owner report is cast with as, so it is null when the owner is not a
                // ReportDefn, and is passed to the constructor that way.
                ReportDefn report = parent.GetOwnerReport() as ReportDefn;
                foreach (XmlNode node in root.ChildNodes)
                {
                    TRdlItem item = default(TRdlItem);
                    // A child that fails to construct is traced and skipped so one bad node does
                    // not abort the rest; the list may therefore be shorter than root's child
                    // count.
                    try
                    {
                        item = constructor.Invoke(new object[] { report, parent.Link, node }) as TRdlItem;
                    }
                    catch (Exception e)
                    {
                        // make a trace so we know which type of RdlItem that raised the exception
                        Trace.WriteLine("Failed to construct " + typeof(TRdlItem).Name + ": " + e.Message);
                    }
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }

        public static void WriteWpfSizeAsPoints(XmlWriter writer, string localName, double wpfSize)
        {
            // Converts from WPF units to points and formats with two decimals and a pt suffix in
            // the invariant culture; e.g. a converted value of 7.5 is written "7.50pt".
            string ptSize = string.Format(CultureInfo.InvariantCulture, "{0:F2}pt", RSize.ConvertDouble(wpfSize, RSizeUnit.WpfUnits, RSizeUnit.Points));
            writer.WriteElementString(localName, ptSize);
        }

        /// <summary>
        /// Maps a prefix to its namespace URI, ignoring case: empty or null gives the
        /// report-definition URI, "rd" or "RD" the designer URI, "fyi" its own URI, and anything
        /// else null.
        /// </summary>
        private static string PrefixToNamespaceURI(string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                return RDLNamespaceURI;
            }
            if (0 == string.Compare(prefix, ReportDesignerNamespace, true))
            {
                return ReportDesignerNamespaceURI;
            }
            if (0 == string.Compare(prefix, FyiNamespace, true))
            {
                return FyiNamespaceURI;
            }
            return null;
        }

        private static object ConstructDesignNode(BaseDesignItem parent, Type nodeDataType, XmlNode root)
        {
            // Two-step construction: locate the design type's (BaseDesignItem, ReportLink)
            // constructor, read its second parameter type to learn the concrete link class, build
            // that link from the XML node, then pass it to the design constructor.
            if (TryFindConstructor(nodeDataType, new Type[] { typeof(BaseDesignItem), typeof(ReportLink) }, out ConstructorInfo designNodeConstructor))
            {
                if (TryFindConstructor(designNodeConstructor.GetParameters()[1].ParameterType, new Type[] { typeof(ReportDefn), typeof(ReportLink), typeof(XmlNode) }, out ConstructorInfo rdlNodeConstructor))
                {
                    // The link constructor gets the owner report, the parent's link and the XML
                    // root; if either constructor is missing the method returns null.
                    ReportLink link = rdlNodeConstructor.Invoke(new object[] { parent.GetOwnerReport(), parent.Link, root } ) as ReportLink;
                    return designNodeConstructor.Invoke(new object[] { parent, link }) as BaseDesignItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first constructor, public or not, whose parameter count matches and each of
        /// whose parameter types is the requested type or derives from it. Example: requested
        /// (BaseDesignItem, ReportLink) matches a constructor taking a BaseDesignItem subclass and
        /// a ReportLink subclass. Among several matches, reflection order decides.
        /// </summary>
        private static bool TryFindConstructor(Type designType, IList<Type> parameters, out ConstructorInfo constructor)
        {
            foreach (ConstructorInfo constructorInfo in designType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] candidateParameters = constructorInfo.GetParameters();
                if (candidateParameters.Length == parameters.Count)
                {
                    bool allParametersMatch = true;
                    for (int i = 0; i < candidateParameters.Length; i++)
                    {
                        Type candidateType = candidateParameters[i].ParameterType;
                        if (!parameters[i].IsAssignableFrom(candidateType))
                        {
                            allParametersMatch = false;
                            break;
                        }
                    }
                    if (allParametersMatch)
                    {
                        constructor = constructorInfo;
                        return true;
                    }
                }
            }

            constructor = null;
            return false;
        }

        /// <summary>
        /// Builds a fresh design node with a new link instead of reading XML. The link class comes
        /// from the design constructor, as in ConstructDesignNode, and the link is produced by
        /// invoking a parameterless factory method on parent. Returns null when any step finds
        /// nothing.
        /// </summary>
        public static object CreateNode(BaseDesignItem parent, Type nodeDataType)
        {
            if (TryFindConstructor(nodeDataType, new Type[] { typeof(BaseDesignItem), typeof(ReportLink) }, out ConstructorInfo designNodeConstructor))
            {
                if (TryFindCreateMethod(designNodeConstructor.GetParameters()[1].ParameterType, out MethodInfo getRdlNode))
                {
                    // The factory is declared on ObservableItem and invoked on parent, so parent
                    // must be an ObservableItem instance for the reflective call to succeed.
                    ReportLink link = getRdlNode.Invoke(parent, new object[] { }) as ReportLink;
                    if (link != null)
                    {
                        BaseDesignItem baseNode = designNodeConstructor.Invoke(new object[] { parent, link }) as BaseDesignItem;
                        if (baseNode != null)
                        {
                            return baseNode;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers an ObservableItem instance method named CreateRDL followed by the link type's
        /// name, e.g. CreateRDLX for a type named X, if it takes no parameters and returns exactly
        /// that type.
        /// </summary>
        private static bool TryFindCreateMethod(Type rdlType, out MethodInfo method)
        {
            Type parentDataType = typeof(ObservableItem);
            MethodInfo getRdlNode = parentDataType.GetMethod(
                string.Format("CreateRDL{0}", rdlType.Name),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (getRdlNode != null && getRdlNode.ReturnType == rdlType && getRdlNode.GetParameters().Length == 0)
            {
                method = getRdlNode;
                return true;
            }

            // Fallback: the first parameterless instance method of any name whose return type
            // equals rdlType exactly; a method returning a subclass does not match.
            MethodInfo[] methodInfoCollection = parentDataType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (MethodInfo methodInfo in methodInfoCollection)
            {
                if (methodInfo.ReturnType.Equals(rdlType) && methodInfo.GetParameters().Length == 0)
                {
                    method = methodInfo;
                    return true;
                }
            }

            method = null;
            return false;
        }
    }
}
