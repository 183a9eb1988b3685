/*
 * Reads values out of an XML string by slash-separated paths, and turns an XML string into a tree
 * of ValidationNode items whose leaves carry XMLValidationNodeData. GetXMLPathForNode builds each
 * path from element names, ending in "#text" for text content or in the attribute name for
 * attributes. GetValuesForXMLPath walks that same shape back down, so a path stored from a
 * generated leaf finds the same value again. Both public methods are lazy iterators that reparse
 * the string, so parsing only happens once enumeration starts.
 */
using MacroHelpers.Validation.Handlers.BaseClasses;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MacroHelpers.Validation.Handlers.Helpers
{
   internal static class XMLValidationHelper
   {
      /// <summary>
      /// Every top-level node whose name equals the first path step is followed with the remaining
      /// steps, so a path can yield several values. For example, with
      /// "&lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;b&gt;2&lt;/b&gt;&lt;/a&gt;" the path "a/b/#text" yields
      /// "1" then "2", while "a/b" yields null twice because the b elements are not text nodes.
      /// </summary>
      public static IEnumerable<string> GetValuesForXMLPath(this string xmlDoc, string path)
      {
         var doc = new XmlDocument();
         doc.LoadXml(xmlDoc);
         XmlNode currentChild = doc.FirstChild;
         var splitPath = new List<string>(path.Split('/'));
         while (currentChild != null)
         {
            if (currentChild.Name == splitPath[0])
            {
               // A fresh copy for each match keeps sibling branches from consuming each other's
               // path steps.
               var newPath = new List<string>(splitPath);
               newPath.RemoveAt(0);
               foreach (var result in GetValuesForPath(currentChild, newPath))
                  yield return result;
            }

            currentChild = currentChild.NextSibling;
         }
      }

      /// <summary>
      /// When no steps are left, the node itself is the answer: its text if it is a text node, and
      /// null otherwise, which callers see as a present but empty value.
      /// </summary>
      private static IEnumerable<string> GetValuesForPath(XmlNode node, List<string> brokenPath)
      {
         if (brokenPath.Count == 0)
         {
            if (node.NodeType == XmlNodeType.Text)
               yield return node.InnerText;
            else
               yield return null;
         }
         else
         {
            // When one step is left, it may name an attribute of this node. Every attribute with
            // that name is yielded, and if any matched, child nodes with the same name are not
            // searched.
            bool doneWithAttribute = false;
            if (brokenPath.Count == 1)
            {
               if (node.Attributes != null && node.Attributes.Count > 0)
                  foreach (XmlAttribute att in node.Attributes)
                     if (att.Name == brokenPath[0])
                     {
                        yield return att.Value;
                        doneWithAttribute = true;
                     }
            }

            if (!doneWithAttribute)
            {
               // Children are matched by name, including "#text" for text children, and the search
               // recurses with the rest of the path.
               XmlNode currentChild = node.FirstChild;
               while (currentChild != null)
               {
                  if (currentChild.Name == brokenPath[0])
                  {
                     var newPath = new List<string>(brokenPath);
                     newPath.RemoveAt(0);
                     foreach (var result in GetValuesForPath(currentChild, newPath))
                        yield return result;
                  }

                  currentChild = currentChild.NextSibling;
               }
            }
         }
      }

      /// <summary>
      /// Yields one ValidationNode for each top-level node that GetXMLValidation keeps; fileName,
      /// handler, tag and selection go unchanged into every leaf's data.
      /// </summary>
      public static IEnumerable<ValidationNode> GenerateXMLValidationNodeHierarchy(this string xmlInfo, string fileName, string handler, object tag, bool selection)
      {
         var doc = new XmlDocument();
         doc.LoadXml(xmlInfo);
         XmlNode currentChild = doc.FirstChild;
         while (currentChild != null)
         {
            var newChild = GetXMLValidation(currentChild, fileName, handler, tag, selection);
            if (newChild != null)
               yield return newChild;
            currentChild = currentChild.NextSibling;
         }
      }

      /// <summary>
      /// Comments and bare text nodes return null and are dropped by callers. A node with kept
      /// element children or any attributes becomes a branch. One with a single text child becomes
      /// a value leaf whose path ends in "#text". One with zero or several child nodes, none kept,
      /// becomes a "NO DATA" leaf with a null value. One whose single child is neither kept nor
      /// text, such as a lone comment, returns null.
      /// </summary>
      private static ValidationNode GetXMLValidation(XmlNode node, string fileName, string handler, object tag, bool selection)
      {
         if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Text)
         {
            var children = new List<ValidationNode>();

            foreach (XmlNode child in node.ChildNodes)
            {
               var newChild = GetXMLValidation(child, fileName, handler, tag, selection);
               if (newChild != null)
                  children.Add(newChild);
            }

            if (node.Attributes != null)
            {
               // The attribute path is the element path plus the attribute name, which is the
               // shape the one-step attribute branch of GetValuesForPath looks up.
               var xmlPath = node.GetXMLPathForNode();
               foreach (XmlAttribute att in node.Attributes)
               {
                  // Each leaf keeps the whole document's InnerXml, so its value can be looked up
                  // again later by path.
                  children.Add(new ValidationNode(att.Name + ": " + att.Value, "The " + att.Name + " property of the XML document.",
                      new XMLValidationNodeData(xmlPath + "/" + att.Name, att.Value, fileName, handler, tag, selection, node.OwnerDocument.InnerXml)));
               }
            }

            if (children.Any())
               return new ValidationNode(node.Name, "The " + node.Name + " node of the XML document.", children);
            else if (node.ChildNodes.Count == 1)
            {
               if (node.ChildNodes[0].NodeType == XmlNodeType.Text)
               {
                  var valuePath = node.ChildNodes[0].GetXMLPathForNode();
                  return new ValidationNode(node.Name + ": " + node.InnerText, "The " + node.Name + " property of the XML document.",
                      new XMLValidationNodeData(valuePath, node.InnerText, fileName, handler, tag, selection, node.OwnerDocument.InnerXml));
               }
            }
            else
            {
               var valuePath = node.GetXMLPathForNode();
               return new ValidationNode(node.Name + ": NO DATA", "The " + node.Name + " property of the XML document.",
                   new XMLValidationNodeData(valuePath, null, fileName, handler, tag, selection, node.OwnerDocument.InnerXml));
            }
         }
         return null;
      }

      /// <summary>
      /// Climbs the parents, prepending each name, until the parent is the document node; for the
      /// text in "&lt;a&gt;&lt;b&gt;x&lt;/b&gt;&lt;/a&gt;" this gives "a/b/#text". The node must
      /// sit inside a document, because every step reads ParentNode.Name.
      /// </summary>
      private static string GetXMLPathForNode(this XmlNode xmlNode)
      {
         string path = xmlNode.Name;
         XmlNode currentNode = xmlNode;
         while (true)
         {
            if (currentNode.ParentNode.Name != "#document")
               path = currentNode.ParentNode.Name + "/" + path;
            else
               break;

            currentNode = currentNode.ParentNode;
         }
         return path;
      }
   }

   internal class XMLValidationNodeData
   {
      public string XMLPath { get; private set; }

      public string Value { get; private set; }

      public string FileName { get; private set; }

      public object Tag { get; private set; }

      public string HandlerName { get; private set; }

      public bool SelectionBased { get; private set; }

      public string FullXML { get; private set; }

      public XMLValidationNodeData(string xmlPath, string value, string fileName, string handlerName, object tag, bool selection, string fullXML)
      {
         XMLPath = xmlPath;
         Value = value;
         FileName = fileName;
         Tag = tag;
         HandlerName = handlerName;
         FullXML = fullXML;
         SelectionBased = selection;
      }

      public override string ToString()
      {
         return HandlerName + " - " + FileName + " - " + XMLPath + " - ";
      }
   }
}
