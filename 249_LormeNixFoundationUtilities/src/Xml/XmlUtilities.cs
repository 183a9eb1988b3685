/*
 * Converts between XML strings and XmlDocument, and rewrites the text of leaf nodes chosen by an
 * XPath query.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace LormeNix.Foundation.Utilities.Xml
{
  public static class XmlUtilities
  {
    public static XmlDocument StringToXmlDocument (string xml)
    {
      XmlDocument xmlDocument = new XmlDocument();
      xmlDocument.LoadXml(xml);
      return xmlDocument;
    }

    public static string XmlDocumentToString (XmlDocument document)
    {
      using (StringWriter w = new StringWriter())
      {
        using (XmlWriter writer = XmlWriter.Create((TextWriter) w))
        {
          document.WriteTo(writer);
          // The writer buffers its output, so it is flushed before the StringWriter's text is
          // read.
          writer.Flush();
          return w.ToString();
        }
      }
    }

    /// <summary>
    /// The query is evaluated against the root element. A matched node with element children throws
    /// ArgumentException. A null value empties the element and sets xsi:nil only when the root
    /// declares xmlns:xsi; otherwise the node is left as it is. When nothing matches, the input
    /// string is returned as given rather than re-serialized.
    /// </summary>
    public static string ReplaceValueInXmlString (string xml, string query, string value)
    {
      XmlDocument document = XmlUtilities.StringToXmlDocument(xml);
      XmlElement documentElement = document.DocumentElement;
      XmlNodeList xmlNodeList = documentElement.SelectNodes(query);
      XmlAttribute attribute = documentElement.GetAttributeNode("xmlns:xsi");
      if (xmlNodeList.Count > 0)
      {
        foreach (XmlNode newChild in xmlNodeList)
        {
          if (!newChild.ChildNodes.OfType<XmlElement>().Any<XmlElement>())
          {
            if (value != null)
            {
              newChild.InnerText = value;
            }
            else
            {
              if (attribute != null && newChild is XmlElement xmlElement)
              {
                xmlElement.IsEmpty = true;
                xmlElement.SetAttribute("nil", attribute.Value, "true");
              }
            }
          }
          else
            throw new ArgumentException("Query specifies a node that contains sub-elements; only leaf nodes are valid targets", query);
        }
        return XmlUtilities.XmlDocumentToString(document);
      }
      return xml;
    }
  }
}
