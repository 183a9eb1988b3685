/*
 * Flattens an XML string into plain text, one line per child of the root element, and returns an
 * empty string for null or blank input.
 */
using System.Xml;

namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    public class FlowDocumentXmlNotesHelper
    {
        public static string GetFlowDocumentContentAsString(string xmlString)
        {
            var retVal = string.Empty;
            if (!string.IsNullOrWhiteSpace(xmlString))
            {
            var xmlDoc = new XmlDocument();
            // External resources such as DTDs are not fetched while parsing.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(xmlString);
            }
            catch (XmlException)
            {
                throw;
            }
            foreach (XmlNode childNode in xmlDoc.DocumentElement.ChildNodes)
            {
                // Newlines go only between children, so children "a" and "b" give "a\nb".
                if (childNode != xmlDoc.DocumentElement.FirstChild)
                {
                    retVal += "\n";
                }
                retVal += childNode.InnerText;
            }
            }
                return retVal;
        }
    }
}
