using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// A collection of reflection-based static tools for inspecting the parent-child relationships
    /// among report items and other components of the DesignerModel.
    /// </summary>
	internal static class DocumentPathHelper
    {
        public static string GetName(ObservableItem item)
        {
            LayoutDesignItem ldo = item as LayoutDesignItem;

            if (ldo == null)
            {
                IDocumentPathNode docNode = item;
                DocPathElement element;
                if (AscendNodeHierarchy(ref docNode, out element))
                {
                    return element.ToString();
                }

                return string.Empty; // n/a
            }

            return ldo.Name;
        }

        public static bool TryGetPropertyName(string propertyPath, out string propertyName)
        {
            if (!string.IsNullOrWhiteSpace(propertyPath))
            {
                // Only the text after the last separator counts as the property name, so
                // "Report.Body.Width" yields "Width". A path with no separator returns false, even
                // though the whole string may itself be a name.
                int lastSeparatorIndex = propertyPath.LastIndexOf(_separator);
                if (lastSeparatorIndex >= 0)
                {
                    propertyName = propertyPath.Substring(lastSeparatorIndex + 1);
                    return true;
                }
            }

            propertyName = string.Empty;
            return false;
        }

        public static string Combine(string path, string element)
        {
            // String.IsNullOrWhitespace() get called 3 times, so compute once with a bit mask
            int parts = 0;
            // Bit 0x01 marks a usable path and bit 0x02 a usable element. A result of 0 means both
            // are null or whitespace, which falls to the default case and yields an empty string.
            parts |= string.IsNullOrWhiteSpace(path) ? 0 : 0x01;
            parts |= string.IsNullOrWhiteSpace(element) ? 0 : 0x02;

            switch (parts)
            {
                case 0x01: return path;
                case 0x02: return element;
                // Combining "Report.Body" with "Items[2]" gives "Report.Body.Items[2]". Neither
                // part is checked for separators of its own.
                case 0x03: return path + _separator + element;
                default: return string.Empty;
            }
        }

        public static bool TrySplitPathElement(string element, out string id, out int index)
        {
            DocPathElement docPathElement;
            if (DocPathElement.TryParse(element, out docPathElement))
            {
                id = docPathElement.Id;
                index = docPathElement.Index;

                return true;
            }

            id = string.Empty;
            // -1 is the same "not indexed" value that DocPathElement uses, so callers can test
            // index >= 0.
            index = -1; // invalid

            return false;
        }

        public static string GetPropertyPath(IDocumentPathNode node, string propertyName)
        {
            return GetPropertyPath(node, propertyName, null);
        }

        /// <summary>
        /// Get the property path from a root node (or the document root if one is not provided)
        /// to the node using the property relationships. Not guaranteed to find the most direct path.
        /// </summary>
        /// <param name="node">the ending node in the path</param>
        /// <param name="propertyName">the name to append to the path, suffixed to the node name if required</param>
        /// <param name="root">the root node to find the path to node, or null to stop at the document root node.</param>
        /// <returns>A valid document path to node, or an empty string if node cannot be reached from root</returns>
        /// <remarks>If node is a collection or the parent (PathNodeParent) of node is a collection,
        /// its appropriate index is included because we cannot always differentiate two sibling nodes in the collection
        /// (i.e. no supported reference to a member of the collection exists).</remarks>
        public static string GetPropertyPath(IDocumentPathNode node, string propertyName, IDocumentPathNode root)
        {
            // Elements are collected from the leaf upward: the property name first, then each
            // parent link, then the root. ElementsToPath writes them out in reverse.
            List<DocPathElement> pathElements = new List<DocPathElement>();
            IDocumentPathNode checkNode = node;

            // property path cannot be deduced from document graph :/
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                // The property name cannot be found by walking nodes, so it is added before the
                // climb and ends up as the final path segment.
                pathElements.Add(new DocPathElement(propertyName));
            }

            // The loop ends only when AscendNodeHierarchy sets checkNode to null. That happens on
            // reaching a DesignReport or the given root. If any step fails, no path is returned at
            // all.
            while (checkNode != null)
            {
                DocPathElement element;
                if (AscendNodeHierarchy(root, ref checkNode, out element))
                {
                    pathElements.Add(element);
                }
                else
                {
                    // A node with no parent, or a node that is not reachable through any property,
                    // gives an empty string rather than a partial path.
                    return string.Empty;
                }
            }

            return ElementsToPath(pathElements);
        }

        public static string GetNodePath(IDocumentPathNode node)
        {
            return GetPropertyPath(node, string.Empty, null);
        }

        public static string GetNodePath(IDocumentPathNode node, IDocumentPathNode root)
        {
            return GetPropertyPath(node, string.Empty, root);
        }

        /// <summary>
        /// Get the node from the document graph specified by a document path
        /// if it exists.
        /// </summary>
        /// <remarks>
        /// The path is specified from a root (first element) of type DesignReport (<see cref="_rootElementName"/>), 
        /// or any other root starting with a <see cref="_relativePathIndicatorChar"/> (@). 
        /// The name should match the type of the received root node.
        /// </remarks>
        public static bool TryGetNode(IDocumentPathNode root, string docPath, out IDocumentPathNode node)
        {
            if (string.IsNullOrWhiteSpace(docPath))
            {
                node = null;
                return false;
            }

            string[] pathTokens = SplitDocumentPath(docPath);
            // The last index is passed so that the whole path is resolved down to its final
            // element.
            return TryGetNodeInternal(root, pathTokens, pathTokens.Length - 1, out node);
        }

        /// <summary>
        /// Get the property name assigned to <paramref name="child"/> as a
        /// property of <paramref name="parent"/>.
        /// </summary>
        public static string GetChildPropertyName(IDocumentPathNode parent, object child)
        {
            if (TryGetChildPropertyName(parent, child, out string name))
            {
                return name;
            }

            return string.Empty;
        }

        public static bool TryGetParentAndName(IDocumentPathNode root, string docPath, out IDocumentPathNode parent, out string name)
        {
            parent = null;
            name = string.Empty;

            if (!string.IsNullOrWhiteSpace(docPath))
            {
                string[] pathTokens = SplitDocumentPath(docPath);
                // Length - 2 resolves only up to the parent, and the last token is returned as the
                // name. A single-token path therefore resolves to the root itself, with that token
                // as the name.
                if (TryGetNodeInternal(root, pathTokens, pathTokens.Length - 2, out parent))
                {
                    name = pathTokens[pathTokens.Length - 1];
                    return true;
                }
            }
            return false;
        }

        public static bool TryMergeDocumentPaths(string sourceDocumentPath, string sourceParentPath, string targetParentPath, out string targetDocumentPath)
        {
            // sourceParentPath is tested with IsNullOrEmpty, not IsNullOrWhiteSpace like the other
            // two. A whitespace-only value gets past this check and splits to an empty array, so
            // the indexing below would throw.
            if (!string.IsNullOrWhiteSpace(targetParentPath) && !string.IsNullOrWhiteSpace(sourceDocumentPath) && !string.IsNullOrEmpty(sourceParentPath))
            {
                if(targetParentPath == sourceParentPath)
                {
                    targetDocumentPath = sourceDocumentPath;
                    return true;
                }

                string[] sourcePathParts = SplitDocumentPath(sourceParentPath);
                string[] docPathParts = SplitDocumentPath(sourceDocumentPath);

                // the trailing part of the source path, starting with the source parent name
                int docIndex = sourcePathParts.Length - 1;
                // The search scans forward from the parent's depth, so the first occurrence of the
                // parent's final segment at or below that depth wins. Only that one segment is
                // compared, not the whole parent path.
                for (; docIndex < docPathParts.Length; docIndex++)
                {
                    if(docPathParts[docIndex] == sourcePathParts[sourcePathParts.Length - 1])
                        break;
                }
                if(docIndex < docPathParts.Length)
                {
                    // The index steps past the matched parent segment, so only the part below the
                    // parent is copied. For example, source "Report.A.B.X" with parent
                    // "Report.A.B" and target "Report.C" gives "Report.C.X".
                    docIndex++;
                    // grab the common root path pieces to the target parent
                    List<string> targetParentPathElements = new List<string>(SplitDocumentPath(targetParentPath));

                    // take the relative path remainder (if any) from the source path
                    while (docIndex < docPathParts.Length)
                    {
                        targetParentPathElements.Add(docPathParts[docIndex++]);
                    }

                    // combine the paths
                    targetDocumentPath = string.Join(new string(_separator, 1), targetParentPathElements);
                    return true;
                }
            }

            targetDocumentPath = null;
            return false;
        }

        public static bool TryGetPathElements(string documentPath, int index, out List<string> pathElements)
        {
            string[] documentPathElements = SplitDocumentPath(documentPath);
            // Index 0 is rejected, so the root element can never be part of the result. An index
            // of 1 returns everything after the root.
            if (index > 0 && index < documentPathElements.Length)
            {
                pathElements = new List<string>();
                for (int i = index; i < documentPathElements.Length; i++)
                {
                    pathElements.Add(documentPathElements[i]);
                }

                return true;
            }

            pathElements = null;
            return false;
        }

        // split the document path at separators
        private static string[] SplitDocumentPath(string documentPath)
        {
            if (documentPath != null)
            {
                // RemoveEmptyEntries drops empty segments, so "Report..Body" and a trailing
                // separator both split like "Report.Body".
                return documentPath.Split(_separatorChars, StringSplitOptions.RemoveEmptyEntries);
            }
            return new string[0];
        }

        private static bool TryGetNodeInternal(IDocumentPathNode root, IList<string> pathElements, int elementIndex, out IDocumentPathNode node)
        {
            node = null;

            // aggregate successively lower-level nodes until we reach our target or hit a dead-end.
            if (pathElements.Count == 0)
            {
                return false;
            }
            
            // The first token must name the root. "@TypeName" must match the runtime type name of
            // root exactly, while "Report" is accepted only when root is exactly a DesignReport,
            // not a subclass.
            if (pathElements[0].StartsWith(_relativePathIndicatorChar))
            {
                if (pathElements[0].Substring(_relativePathIndicatorChar.Length) != root.GetType().Name)
                {
                    return false;
                }
                // named start root
            }
            // expect the standard report file root element
            else if (pathElements[0] != _rootElementName)
            {
                return false;
            }
            else if (root.GetType() != typeof(DesignReport))
            {
                return false;
            }

            IDocumentPathNode prevNode = root;
            // elementIndex can be past the end or negative. With -1 or 0 the loop does not run and
            // root itself is returned.
            int lastIndex = Math.Min(pathElements.Count - 1, elementIndex);
            for (int i = 1; i <= lastIndex; i++)
            {
                IDocumentPathNode pparent = prevNode;
                prevNode = null;
                if(!TryGetChildValue(pparent, pathElements[i], out object o))
                {
                    // When a child cannot be resolved, prevNode is left null, so a partial walk
                    // reports failure instead of returning an intermediate node.
                    break;
                }
                prevNode = o as IDocumentPathNode;
                if (prevNode == null)
                {
                    break;
                }
            }

            if (prevNode != null)
            {
                node = prevNode;
                return true;
            }

            // no valid node
            node = null;
            return false;
        }

        private static bool TryGetChildValue(IDocumentPathNode parent, string childPropertyName, out object value)
        {
            DocPathElement element;
            if (DocPathElement.TryParse(childPropertyName, out element))
            {
                value = parent.GetNamedProperty(element.Id);

                if (value != null)
                {
                    // An indexed element on a property that is not an IDocumentNodeCollection
                    // silently ignores its index and returns the property value itself.
                    if (element.IsIndexed && value is IDocumentNodeCollection valueNodeCollection)
                    {
                        value = valueNodeCollection.GetDocumentNodeAt(element.Index);
                        return (value != null);
                    }
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// If success, <paramref name="name"/> is the document path name mapping to child
        /// from its parent. Otherwise, is Empty.
        /// </summary>
        private static bool TryGetChildPropertyName(IDocumentPathNode parent, object child, out string name)
        {
            bool found = false;
            name = string.Empty;

            if (child != null)
            {
                // we will assume that only one property value is assigned to the child, not safe?
                Type parentType = parent.GetType();
                Type childType = child.GetType();
                // Only the first matching property is returned, compared by reference. A child
                // held by two properties is always named after whichever comes first in
                // GetProperties order.
                foreach (System.Reflection.PropertyInfo parentProperty in parentType.GetProperties())
                {
                    if (parentProperty.PropertyType.IsAssignableFrom(childType))
                    {
                        object value = parentProperty.GetValue(parent, null);
                        if (child == value)
                        {
                            name = parentProperty.Name;
                            found = true;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Sets <paramref name="node"/> to its PathNodeParent if it implements IDocumentPathNode and
        /// returns an DocPathElement indicating how the current value of <paramref name="node"/> is stored within
        /// or by its parent.
        /// </summary>
        /// <returns>A DocPathElement if all succeeds, or the input Node and an empty DocPathElement if no parent can be made</returns>
        /// <remarks>This should not be thought of as a general means of climbing the parent-child hierarchy
        /// because DocPathElement cannot describe how two child elements relate to their own inner graph.
        /// Their path is defined at the parent level.
        /// </remarks>
        private static bool AscendNodeHierarchy(ref IDocumentPathNode node, out DocPathElement element)
        {
            return AscendNodeHierarchy(null, ref node, out element);
        }

        private static bool AscendNodeHierarchy(IDocumentPathNode root, ref IDocumentPathNode node, out DocPathElement element)
        {
            bool success = false;
            element = new DocPathElement(string.Empty);
            // node is dereferenced before any check, so it must not be null.
            IDocumentPathNode parent = node.PathNodeParent;
            DesignCustomProperty customProperty;

            // A DesignReport always ends the climb as "Report", even when a different relative
            // root was asked for. The root check below is never reached for report nodes.
            if(node is DesignReport)
            {
                element = new DocPathElement(_rootElementName);
                node = null;
                success = true;
            }
            else if (root != null && root == node)
            {
                element = new DocPathElement(_relativePathIndicatorChar + root.GetType().Name);
                node = null;
                success = true;
            }
            else if (parent != null)
            {
                // save writing a special document path naming popperty on IDocumentPathNode
                // prefer properties that are actual properties, but fall back on custom property names
                if (parent is LayoutDesignItem ldi && ldi.CustomProperties.TryFindPropertyByExpression(node as DesignExpression, out customProperty))
                {
                    element = new DocPathElement(customProperty.Name.Expression);
                    node = parent;
                    success = true;
                }
                else if (parent is IDocumentNamedCollection nameCol && nameCol.TryGetChildName(node, out string name))
                {
                    //NOTE: uses Indexer property; not referenced as property
                    element = new DocPathElement(name);
                    node = parent;
                    success = true;
                }
                else
                {
                    Type childType = node.GetType();
                    Type parentType = parent.GetType();
                    Type pathElementType = typeof(ICollection);
                    // find the child node on the parent, either as member or by index (only supports collections implementing ICollection interface).
                    foreach (System.Reflection.PropertyInfo parentProperty in parentType.GetProperties())
                    {
                        if (parentProperty.PropertyType.IsAssignableFrom(childType))
                        {
                            // name is a property
                            object value = parentProperty.GetValue(parent, null);
                            if (value != null && node == value)
                            {
                                element = new DocPathElement(parentProperty.Name);
                                node = parent;
                                success = true;
                                break;
                            }
                        }
                        else if (pathElementType.IsAssignableFrom(parentProperty.PropertyType))
                        {
                            IDocumentNodeCollection valueNodeCollection = parentProperty.GetValue(parent, null) as IDocumentNodeCollection;
                            if (valueNodeCollection != null)
                            {
                                int index = valueNodeCollection.GetNodeIndex(node);
                                if (index >= 0)
                                {
                                    element = new DocPathElement(parentProperty.Name, index);
                                    node = parent;
                                    success = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// as property names
        /// </summary>
        private static string ElementsToPath(IList<DocPathElement> elements)
        {
            StringBuilder sb = new StringBuilder();
            // Walks the list backwards, because GetPropertyPath stored the leaf first. A separator
            // goes before every element except the first one written.
            for (int i = elements.Count; i > 0; i--)
            {
                if (i < elements.Count)
                {
                    sb.Append(_separator);
                }
                sb.Append(elements[i - 1].ToString());
            }

            return sb.ToString();
        }

        private static readonly char[] _separatorChars = new char[] { _separator };
        private const char _separator = '.';

        /// <summary>
        /// The string indicating the source of a document is at report file root; aka "Root"
        /// </summary>
        private const string _rootElementName = "Report";

        /// <summary>
        /// The string indicating dependency on a starting context node
        /// </summary>
        private const string _relativePathIndicatorChar = "@";

        private struct DocPathElement
        {
            private const char IndexStart = '[';
            private const char IndexEnd = ']';
            /// <summary>
            /// D formatting with invariant culture keeps indexes as plain digits, such as
            /// "Items[3]", so that TryParse can read them back.
            /// </summary>
            private const string IndexFmt = "{0}[{1:D}]";

            private string _id;
            private int _index;

            public string Id
            {
                get { return this._id; }
                set { this._id = value; }
            }

            public int Index
            {
                get { return this._index; }
                set { this._index = value; }
            }

            // index values less than zero are considered invalid and will not be displayed
            public bool IsIndexed => _index >= 0;

            public DocPathElement(string id)
            {
                this._id = id;
                this._index = -1;
            }

            public DocPathElement(string id, int index)
            {
                this._id = id;
                this._index = index;
            }

            public static bool TryParse(string text, out DocPathElement element)
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    element = new DocPathElement(string.Empty);
                    return false;
                }

                int x = text.IndexOf(IndexStart);
                if (x >= 0)
                {
                    // Any text after ']' is ignored, so "Items[2]x" parses as "Items" with index
                    // 2.
                    int y = text.IndexOf(IndexEnd, x + 1);
                    if (y > x)
                    {
                        string id = text.Substring(0, x).Trim();
                        if (int.TryParse(text.Substring(x + 1, y - x - 1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int value))
                        {
                            // A negative or unparsable index makes the whole element invalid. It
                            // is not treated as unindexed.
                            if (value >= 0)
                            {
                                element = new DocPathElement(id, value);
                                return true;
                            }
                        }
                    }

                    element = new DocPathElement(string.Empty);
                    return false;
                }

                // Text without '[' is taken as a plain name with index -1. A stray ']' is kept as
                // part of the name.
                element = new DocPathElement(text.Trim());
                return true;
            }

            public override string ToString()
            {
                if (_index >= 0)
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                         IndexFmt,
                                         _id,
                                         _index);
                }

                return _id;
            }
        }
    }
}
