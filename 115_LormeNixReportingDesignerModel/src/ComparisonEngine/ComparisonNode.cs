/*
 * Builds a tree of comparison nodes that mirrors a design report, and provides the cost and
 * compatibility tests used when pairing nodes from two such trees. Construction starts at the
 * report node and recurses depth-first, so each node's comparison properties and children are
 * gathered as it is built. Every node takes its index from a counter held on the root, so indices
 * rise in the pre-order that Flatten also follows. After all of a parent's children exist, each
 * child records its siblings, and a table column node also takes the indices of matching cells
 * under its row siblings. GetRelabellingCost scores how far two nodes' types and property values
 * differ, while AreNodesCompatible decides by item kind whether two nodes, or one unpaired node,
 * may be matched at all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
  public class ComparisonNode
  {
    /// <summary>
    /// Only the root's counter is ever advanced, because every node draws its index through
    /// Root.GetNextIndex. Indices are therefore unique within one tree and start at zero at the
    /// report node.
    /// </summary>
    private int _indexSeed;
    private readonly int _index;
    private ComparisonNode _parent;
    private bool _hasChildren;
    /// <summary>
    /// Built in step with _childIndices by InitialiseChildren; for a table column,
    /// AddTableColumnChildren empties this list and points _childIndices at cells that live under
    /// row nodes.
    /// </summary>
    private List<ComparisonNode> _children;
    private List<int> _childIndices;
    private bool _hasSiblings;
    /// <summary>
    /// Holds all of the parent's children, including this node, whereas _siblingIndices leaves out
    /// this node's own index.
    /// </summary>
    private List<ComparisonNode> _siblings;
    private List<int> _siblingIndices;
    private BaseDesignItem _designItem;
    /// <summary>
    /// Parallel to _propertyDescriptors: the key at position i names the descriptor at the same
    /// position.
    /// </summary>
    private List<string> _propertyKeys;
    private List<ComparisonPropertyDescriptor> _propertyDescriptors;
    /// <summary>
    /// -1 means GetLastSubtreeIndex has not run yet; real indices start at zero, so -1 cannot be a
    /// result.
    /// </summary>
    private int _lastSubtreeIndex = -1;

    private static readonly string _namePropertyKey = "DesignerModel_PropertyName_Name";

    /// <summary>
    /// Builds the whole tree for a report, with the report node as the root at index 0.
    /// </summary>
    public ComparisonNode(DesignReport report)
      : this(null, report)
    {
    }

    /// <summary>
    /// The parent must be set before Root is read, so the index comes from the real root's counter,
    /// and it is taken before any children are built, which numbers nodes in pre-order. For
    /// example, the root gets 0, its first child 1, that child's first child 2, then the root's
    /// second child 3.
    /// </summary>
    private ComparisonNode(ComparisonNode parent, BaseDesignItem item)
    {
      _parent = parent;
      _index = Root.GetNextIndex();
      _designItem = item;

      InitialiseProperties();
      InitialiseChildren();
    }

    internal int Index
    {
      get { return _index; }
    }

    internal BaseDesignItem DesignItem
    {
      get { return _designItem; }
    }

    internal List<string> PropertyKeys
    {
      get { return _propertyKeys; }
    }

    internal List<ComparisonPropertyDescriptor> PropertyDescriptors
    {
      get { return _propertyDescriptors; }
    }

    internal ComparisonNode Parent
    {
      get { return _parent; }
    }

    internal bool HasChildren
    {
      get { return _hasChildren; }
    }

    internal List<ComparisonNode> Children
    {
      get { return _children; }
    }

    internal List<int> ChildIndices
    {
      get { return _childIndices; }
    }

    internal bool HasSiblings
    {
      get { return _hasSiblings; }
    }

    internal List<ComparisonNode> Siblings
    {
      get
      {
        // When InitialiseSiblings found no siblings, this lazily returns a one-element list
        // holding just this node, so callers never get null.
        if (_siblings == null)
        {
          _siblings = new List<ComparisonNode>(1) { this };
        }
        return _siblings;
      }
    }

    internal List<int> SiblingIndices
    {
      get { return _siblingIndices; }
    }

    internal string Name
    {
      get
      {
        ComparisonPropertyDescriptor nameProperty;
        // Null when the item has no populated name property.
        return TryGetNameProperty(out nameProperty) ? nameProperty.DisplayValueCore : null;
      }
    }

    internal string TypeName
    {
      get
      {
        // Precalculated values take a resource string keyed by their calculation name, axes and
        // table rows show their design name, and every other item shows its object type text.
        DesignPrecalculatedValue precalculatedValue = _designItem as DesignPrecalculatedValue;
        if (precalculatedValue != null)
        {
          return ReportingResourceHelper.GetResourceString(string.Format("DesignerModel_PrecalculatedValue_Name_{0}", precalculatedValue.CalculationsName));
        }
        return _designItem is DesignAxis || _designItem is DesignTableRow
          ? _designItem.DesignName
          : _designItem.ObjectTypeText;
      }
    }

    private ComparisonNode Root
    {
      get
      {
        ComparisonNode n = this;
        while (n.Parent != null)
        {
          n = n.Parent;
        }

        return n;
      }
    }

    internal ComparisonNode[] Flatten()
    {
      List<ComparisonNode> list = new List<ComparisonNode>();
      // Pre-order: each node comes before its children.
      FlattenRecursive(list);
      return list.ToArray();
    }

    /// <summary>
    /// Adds one for differing runtime types and one for each of this node's properties that the
    /// other lacks or holds with a different value, then divides by the property count plus one, so
    /// the result lies between 0 and 1. Properties that only the other node has add nothing. For
    /// example, the same type with one of three properties differing gives 1 / 4 = 0.25, and a null
    /// other gives 0.
    /// </summary>
    internal double GetRelabellingCost(ComparisonNode other)
    {
      double cost = 0;
      if (other != null)
      {
        if (_designItem.GetType() != other.DesignItem.GetType())
        {
          cost++;
        }

        for (int i = 0; i < _propertyKeys.Count; i++)
        {
          ComparisonPropertyDescriptor value;
          if (!other.TryGetProperty(_propertyKeys[i], out value) ||
              !AreValuesEqual(_propertyDescriptors[i].Value, value.Value))
          {
            cost++;
          }
        }
      }

      return cost / (_propertyKeys.Count + 1);
    }

    internal bool TryGetNameProperty(out ComparisonPropertyDescriptor nameProperty)
    {
      return TryGetProperty(_namePropertyKey, out nameProperty);
    }

    /// <summary>
    /// Counts parent links up to the root, so the root has depth 0.
    /// </summary>
    internal int GetDepth()
    {
      int code = 0;
      for (ComparisonNode n = this; n.Parent != null; n = n.Parent)
      {
        code++;
      }

      return code;
    }

    /// <summary>
    /// Follows the last child recursively and caches the result. Because indices are handed out in
    /// pre-order, for children built by InitialiseChildren this yields the highest index in the
    /// subtree, and a leaf returns its own index.
    /// </summary>
    internal int GetLastSubtreeIndex()
    {
      if (_lastSubtreeIndex == -1)
      {
        _lastSubtreeIndex = HasChildren ? _children[_children.Count - 1].GetLastSubtreeIndex() : _index;
      }
      return _lastSubtreeIndex;
    }

    /// <summary>
    /// Checks this node's item first, then walks up through the parent nodes. It returns false with
    /// null when no node on that path holds a T.
    /// </summary>
    internal bool TryFindAncestorOrCurrent<T>(out ComparisonNode ancestor) where T : BaseDesignItem
    {
      if (_designItem is T)
      {
        ancestor = this;
        return true;
      }

      if (_parent != null)
      {
        return _parent.TryFindAncestorOrCurrent<T>(out ancestor);
      }

      ancestor = null;
      return false;
    }

    /// <summary>
    /// Two nulls are equal and one null is not. Values of different runtime types never match, so
    /// an int 1 and a long 1 compare unequal. Lists and dictionaries are compared through
    /// CollectionHelper, and everything else through Equals.
    /// </summary>
    internal static bool AreValuesEqual(object leftValue, object rightValue)
    {
      if (leftValue == null || rightValue == null)
      {
        return leftValue == null && rightValue == null;
      }

      if (leftValue.GetType() == rightValue.GetType())
      {
        IList leftList = leftValue as IList;
        if (leftList != null)
        {
          IList rightList = rightValue as IList;
          if (rightList != null)
          {
            return CollectionHelper.AreEqual(leftList, rightList);
          }
        }

        IDictionary leftDictionary = leftValue as IDictionary;
        if (leftDictionary != null)
        {
          IDictionary rightDictionary = rightValue as IDictionary;
          if (rightDictionary != null)
          {
            return CollectionHelper.AreEqual(leftDictionary, rightDictionary);
          }
        }

        return leftValue.Equals(rightValue);
      }

      return false;
    }

    /// <summary>
    /// The tests run in a fixed order, and the first kind that both items share decides:
    /// parameters, setting definitions, data sources, data sets, fields, then same-typed items
    /// under data sets. Failing those, both items must have the same page region (null when there
    /// is no link), compatible data regions, and either the same type or both be rectangles. If
    /// only one side is given, it may stay unpaired unless it is the report itself; if both are
    /// null, the result is false.
    /// </summary>
    internal static bool AreNodesCompatible(ComparisonNode lhs, ComparisonNode rhs)
    {
      if (lhs != null && rhs != null)
      {
        DesignReportParameter leftParameter;
        DesignReportParameter rightParameter;
        if (ContainItemsOfType(lhs, rhs, out leftParameter, out rightParameter))
        {
          return AreCompatibleParameters(leftParameter, rightParameter);
        }

        DesignReportSettingDefinition leftSetting;
        DesignReportSettingDefinition rightSetting;
        if (ContainItemsOfType(lhs, rhs, out leftSetting, out rightSetting))
        {
          return AreCompatibleSettings(leftSetting, rightSetting);
        }

        DesignDataSourceDefn leftDataSource;
        DesignDataSourceDefn rightDataSource;
        if (ContainItemsOfType(lhs, rhs, out leftDataSource, out rightDataSource))
        {
          return AreCompatibleDataSources(leftDataSource, rightDataSource);
        }

        DesignDataSetDefn leftDataSet;
        DesignDataSetDefn rightDataSet;
        if (ContainItemsOfType(lhs, rhs, out leftDataSet, out rightDataSet))
        {
          return AreCompatibleDataSets(leftDataSet, rightDataSet);
        }

        DesignField leftField;
        DesignField rightField;
        if (ContainItemsOfType(lhs, rhs, out leftField, out rightField))
        {
          return AreCompatibleFields(leftField, rightField);
        }

        DesignDataSetDefn leftParentDataSet;
        DesignDataSetDefn rightParentDataSet;
        if (lhs.DesignItem.GetType() == rhs.DesignItem.GetType() &&
            lhs.DesignItem.TryFindAncestor(out leftParentDataSet) &&
            rhs.DesignItem.TryFindAncestor(out rightParentDataSet))
        {
          return AreCompatibleDataSets(leftParentDataSet, rightParentDataSet);
        }

        PageRegion? leftRegion = lhs.DesignItem.Link?.GetParentPageRegion();
        PageRegion? rightRegion = rhs.DesignItem.Link?.GetParentPageRegion();
        return leftRegion == rightRegion &&
               AreParentDataRegionsCompatible(lhs, rhs) &&
               (lhs.DesignItem.GetType() == rhs.DesignItem.GetType() ||
                (lhs.DesignItem is DesignRectangle && rhs.DesignItem is DesignRectangle));
      }

      ComparisonNode unpairedNode = lhs ?? rhs;
      return unpairedNode != null && !(unpairedNode.DesignItem is DesignReport);
    }

    /// <summary>
    /// Each comparison property is wrapped with its original position and a dictionary shared by
    /// all wrappers, then the wrappers are sorted. Only populated entries are kept, so keys and
    /// descriptors end up in sorted order and in step with each other.
    /// </summary>
    private void InitialiseProperties()
    {
      _propertyKeys = new List<string>();
      _propertyDescriptors = new List<ComparisonPropertyDescriptor>();

      List<SortableProperty> sortableProperties = new List<SortableProperty>();
      Dictionary<string, int> duplicateIndices = new Dictionary<string, int>();

      int index = 0;
      foreach (DesignProperty p in _designItem.GetComparisonProperties())
      {
        sortableProperties.Add(new SortableProperty(p, index++, duplicateIndices));
      }

      sortableProperties.Sort();
      foreach (SortableProperty entry in sortableProperties)
      {
        if (entry.IsPopulated())
        {
          _propertyKeys.Add(entry.NameKey);
          _propertyDescriptors.Add(new ComparisonPropertyDescriptor(entry, _designItem));
        }
      }
    }

    /// <summary>
    /// All children, each with its own subtree, are built before their indices are collected and
    /// before any child sets up its siblings. AddTableColumnChildren relies on this order, because
    /// it reads cell nodes that were already built under its row siblings.
    /// </summary>
    private void InitialiseChildren()
    {
      List<BaseDesignItem> children = _designItem.GetComparisonChildren();
      if (!CollectionHelper.IsNullOrEmpty(children))
      {
        _hasChildren = true;
        _children = new List<ComparisonNode>(children.Count);

        foreach (BaseDesignItem child in children)
        {
          _children.Add(new ComparisonNode(this, child));
        }

        _childIndices = new List<int>();
        foreach (ComparisonNode child in _children)
        {
          _childIndices.Add(child.Index);
        }

        foreach (ComparisonNode child in _children)
        {
          child.InitialiseSiblings();
        }
      }
    }

    /// <summary>
    /// Only a node whose parent has two or more children counts as having siblings, so an only
    /// child keeps _hasSiblings false.
    /// </summary>
    private void InitialiseSiblings()
    {
      if (_parent != null && _parent.ChildIndices != null && _parent.ChildIndices.Count > 1)
      {
        _hasSiblings = true;
        _siblings = new List<ComparisonNode>(_parent.Children);
        _siblingIndices = new List<int>(_parent.ChildIndices);
        // Remove drops the first match, which is this node's own index because indices are unique.
        _siblingIndices.Remove(_index);
        AddTableColumnChildren();
      }
    }

    /// <summary>
    /// For a column inside a table, collects the indices of nodes under sibling row nodes whose
    /// enclosing DesignTableCell has a ColumnIndex equal to the column's position. Those indices
    /// become the column's child indices; for example, the column at position 1 picks up the cells
    /// in column 1 of each row. The column's children list is emptied, so Flatten visits those
    /// cells only under their rows.
    /// </summary>
    private void AddTableColumnChildren()
    {
      DesignTableColumn column = _designItem as DesignTableColumn;
      if (column != null)
      {
        DesignTable parent = _parent.DesignItem as DesignTable;
        if (parent != null)
        {
          int index = parent.Columns.IndexOf(column);
          if (index != -1)
          {
            List<int> siblings = new List<int>();
            foreach (ComparisonNode sibling in _siblings)
            {
              if (sibling.HasChildren && sibling.DesignItem is DesignTableRow)
              {
                foreach (ComparisonNode cell in sibling.Children)
                {
                  DesignTableCell designCell;
                  if (cell.DesignItem.TryFindAncestor(out designCell) && designCell.ColumnIndex == index)
                  {
                    siblings.Add(cell.Index);
                  }
                }
              }
            }

            // If no cells match, the column keeps the children that InitialiseChildren built.
            if (siblings.Count > 0)
            {
              _childIndices = siblings;
              _children = new List<ComparisonNode>(0);
              _hasChildren = true;
            }
          }
        }
      }
    }

    private bool TryGetProperty(string propertyKey, out ComparisonPropertyDescriptor propertyDescriptor)
    {
      propertyDescriptor = null;
      // Linear search that takes the first matching key.
      int index = _propertyKeys.IndexOf(propertyKey);
      if (index >= 0)
      {
        propertyDescriptor = _propertyDescriptors[index];
        return true;
      }

      return false;
    }

    /// <summary>
    /// Post-increment, so the first call returns 0.
    /// </summary>
    private int GetNextIndex()
    {
      return _indexSeed++;
    }

    private void FlattenRecursive(List<ComparisonNode> nodes)
    {
      nodes.Add(this);
      if (!CollectionHelper.IsNullOrEmpty(_children))
      {
        foreach (ComparisonNode n in _children)
        {
          n.FlattenRecursive(nodes);
        }
      }
    }

    /// <summary>
    /// The out values are set either way and may be null; the result is true only when both items
    /// are a T.
    /// </summary>
    private static bool ContainItemsOfType<T>(ComparisonNode lhs, ComparisonNode rhs, out T leftDesignItem, out T rightDesignItem)
      where T : BaseDesignItem
    {
      leftDesignItem = lhs.DesignItem as T;
      rightDesignItem = rhs.DesignItem as T;
      return leftDesignItem != null && rightDesignItem != null;
    }

    /// <summary>
    /// Parameters with the same name match when neither is shared. Otherwise a rename is accepted
    /// only if each side's parameter collection lacks the other side's name: left A and right B
    /// match when the left has no B and the right has no A.
    /// </summary>
    private static bool AreCompatibleParameters(DesignReportParameter leftParameter, DesignReportParameter rightParameter)
    {
      if (leftParameter.Name == rightParameter.Name &&
          !leftParameter.IsShared && !rightParameter.IsShared)
      {
        return true;
      }

      DesignReportParameters leftParent;
      DesignReportParameters rightParent;
      DesignReportParameter mirroredParameter;
      return leftParameter.TryFindAncestor(out leftParent) &&
             rightParameter.TryFindAncestor(out rightParent) &&
             !leftParent.TryGetReportParameter(rightParameter.Name, out mirroredParameter) &&
             !rightParent.TryGetReportParameter(leftParameter.Name, out mirroredParameter);
    }

    /// <summary>
    /// Only non-shared settings can match. The same name matches directly, and a different name
    /// matches only if neither report holds a non-shared setting under the other name. Any shared
    /// setting on either side gives false.
    /// </summary>
    private static bool AreCompatibleSettings(DesignReportSettingDefinition leftSetting, DesignReportSettingDefinition rightSetting)
    {
      if (!leftSetting.SharedSettingDefinitionId.HasValue &&
          !rightSetting.SharedSettingDefinitionId.HasValue)
      {
        if (leftSetting.Name == rightSetting.Name)
        {
          return true;
        }

        DesignReport leftParent;
        DesignReport rightParent;
        if (leftSetting.TryFindAncestor(out leftParent) && rightSetting.TryFindAncestor(out rightParent))
        {
          DesignReportSettingDefinitions leftSettings = leftParent.ReportSettingDefinitions;
          DesignReportSettingDefinitions rightSettings = rightParent.ReportSettingDefinitions;
          DesignReportSettingDefinition mirroredSetting;
          if (!leftSettings.TryGetValue(rightSetting.Name, out mirroredSetting) ||
              mirroredSetting.SharedSettingDefinitionId.HasValue)
          {
            DesignReportSettingDefinition mirroredParameter;
            return !rightSettings.TryGetValue(leftSetting.Name, out mirroredParameter) ||
                   mirroredParameter.SharedSettingDefinitionId.HasValue;
          }

          return false;
        }
      }

      return false;
    }

    private static bool AreCompatibleDataSources(
      DesignDataSourceDefn leftDataSource, DesignDataSourceDefn rightDataSource)
    {
      // For the "LormeNix" provider, the connect string expressions must match as well as the
      // provider.
      return leftDataSource.ConnectionProperties.DataProvider == rightDataSource.ConnectionProperties.DataProvider &&
             (leftDataSource.ConnectionProperties.DataProvider != "LormeNix" || leftDataSource.ConnectionProperties.ConnectString.Expression == rightDataSource.ConnectionProperties.ConnectString.Expression);
    }

    /// <summary>
    /// The data sources of both queries are checked first through AreCompatibleDataSources.
    /// </summary>
    private static bool AreCompatibleDataSets(DesignDataSetDefn leftDataSet, DesignDataSetDefn rightDataSet)
    {
      // For the "LormeNix" provider, the command text must also match.
      return AreCompatibleDataSources(leftDataSet.Query.DataSourceDefn, rightDataSet.Query.DataSourceDefn) &&
             (leftDataSet.Query.DataSourceDefn.ConnectionProperties.DataProvider != "LormeNix" || leftDataSet.Query.CommandText.Expression == rightDataSet.Query.CommandText.Expression);
    }

    /// <summary>
    /// Fields must lie in compatible data sets and then either share a name or form a rename, where
    /// neither data set holds the other field's name.
    /// </summary>
    private static bool AreCompatibleFields(DesignField leftField, DesignField rightField)
    {
      DesignDataSetDefn leftDataSet;
      DesignDataSetDefn rightDataSet;
      return leftField.TryFindAncestor(out leftDataSet) && rightField.TryFindAncestor(out rightDataSet) &&
             AreCompatibleDataSets(leftDataSet, rightDataSet) &&
              (leftField.Name == rightField.Name ||
               (!leftDataSet.Fields.ContainsKey(rightField.Name) && !rightDataSet.Fields.ContainsKey(leftField.Name)));
    }

    /// <summary>
    /// Compares the DesignDataRegion ancestor of each item. If both have none, they are compatible;
    /// otherwise both must be the same kind. Inside tables, both items must also be in the same
    /// kind of table part, or both outside any part. Region kinds not listed here are never
    /// compatible.
    /// </summary>
    private static bool AreParentDataRegionsCompatible(ComparisonNode lhs, ComparisonNode rhs)
    {
      DesignDataRegion leftParent;
      lhs.DesignItem.TryFindAncestor(out leftParent);
      DesignDataRegion rightParent;
      rhs.DesignItem.TryFindAncestor(out rightParent);

      if (leftParent == null)
      {
        return rightParent == null;
      }

      switch (leftParent)
      {
        case DesignMatrix _:
          return rightParent is DesignMatrix;

        case DesignTable _:
          if (!(rightParent is DesignTable))
          {
            return false;
          }

          DesignTablePart leftParentPart;
          lhs.DesignItem.TryFindAncestor(out leftParentPart);
          DesignTablePart rightParentPart;
          rhs.DesignItem.TryFindAncestor(out rightParentPart);
          return leftParentPart == null && rightParentPart == null ||
                 leftParentPart != null && rightParentPart != null &&
                 leftParentPart.GetType() == rightParentPart.GetType();

        case DesignList _:
          return rightParent is DesignList;

        case DesignChart _:
          return rightParent is DesignChart;

        default:
          return false;
      }
    }
  }
}
