using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using System;
using System.ComponentModel;
using System.Reflection;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// Provides mergeable document-path target data, including the resolved item, the
    /// parent/property location used to write merged values back to the report,
    /// and helper methods for default-value, error-message, and dirty-update handling.
    /// </summary>
    internal class MergeTarget
    {
        private readonly DesignReport _report;
        private readonly BaseDesignItem _root;
        private readonly string _documentPath;
        private readonly IDocumentPathNode _item;
        private readonly IDocumentPathNode _parent;
        private readonly string _propertyName;
        private readonly int _valueIndex;
        private readonly object _propertyValue;

        /// <summary>
        /// Initialises a new instance of the <see cref="MergeTarget"/> class using the supplied
        /// report, selected root document item, and document path.
        /// </summary>
        /// <param name="report">
        /// The report that owns the mergeable target.
        /// </param>
        /// <param name="root">
        /// The root document item from which the merge path was selected.
        /// </param>
        /// <param name="documentPath">
        /// The document path to the mergeable target within the selected root.
        /// </param>
        /// <remarks>
        /// The constructor resolves the target node, when available, and determines the parent node
        /// and property name/value pair used by the rest of the merge workflow.
        /// </remarks>
        internal MergeTarget(DesignReport report, BaseDesignItem root, string documentPath)
        {
            this._report = report;
            this._root = root;
            this._documentPath = documentPath;

            // TryGetNode's result is ignored, so Item stays null when the path resolves to a value
            // rather than a node; RecordItemChanges and the error builders must tolerate that.
            DocumentPathHelper.TryGetNode(this._root, this._documentPath, out this._item);
            // PropertyName, ValueIndex and PropertyValue are only set when both the parent lookup
            // and the split of the final path segment succeed; otherwise they keep their defaults
            // of null, zero and null.
            if(DocumentPathHelper.TryGetParentAndName(this._root, this._documentPath, out this._parent, out string path)
                && DocumentPathHelper.TrySplitPathElement(path, out this._propertyName, out this._valueIndex))
            {
                // The value is read from the parent rather than taken from Item, so collections
                // and mementos owning the target are seen even when the path points inside them.
                _propertyValue = this._parent.GetNamedProperty(this._propertyName);
            }
        }

        /// <summary>
        /// Gets the report that owns the mergeable target.
        /// </summary>
        internal DesignReport Report { get { return this._report; } }

        /// <summary>
        /// Gets the selected root document item for the merge target.
        /// </summary>
        internal BaseDesignItem Root { get { return this._root; } }

        /// <summary>
        /// Gets the full document path to the mergeable target.
        /// </summary>
        internal string DocumentPath { get { return this._documentPath; } }

        /// <summary>
        /// Gets the document item resolved at the merge target path, when available.
        /// </summary>
        internal IDocumentPathNode Item { get { return this._item; } }

        /// <summary>
        /// Gets the parent document node that owns the target property.
        /// </summary>
        internal IDocumentPathNode Parent { get { return this._parent; } }

        /// <summary>
        /// Gets the parent property name used to apply the merge update.
        /// </summary>
        internal string PropertyName { get { return this._propertyName; } }

        /// <summary>
        /// Gets the property value index encoded in the final document path segment.
        /// </summary>
        internal int ValueIndex { get { return this._valueIndex; } }

        /// <summary>
        /// Gets the resolved parent property value associated with the merge target.
        /// </summary>
        internal object PropertyValue { get { return this._propertyValue; } }

        /// <summary>
        /// Gets a value indicating whether the target can be written back via a parent property
        /// assignment.
        /// </summary>
        internal bool HasValidProperty { get { return this._parent != null && !string.IsNullOrEmpty(this._propertyName) && !this._propertyName.StartsWith("@"); } }

        /// <summary>
        /// Attempts to resolve the <see cref="DefaultValueAttribute"/> value for the merge target
        /// property.
        /// </summary>
        /// <param name="defaultValue">
        /// When this method returns <c>true</c>, contains the default value declared on the target
        /// property.
        /// </param>
        /// <returns>
        /// <c>true</c> when a default value could be resolved; otherwise <c>false</c>.
        /// </returns>
        internal bool TryGetDefaultPropertyValue(out object defaultValue)
        {
            defaultValue = null;

            if (this.HasValidProperty)
            {
                // Looks up a public property by name on the parent's runtime type; ambiguous
                // overloads would throw AmbiguousMatchException.
                PropertyInfo propInfo = this._parent.GetType().GetProperty(this._propertyName);
                if (propInfo != null)
                {
                    foreach (var attribute in propInfo.CustomAttributes)
                    {
                        // Only the single-argument DefaultValueAttribute form is read; the
                        // two-argument type-and-string form is ignored.
                        if (attribute.AttributeType == typeof(DefaultValueAttribute) && attribute.ConstructorArguments.Count == 1)
                        {
                            defaultValue = attribute.ConstructorArguments[0].Value;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the user-facing error message used when a mergeable target item is missing from
        /// its parent collection and must be deleted.
        /// </summary>
        /// <returns>
        /// A localised error message identifying the item type and parent type involved in the
        /// delete operation.
        /// </returns>
        internal string BuildUnknownChildDeleteErrorMessage()
        {
            return this.BuildUnknownChildErrorMessage("DesignerModel_Merge_UnknownChildDeleteErrorFormat", "DesignerModel_Merge_UnknownChildDeleteNoParentNameErrorFormat");
        }

        /// <summary>
        /// Builds the user-facing error message used when a mergeable target item cannot be matched
        /// in its parent collection and a new item must be inserted.
        /// </summary>
        /// <returns>
        /// A localised error message identifying the item type and parent type involved in the
        /// insert operation.
        /// </returns>
        internal string BuildUnknownChildInsertErrorMessage()
        {
            return this.BuildUnknownChildErrorMessage("DesignerModel_Merge_UnknownChildInsertErrorFormat", "DesignerModel_Merge_UnknownChildInsertNoParentNameErrorFormat");
        }

        /// <summary>
        /// Records the appropriate dirty-update sources and result metadata for the selected merge
        /// target.
        /// </summary>
        /// <param name="context">
        /// The document-change context that records invalidation and update sources.
        /// </param>
        /// <param name="result">
        /// The shared document-update result that tracks merge outcomes.
        /// </param>
        /// <returns>
        /// <c>true</c> when a mergeable target was recorded; otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This helper routes by root type, then by target type, before recording any parent-level
        /// change sources needed to refresh the affected design surface.
        /// </remarks>
        internal bool RecordChanges(IDocumentChangeContext context, DocumentUpdateResult result)
        {
            // The path is recorded before routing, so it is reported as updated even when no
            // change source matches and the method returns false.
            result.AddUpdatedPropertyPath(this._documentPath);

            // Order matters: the first recorder that claims the target wins, so root-type routing
            // overrides item-type routing, which overrides property-value and then parent routing.
            return this.RecordRootChanges(context, result)
                || this.RecordItemChanges(context, result)
                || this.RecordPropertyValueChanges(context, result)
                || this.RecordParentChanges(context, result);
        }

        /// <summary>
        /// Gets the user-facing type name of the target parent used in merge diagnostics.
        /// </summary>
        /// <returns>
        /// The type name of the effective parent object.
        /// </returns>
        internal string GetParentTypeName()
        {
            DesignItems designItems = this._parent as DesignItems;
            // A DesignItems collection is skipped in favour of its owning node, so messages name
            // the containing item type rather than the collection class.
            IDocumentPathNode baseEntity = designItems != null ? designItems.PathNodeParent : this._parent;

            return MergeTarget.GetTypeName(baseEntity);
        }

        #region Private Methods

        private string BuildUnknownChildErrorMessage(string parentNameErrorResourceKey, string noParentNameErrorResourceKey)
        {
            string childTypeName = MergeTarget.GetTypeName(this._item);
            string parentTypeName = this.GetParentTypeName();
            string parentName = this.GetParentName();
            if(parentName != null)
            {
                return string.Format(ReportingResourceHelper.GetResourceString(parentNameErrorResourceKey), childTypeName, parentTypeName, parentName);
            }
            return string.Format(ReportingResourceHelper.GetResourceString(noParentNameErrorResourceKey), childTypeName, parentTypeName);
        }

        private static string GetTypeName(IDocumentPathNode node)
        {
            // Design items report their localised object type text; any other node falls back to
            // the CLR type name.
            if(!(node is BaseDesignItem item))
            {
                // Yields null when the node is null, which happens when Item did not resolve from
                // the path.
                return node?.GetType().Name;
            }

            return item.ObjectTypeText;
        }

        private string GetParentName()
        {
            DesignItems designItems = this._parent as DesignItems;
            // Only layout items carry a name here; any other parent makes the caller pick the
            // format without a parent name.
            LayoutDesignItem designItem = (designItems != null ? designItems.PathNodeParent : this._parent) as LayoutDesignItem;
            if(designItem == null)
            {
                return null;
            }

            return designItem.Name;
        }

        private bool RecordRootChanges(IDocumentChangeContext context, DocumentUpdateResult result)
        {
            switch(this._root)
            {
                // A parameter change refreshes the whole parameter collection, whatever part of
                // the parameter was changed.
                case DesignReportParameter _:
                    context.AddChangeSource(this._report.DesignReportParameters);
                    return true;
                case DesignReportSettingDefinition _:
                    context.AddMementoChangeSource(this._report, this._report.ReportSettingDefinitions);
                    result.SettingsDefinitionsUpdated = true;
                    return true;
                case DesignDataSourceDefn dataSourceDefn:
                    // A plain property edit refreshes just the data source; anything else, such as
                    // inserting or deleting the source, also refreshes dataset definitions because
                    // datasets refer to their sources.
                    if(this.HasValidProperty)
                    {
                        context.AddChangeSource(dataSourceDefn);
                    }
                    else
                    {
                        context.AddIndexedCollectionChangeSource(this._report.DataSourceDefinitions);
                        context.AddIndexedCollectionChangeSource(this._report.DataSetDefinitions);
                        result.DataSetsChanged = true;
                    }
                    // Both context types and their descriptor are always refreshed for data source
                    // changes, since they derive from the data sources.
                    context.AddPropertyChangeSource(this._report, "PrimaryContextType");
                    context.AddPropertyChangeSource(this._report, "SecondaryContextType");
                    context.AddMementoChangeSource(this._report, this._report.ContextTypesDescriptor as IDocumentMemento);
                    result.DataSourcesChanged = true;
                    return true;
                case DesignDataSetDefn dataSetDefn:
                    if(this.HasValidProperty)
                    {
                        context.AddChangeSource(dataSetDefn);
                    }
                    else
                    {
                        context.AddIndexedCollectionChangeSource(this._report.DataSetDefinitions);
                    }
                    result.DataSetsChanged = true;
                    return true;
                case DesignStyle _:
                    context.AddMementoChangeSource(this._report, this._report.LocalStyles);
                    result.LocalStylesUpdated = true;
                    return true;
            }

            return false;
        }

        private bool RecordItemChanges(IDocumentChangeContext context, DocumentUpdateResult result)
        {
            switch(this._item)
            {
                case LayoutDesignItem layoutItem:
                    DesignItems designItems = null;
                    switch(layoutItem.DesignParent)
                    {
                        // A cell's content is refreshed through its row's cell collection; a cell
                        // without a row parent falls through to the default case.
                        case DesignTableCell designTableCell when designTableCell.DesignParent is DesignTableRow designTableRow:
                            context.AddMementoChangeSource(designTableRow, designTableRow.DesignTableCells as IDocumentMemento);
                            result.ReportItemsChanged = true;
                            return true;
                        case DesignStaticRow _:
                        case DesignStaticColumn _:
                        case DesignSubtotal _:
                        case DesignCorner _:
                        case DesignMatrixCell _:
                        case DesignDynamicRows _:
                        case DesignDynamicColumns _:
                            // For these parent types the items collection is read from a property
                            // named "DesignItems" and stays null if absent.
                            layoutItem.DesignParent.TryGetNamedProperty("DesignItems", out designItems);
                            break;
                        default:
                            {
                                if(layoutItem.TryFindAncestor(out VisualDesignItem visualDesignItem))
                                {
                                    designItems = visualDesignItem.GetChildItemsCollection();
                                }
                                break;
                            }
                    }
                    // The collection is only recorded if it really holds the item; otherwise false
                    // lets the later recorders try.
                    if(designItems != null && designItems.Contains(layoutItem))
                    {
                        context.AddNamedCollectionChangeSource(designItems);
                        result.ReportItemsChanged = true;
                        return true;
                    }
                    return false;
                case DesignExpression expression:
                    context.AddChangeSource(expression);
                    return true;
                case DesignRSize rSize:
                    context.AddChangeSource(rSize);
                    return true;
            }

            return false;
        }

        private bool RecordPropertyValueChanges(IDocumentChangeContext context, DocumentUpdateResult result)
        {
            switch(this._propertyValue)
            {
                // Deleting a page needs a memento context naming the page, so the summary tree can
                // drop it.
                case DesignReportPages pages when this._item is DesignReportPage page:
                    context.AddMementoChangeSource(this._parent, pages, pages.CreateMementoDeletePageContext(page.Name));
                    result.DocumentSummaryRootUpdated = true;
                    break;
                case IDocumentMemento memento:
                    switch(memento)
                    {
                        case DesignReportSettingDefinitions settingDefinitions:
                            context.AddMementoChangeSource(this._report, this._report.ReportSettingDefinitions);
                            result.SettingsDefinitionsUpdated = true;
                            return true;
                        case DesignStyles designStyles when designStyles == this._report.LocalStyles:
                            context.AddMementoChangeSource(this._report, designStyles);
                            result.LocalStylesUpdated = true;
                            return true;
                        default:
                            // Changes to facade collections under a table or matrix refresh the
                            // whole table or matrix, because their layout is recomputed as one.
                            if(MergeTarget.IsGenericTypeOrSubclass(this._propertyValue, typeof(ObservableFacadeCollection<,>))
                                && memento is IDocumentNodeCollection collection
                                && collection.DocumentParent is ObservableItem documentParent
                                && documentParent.TryFindAncestorOrCurrent(out LayoutDesignItem layoutItem))
                            {
                                switch(layoutItem)
                                {
                                    case DesignTable designTable:
                                        context.AddChangeSource(designTable);
                                        return true;
                                    case DesignMatrix designMatrix:
                                        context.AddChangeSource(designMatrix);
                                        return true;
                                }
                            }
                            break;
                    }
                    // Reached only when no inner case returned, so any other memento is recorded
                    // against the parent that owns it.
                    context.AddMementoChangeSource(this._parent, memento);
                    break;
                case IDocumentNodeCollection indexedCollection:
                    context.AddIndexedCollectionChangeSource(indexedCollection);
                    break;
                case IDocumentNamedCollection namedCollection:
                    context.AddNamedCollectionChangeSource(namedCollection);
                    break;
                default:
                    return false;
            }
            return true;
        }

        private bool RecordParentChanges(IDocumentChangeContext context, DocumentUpdateResult result)
        {
            // Checked first because a DesignItems parent also changes the document summary, not
            // just the collection.
            if(this._parent is DesignItems parentDesignItems)
            {
                context.AddNamedCollectionChangeSource(parentDesignItems);
                result.ReportItemsChanged = true;
                result.DocumentSummaryRootUpdated = true;
                return true;
            }

            if(this._parent is IDocumentMemento documentMemento)
            {
                // Mementos are recorded against their own parent node, not against themselves.
                context.AddMementoChangeSource(this._parent.PathNodeParent, documentMemento);
                return true;
            }

            if(this._parent is IDocumentNodeCollection indexedCollection)
            {
                context.AddIndexedCollectionChangeSource(indexedCollection);
                return true;
            }

            if(this._parent is IDocumentNamedCollection namedCollection)
            {
                context.AddNamedCollectionChangeSource(namedCollection);
                return true;
            }

            if(this._parent is ObservableItem parentObservableItem)
            {
                // Ordinary observable parents are refreshed only for the single property named in
                // the path.
                context.AddPropertyChangeSource(parentObservableItem, this._propertyName);
                return true;
            }

            if(this._parent != null)
            {
                context.AddChangeSource(this._parent);
                return true;
            }

            return false;
        }

        private static bool IsGenericTypeOrSubclass(object value, Type genericType)
        {
            if(genericType.IsGenericTypeDefinition)
            {
                // Walks base types so that subclasses of a closed generic of genericType also
                // match; a non-definition argument always gives false.
                for(Type type = value.GetType(); type != null; type = type.BaseType)
                {
                    if(type.IsGenericType && type.GetGenericTypeDefinition() == genericType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
