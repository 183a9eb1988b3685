/*
 * Builds and merges one side of a report comparison: each descriptor pairs a compared node on one
 * side with its counterpart on the other side through Mapping. CreateDescriptors turns a list of
 * matched edges into two parallel descriptor trees. On each tree, a descriptor's property
 * descriptors are attached before any item children, which later edges add. Overwrite merges run
 * in Merge, one change context per item, while insert and delete run in DoMerge against a
 * MergeTarget and then mark the whole subtree merged. Document path elements are rebuilt with
 * index corrections from earlier insert and delete merges, so later merges still address the
 * intended node. Every merge step appends its failures to a shared error list that callers check
 * before going on.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// An item-level comparison descriptor that wraps one ComparisonNode, or none when this side
    /// has no counterpart for the item on the other side. Its children are property descriptors
    /// first, then child item descriptors. Insert, delete and overwrite merges of the item are
    /// carried out here.
    /// </summary>
    public class ComparisonItemDescriptor : ComparisonDescriptor<ComparisonItemDescriptor>
    {
        #region Fields

        /// <summary>
        /// The compared node for this side. It is null for an empty slot, that is, where only the
        /// other side has the item. IsEmpty, NameCore and TypeNameCore all follow from it.
        /// </summary>
        private ComparisonNode _node;

        #endregion

        #region Constructors

        /// <summary>
        /// The node may be null, which makes an empty descriptor. FontWeights.Bold is handed to the
        /// base descriptor for this kind of item.
        /// </summary>
        public ComparisonItemDescriptor(ComparisonNode node) : base(System.Windows.FontWeights.Bold)
        {
            _node = node;
        }

        #endregion

        #region Properties

        /// <summary>
        /// For an empty slot both values are null, because the null-conditional access stops at the
        /// missing node.
        /// </summary>
        protected override string NameCore => _node?.Name;
        protected override string TypeNameCore => _node?.TypeName;
        internal ComparisonNode Node => _node;
        public override bool IsEmpty => _node == null;
        /// <summary>
        /// For an empty slot this falls back to the counterpart's node, so type checks and design
        /// item lookups work on either side of an insert or delete. The result is only non-null if
        /// at least one side of the pair has a node.
        /// </summary>
        private ComparisonNode NodeOrMappedNode => Node ?? Mapping.Node;

        #endregion

        #region Methods

        #region Merge

        /// <summary>
        /// Handles only overwrite merges and passes every other action to the base class. Each
        /// still-mergeable property is merged inside one change context, labelled with an undo
        /// description built from the item name and property names. The loop stops at the first
        /// error. Only after a clean run is IsMerged recomputed from all property differences.
        /// </summary>
        internal override List<string> Merge(DesignReport targetReport, IUiState uiState, DocumentUpdateResult result)
        {
            switch (MergeAction)
            {
            case MergeAction.Overwrite:
                List<string> errors = new List<string>();

                if (this.TryGetMergeableProperties(out List<ComparisonPropertyDescriptor> mergeableProperties, out List<string> propertyNames))
                {
                    // An unnamed item is described by its type name instead. For example, a
                    // textbox with no MergeName appears under its MergeTypeName.
                    string name = string.IsNullOrEmpty(MergeName) ? MergeTypeName : MergeName;
                    string description;

                    // One property uses the singular format, for example ("Title", "Value"). Two
                    // or more properties use the plural format with the names joined, for example
                    // ("Title", "Value, Color").
                    if (propertyNames.Count == 1)
                    {
                        description = string.Format(ReportingResourceHelper.GetResourceString("UndoRedo_Merge_OverwritePropertyFormat"), name, propertyNames[0]);
                    }
                    else
                    {
                        description = string.Format
                        (
                            ReportingResourceHelper.GetResourceString("UndoRedo_Merge_OverwritePropertiesFormat"),
                            name,
                            string.Join(", ", propertyNames)
                        );
                    }

                    // The using block disposes the change context even when a property merge adds
                    // an error and the loop breaks early.
                    using (IDocumentChangeContext changeContext = this.GetSafeChangeContext(targetReport, uiState, description))
                    {
                        foreach (ComparisonPropertyDescriptor property in mergeableProperties)
                        {
                            // Property merges report failures by appending to errors, so a
                            // non-zero count right after this call means this property failed. The
                            // properties after it are left unmerged.
                            property.Merge(targetReport, changeContext, result, errors);

                            if (errors.Count > 0)
                            {
                                break;
                            }

                            // Only the first property that supplies a selectable item sets
                            // SelectableItem. Later properties never replace it, and a value set
                            // beforehand is kept.
                            if (SelectableItem == null && property.TryGetSelectableItem(out VisualDesignItem selectableItem))
                            {
                                SelectableItem = selectableItem;
                            }
                        }
                    }

                    if (errors.Count == 0)
                    {
                        // IsMerged is recomputed instead of set to true, because a property
                        // difference that could not be merged (CanMerge false) stays unmerged and
                        // keeps the item unmerged.
                        IsMerged = AreDifferencesMerged();
                    }
                }
                else
                {
                    // With nothing to merge, no change context is opened and the overwrite reports
                    // a single error.
                    errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_NoMergeablePropertiesError"));
                }

                return errors;

            default:
                // Insert, delete and any other action go through the base class's Merge.
                return base.Merge(targetReport, uiState, result);
            }
        }

        /// <summary>
        /// Acts only for Insert and Delete; any other action returns without touching IsMerged.
        /// When the insert or delete adds no error, this item and its descendants are marked
        /// merged.
        /// </summary>
        internal override void DoMerge(MergeTarget target, List<string> errors)
        {
            switch (MergeAction)
            {
            case MergeAction.Insert:
                this.DoInsert(target, errors);
                break;
            case MergeAction.Delete:
                this.DoDelete(target, errors);
                break;
            default:
                return;
            }

            if (errors.Count == 0)
            {
                this.ProcessHierarchyMerged();
            }
        }

        /// <summary>
        /// Both conditions must hold. First, the target has a valid property, or its root is
        /// something other than the report. Second, the action is Insert, or Delete with a target
        /// item that is a BaseDesignItem. For example, a delete whose target item is not a
        /// BaseDesignItem is rejected, and so is any Overwrite.
        /// </summary>
        internal override bool IsValidTarget(MergeTarget target)
        {
            return
                (target.HasValidProperty || (!(target.Root is DesignReport))) &&
                (MergeAction == MergeAction.Insert || (MergeAction == MergeAction.Delete && target.Item is BaseDesignItem));
        }

        /// <summary>
        /// Fills the inherited path fields from the node's design item. An empty slot has no item
        /// of its own, so it gets a null root and an empty path.
        /// </summary>
        protected override void InitialiseDocumentPath()
        {
            if (_node != null)
            {
                _documentPathRoot = _node.DesignItem.GetDocumentPathRoot();
                _documentPath = DocumentPathHelper.GetNodePath(_node.DesignItem, _documentPathRoot);
            }
            else
            {
                _documentPathRoot = null;
                _documentPath = string.Empty;
            }
        }

        protected override void WriteRichTextContent(ComparisonRichTextWriter writer, string indent)
        {
            // Writes the indent followed by "TypeName: Name", for example "  Textbox: Title", or
            // only "  Textbox" when there is no name. An empty slot that has not been merged
            // writes just a line break. A merged empty slot still takes the named branch, using
            // whatever Name and TypeName the base properties return.
            if (IsMerged || (!IsEmpty))
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    writer.WriteFormat("{0}{1}: {2}", indent, TypeName, Name);
                }
                else
                {
                    writer.WriteFormat("{0}{1}", indent, TypeName);
                }
            }
            else
            {
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Only differences can be merged. Insert also requires a parent that is matched or already
        /// merged, so a child cannot be inserted before its unmatched parent has been inserted.
        /// Overwrite first refreshes IsMerged as a side effect, then reports whether any unmerged
        /// mergeable property remains.
        /// </summary>
        protected override bool CalculateMergeability()
        {
            if (IsDifference)
            {
                switch (MergeAction)
                {
                case MergeAction.Insert:
                    if ((Parent) != null && (!Parent.IsNonMatch || Parent.IsMerged))
                    {
                        return CanInsertOrDelete();
                    }
                    break;
                case MergeAction.Delete:
                    return CanInsertOrDelete();
                case MergeAction.Overwrite:
                    IsMerged = AreAllPropertyDifferencesMerged();
                    return TryGetMergeableProperties(out List<ComparisonPropertyDescriptor> mergeableProperties, out List<string> propertyNames);
                }
            }

            return false;
        }

        protected override string BuildMergeToolTip()
        {
            // The key embeds the enum name. For example, MergeAction.Delete reads
            // "ReportComparisonWindow_DeleteItemToolTipFormat", which is then formatted with the
            // item name or, failing that, the type name.
            var key = $"ReportComparisonWindow_{MergeAction}ItemToolTipFormat";
            var name = string.IsNullOrEmpty(MergeName) ? MergeTypeName : MergeName;

            return string.Format(ReportingResourceHelper.GetResourceString(key), name);
        }

        protected override string BuildMergeUndoRedoDescription()
        {
            // The first format passes "{0}" as an argument, which puts a placeholder back into the
            // key. For example, Insert gives "UndoRedo_Merge_Insert{0}Format". That placeholder is
            // then filled with "Item" or "NamedItem", giving "UndoRedo_Merge_InsertItemFormat"
            // (type name only) or "UndoRedo_Merge_InsertNamedItemFormat" (type name and name).
            var key = string.Format("UndoRedo_Merge_{0}{1}Format", MergeAction, "{0}");

            if (string.IsNullOrEmpty(MergeName))
            {
                key = string.Format(key, "Item");
                return string.Format(ReportingResourceHelper.GetResourceString(key), MergeTypeName);
            }

            key = string.Format(key, "NamedItem");
            return string.Format(ReportingResourceHelper.GetResourceString(key), MergeTypeName, MergeName);
        }

        /// <summary>
        /// Builds the document path for an item to be inserted. If the mapped item's document path root is a
        /// report-level parameter, setting, data source, data set or style, this method returns the document path
        /// using the index in the report's collection; otherwise the base class builds the path.
        /// </summary>
        /// <param name="targetReport">The report being compared and merged.</param>
        /// <param name="insertDocumentPath">
        /// When this method returns <see langword="true"/>, contains the document path for the item to be inserted;
        /// otherwise, <see langword="null"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the document path was created; otherwise, <see langword="false"/>.
        /// </returns>
        protected override bool TryBuildInsertDocumentPath(DesignReport targetReport, out string insertDocumentPath)
        {
            if (MergeAction == MergeAction.Insert)
            {
                string collection = null;

                // Only a path root below the report is considered, and only when
                // Mapping.TryGetPrevious finds no descriptor whose own design item is that same
                // root. A root type outside the five report collections leaves collection null,
                // and the base class builds the path.
                if (!(Mapping.DocumentPathRoot is DesignReport) &&
                    (!Mapping.TryGetPrevious(IsDocumentPathRootItem, out ComparisonItemDescriptor previous)))
                {
                    switch (Mapping.DocumentPathRoot)
                    {
                    case DesignReportParameter _:
                        collection = "DesignReportParameters";
                        break;
                    case DesignReportSettingDefinition _:
                        collection = "ReportSettingDefinitions";
                        break;
                    case DesignDataSourceDefn _:
                        collection = "DataSourceDefinitions";
                        break;
                    case DesignDataSetDefn _:
                        collection = "DataSetDefinitions";
                        break;
                    case DesignStyle _:
                        collection = "LocalStyles";
                        break;
                    }
                }

                if (!string.IsNullOrWhiteSpace(collection))
                {
                    // For example, inserting a data set after an existing data set that sits at
                    // index 2 of the target report gives "Report.DataSetDefinitions[3]". With no
                    // qualifying earlier item, the index is 0.
                    insertDocumentPath = string.Format("Report.{0}[{1}]", collection, GetInsertionIndex(targetReport));
                    return true;
                }
                else
                {
                    return base.TryBuildInsertDocumentPath(targetReport, out insertDocumentPath);
                }
            }

            // Only inserts need an insert path; every other action reports no path.
            insertDocumentPath = null;
            return false;
        }

        /// <summary>
        /// A null path root matches this item when its design item, or the mapped one, is the
        /// report itself. Otherwise a root matches when it is the same design item. Anything else
        /// is left to the base class.
        /// </summary>
        protected override bool IsDocumentPathRoot(BaseDesignItem pathRoot)
        {
            BaseDesignItem docItem = NodeOrMappedNode.DesignItem;

            if
            (
                (pathRoot == null && docItem is DesignReport) ||
                (docItem == pathRoot)
            )
            {
                return true;
            }

            return base.IsDocumentPathRoot(pathRoot);
        }

        protected override string BuildCorrectedPathElement(string pathElement, bool isLast)
        {
            // An element such as "TableRows[2]" is split into its name and index 2. An element
            // with no index part gives -1 and skips straight to the name handling below.
            if (DocumentPathHelper.TrySplitPathElement(pathElement, out string element, out int index) && index != -1)
            {
                // Try to correct the index to take into account the effects of the merges we've made. If an item's
                // been merged for insert, it will be created before the item with the index portion of the document
                // path, so we need to increment the index so the document path refers to the right item once
                // everything's in place. If an item's been merged for delete, it will be removed from the index
                // position in the document path, (possibly resulting in an invalid document path,) so we need to
                // decrement the index to take that into account as well.

                int correction = 0;

                if (isLast)
                {
                    // The item is the last element of the document path, so count the merged siblings of the same
                    // type that precede it in its parent.
                    foreach (var sibling in Parent.Children)
                    {
                        // Only siblings earlier in Parent.Children count. For example, two merged
                        // inserts and one merged delete of the same type before this item give a
                        // correction of +1, so "[3]" becomes "[4]".
                        if (sibling == this)
                        {
                            break;
                        }

                        // Only insert and delete merges affect indexing.
                        if
                        (
                            sibling is ComparisonItemDescriptor siblingItem &&
                            siblingItem.IsMerged &&
                            siblingItem.NodeOrMappedNode.TypeName == NodeOrMappedNode.TypeName
                        )
                        {
                            switch (siblingItem.MergeAction)
                            {
                            case MergeAction.Insert:
                                correction++;
                                break;

                            case MergeAction.Delete:
                                correction--;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // When an item is identified by its position in a table or matrix, the merge might have created
                    // or deleted the columns or rows that decide that position, which would throw off the indexing of
                    // the item in the document path.
                    if (TryFindIndexDecidingAncestor(out ComparisonItemDescriptor decidingAncestor, out Type indexDecidingType))
                    {
                        // Counts non-empty siblings of the deciding type and stops once the count
                        // passes the index. Merged inserts or deletes seen before that point
                        // adjust the correction. For example, with index 1 and columns [A,
                        // inserted empty X, B]: A counts 1, X adds +1, and B counts 2, which
                        // breaks before B's own merge state is checked, so "[1]" becomes "[2]". A
                        // merged deleted column is both counted and subtracts 1.
                        int indexableSiblingCount = 0;

                        foreach (var sibling in decidingAncestor.Children)
                        {
                            if (sibling is ComparisonItemDescriptor siblingItem)
                            {
                                var siblingItemType = siblingItem.NodeOrMappedNode.DesignItem.GetType();

                                if (siblingItemType == indexDecidingType)
                                {
                                    if (!(siblingItem.IsEmpty))
                                    {
                                        indexableSiblingCount++;

                                        if (indexableSiblingCount > index)
                                        {
                                            break;
                                        }
                                    }

                                    if (siblingItem.IsMerged)
                                    {
                                        switch (siblingItem.MergeAction)
                                        {
                                        case MergeAction.Insert:
                                            correction++;
                                            break;

                                        case MergeAction.Delete:
                                            correction--;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The index is clamped at zero. For example, index 0 with one earlier merged
                // delete would give -1 and becomes 0.
                index = Math.Max(0, index + correction);
                return string.Format("{0}[{1}]", element, index);
            }

            // An overwrite merge of the name property changes the name value, so the path element is fixed up here
            // with the merged name.
            if (Node != null &&
                Node.TryGetNameProperty(out ComparisonPropertyDescriptor nameProperty) &&
                nameProperty.IsMerged &&
                pathElement == nameProperty.DisplayValueCore)
            {
                return nameProperty.DisplayValue;
            }

            return base.BuildCorrectedPathElement(pathElement, isLast);
        }

        /// <summary>
        /// Walks the subtree breadth-first by appending each marked descriptor's children to a
        /// growing list, which avoids recursion. When a data source is inserted, only property
        /// descriptors (and their children) are marked merged. Child items under the data source
        /// keep their own merge state.
        /// </summary>
        private void ProcessHierarchyMerged()
        {
            IsMerged = true;

            if (Children != null)
            {
                // mergeAll is false only for an Insert whose counterpart design item is a
                // DesignDataSourceDefn.
                bool mergeAll = MergeAction != MergeAction.Insert || !(Mapping.Node.DesignItem is DesignDataSourceDefn);
                var descriptors = new List<ComparisonDescriptor>();
                descriptors.AddRange(Children);

                for (int i = 0; i < descriptors.Count; i++)
                {
                    var descriptor = descriptors[i];

                    if (mergeAll || descriptor is ComparisonPropertyDescriptor)
                    {
                        descriptor.IsMerged = true;

                        if (descriptor.Children != null)
                        {
                            descriptors.AddRange(descriptor.Children);
                        }
                    }
                }
            }
        }

        private bool CanInsertOrDelete()
        {
            var node = NodeOrMappedNode;

            // Groupings that are not dynamic can never be inserted or deleted on their own.
            if ((node.DesignItem is DesignColumnGrouping columnGrouping && !columnGrouping.IsDynamic) ||
                (node.DesignItem is DesignRowGrouping rowGrouping && !rowGrouping.IsDynamic))
            {
                return false;
            }

            // These are exact type comparisons, so a subclass of a listed type passes unless it is
            // listed too. Only DesignReportPart is tested with IsAssignableFrom, which excludes
            // every type derived from it. Anything under a default value or valid values list is
            // also excluded.
            var itemType = node.DesignItem.GetType();

            return
                itemType != typeof(DesignReport) &&
                itemType != typeof(DesignField) &&
                itemType != typeof(DesignSubtotal) &&
                itemType != typeof(DesignChartSeries) &&
                itemType != typeof(DesignCategoryGrouping) &&
                itemType != typeof(DesignSeriesGrouping) &&
                itemType != typeof(DesignTitle) &&
                itemType != typeof(DesignCategoryAxis) &&
                itemType != typeof(DesignValueAxis) &&
                itemType != typeof(DesignAxis) &&
                itemType != typeof(DesignPlotArea) &&
                itemType != typeof(DesignPlotStyle) &&
                !typeof(DesignReportPart).IsAssignableFrom(itemType) &&
                !node.DesignItem.TryFindAncestor(out DesignDefaultValue _) &&
                !node.DesignItem.TryFindAncestor(out DesignValidValues _);
        }

        /// <summary>
        /// Returns true only when at least one property difference exists and every one of them is
        /// merged. An item with no property differences gives false. This differs from
        /// AreDifferencesMerged, which gives true in that case and stops at the first item child.
        /// </summary>
        private bool AreAllPropertyDifferencesMerged()
        {
            bool hasDifferences = false;

            if (Children != null)
            {
                foreach (var child in Children)
                {
                    if (child is ComparisonPropertyDescriptor property && property.IsDifference)
                    {
                        hasDifferences = true;

                        if (!property.IsMerged)
                        {
                            return false;
                        }
                    }
                }
            }

            return hasDifferences;
        }

        /// <summary>
        /// Compares by reference, so an equal but separate design item does not match. An empty
        /// candidate never matches a non-null root.
        /// </summary>
        private bool IsDocumentPathRootItem(ComparisonItemDescriptor candidate)
        {
            return ReferenceEquals(candidate.Node?.DesignItem, Mapping.DocumentPathRoot);
        }

        /// <summary>
        /// Places the insert right after the nearest earlier existing or merged item of the root's
        /// type, found by name in the target report's collection. For example, a previous style
        /// found at index 4 gives 5. A name that is not found (-1), or a previous item of some
        /// other type, gives 0, the same as having no previous item.
        /// </summary>
        private int GetInsertionIndex(DesignReport targetReport)
        {
            if (this.TryGetPrevious(IsExistingOrMergedItemWithSameType, out ComparisonItemDescriptor previous))
            {
                int index = -1;

                switch (previous.NodeOrMappedNode.DesignItem)
                {
                case DesignReportParameter parameter:
                    index = targetReport.DesignReportParameters.IndexOf(parameter.Name);
                    break;
                case DesignReportSettingDefinition setting:
                    index = targetReport.ReportSettingDefinitions.IndexOf(setting.Name);
                    break;
                case DesignDataSourceDefn dataSource:
                    index = targetReport.DataSourceDefinitions.IndexOf(dataSource.Name);
                    break;
                case DesignDataSetDefn dataSet:
                    index = targetReport.DataSetDefinitions.IndexOf(dataSet.Name);
                    break;
                case DesignStyle style:
                    index = targetReport.LocalStyles.IndexOf(style.Name);
                    break;
                }

                return index + 1;
            }

            return 0;
        }

        /// <summary>
        /// For inserts only. A candidate qualifies when it is matched, or when it is a non-match
        /// that is either a merged empty slot or an unmerged orphan. It must also have exactly the
        /// runtime type of the mapped path root; a derived type does not qualify.
        /// </summary>
        private bool IsExistingOrMergedItemWithSameType(ComparisonItemDescriptor itemDescriptor)
        {
            if (MergeAction == MergeAction.Insert &&
                (!itemDescriptor.IsNonMatch || (itemDescriptor.IsMerged ? itemDescriptor.IsEmpty : itemDescriptor.IsOrphan)))
            {
                Type rootType = Mapping.DocumentPathRoot.GetType();
                Type itemType = itemDescriptor.NodeOrMappedNode.DesignItem.GetType();

                return itemType != null && itemType.Equals(rootType);
            }

            return false;
        }

        /// <summary>
        /// The parent item sets which sibling type decides positions. A table row is indexed by
        /// table columns, a matrix row or column grouping by matrix columns, and a row grouping by
        /// matrix rows. The grandparent must then be a table or matrix. Any other parent, or no
        /// table or matrix at that level, returns false and leaves the index uncorrected.
        /// </summary>
        private bool TryFindIndexDecidingAncestor(out ComparisonItemDescriptor ancestor, out Type indexDecidingType)
        {
            ancestor = null;
            indexDecidingType = null;

            var current = Parent as ComparisonItemDescriptor;

            if (current != null)
            {
                BaseDesignItem item = current.NodeOrMappedNode.DesignItem;

                if (item is DesignTableRow)
                {
                    indexDecidingType = typeof(DesignTableColumn);
                }
                else if (item is DesignMatrixRow || item is DesignColumnGrouping)
                {
                    indexDecidingType = typeof(DesignMatrixColumn);
                }
                else if (item is DesignRowGrouping)
                {
                    indexDecidingType = typeof(DesignMatrixRow);
                }
                else
                {
                    return false;
                }

                current = current.Parent as ComparisonItemDescriptor;

                // Rows of a table group are indexed against the columns of the table above the group.
                if (current != null && item is DesignTableRow && current.NodeOrMappedNode.DesignItem is DesignTableGroup)
                {
                    current = current.Parent as ComparisonItemDescriptor;
                }

                if (current != null)
                {
                    item = current.NodeOrMappedNode.DesignItem;

                    if (item is DesignTable || item is DesignMatrix)
                    {
                        ancestor = current;
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        #region Create
        /// <summary>
        /// Marks both the property and this item (through the inherited _isDifference field) as
        /// differences, so one differing property is enough to make the item a difference.
        /// </summary>
        internal void AddPropertyDifference(ComparisonPropertyDescriptor property)
        {
            _isDifference = true;
            property.IsDifference = true;

            AddChild(property);
        }

        /// <summary>
        /// Pairs the property with a new blank counterpart and adds that counterpart to the mapped
        /// item. This keeps both trees' property lists the same length and aligned row for row.
        /// Mapping must already be set, which CreateDescriptors does before it initialises
        /// properties.
        /// </summary>
        internal void AddNoMatchProperty(ComparisonPropertyDescriptor child)
        {
            child.Mapping = new ComparisonPropertyDescriptor();
            child.Mapping.Mapping = child;
            AddPropertyDifference(child);
            Mapping.AddPropertyDifference(child.Mapping);
        }

        private void ResetPropertyDescriptors()
        {
            // An empty descriptor has no node properties to reset; its properties come from the
            // other side through AddNoMatchProperty.
            if (_node != null)
            {
                var nodeProperties = _node.PropertyDescriptors;

                foreach (var property in nodeProperties)
                {
                    property.Reset();
                }
            }
        }

        /// <summary>
        /// Gets the mergeable properties of an overwrite merge, and their merge names.
        /// </summary>
        /// <param name="mergeableProperties">
        /// When this method returns <see langword="true"/>, contains the mergeable properties of an overwrite merge;
        /// otherwise, <see langword="null"/>.
        /// </param>
        /// <param name="propertyNames">
        /// When this method returns <see langword="true"/>, contains the merge names of the mergeable properties of an
        /// overwrite merge; otherwise, <see langword="null"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the item has mergeable properties; otherwise, <see langword="false"/>.
        /// </returns>
        private bool TryGetMergeableProperties
        (
            out List<ComparisonPropertyDescriptor> mergeableProperties,
            out List<string> propertyNames
        )
        {
            mergeableProperties = null;
            propertyNames = null;

            // The lists are created on the first hit only, so both outputs stay null exactly when
            // the method returns false.
            bool mergeablePropertiesIsNull = true;

            if (Children != null)
            {
                foreach (var child in Children)
                {
                    if (child is ComparisonPropertyDescriptor property)
                    {
                        // A property already merged, or one with CanMerge false, is left out. For
                        // example, Value (mergeable) and Color (already merged) give only Value.
                        if (property.CanMerge && (!property.IsMerged))
                        {
                            if (mergeablePropertiesIsNull)
                            {
                                mergeableProperties = new List<ComparisonPropertyDescriptor>();
                                propertyNames = new List<string>();

                                mergeablePropertiesIsNull = false;
                            }

                            mergeableProperties.Add(property);
                            propertyNames.Add(property.MergeName);
                        }
                    }
                    else
                    {
                        // Property descriptors come before item children, so the first item child
                        // ends the scan.
                        break;
                    }
                }
            }

            return !(mergeablePropertiesIsNull);
        }

        /// <summary>
        /// Determines whether all the differences between matched children of the element are merged.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if all the property differences on the element are merged;
        /// otherwise <see langword="false" />.
        /// </returns>
        private bool AreDifferencesMerged()
        {
            if (Children != null)
            {
                foreach (var child in Children)
                {
                    if (child is ComparisonPropertyDescriptor property)
                    {
                        if (property.IsDifference && (!property.IsMerged))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // An item with no children, or only merged property differences, counts as merged
            // here.
            return true;
        }

        #region DoDelete

        /// <summary>
        /// Deletes the target item in the way its type or container requires. The first matching
        /// branch wins, so layout items are handled before report-level collections and before
        /// table or matrix children. After a successful removal, SelectableItem is usually set to
        /// the report or to the nearest visual container.
        /// </summary>
        private void DoDelete(MergeTarget target, List<string> errors)
        {
            if (target.Item is LayoutDesignItem designItem)
            {
                switch (designItem.DesignParent)
                {
                // A layout item inside a table cell is removed by having its row replace the
                // deleted cell. A cell outside a row deletes the item directly.
                case DesignTableCell tableCell:
                    if (tableCell.DesignParent is DesignTableRow row)
                    {
                        row.ReplaceDeletedCell(tableCell);
                    }
                    else
                    {
                        designItem.Delete();
                    }

                    break;

                case DesignStaticRow _:
                case DesignStaticColumn _:
                case DesignSubtotal _:
                case DesignCorner _:
                case DesignMatrixCell _:
                case DesignDynamicColumns _:
                case DesignDynamicRows _:
                    // Inside these matrix and static structures the item is swapped for a textbox
                    // instead of being removed. A parent without a DesignItems property is left
                    // unchanged, and no error is added.
                    if (designItem.DesignParent.TryGetNamedProperty("DesignItems", out DesignItems designItems))
                    {
                        designItems.ReplaceWithTextbox(designItem);
                    }

                    break;

                default:
                    designItem.Delete();
                    break;
                }
            }
            else if (target.Item is DesignReportParameter parameter)
            {
                target.Report.DesignReportParameters.RemoveParameter(parameter);

                target.Report.OnPropertyChanged("DesignReportParameters");
                SelectableItem = target.Report;
            }
            else if (target.Item is DesignReportSettingDefinition setting)
            {
                target.Report.ReportSettingDefinitions.Remove(setting.Name);
                target.Report.ReportSettingDefinitions.UpdateItemsReportSettingDefinitions();

                target.Report.OnPropertyChanged("ReportSettingDefinitions");
                SelectableItem = target.Report;
            }
            else if (target.Item is DesignDataSourceDefn dataSource)
            {
                // Data sets that use this source are removed by source name first, and then the
                // source itself is removed.
                target.Report.DataSetDefinitions.RemoveBySource(dataSource.Name);
                target.Report.DataSourceDefinitions.Remove(dataSource);
            }
            else if (target.Item is DesignDataSetDefn dataSet)
            {
                target.Report.DataSetDefinitions.Remove(dataSet);
            }
            else if (target.Item is DesignStyle style)
            {
                // Only preset styles are removed this way; any other style is reported as an
                // unknown child.
                if (style.IsPreset)
                {
                    target.Report.LocalStyles.Remove(style.Name);
                    SelectableItem = target.Report;
                }
                else
                {
                    errors.Add(target.BuildUnknownChildDeleteErrorMessage());
                }
            }
            else if (target.Parent is DesignTable table)
            {
                switch (target.Item)
                {
                case DesignTableColumn column:
                    column.Delete();
                    break;

                // Columns and groups remove themselves, while filters and precalculated values are
                // removed from the target's own collection. Any other child of a table is reported
                // as unknown.
                case DesignTableGroup group:
                    group.Delete();
                    break;

                // N.B. We don't have to check whether the parameters belong in this collection, because they're black boxes.
                case DesignFilter _:
                case DesignPrecalculatedValue _:
                    this.RemoveNodeFromCollection(target, errors);
                    break;

                default:
                    errors.Add(target.BuildUnknownChildDeleteErrorMessage());
                    break;
                }

                if (errors.Count == 0)
                {
                    SelectableItem = table;
                }
            }
            else if (target.Parent is DesignTablePart tablePart)
            {
                switch (target.Item)
                {
                case DesignTableRow row:
                    row.Delete();
                    break;

                case DesignSortBy _:
                case DesignPrecalculatedValue _:
                    this.RemoveNodeFromCollection(target, errors);
                    break;

                case DesignGrouping _:
                    // A table part's grouping is not removed. It is replaced with a newly created,
                    // empty DesignGrouping set back into the same property.
                    var grouping = LormeNix.Reporting.DesignerModel.Helpers.RdlPersistenceHelper.CreateNode(tablePart, typeof(LormeNix.Reporting.DesignerModel.Facade.DesignGrouping)) as LormeNix.Reporting.DesignerModel.Facade.DesignGrouping;

                    if (grouping != null)
                    {
                        tablePart.SetNamedProperty(target.PropertyName, grouping);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_DeleteFailedError"));
                    }

                    break;

                default:
                    errors.Add(target.BuildUnknownChildDeleteErrorMessage());
                    break;
                }

                // The selection becomes the table part's nearest visual ancestor, if one exists.
                if ((errors.Count == 0) && (tablePart.TryFindAncestor(out VisualDesignItem parent)))
                {
                    SelectableItem = parent;
                }
            }
            else if (target.Parent is DesignMatrix matrix)
            {
                switch (target.Item)
                {
                case DesignMatrixColumn column:
                    matrix.RemoveColumn(column);
                    break;

                case DesignMatrixRow row:
                    matrix.RemoveRow(row);
                    break;

                // A grouping that is not dynamic gives a specific error and is never removed.
                case DesignColumnGrouping columnGrouping:
                    if (columnGrouping.IsDynamic)
                    {
                        matrix.RemoveColumnGrouping(columnGrouping);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_StaticColumnGroupingDeleteError"));
                    }

                    break;

                case DesignRowGrouping rowGrouping:
                    if (rowGrouping.IsDynamic)
                    {
                        matrix.RemoveRowGrouping(rowGrouping);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_StaticRowGroupingDeleteError"));
                    }

                    break;

                // N.B. We don't have to check whether the parameters belong in these collections, because they're black boxes.
                case DesignFilter _:
                case DesignPrecalculatedValue _:
                    this.RemoveNodeFromCollection(target, errors);
                    break;

                default:
                    errors.Add(target.BuildUnknownChildDeleteErrorMessage());
                    break;
                }

                if (errors.Count == 0)
                {
                    SelectableItem = matrix;
                }
            }
            else if (target.PropertyValue is IDocumentNodeCollection)
            {
                // General collection case: the item is removed by its node index, and the
                // selection becomes the nearest visual item up the path.
                this.RemoveNodeFromCollection(target, errors);
                if (errors.Count == 0)
                {
                    SelectableItem = GetSelectableAncestor(target.Parent);
                }
            }
            else if (target.PropertyValue is IDocumentNamedCollection namedCollection)
            {
                // A named collection removes the item by its DocumentNodeName.
                namedCollection.RemoveNamed(target.Item.DocumentNodeName);
                if (errors.Count == 0)
                {
                    SelectableItem = GetSelectableAncestor(target.Parent);
                }
            }
            else if (target.Parent is BaseDesignItem parent &&
                     LormeNix.Reporting.DesignerModel.Helpers.RdlPersistenceHelper.CreateNode(parent, target.Item.GetType()) is BaseDesignItem origItem)
            {
                // A singleton property is reset to a newly created node.
                parent.SetNamedProperty(target.PropertyName, origItem);
                // The selection is the parent itself if it is visual, otherwise its nearest visual
                // ancestor.
                if (parent.TryFindAncestorOrCurrent(out VisualDesignItem sel))
                {
                    SelectableItem = sel;
                }
            }
            else
            {
                // Reached when nothing above knew how to remove the item.
                errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_DeleteFailedError"));
            }
        }

        #endregion

        #region DoInsert

        /// <summary>
        /// Inserts a copy of the counterpart's design item into the target. The copy is made either
        /// by passing the serialised node to the container's own insert method or by
        /// TryCreateNewItem. Dispatch follows target.Parent, positions come from target.ValueIndex,
        /// and SelectableItem is set to the inserted item or its container.
        /// </summary>
        private void DoInsert(MergeTarget target, List<string> errors)
        {
            var item = Mapping.Node.DesignItem;

            switch (target.Parent)
            {
            case DesignTable table:
                switch (item)
                {
                case DesignTableColumn column:
                    SelectableItem = table.InsertColumnAt(
                        target.ValueIndex,
                        DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(column));
                    break;

                case DesignTableGroup group:
                    // Table groups are checked against the table's column count before copying. A
                    // failed check has already added its own error.
                    if (ValidateRequiredColumns(@group, table, errors))
                    {
                        if (TryCreateNewItem(table, group, out DesignTableGroup newGroup))
                        {
                            SelectableItem = newGroup;
                            // The copy is selected, added to the table's groups, and the table is
                            // told its layout changed.
                            table.Groups.Add(newGroup);
                            table.OnLayoutChanged();
                        }
                        else
                        {
                            errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                        }
                    }

                    break;

                // N.B. We don't have to check whether the parameters belong in these collections, because they're black boxes.
                case DesignFilter _:
                case DesignPrecalculatedValue _:
                    if (target.PropertyValue is IDocumentNodeCollection docNodeCol && TryCreateNewItem(table, item, out BaseDesignItem newDesignItem))
                    {
                        SelectableItem = table;
                        docNodeCol.InsertNodeAt(target.ValueIndex, newDesignItem);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                    }

                    break;

                default:
                    errors.Add(target.BuildUnknownChildInsertErrorMessage());
                    break;
                }

                break;

            case DesignTablePart tablePart:
                // Find the table we are inserting rows or groups into
                if (!tablePart.TryFindAncestor(out DesignTable parentTable))
                {
                    errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_TableRowNoTableError"));
                    break;
                }

                switch (item)
                {
                case DesignTableRow row:
                    if (ValidateRequiredColumns(row, parentTable, errors))
                    {
                        SelectableItem = tablePart.InsertRow(target.ValueIndex, DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(row));
                    }

                    break;

                // N.B. We don't have to check whether the parameters belong in these collections, because they're black boxes.
                case DesignSortBy _:
                case DesignPrecalculatedValue _:
                    if (target.PropertyValue is IDocumentNodeCollection itemCollection && TryCreateNewItem(tablePart, item, out BaseDesignItem docNode))
                    {
                        itemCollection.InsertNodeAt(target.ValueIndex, docNode);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                    }

                    break;

                case DesignGrouping _:
                    if (TryCreateNewItem(tablePart, item, out BaseDesignItem newNode))
                    {
                        tablePart.SetNamedProperty(target.PropertyName, newNode);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                    }
                    break;

                default:
                    errors.Add(target.BuildUnknownChildInsertErrorMessage());
                    break;
                }

                // Sort, precalculated value and grouping inserts do not set a selection, so the
                // nearest visual ancestor is used.
                if ((errors.Count == 0) && (SelectableItem == null) && tablePart.TryFindAncestor(out VisualDesignItem ancestor))
                {
                    SelectableItem = ancestor;
                }

                break;

            case DesignMatrix matrix:
                switch (item)
                {
                case DesignMatrixColumn column:
                    SelectableItem
                    = matrix.InsertColumn(target.ValueIndex, DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(column));
                    break;

                case DesignMatrixRow row:
                    // For example, a matrix with 3 columns rejects a row with 2 cells; the error
                    // text gets the matrix name, 3 and 2.
                    if (row.MatrixCells.Count == matrix.MatrixColumns.Count)
                    {
                        SelectableItem = matrix.InsertRow(target.ValueIndex, DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(row));
                    }
                    else
                    {
                        errors.Add(string.Format(
                            ReportingResourceHelper.GetResourceString("DesignerModel_Merge_MatrixRowColumnsErrorFormat"),
                            matrix.Name, matrix.MatrixColumns.Count, row.MatrixCells.Count));
                    }

                    break;

                case DesignColumnGrouping columnGrouping:
                    SelectableItem = matrix.InsertColumnGrouping(target.ValueIndex,
                                                                 DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(
                                                                     columnGrouping));
                    break;

                case DesignRowGrouping rowGrouping:
                    SelectableItem = matrix.InsertRowGrouping(target.ValueIndex,
                                                              DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(
                                                                  rowGrouping));
                    break;

                // N.B. We don't have to check whether the parameters belong in these collections, because they're black boxes.
                case DesignFilter _:
                case DesignPrecalculatedValue _:
                    if (target.PropertyValue is IDocumentNodeCollection docNodeCol && TryCreateNewItem(matrix, item, out BaseDesignItem newDesignItem))
                    {
                        SelectableItem = matrix;
                        docNodeCol.InsertNodeAt(target.ValueIndex, newDesignItem);
                    }
                    else
                    {
                        errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                    }

                    break;

                default:
                    errors.Add(target.BuildUnknownChildInsertErrorMessage());
                    break;
                }

                break;

            default:
                // A preset style is copied under the report's style manager and given a name not
                // yet used by the local styles. It is then inserted at ValueIndex, and the report
                // is selected.
                if (
                        (item is DesignStyle) &&
                        ((DesignStyle)item).IsPreset &&
                        TryCreateNewItem(target.Report.DesignStyleManager, (DesignStyle)item, out DesignStyle newStyle)
                    )
                {

                    if (((DesignStyle)item).IsPreset)
                    {
                        newStyle.Name =
                            GenerateUniqueName(newStyle.Name, target.Report.LocalStyles.ContainsKey);
                        target.Report.LocalStyles.InsertStyle(target.ValueIndex, newStyle);
                        target.Report.OnPropertyChanged("LocalStyles");
                        SelectableItem = target.Report;
                        break;
                    }

                    errors.Add(target.BuildUnknownChildInsertErrorMessage());
                }
                else if (TryGetDesignParent(target.Parent, out BaseDesignItem parent) && TryCreateNewItem(parent, item, out BaseDesignItem newItem))
                {
                    if (target.Parent is DesignItems items)
                    {
                        if (newItem is LayoutDesignItem newLayoutItem)
                        {
                            LayoutDesignItem placeholder = null;

                            // If the parent sizes itself to its layout items, its first item is a placeholder, which
                            // is deleted once the merged item is in place so the parent's constraints still hold.
                            if
                            (
                                ObservableItem.IsSizingLayoutItemParent(items.DesignParent) &&
                                items.Count > 0
                            )
                            {
                                placeholder = items[0];
                            }

                            // The item is placed relative to the DocumentNodeName of the nearest
                            // earlier sibling that exists or was merged, or null when there is
                            // none.
                            items.InsertNamed(GetPreviousItemName(), newLayoutItem);

                            if (placeholder != null)
                            {
                                placeholder.Delete();

                                // If the placeholder happens to have the same name as the item being merged, we'll
                                // have renamed the merged item, so change it back.
                                if ((item is LayoutDesignItem oldLayoutItem) && placeholder.Name == oldLayoutItem.Name)
                                {
                                    newLayoutItem.Name = oldLayoutItem.Name;
                                }
                            }

                            // Both the parent and its own visual parent are notified, so both
                            // refresh their item and visual child lists before the page layout is
                            // recalculated.
                            if (items.DesignParent is VisualDesignItem changedParent)
                            {
                                changedParent.OnPropertyChanged("DesignItems");
                                changedParent.OnPropertyChanged("VisualChildren");

                                if (changedParent.DesignParent is VisualDesignItem changedParentParent)
                                {
                                    changedParentParent.OnPropertyChanged("DesignItems");
                                    changedParentParent.OnPropertyChanged("VisualChildren");
                                }
                            }

                            target.Report.RefreshPageLayout();
                        }
                        else
                        {
                            errors.Add(target.BuildUnknownChildInsertErrorMessage());
                        }
                    }
                    else if (newItem is DesignReportParameter parameter)
                    {
                        // The parameter is renamed if its name is taken. For example, "Year"
                        // becomes "Year1", or "Year2" if "Year1" is also taken. It is then
                        // inserted at ValueIndex.
                        parameter.Name = GenerateUniqueName(parameter.Name, target.Report.DesignReportParameters.ContainsReportParameter);
                        target.Report.DesignReportParameters.InsertParameter(target.ValueIndex, parameter);
                        target.Report.OnPropertyChanged("DesignReportParameters");
                    }
                    else if (newItem is DesignReportSettingDefinition setting)
                    {
                        setting.Name = GenerateUniqueName(setting.Name, target.Report.ReportSettingDefinitions.ContainsKey);
                        target.Report.ReportSettingDefinitions.InsertSetting(target.ValueIndex, setting);
                        target.Report.OnPropertyChanged("ReportSettingDefinitions");
                    }
                    else
                    {
                        // Remaining items go into a node collection at ValueIndex, with data
                        // source and data set names made unique first. Failing that, they go into
                        // a named collection, or into a single valued property. The design parent
                        // is notified of the target property afterwards.
                        if (target.PropertyValue is IDocumentNodeCollection col)
                        {
                            if (newItem is DesignDataSourceDefn dataSource)
                            {
                                dataSource.Name = GenerateUniqueName(dataSource.Name, target.Report.DataSourceDefinitions.ContainsName);
                            }
                            else if (newItem is DesignDataSetDefn dataSet)
                            {
                                dataSet.Name = GenerateUniqueName(dataSet.Name, target.Report.DataSetDefinitions.ContainsNamedDataSet);
                            }

                            col.InsertNodeAt(target.ValueIndex, newItem);
                        }
                        else if (target.Parent is IDocumentNamedCollection namedCol)
                        {
                            namedCol.InsertNamed(GetPreviousItemName(), newItem);
                        }
                        else if (target.HasValidProperty)
                        {
                            target.Parent.SetNamedProperty(target.PropertyName, newItem);
                        }
                        else
                        {
                            errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_InsertFailedError"));
                        }

                        parent.OnPropertyChanged(target.PropertyName);
                    }

                    // Parameter, setting and other inserts select the new item, or its nearest
                    // visual ancestor.
                    if (newItem.TryFindAncestorOrCurrent(out VisualDesignItem sel))
                    {
                        SelectableItem = sel;
                    }
                }
                else
                {
                    errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_CreateInsertItemError"));
                }

                break;
            }
        }

        /// <summary>
        /// Checks the given node first and then each PathNodeParent in turn. Returns null if no
        /// visual item is found on the way to the top.
        /// </summary>
        private VisualDesignItem GetSelectableAncestor(IDocumentPathNode parent)
        {
            IDocumentPathNode current = parent;

            while (current != null)
            {
                var vdi = current as VisualDesignItem;
                if (vdi != null)
                {
                    return vdi;
                }

                current = current.PathNodeParent;
            }

            return null;
        }

        /// <summary>
        /// Scans Parent.Children backwards, skipping everything from the end up to and including
        /// this descriptor. It then takes the first earlier item that is non-empty or merged.
        /// Reaching a property descriptor stops the scan, since properties come before items. For
        /// example, [property, A, empty unmerged B, this] returns A's name. The first item returns
        /// null.
        /// </summary>
        private string GetPreviousItemName()
        {
            if ((Parent != null) && Parent.Children != null)
            {
                ComparisonItemDescriptor previous = null;
                var passedThis = false;

                for (var i = Parent.Children.Count - 1; i >= 0; i--)
                {
                    if (passedThis == false)
                    {
                        passedThis = Parent.Children[i] == this;
                        continue;
                    }

                    if (Parent.Children[i] is ComparisonItemDescriptor item)
                    {
                        if (!(item.IsEmpty) || item.IsMerged)
                        {
                            previous = item;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (previous != null)
                {
                    return previous.NodeOrMappedNode.DesignItem.DocumentNodeName;
                }
            }

            return null;
        }

        #endregion

        #endregion
        #region Create

        /// <summary>
        /// Cross matches are split and the edges sorted for display first; reassigning edges only
        /// changes the local reference. Each edge then yields a mapped left and right pair, which
        /// is placed in the trees relative to the previous pair. The first edge's pair becomes the
        /// two roots.
        /// </summary>
        internal static void CreateDescriptors(List<Edge> edges, out ComparisonItemDescriptor leftRoot, out ComparisonItemDescriptor rightRoot)
        {
            edges = Edge.SplitCrossMatches(edges);
            edges = Edge.SortEdgesForDisplay(edges);

            leftRoot = null;
            rightRoot = null;

            ComparisonItemDescriptor currentLeft = null;
            ComparisonItemDescriptor currentRight = null;

            foreach (var e in edges)
            {
                CreateDescriptors(e, out ComparisonItemDescriptor nextLeft, out ComparisonItemDescriptor nextRight);

                // The first pair has no previous pair to hang under, so it is left unparented as
                // the roots.
                if ((currentLeft != null) && (currentRight != null))
                {
                    AssignParents(currentLeft, currentRight, nextLeft, nextRight);
                }

                // Properties are attached right after parenting and before any later edge adds
                // item children, so every descriptor's property children come before its item
                // children.
                InitialisePropertyDescriptors(nextLeft, nextRight);

                if ((leftRoot == null) && (rightRoot == null))
                {
                    leftRoot = nextLeft;
                    rightRoot = nextRight;
                }

                currentLeft = nextLeft;
                currentRight = nextRight;
            }

            leftRoot.Label();
            rightRoot.Label();
        }

        private static void CreateDescriptors(Edge edge, out ComparisonItemDescriptor left, out ComparisonItemDescriptor right)
        {
            // Either side of an edge may be null, which gives an empty descriptor on that side.
            left = new ComparisonItemDescriptor(edge.Left);
            right = new ComparisonItemDescriptor(edge.Right);

            left.Mapping = right;
            right.Mapping = left;
        }

        /// <summary>
        /// Searches upward from the previous pair on each side for the descriptor holding the new
        /// node's parent. The new pair is added under that parent and its mapped counterpart, so
        /// both trees stay aligned. When both sides find a parent, the deeper one wins. For
        /// example, a left parent at depth 3 beats a right parent at depth 2, and the right node
        /// then goes under that parent's mapping.
        /// </summary>
        private static void AssignParents(
            ComparisonItemDescriptor currentLeft,
            ComparisonItemDescriptor currentRight,
            ComparisonItemDescriptor nextLeft,
            ComparisonItemDescriptor nextRight)
        {
            var leftParented = TryFindParent(nextLeft, currentLeft, out ComparisonItemDescriptor parentLeft);
            var rightParented = TryFindParent(nextRight, currentRight, out ComparisonItemDescriptor parentRight);

            if (leftParented && rightParented)
            {
                if (parentLeft.Depth > parentRight.Depth)
                {
                    parentLeft.AddChild(nextLeft);
                    parentLeft.Mapping.AddChild(nextRight);
                }
                else
                {
                    parentRight.AddChild(nextRight);
                    parentRight.Mapping.AddChild(nextLeft);
                }
            }
            else if (leftParented)
            {
                parentLeft.AddChild(nextLeft);
                parentLeft.Mapping.AddChild(nextRight);
            }
            else if (rightParented)
            {
                parentRight.AddChild(nextRight);
                parentRight.Mapping.AddChild(nextLeft);
            }
            else
            {
                var isAssiged = false;
                // If there's a no match, then we can use the depth of the outermost item to tell us what the correct
                // placements should be
                if (nextLeft.Node == null)
                {
                    // With no node on the left, the right node's depth decides the placement.
                    // Starting from the previous right descriptor, the walk climbs while the depth
                    // is at least that value. For example, a node of depth 3 climbs past
                    // descriptors at depth 3 or more and stops at depth 2.
                    var nextRightDepth = nextRight.Node.GetDepth();
                    ComparisonItemDescriptor parent = currentRight;

                    while ((parent != null) && parent.Depth >= nextRightDepth)
                    {
                        parent = parent.Parent as ComparisonItemDescriptor;
                    }

                    if (parent != null)
                    {
                        parent.AddChild(nextRight);
                        parent.Mapping.AddChild(nextLeft);
                        isAssiged = true;
                    }
                }
                else if (nextRight.Node == null)
                {
                    var nextLeftDepth = nextLeft.Node.GetDepth();

                    ComparisonItemDescriptor parent = currentLeft;

                    while ((parent != null) && parent.Depth >= nextLeftDepth)
                    {
                        parent = parent.Parent as ComparisonItemDescriptor;
                    }

                    if (parent != null)
                    {
                        parent.AddChild(nextLeft);
                        parent.Mapping.AddChild(nextRight);
                        isAssiged = true;
                    }
                }

                if (!(isAssiged))
                {
                    // Fall back on the current items as the parents
                    currentLeft.AddChild(nextLeft);
                    currentRight.AddChild(nextRight);
                }
            }
        }

        /// <summary>
        /// Climbs from the given descriptor to the first one whose node index equals the index of
        /// the child node's parent, skipping empty descriptors. Returns false for an empty child,
        /// for a child node with no parent, or when the top of the tree is reached without a match.
        /// </summary>
        private static bool TryFindParent(ComparisonItemDescriptor child, ComparisonItemDescriptor descriptor, out ComparisonItemDescriptor parent)
        {
            parent = null;

            if (child.Node != null)
            {
                if (child.Node.Parent != null)
                {
                    parent = descriptor;

                    while
                        (
                            (parent != null) &&
                            (parent.Node == null || parent.Node.Index != child.Node.Parent.Index)
                        )
                    {
                        parent = parent.Parent as ComparisonItemDescriptor;
                    }
                }
            }

            return parent != null;
        }

        private static void InitialisePropertyDescriptors(ComparisonItemDescriptor left, ComparisonItemDescriptor right)
        {
            left.ResetPropertyDescriptors();
            right.ResetPropertyDescriptors();

            // When one side has no node, every property on the other side becomes a no-match
            // paired with a blank counterpart.
            if (left.Node == null)
            {
                foreach (var property in right.Node.PropertyDescriptors)
                {
                    right.AddNoMatchProperty(property);
                }
            }
            else if (right.Node == null)
            {
                foreach (var property in left.Node.PropertyDescriptors)
                {
                    left.AddNoMatchProperty(property);
                }
            }
            else
            {
                // Walks the right properties with j marking the next unconsumed left property. For
                // example, with left keys [A, B, C, D] and right keys [B, X, D]: B matches index
                // 1, so A becomes a no-match and j becomes 2. X has no left match. D matches index
                // 3, so C becomes a no-match and j becomes 4. The final loop then has nothing
                // left.
                var j = 0;

                // Walk the right properties in order, matching each to the left property with the same key; left
                // properties skipped over on the way have no match.
                foreach (var property in right.Node.PropertyDescriptors)
                {
                    var value = left.Node.PropertyKeys.IndexOf(property.NameKey);
                    
                    if (value < 0)
                    {
                        // This property doesn't appear on the left.
                        right.AddNoMatchProperty(property);
                        continue;
                    }

                    // Add the left properties that have no match on the right
                    for (; j < value; j++)
                    {
                        left.AddNoMatchProperty(left.Node.PropertyDescriptors[j]);
                    }

                    // Map the matching properties to each other
                    var mappedProperty = left.Node.PropertyDescriptors[j];
                    property.Mapping = mappedProperty;
                    mappedProperty.Mapping = property;

                    // Matching properties are mapped to each other either way. Only when their
                    // values differ are both recorded as differences, which also marks both items.
                    if (!ComparisonNode.AreValuesEqual(property.Value, mappedProperty.Value))
                    {
                        right.AddPropertyDifference(property);
                        left.AddPropertyDifference(mappedProperty);
                    }
                    else
                    {
                        right.AddChild(property);
                        left.AddChild(mappedProperty);
                    }

                    j++;
                }

                // Add missing properties
                for (; j < left.Node.PropertyKeys.Count; j++)
                {
                    left.AddNoMatchProperty(left.Node.PropertyDescriptors[j]);
                }
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Removes the item from the target's node collection by its node index. If the item is not
        /// found (-1), or the value is not a node collection, the delete-failed error is added.
        /// </summary>
        private void RemoveNodeFromCollection(MergeTarget target, List<string> errors)
        {
            var errorMessage = ReportingResourceHelper.GetResourceString("DesignerModel_Merge_DeleteFailedError");

            if (target.PropertyValue is IDocumentNodeCollection docCollection)
            {
                var itemIndex = docCollection.GetNodeIndex(target.Item);

                if (itemIndex != -1)
                {
                    docCollection.RemoveNodeAt(itemIndex);

                    // Only an ObservableItem parent can be notified of the changed property.
                    if (target.Parent is ObservableItem item)
                    {
                        item.OnPropertyChanged(target.PropertyName);
                    }
                }
                else
                {
                    errors.Add(errorMessage);
                }
            }
            else
            {
                errors.Add(errorMessage);
            }
        }

        /// <summary>
        /// Returns true and adds nothing when the check passes or the group has no rows. On failure
        /// the row overload has already added the error.
        /// </summary>
        private static bool ValidateRequiredColumns(DesignTableGroup group, DesignTable newParent, List<string> errors)
        {
            // Validate against the first header row, or failing that the first footer row...
            if (group.Header.TableRows.Count > 0)
            {
                return ValidateRequiredColumns(group.Header.TableRows[0], newParent, errors);
            }
            else if (group.Footer.TableRows.Count > 0)
            {
                return ValidateRequiredColumns(group.Footer.TableRows[0], newParent, errors);
            }

            // ... and a group without rows needs no validation.
            return true;
        }

        /// <summary>
        /// Adds up the column spans of the row's cells and compares the total with the table's
        /// column count. For example, spans 1, 2 and 1 give 4, which a 3-column table rejects with
        /// an error naming the table, 3 and 4.
        /// </summary>
        private static bool ValidateRequiredColumns(DesignTableRow row, DesignTable newParent, List<string> errors)
        {
            var columnSpan = 0;

            foreach (var cell in row.DesignTableCells)
            {
                columnSpan += cell.ColumnSpan;
            }

            if (columnSpan != newParent.Columns.Count)
            {
                errors.Add(string.Format(
                    ReportingResourceHelper.GetResourceString("DesignerModel_Merge_TableRowColumnsErrorFormat"),
                    newParent.Name, newParent.Columns.Count, columnSpan));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes a deep copy by serialising the source and deserialising it under the new parent as
        /// the source's runtime type. A result that is null or not a T gives false with a null
        /// output.
        /// </summary>
        private static bool TryCreateNewItem<T>(BaseDesignItem parent, T itemToCopy, out T newItem)
            where T : BaseDesignItem
        {
            if (LormeNix.Reporting.DesignerModel.Helpers.RdlPersistenceHelper.DeserializeNode
                (
                    parent,
                    itemToCopy.GetType(),
                    LormeNix.Reporting.DesignerModel.Helpers.RdlPersistenceHelper.SerializeNode(itemToCopy)
                ) is T item)
            {
                newItem = item;
                return true;
            }
            else
            {
                newItem = null;
                return false;
            }
        }

        /// <summary>
        /// The base name is kept if it is free. Otherwise a counter from 1 is appended without a
        /// separator until the name is unused. For example, with "Style" and "Style1" taken, the
        /// result is "Style2".
        /// </summary>
        private static string GenerateUniqueName(string baseName, Predicate<string> isNameUsed)
        {
            var uniqueName = baseName;
            var uniquenessCounter = 1;

            while (isNameUsed(uniqueName))
            {
                uniqueName = baseName + (uniquenessCounter++).ToString();
            }

            return uniqueName;
        }

        /// <summary>
        /// Finds the design parent for a node by searching the parent hierarchy for a design item.
        /// </summary>
        /// <param name="pathNode">Node for which the design parent is being sought.</param>
        /// <param name="parent">
        /// When this method returns a <see langword="true" />, contains the design parent;
        /// otherwise, <see langword="null" />.
        /// </param>
        /// <returns><see langword="true" /> if the node has a design parent; otherwise, <see langword="false" />.</returns>
        private static bool TryGetDesignParent(IDocumentPathNode pathNode, out BaseDesignItem parent)
        {
            // The given node itself is checked first, so a BaseDesignItem passed in is returned as
            // its own design parent.
            var current = pathNode;

            while (current != null)
            {
                if (current is BaseDesignItem item)
                {
                    parent = item;
                    return true;
                }

                current = current.PathNodeParent;
            }

            parent = null;
            return false;
        }

        #endregion

        #endregion
    }
}
