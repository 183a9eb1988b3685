namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Utility class to parse FlowDocument XML.
    /// </summary>
    public static class FlowDocumentXmlHandler
    {
        /// <summary>
        /// xml string pattern to RichText default value
        /// </summary>
        private const string DefaultValue = @"<FlowDocument PagePadding=""0,0,0,0"" AllowDrop=""True"" xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""><Paragraph xml:space=""preserve""></Paragraph></FlowDocument>";

        /// <summary>
        /// Parse plain text from text field into FlowDocument compatible text.
        /// </summary>
        /// <param name="flowDocumentXml">The text</param>
        /// <returns>The formatted text.</returns>
        public static string ParsePlainTextFromRichText(string flowDocumentXml)
        {
            // Returns an empty string when the input is neither a loadable FlowDocument nor plain
            // text.
            string parsedText = string.Empty;

            XmlDocument documentData = LoadDocument(flowDocumentXml);

            if (documentData != null)
            {
                // Each top-level child is treated as one paragraph. Its nested text is flattened.
                foreach (XmlNode nodeParagraph in documentData.DocumentElement.ChildNodes)
                {
                    if (nodeParagraph.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    string paragraphString = string.Empty;

                    RetreiveTextFromXmlNode(nodeParagraph, ref paragraphString);

                    // A newline goes between paragraphs but not after the last one. For example,
                    // three paragraphs "a", "b", "c" give "a\nb\nc".
                    if (nodeParagraph.SelectSingleNode("following-sibling::*") != null)
                    {
                        paragraphString = paragraphString + "\n";
                    }

                    parsedText += paragraphString;
                }
            }
            else if (!string.IsNullOrEmpty(flowDocumentXml) && !flowDocumentXml.StartsWith("<") && !flowDocumentXml.EndsWith(">"))
            {
                // it's plain text and not an XML
                parsedText = flowDocumentXml;
            }

            return parsedText;
        }

        /// <summary>
        /// To detech if Xaml Flow Document is empty.
        /// </summary>
        /// <param name="flowValue">The flow Document to be evaluated</param>
        /// <returns>if it's empty returns true</returns>
        public static bool IsContentEmpty(string flowValue)
        {
            // A string that cannot be loaded as a FlowDocument is reported as empty.
            XmlDocument documentData = LoadDocument(flowValue);

            if (documentData != null)
            {
                foreach (XmlNode nodeParagraph in documentData.DocumentElement.ChildNodes)
                {
                    string paragraphString = string.Empty;

                    RetreiveTextFromXmlNode(nodeParagraph, ref paragraphString);
                    // Whitespace-only text counts as content, because the loaded document
                    // preserves whitespace.
                    if (!string.IsNullOrEmpty(paragraphString))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Convert simple text into default Flow Document xaml pattern.
        /// </summary>
        /// <param name="textToConvert">Simple text</param>
        /// <returns>The xaml default value.</returns>
        public static string StringToFlowDocumentXaml(string textToConvert)
        {
            // Null or empty text gives null, not an empty document.
            if (string.IsNullOrEmpty(textToConvert))
            {
                return null;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(DefaultValue);

            // <Paragraph>
            XmlNode nodeParagraph = xmlDoc.DocumentElement.FirstChild;

            // <Paragraph>text</Paragraph>
            nodeParagraph.AppendChild(xmlDoc.CreateTextNode(textToConvert));
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Add Flow Document pattern to a target Flow Document
        /// </summary>
        /// <param name="xmlSourceDoc">The FlowDocumentXml to append</param>
        /// <param name="xmlTargetDoc">The FlowDocumentXml Target</param>
        /// <returns>The new Flow Document</returns>
        public static string AppendFlowDocument(string xmlSourceDoc, string xmlTargetDoc)
        {
            XmlDocument targetDoc = LoadDocument(xmlTargetDoc);

            // If the target cannot be loaded, the source is returned unchanged, whether or not it
            // is valid.
            if (targetDoc == null)
            {
                return xmlSourceDoc;
            }

            XmlDocument sourceDoc = LoadDocument(xmlSourceDoc);

            if (sourceDoc != null)
            {
                foreach (XmlNode paragraph in sourceDoc.DocumentElement.ChildNodes)
                {
                    // ImportNode is needed because nodes cannot be appended across XmlDocument
                    // instances.
                    targetDoc.DocumentElement.AppendChild(targetDoc.ImportNode(paragraph, true));
                }

                return targetDoc.OuterXml;
            }

            return xmlTargetDoc;
        }

        /// <summary>
        /// Removes a document pattern from flow document.
        /// </summary>
        /// <param name="xmlDocument">The document to attach.</param>
        /// <param name="xmlFlowDocument">The target document.</param>
        /// <returns>returns the target flow master document updated</returns>
        public static string RemoveBlocksFromFlowDocument(string xmlDocument, string xmlFlowDocument)
        {
            XmlDocument documentToRemovePattern = LoadDocument(xmlDocument);
            XmlDocument targetDocument = LoadDocument(xmlFlowDocument);

            // When either document is unloadable or has no paragraphs, the target is returned
            // untouched.
            if (targetDocument == null || documentToRemovePattern == null || targetDocument.DocumentElement.ChildNodes.Count == 0 || documentToRemovePattern.DocumentElement.ChildNodes.Count == 0)
            {
                return xmlFlowDocument;
            }

            var blocksPattern = new List<string>();
            foreach (XmlNode paragraph in documentToRemovePattern.DocumentElement.ChildNodes)
            {
                string paragraphString = string.Empty;

                RetreiveTextFromXmlNode(paragraph, ref paragraphString);
                blocksPattern.Add(paragraphString);
            }

            var blocksOnTarget = new List<string>();
            foreach (XmlNode paragraph in targetDocument.DocumentElement.ChildNodes)
            {
                string paragraphString = string.Empty;

                RetreiveTextFromXmlNode(paragraph, ref paragraphString);
                blocksOnTarget.Add(paragraphString);
            }

            // Paragraphs are compared by text only, so formatting differences are ignored. Only
            // the first contiguous match is removed. For example, target texts [x, a, b, a, b]
            // with pattern [a, b] keep [x, a, b].
            for (int i = 0; i <= blocksOnTarget.Count() - blocksPattern.Count(); i++)
            {
                if (blocksOnTarget.Skip(i).Take(blocksPattern.Count()).SequenceEqual(blocksPattern))
                {
                    // Nodes are collected before removal because removing them while indexing
                    // ChildNodes would shift the positions.
                    var toDelete = new List<XmlNode>();
                    for (var j = i; j < blocksPattern.Count() + i; j++)
                    {
                        toDelete.Add(targetDocument.DocumentElement.ChildNodes[j]);
                    }

                    foreach (XmlNode node in toDelete)
                    {
                        targetDocument.DocumentElement.RemoveChild(node);
                    }

                    break;
                }
            }

            return targetDocument.OuterXml;
        }

        /// <summary>
        /// Method to iterate on every child node of a node and retreive the Text contained 
        /// </summary>
        /// <param name="node">Node to be parsed</param>
        /// <param name="text">Return contained text</param>
        private static void RetreiveTextFromXmlNode(XmlNode node, ref string text)
        {
            // Recursion collects every text node in document order. Non-text leaves such as
            // comments contribute nothing.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Text
                    || childNode.NodeType == XmlNodeType.SignificantWhitespace
                    || (childNode.NodeType == XmlNodeType.Whitespace && node.LocalName == "Run"))
                {
                    text = text + childNode.Value;
                }
                else
                {
                    RetreiveTextFromXmlNode(childNode, ref text);
                }
            }
        }

        /// <summary>
        /// This method load the Flow Document xaml
        /// </summary>
        /// <param name="xamlDoc">Xaml document to be loaded.</param>
        /// <returns>return a Xml Document loaded</returns>
        private static XmlDocument LoadDocument(string xamlDoc)
        {
            XmlDocument xmlDoc;
            // Only strings that begin with "<FlowDocument" and end with "FlowDocument>" are
            // parsed. Anything else returns null without an attempt.
            if (!string.IsNullOrEmpty(xamlDoc) && xamlDoc.StartsWith("<FlowDocument") && xamlDoc.EndsWith("FlowDocument>"))
            {
                try
                {
                    // PreserveWhitespace keeps space-only runs as text. A null XmlResolver stops
                    // external resources from being resolved.
                    xmlDoc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                    xmlDoc.LoadXml(xamlDoc);
                }
                catch
                {
                    xmlDoc = null;
                }
            }
            else
            {
                return null;
            }

            return xmlDoc;
        }
    }
}
