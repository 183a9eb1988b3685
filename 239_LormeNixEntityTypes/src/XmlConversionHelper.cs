/*
 * Returns an XML element's inner text after checking that the element is present, has the expected
 * name and, unless told otherwise, isn't empty or whitespace, throwing XmlException at the first
 * failed check.
 */
using System.Xml;

namespace LormeNix.EntityTypes
{
	internal static class XmlConversionHelper
	{
		internal static string ExtractXmlElementText(XmlElement element, string expectedElementName)
		{
			return ExtractXmlElementText(element, expectedElementName, true);
		}

		/// <summary>
		/// Name is the qualified name, so a prefixed tag must be expected together with its prefix.
		/// </summary>
		internal static string ExtractXmlElementText(XmlElement element, string expectedElementName, bool checkForEmptyElementText)
		{
			if (element == null)
			{
				throw new XmlException(string.Format("Missing XML element tag ('{0}').", expectedElementName));
			}
			else if (element.Name != expectedElementName)
			{
				throw new XmlException(string.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", element.Name, expectedElementName));
			}
			else if (checkForEmptyElementText && string.IsNullOrWhiteSpace(element.InnerText))
			{
				throw new XmlException(string.Format("Empty XML element tag ('{0}').", element.Name));
			}

			return element.InnerText;
		}
	}
}
