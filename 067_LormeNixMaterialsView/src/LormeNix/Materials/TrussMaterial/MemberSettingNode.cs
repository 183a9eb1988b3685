using LormeNix.EntityTypes;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Materials.TrussMaterial
{
    public class MemberSettingNode : HandleBase
    {
        #region Fields

        /// <summary>
        /// Shared by all nodes and resolved once from application resources, so the resource must
        /// exist before the first node is created.
        /// </summary>
        private static readonly object _icoGeneric;
        private readonly string _name;
        private readonly List<MemberSettingNode> _children;
        private readonly MemberSettingNode _parent;
        private Guid _subGroupID;
        private int _itemOrder;
        private readonly object _nodeImage;
        private readonly object _source;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isChecked;
        private string _background;

        #endregion

        static MemberSettingNode()
        {
            _icoGeneric = Application.Current.FindResource("icoGenericMemberTypes16Image");
        }

        #region Properties

        /// <summary>
        /// Gets the member setting name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the collection of child nodes.
        /// </summary>
        public IEnumerable<MemberSettingNode> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// Gets the parent to this node.
        /// </summary>
        public MemberSettingNode Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Gets whether this node represents a member type sub group.
        /// </summary>
        public bool IsMemberTypeNode
        {
            get
            {
                return _subGroupID != Guid.Empty;
            }
        }

        public Guid SubGroupID
        {
            get
            {
                return _subGroupID;
            }
        }

        public int ItemOrder 
        { 
            get
            {
                return _itemOrder;
            }
        }

        /// <summary>
        /// Gets the image for this node.  Returns the generic member type image if null is set to image parameter.
        /// </summary>
        public object NodeImage
        {
            get
            {
                return _nodeImage;
            }
        }

        /// <summary>
        /// Gets the source object for the node.
        /// </summary>
        public object Source
        {
            get
            {
                return _source;
            }
        }

        /// <summary>
        /// Gets or sets whether node is expanded (only shows children if true).
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value == _isExpanded)
                {
                    return;
                }

                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Gets or sets whether node is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value == _isSelected)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets whether node is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Children are updated before the early return, so setting the same value still
                // pushes it down the whole subtree.
                _children.ForEach(delegate(MemberSettingNode n)
                {
                    n.IsChecked = value;
                });

                if (value == _isChecked)
                {
                    return;
                }

                _isChecked = value;
                OnPropertyChanged("IsChecked");
                // The highlight follows the check state only when the value actually changes.
                Background = _isChecked ? "LightBlue" : "Transparent";
            }
        }

        /// <summary>
        /// Gets or sets the Background color of the member setting node
        /// </summary>
        public string Background
        {
            get { return _background; }
            set
            {
                if (value == _background)
                { return; }

                _background = value;
                OnPropertyChanged("Background");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a member setting node (public for unit testing) with the specified name.
        /// </summary>
        /// <param name="name">The name of member setting</param>
        /// <param name="source">Object that represents this treeview node</param>
        /// <param name="parent">Parent node to this member setting node.</param>
        /// <param name="nodeImage">This node's image (icoGeneric used if null)</param>
        public MemberSettingNode(string name, object source, MemberSettingNode parent, object nodeImage)
        {
            _name = name;
            _source = source;
            _children = new List<MemberSettingNode>();
            // Only an EntityTypeSubGroup source gives a non-empty ID, which is what marks the node
            // as a member type node.
            var entitySubGroup = source as EntityTypeSubGroup;
            if (entitySubGroup != null)
            {
                _subGroupID = entitySubGroup.ID; 
            }
            _parent = parent;

            // Creating a node with a parent appends it to that parent's children; the order is the
            // zero-based position at the time of insertion.
            if (_parent != null)
            {
                // Read before the Add, so the first child gets 0, the second 1, and so on.
                _itemOrder = _parent._children.Count;
                _parent._children.Add(this);
            }

            // Falls back to the shared generic icon when no image is given.
            _nodeImage = nodeImage ?? _icoGeneric;
            _background = "Transparent";
        }
        #endregion

        /// <summary>
        /// Goes through the IsChecked setter so children, notifications and background are updated
        /// too.
        /// </summary>
        public void ToggleCheckState()
        {
            IsChecked = !_isChecked;
        }

    }
}
