/*
 * Displays an XML file as a tree. Setting XmlFilePath reloads the file and turns its top-level
 * nodes into wrapper objects, chosen by node kind, that the tree view shows. NodeFactory recurses
 * into elements and picks a leaf wrapper for comments, text, empty nodes and elements holding a
 * single text node. Wheel input is passed to the parent when there is no paging scroll viewer
 * above, or when the tree cannot scroll further in the wheel's direction, so an outer viewer can
 * scroll or change page.
 */
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Helper;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Control = System.Windows.Controls.Control;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for XMLViewerUC.xaml
    /// </summary>
    public partial class XmlViewerUC : UserControl
    {
        /// <summary>
        /// True when no PageChangingCommandScrollViewer ancestor has a next-page command; set in
        /// OnApplyTemplate and read by the wheel handler.
        /// </summary>
        private bool _inSinglePageMode;
        /// <summary>
        /// Found on first wheel use inside the tree view's visual tree, then reused.
        /// </summary>
        private ScrollViewer _treeViewScrollViewer;

        #region Dependency Properties

        public static readonly DependencyProperty XmlFilePathProperty =
            DependencyProperty.Register("XmlFilePath", typeof(string), typeof(XmlViewerUC),
                                        new PropertyMetadata(default(string), OnXmlViewerUcChanged));

        #endregion

        #region Constructors

        public XmlViewerUC()
        {
            InitializeComponent();
            PreviewMouseWheel += XmlViewerUC_PreviewMouseWheel;
        }

        #endregion

        #region Properties

        #region Public
        public string XmlFilePath
        {
            get { return (string)GetValue(XmlFilePathProperty); }
            set { SetValue(XmlFilePathProperty, value); }
        }

        #endregion

        #region Private
        private TreeView XmlTreeView
        {
            get
            {
                return _xmlTreeView;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Overriden Methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            PageChangingCommandScrollViewer scrollViewer = VisualTreeHelperExtended.GetAncestor<PageChangingCommandScrollViewer>(this);
            // Outside a paging viewer, or with no next-page command, the tree never keeps wheel
            // input for itself.
            _inSinglePageMode = scrollViewer == null || scrollViewer.NextPageCommand == null;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Rebuilds the whole tree whenever XmlFilePath changes. Load failures, including a missing
        /// file or a null path, are caught and shown as two text items.
        /// </summary>
        private static void OnXmlViewerUcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XmlViewerUC xmlViewerUC = d as XmlViewerUC;
            if (xmlViewerUC != null)
            {
                xmlViewerUC.XmlTreeView.Items.Clear();

                try
                {
                    // The using block limits the wait cursor to loading the file and building the
                    // tree.
                    using (new WindowHelper.OverrideCursor(Cursors.Wait))
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // A null XmlResolver keeps Load from fetching external resources, such as
                        // DTDs, that the file references.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.Load(e.NewValue as string);

                        // Each top-level node becomes one item; a top-level comment passes through
                        // NodeFactory and ends up as an element wrapper with no children.
                        foreach (XmlNode childNode in xmlDocument.ChildNodes)
                        {
                            var item = NodeFactory(childNode);
                            xmlViewerUC.XmlTreeView.Items.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    xmlViewerUC.XmlTreeView.Items.Add("Error accessing XML file");
                    xmlViewerUC.XmlTreeView.Items.Add(ex.Message);
                }
            }
        }

        private static NodeWrapper NodeFactory(XmlNode rootNode)
        {
            if (rootNode.NodeType == XmlNodeType.XmlDeclaration)
            {
                return new DeclarationNodeWrapper(rootNode);
            }

            XmlElement xmlElement = rootNode as XmlElement;
            // IsEmpty holds only for the self-closing form, e.g. <a/>; <a></a> falls through and
            // becomes an element wrapper with no children.
            if (xmlElement != null && xmlElement.IsEmpty)
            {
                return new EmptyNodeWrapper(rootNode);
            }

            ElementNodeWrapper elementNodeWrapper = new ElementNodeWrapper(rootNode);
            foreach (XmlNode childNode in rootNode.ChildNodes)
            {
                NodeWrapper childNodeWrapper;

                // A child without children shows as a comment or text item; anything else, e.g.
                // <b></b> or a CDATA section, shows as empty.
                if (childNode.ChildNodes.Count == 0)
                {
                    if (childNode.NodeType == XmlNodeType.Comment)
                    {
                        childNodeWrapper = new CommentNodeWrapper(childNode);
                    }
                    else if (childNode.NodeType == XmlNodeType.Text)
                    {
                        childNodeWrapper = new TextNodeWrapper(childNode);
                    }
                    else
                    {
                        childNodeWrapper = new EmptyNodeWrapper(childNode);
                    }
                }
                else if (childNode.ChildNodes.Count == 1 && childNode.ChildNodes[0].NodeType == XmlNodeType.Text)
                {
                    childNodeWrapper = new TerminalNodeWrapper(childNode);
                }
                else
                {
                    // Anything else, such as an element with several children, recurses and adds a
                    // nested level.
                    childNodeWrapper = NodeFactory(childNode);
                }

                elementNodeWrapper.Children.Add(childNodeWrapper);
            }
            return elementNodeWrapper;
        }

        #endregion

        #region Event Handlers

        private void XmlViewerUC_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is XmlViewerUC && !e.Handled)
            {
                // The wheel leaves the tree when paging is not possible or the tree is already at
                // the end it is moving toward; otherwise the tree scrolls itself.
                if (_inSinglePageMode || AtEndOfTreeViewScrolling(e.Delta))
                {
                    e.Handled = true;
                    // The original event is marked handled so the tree does not scroll, and a new
                    // MouseWheel event with the same delta is raised on the parent for outer
                    // viewers.
                    MouseWheelEventArgs mouseWheelArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                    mouseWheelArgs.RoutedEvent = MouseWheelEvent;
                    mouseWheelArgs.Source = sender;
                    UIElement parent = ((Control)sender).Parent as UIElement;
                    parent.RaiseEvent(mouseWheelArgs);
                }
            }
        }

        #endregion

        private bool AtEndOfTreeViewScrolling(int scrollDelta)
        {
            if (_treeViewScrollViewer == null)
            {
                _treeViewScrollViewer = VisualTreeHelperExtended.GetDescendant<ScrollViewer>(_xmlTreeView);
            }

            if (_treeViewScrollViewer != null)
            {
                // A negative delta scrolls down, so the end is reached within 0.1 of
                // ScrollableHeight, e.g. offset 399.95 of 400 with delta -120; other deltas, 0
                // included, test for offset 0 at the top.
                bool returnValue = scrollDelta < 0
                                       ? Math.Abs(_treeViewScrollViewer.VerticalOffset - _treeViewScrollViewer.ScrollableHeight) < 0.1
                                       : _treeViewScrollViewer.VerticalOffset == 0;

                return returnValue;
            }

            // With no scroll viewer found, the tree never counts as at its end.
            return false;
        }
        #endregion

        #region Abstract Class(es)

        /// <summary>
        /// Base for tree items: gives the node's name and attributes, a footer text that subclasses
        /// may override, and a ToString in angle brackets, e.g. &lt;book&gt;.
        /// </summary>
        internal abstract class NodeWrapper
        {
            protected XmlNode _wrappedNode;

            #region Constructors

            public NodeWrapper(XmlNode wrappedNode)
            {
                _wrappedNode = wrappedNode;
            }

            #endregion

            #region Methods
            #region Overridden
            public override string ToString()
            {
                return "<" + _wrappedNode.Name + ">";
            }
            #endregion
            /// <summary>
            /// Trims the text, then removes whitespace at the start of each following line, blank
            /// lines included, e.g. "a\n\n   b" becomes "a\nb". Because trailing whitespace is
            /// gone, each inner scan stops at a non-whitespace character before the end.
            /// </summary>
            protected string StripLeadingSpaces(string s)
            {
                s = s.Trim();
                int index = s.IndexOf('\n');
                while (index != -1)
                {
                    index++;
                    int count = 0;
                    while (Char.IsWhiteSpace(s[index + count]))
                    {
                        count++;
                    }
                    if (count > 0)
                    {
                        s = s.Remove(index, count);
                    }
                    // The search resumes just after the removed run, so it finds the next line
                    // break.
                    index = s.IndexOf('\n', index);
                }
                return s;
            }
            #endregion

            #region Properties

            #region Public
            public string Name
            {
                get
                {
                    return _wrappedNode.Name;
                }
            }

            public XmlAttributeCollection Attributes
            {
                get
                {
                    return _wrappedNode.Attributes;
                }
            }
            /// <summary>
            /// Empty by default; only ElementNodeWrapper overrides it, returning the node name.
            /// </summary>
            public virtual String FooterText
            {
                get { return string.Empty; }
            }
            #endregion
            #endregion

        }

        #endregion

        #region Nested Instance Class(es)

        internal class ElementNodeWrapper : NodeWrapper
        {
            private readonly List<NodeWrapper> _children;

            #region Constructors

            public ElementNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
                // Capacity matches the XML child count, since NodeFactory adds one wrapper per
                // child.
                _children = new List<NodeWrapper>(wrappedNode.ChildNodes.Count);
            }

            #endregion

            #region Properties

            #region Public

            public List<NodeWrapper> Children
            {
                get
                {
                    return _children;
                }
            }
            public override String FooterText
            {
                get { return _wrappedNode.Name; }
            }
            #endregion

            #endregion

        }

        internal class TerminalNodeWrapper : NodeWrapper
        {
            #region Constructors

            public TerminalNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
            }

            #endregion

            #region Properties
            #region Public
            public string Value
            {
                get
                {
                    // Text of the first child with leading spaces removed from each line; empty
                    // when the node has no children.
                    if (!_wrappedNode.HasChildNodes)
                    {
                        return string.Empty;
                    }
                    return StripLeadingSpaces(_wrappedNode.ChildNodes[0].InnerText);
                }
            }
            #endregion

            #endregion
        }

        internal class EmptyNodeWrapper : NodeWrapper
        {
            #region Constructors

            public EmptyNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
            }

            #endregion
        }

        internal class DeclarationNodeWrapper : NodeWrapper
        {
            #region Constructors

            public DeclarationNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
            }

            #endregion

            #region Properties

            #region Public
            public string Value
            {
                get
                {
                    // For a declaration this is the text inside it, e.g. version="1.0".
                    return _wrappedNode.Value;
                }
            }
            #endregion

            #endregion
        }

        internal class TextNodeWrapper : NodeWrapper
        {
            #region Constructors

            public TextNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
            }

            #endregion

            #region Properties

            #region Public

            public string Value
            {
                // Text node content with leading spaces removed from each line.
                get { return StripLeadingSpaces(_wrappedNode.Value); }
            }
            #endregion
            #endregion

        }

        /// <summary>
        /// Shows a comment as an item with one child that holds its text, so the text appears one
        /// level down.
        /// </summary>
        internal class CommentNodeWrapper : NodeWrapper
        {
            private List<NodeWrapper> _children;

            #region Constructors

            public CommentNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
                _children = new List<NodeWrapper>(1);
                _children.Add(new CommentContentNodeWrapper(wrappedNode));
            }

            #endregion

            #region Properties

            #region Public

            public List<NodeWrapper> Children
            {
                get
                {
                    return _children;
                }
            }
            #endregion

            #endregion
        }

        internal class CommentContentNodeWrapper : NodeWrapper
        {
            #region Constructors

            public CommentContentNodeWrapper(XmlNode wrappedNode)
                : base(wrappedNode)
            {
            }

            #endregion

            #region Properties

            #region Public

            public string Value
            {
                // Raw comment text, unlike text nodes, which are stripped of leading spaces.
                get { return _wrappedNode.Value; }
            }
            #endregion

            #endregion

        }

        #endregion
    }
}
