/*
 * Models two tree layouts built from Aga.Controls.Tree Node items: groups that hold entity-type
 * nodes and subgroups (which hold their own types), and usage categories that hold type nodes.
 * Container nodes are created with their lists and filled through AddType and AddSubGroup.
 * RenumberTypes then makes each type's Number match its list position. GroupStructureCollection
 * and UsageCatStructureCollection are lists of top-level nodes whose linear lookups return -1 when
 * nothing matches. GroupStructureItemSorter orders mixed nodes with groups first, then subgroups,
 * then types.
 */
using Aga.Controls.Tree;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Editors
{
    /// <summary>
    /// Common base for the group-layout nodes: the displayed name goes to Node's Text, alongside an
    /// integer Number and an optional parent link that the sorter uses to rank type nodes.
    /// </summary>
    internal abstract class GroupStructureBaseNode : Node
    {
        /// <summary>
        /// Stays -1 when the parameterless constructor is used.
        /// </summary>
        private int _idNumber = -1;
        private GroupStructureBaseNode _parentItem;

        public int Number
        {
            get { return _idNumber; }
            // The setter is internal, so code outside this assembly cannot renumber a node;
            // RenumberTypes uses it.
            internal set { _idNumber = value; }
        }

        /// <summary>
        /// Read-only after construction; groups and subgroups always get null here because their
        /// constructors pass null.
        /// </summary>
        public GroupStructureBaseNode ParentGroupItem
        {
            get { return _parentItem; }
        }

        public GroupStructureBaseNode()
        { }

        public GroupStructureBaseNode(int id, string name, GroupStructureBaseNode parentItem) : base(name)
        {
            _idNumber = id;
            _parentItem = parentItem;
        }
    }

    /// <summary>
    /// Leaf node for one entity type; UsageCat is fixed at construction and is the first key the
    /// sorter uses between two type nodes.
    /// </summary>
    internal class GroupStructureTypeNode : GroupStructureBaseNode
    {
        int _usageCat;

        public int UsageCat
        {
            get { return _usageCat; }
        }

        public GroupStructureTypeNode()
        { }

        public GroupStructureTypeNode(int usage, int id, string name, GroupStructureBaseNode parentItem) : base(id, name, parentItem)
        {
            _usageCat = usage;
        }
    }

    /// <summary>
    /// Second-level container holding the type nodes of one usage category. Its parent link is
    /// always null, so it does not point back to the group that holds it.
    /// </summary>
    internal class GroupStructureSubGroupNode : GroupStructureBaseNode
    {
        int _usageCat;
        List<GroupStructureTypeNode> _types;
        int _numTypesExpected;

        public int UsageCat
        {
            get { return _usageCat; }
        }

        public List<GroupStructureTypeNode> Types
        {
            get { return _types; }
        }

        public int NumTypesExpected//real number saved when setting object is created.
        {
            get { return _numTypesExpected; }
            set { _numTypesExpected = value; }
        }

        /// <summary>
        /// Leaves Types null; AddType and RenumberTypes need the list that only the other
        /// constructor creates.
        /// </summary>
        public GroupStructureSubGroupNode()
        { }

        public GroupStructureSubGroupNode(int usage, int id, string name) : base(id, name, null)
        {
            _usageCat = usage;
            _types = new List<GroupStructureTypeNode>();
        }

        public void AddType(GroupStructureTypeNode entityType)
        {
            _types.Add(entityType);
        }

        /// <summary>
        /// Sets each type's Number to its list index, e.g. three types become 0, 1, 2, so the
        /// sorter's Number ordering follows list order.
        /// </summary>
        public void RenumberTypes()
        {
            for (int typeIndex = 0; typeIndex < _types.Count; typeIndex++)
            {
                _types[typeIndex].Number = typeIndex;
            }
        }

    }

    /// <summary>
    /// Top-level container holding direct type nodes and subgroups, plus flags marking it as a
    /// default labeling, default materials or rounding wastage group.
    /// </summary>
    internal class GroupStructureGroupNode : GroupStructureBaseNode
    {
        List<GroupStructureTypeNode> _types;
        List<GroupStructureSubGroupNode> _subGroups;
        int _numSubGroupsExpected;
        int _numTypesExpected;
        bool _isDefaultLabelingGroup;
        bool _isDefaultMaterialsGroup;
        bool _isRoundingWastageGroup;

        public List<GroupStructureTypeNode> Types
        {
            get { return _types; }
        }

        public List<GroupStructureSubGroupNode> SubGroups
        {
            get { return _subGroups; }
        }

        public int NumSubGroupsExpected//real number saved when setting object is created.
        {
            get { return _numSubGroupsExpected; }
            set { _numSubGroupsExpected = value; }
        }

        public int NumTypesExpected//real number saved when setting object is created.
        {
            get { return _numTypesExpected; }
            set { _numTypesExpected = value; }
        }

        public bool IsDefaultLabelingGroup
        {
            get { return _isDefaultLabelingGroup; }
            set { _isDefaultLabelingGroup = value; }
        }

        public bool IsDefaultMaterialsGroup
        {
            get { return _isDefaultMaterialsGroup; }
            set { _isDefaultMaterialsGroup = value; }
        }

        public bool IsRoundingWastageGroup
        {
            get { return _isRoundingWastageGroup; }
            set { _isRoundingWastageGroup = value; }
        }

        /// <summary>
        /// Leaves Types and SubGroups null, so AddType, AddSubGroup and RenumberTypes need the
        /// other constructor.
        /// </summary>
        public GroupStructureGroupNode()
        { }

        /// <summary>
        /// NumTypesExpected is not taken here and stays 0 until set; numSubGroups only records an
        /// expected count and creates no subgroups.
        /// </summary>
        public GroupStructureGroupNode(int id, string name, int numSubGroups, bool isDefaultLabelingGroup, bool isDefaultMaterialsGroup, bool isRoundingWastageGroup)
            : base(id, name, null)
        {
            _types = new List<GroupStructureTypeNode>();
            _subGroups = new List<GroupStructureSubGroupNode>();
            _numSubGroupsExpected = numSubGroups;
            _isDefaultLabelingGroup = isDefaultLabelingGroup;
            _isDefaultMaterialsGroup = isDefaultMaterialsGroup;
            _isRoundingWastageGroup = isRoundingWastageGroup;
        }

        public void AddSubGroup(GroupStructureSubGroupNode subGroup)
        {
            _subGroups.Add(subGroup);
        }

        public void AddType(GroupStructureTypeNode entityType)
        {
            _types.Add(entityType);
        }

        /// <summary>
        /// Renumbers only the group's direct types; each subgroup's types need that subgroup's own
        /// RenumberTypes call.
        /// </summary>
        public void RenumberTypes()
        {
            for (int typeIndex = 0; typeIndex < _types.Count; typeIndex++)
            {
                _types[typeIndex].Number = typeIndex;
            }
        }
    }

    /// <summary>
    /// Ordered list of top-level groups; each lookup scans from the front and returns the index of
    /// the first match, or -1.
    /// </summary>
    internal class GroupStructureCollection : List<GroupStructureGroupNode>
    {
        public GroupStructureCollection() : base()
        { }

        public GroupStructureCollection(int capacity) : base(capacity)
        { }

        /// <summary>
        /// Matches on the node's Number, not on its position in this list.
        /// </summary>
        public int FindIndexOfGroupByGroupNumber(int groupNumberToFind)
        {
            int groupIndex = -1;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Number == groupNumberToFind)
                {
                    groupIndex = i;
                    break;
                }
            }

            return groupIndex;
        }

        public int FindIndexOfGroupByGroupName(string groupNameToFind)
        {
            int groupIndex = -1;

            for (int i = 0; i < this.Count; i++)
            {
                // Name match ignores case (third argument true), unlike the case-sensitive
                // String.Compare used by the sorter.
                if (String.Compare(this[i].Text, groupNameToFind, true) == 0)
                {
                    groupIndex = i;
                    break;
                }
            }

            return groupIndex;
        }
    }

    /// <summary>
    /// Orders group-layout nodes for the tree: a negative result puts x first, a positive one puts
    /// y first.
    /// </summary>
    internal class GroupStructureItemSorter : IComparer
    {
        #region Constructors

        public GroupStructureItemSorter()
        {
        }

        #endregion Constructors

        #region Public Methods

        public int Compare(object x, object y)
        {
            // Anything that is not a GroupStructureBaseNode becomes null here and sorts after
            // every node.
            GroupStructureBaseNode item1 = x as GroupStructureBaseNode;
            GroupStructureBaseNode item2 = y as GroupStructureBaseNode;

            if (item1 == null && item2 == null)
            {
                return 0;
            }

            if (item1 == null && item2 != null)
            {
                return 1;
            }

            if (item1 != null && item2 == null)
            {
                return -1;
            }

            // Exact type checks, so a further subclass of these node types matches none of the
            // three flags.
            bool item1IsGroup = x.GetType() == typeof(GroupStructureGroupNode);
            bool item2IsGroup = y.GetType() == typeof(GroupStructureGroupNode);
            bool item1IsSubGroup = x.GetType() == typeof(GroupStructureSubGroupNode);
            bool item2IsSubGroup = y.GetType() == typeof(GroupStructureSubGroupNode);
            bool item1IsEntityType = x.GetType() == typeof(GroupStructureTypeNode);
            bool item2IsEntityType = y.GetType() == typeof(GroupStructureTypeNode);

            if (item1IsGroup && item2IsGroup)
            {
                // Two groups compare by name with String.Compare's culture-sensitive,
                // case-sensitive order.
                return String.Compare(item1.Text, item2.Text);
            }

            // A group precedes every subgroup and type node.
            if (item1IsGroup)
            {
                return -1;
            }

            if (item2IsGroup)
            {
                return 1;
            }

            // Subgroups order by UsageCat ascending, then by name; e.g. UsageCat 1 "Zeta" comes
            // before UsageCat 2 "Alpha".
            if (item1IsSubGroup && item2IsSubGroup)
            {
                bool isUsageCatEqual = (item1 as GroupStructureSubGroupNode).UsageCat == (item2 as GroupStructureSubGroupNode).UsageCat;
                bool isUsageCat1LessThanUsageCat2 = (item1 as GroupStructureSubGroupNode).UsageCat < (item2 as GroupStructureSubGroupNode).UsageCat;

                if (isUsageCatEqual)
                {
                    return String.Compare(item1.Text, item2.Text);
                }
                else if (isUsageCat1LessThanUsageCat2)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            // At this point neither item is a group, so a subgroup precedes a type.
            if (item1IsSubGroup)
            {
                return -1;
            }

            if (item2IsSubGroup)
            {
                return 1;
            }

            //do entity types
            bool isTypesUsageCatEqual = (item1 as GroupStructureTypeNode).UsageCat == (item2 as GroupStructureTypeNode).UsageCat;
            bool isTypesUsageCat1LessThanUsageCat2 = (item1 as GroupStructureTypeNode).UsageCat < (item2 as GroupStructureTypeNode).UsageCat;

            // Both are type nodes: lower UsageCat first; within one UsageCat, types with a parent
            // come before parentless ones, parentless pairs compare by name and parented pairs by
            // Number.
            if (isTypesUsageCatEqual)
            {
                if (item1.ParentGroupItem == null && item2.ParentGroupItem == null)
                {
                    return String.Compare(item1.Text, item2.Text);
                }
                else if (item1.ParentGroupItem == null && item2.ParentGroupItem != null)
                {
                    return 1;
                }
                else if (item1.ParentGroupItem != null && item2.ParentGroupItem == null)
                {
                    return -1;
                }
                else
                {
                    // Lower Number first; Numbers come from construction or from RenumberTypes.
                    if (item1.Number < item2.Number)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            else if (isTypesUsageCat1LessThanUsageCat2)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private string GetData(object x)
        {
            return (x as GroupStructureBaseNode).Text;
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Base for the usage-category layout; here UsageCat lives on the base, so category nodes and
    /// type nodes both carry it.
    /// </summary>
    internal abstract class UsageCatStructureBaseNode : Node
    {
        private int _idNumber = -1;
        private UsageCatStructureBaseNode _parentItem;
        private int _usageCat;

        public int Number
        {
            get { return _idNumber; }
            internal set { _idNumber = value; }
        }

        public UsageCatStructureBaseNode ParentUsageCatItem
        {
            get { return _parentItem; }
        }

        public int UsageCat
        {
            get { return _usageCat; }
        }

        public UsageCatStructureBaseNode()
        { }

        public UsageCatStructureBaseNode(int usage, int id, string name, UsageCatStructureBaseNode parentItem) : base(name)
        {
            _idNumber = id;
            _parentItem = parentItem;
            _usageCat = usage;
        }
    }

    internal class UsageCatStructureTypeNode : UsageCatStructureBaseNode
    {
        public UsageCatStructureTypeNode()
        { }

        public UsageCatStructureTypeNode(int usage, int id, string name, UsageCatStructureBaseNode parentItem) : base(usage, id, name, parentItem)
        { }
    }

    /// <summary>
    /// Container for the types of one usage category; its parent is always null, and the
    /// parameterless constructor leaves Types null, so AddType needs the other constructor.
    /// </summary>
    internal class UsageCatStructureUsageCatNode : UsageCatStructureBaseNode
    {
        List<UsageCatStructureTypeNode> _types;
        int _numTypesExpected;

        public List<UsageCatStructureTypeNode> Types
        {
            get { return _types; }
        }

        public int NumTypesExpected//real number saved when setting object is created.
        {
            get { return _numTypesExpected; }
            set { _numTypesExpected = value; }
        }

        public UsageCatStructureUsageCatNode()
        { }

        public UsageCatStructureUsageCatNode(int usage, int id, string name) : base(usage, id, name, null)
        {
            _types = new List<UsageCatStructureTypeNode>();
        }

        public void AddType(UsageCatStructureTypeNode entityType)
        {
            _types.Add(entityType);
        }
    }

    /// <summary>
    /// Top-level usage-category nodes kept in list order.
    /// </summary>
    internal class UsageCatStructureCollection : List<UsageCatStructureUsageCatNode>
    {
        public UsageCatStructureCollection() : base()
        { }

        public UsageCatStructureCollection(int capacity) : base(capacity)
        { }

        /// <summary>
        /// Compares against Number, not UsageCat, so the value to pass is the id given at
        /// construction.
        /// </summary>
        public int FindIndexOfUsageCat(int usageCatNumberToFind)
        {
            int usageCatIndex = -1;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Number == usageCatNumberToFind)
                {
                    usageCatIndex = i;
                    break;
                }
            }

            return usageCatIndex;
        }
    }


}
