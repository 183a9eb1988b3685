/*
 * Builds a WPF template of type TTemplate by writing its XAML as an XElement and parsing that with
 * XamlReader. The root element is named after the template type in the presentation namespace. It
 * carries every registered xmlns attribute, then the shared Resources element, then the caller's
 * content. Callers add namespaces and resource children before calling Build, and each Build
 * parses a new template from the builder's current state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;

namespace LormeNix.Common.UI.Helpers
{
    public class TemplateBuilder<TTemplate> where TTemplate : FrameworkTemplate
    {
        /// <summary>
        /// Each builder starts with the x prefix mapped to the XAML language namespace.
        /// </summary>
        private readonly List<XAttribute> _namespaces = DefaultNamespaces.ToList();
        private static IEnumerable<XAttribute> DefaultNamespaces
        {
            get { yield return new XAttribute(XNamespace.Xmlns + "x", XamlNamespaces.Xaml); }
        }

        private XElement _resources = CreateResources();
        private static string TemplateName { get { return typeof(TTemplate).Name; } }

        public IEnumerable<XAttribute> Namespaces { get { return _namespaces; } }

        public XElement Resources { get { return _resources; } }

        private IEnumerable<string> NamespacePrefixes
        {
            get { return _namespaces.Select(a => a.Name.LocalName); }
        }

        public void AddNamespace(string prefix, XNamespace ns)
        {
            // A prefix already registered keeps its first namespace, and a repeated call is
            // ignored.
            if (!NamespacePrefixes.Contains(prefix))
            {
                _namespaces.Add(new XAttribute(XNamespace.Xmlns + prefix, ns));
            }
        }

        public TTemplate Build(XElement content)
        {
            if (content == null) { throw new System.ArgumentNullException("content"); }

            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (StringWriter sw = new StringWriter())
            using (XmlWriter xtw = XmlWriter.Create(sw, settings))
            {
                List<XObject> elements = _namespaces.ToList<XObject>();
                elements.Add(Resources);
                elements.Add(content);
                XElement template = new XElement(XamlNamespaces.Presentation + TemplateName, elements);
                // Flushing before reading the StringWriter ensures all buffered XML is in it
                // before reparsing; OmitXmlDeclaration leaves only the element markup.
                template.Save(xtw);
                xtw.Flush();

                using (StringReader sr = new StringReader(sw.ToString()))
                using (XmlReader xmlr = XmlReader.Create(sr))
                {
                    return (TTemplate)XamlReader.Load(xmlr);
                }
            }
        }

        private static XElement CreateResources()
        {
            // For DataTemplate this gives the property element "DataTemplate.Resources".
            return new XElement(XamlNamespaces.Presentation + TemplateName + ".Resources");
        }
    }
}
