using System;
using System.Xml;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Reads entities' elements from a loaded XML document.
    /// </summary>
    public static class XmlDomHelper
    {
        /// <summary>
        /// The id of an entity's element: its Id attribute or Id child element, else those of the
        /// entity element it wraps (its first child element). False when neither holds a Guid.
        /// </summary>
        public static bool GetElementId(XmlElement element, out Guid id)
        {
            foreach (XmlElement candidate in new[] { element, element?.FirstChild as XmlElement })
            {
                string text = candidate == null ? null : candidate.HasAttribute("Id") ? candidate.GetAttribute("Id") : candidate["Id"]?.InnerText;
                if (text != null)
                    return Guid.TryParse(text, out id);
            }
            id = Guid.Empty;
            return false;
        }
    }
}
