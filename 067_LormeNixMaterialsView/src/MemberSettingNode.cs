/*
 * Tree node for member settings. Each node holds a name, source object, image and children, and
 * raises change notifications for expansion and selection. Constructing a node links it into its
 * parent, and its order equals the parent's child count at that moment, so siblings are numbered
 * 0, 1, 2 in creation order. A node whose source is an EntityTypeMemberOption takes its SubGroupID
 * from the parent's source, which makes it a member type node.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.EntityTypes;
using System.Windows;

namespace LormeNix.Materials.View
{
    public class MemberSettingNode : HandleBase
    {
        #region A D D - I N   S U P P O R T

        public string Name
        {
            get { return _name; }
        }
        private string _name;

        public IEnumerable<MemberSettingNode> Children
        {
            get { return _children; }
        }
        private readonly List<MemberSettingNode> _children;

        public MemberSettingNode Parent
        {
            get { return _parent; }
        }
        private readonly MemberSettingNode _parent;

        public bool IsMemberTypeNode
        {
            // Only nodes built from an EntityTypeMemberOption receive a non-empty ID, so every
            // other node reports false.
            get { return !SubGroupID.Equals(Guid.Empty); }
        }

        public Guid SubGroupID
        {
            get { return _subGroupID; }
        }
        private readonly Guid _subGroupID;

        public int ItemOrder
        {
            get { return _itemOrder; }
        }
        private readonly int _itemOrder;

        public object NodeImage
        {
            get { return _nodeImage; }
        }
        private readonly object _nodeImage;

        public object Source
        {
            get { return _source; }
        }
        private readonly object _source;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Returning early on an unchanged value avoids raising PropertyChanged when
                // nothing changed.
                if (value == _isExpanded)
                {
                    return;
                }
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        private bool _isExpanded;

        public bool IsSelected
        {
            get { return _isSelected; }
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
        private bool _isSelected;

        public MemberSettingNode(string name, object source, MemberSettingNode parent, object nodeImage)
        {            
            _name = name;
            _source = source;
            _children = new List<MemberSettingNode>();

            // For this case the parent must be non-null and its Source must be an
            // EntityTypeSubGroup. Otherwise the cast or the member access throws.
            if (source is EntityTypeMemberOption)
            {
                _subGroupID = ((EntityTypeSubGroup)parent.Source).ID;
            }           

            _parent = parent;
            if (_parent != null)
            {
                // Read the count before adding this node: the first child gets 0, the second 1.
                _itemOrder = _parent._children.Count;
                _parent._children.Add(this);
            }     
            // FindResource throws if the named resource is missing from the application resources.
            _nodeImage = nodeImage ?? Application.Current.FindResource("icoGenericMemberTypes16Image");
        }

        #endregion A D D - I N   S U P P O R T
    }
}
