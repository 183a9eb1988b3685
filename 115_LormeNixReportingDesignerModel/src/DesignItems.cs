/*
 * Keeps an observable list of layout design wrappers in step with a report's underlying
 * ReportItems list, so that edits made through the designer UI reach the report model. The
 * constructor wraps each model item in the design type that matches it. While it does so, a flag
 * stops the change handler from writing those items back into the model. After that, every add,
 * move, remove, replace or reset on this collection is repeated on the model list at the same
 * indexes, so the two lists must keep the same order. The named-collection members find, insert,
 * replace and remove items by Name, and the data set and embedded list handlers recurse through
 * nested items inside one undo record per level.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel
{
    [Serializable]
    public class DesignItems : ObservableCollection<LayoutDesignItem>, IDocumentNamedCollection, IDocumentPathNode
    {
        /// <summary>
        /// True only while the constructor fills the collection, so OnCollectionChanged does not
        /// insert model items back into the list they were read from, which would duplicate each of
        /// them.
        /// </summary>
        private bool _isInitialising;
        private BaseDesignItem _designParent;
        /// <summary>
        /// The model list this collection mirrors; when null, collection changes only raise the
        /// base event and nothing is written back.
        /// </summary>
        private ReportItems _rdlReportItems;

        /// <summary>
        /// Construct a DesignReportItems collection.
        /// It is by inference a collection of report items, but generally, this item is prone to change
        /// so it should not be explicitly declared in const string..
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlReportItems"></param>
        internal DesignItems(BaseDesignItem parent, ReportItems rdlReportItems)
        {
            _isInitialising = true;
            _designParent = parent;
            _rdlReportItems = rdlReportItems;
            if (_rdlReportItems != null)
            {
                // Wrappers are added in the model's order, so wrapper index i matches Items[i];
                // the index-based sync in OnCollectionChanged depends on this.
                foreach (ReportItem reportItem in _rdlReportItems.Items)
                {
                    // The first type test that matches decides which design wrapper is created.
                    if (reportItem is Textbox)
                    {
                        Add(new Layout.DesignTextbox(_designParent, reportItem as Textbox));
                    }
                    else if (reportItem is Line)
                    {
                        Add(new Layout.DesignLine(_designParent, reportItem as Line));
                    }
                    else if (reportItem is Image)
                    {
                        Add(new Layout.DesignImage(_designParent, reportItem as Image));
                    }
                    else if (reportItem is CustomReportItem)
                    {
                        Add(new Layout.DesignCustomReportItem(_designParent, reportItem as CustomReportItem));
                    }
                    else if (reportItem is StackPanel)
                    {
                        Add(new Layout.DesignStackPanel(_designParent, reportItem as StackPanel));
                    }
                    else if (reportItem is ScalingPanel)
                    {
                        Add(new Layout.DesignScalingPanel(_designParent, reportItem as ScalingPanel));
                    }
                    else if (reportItem is MultiColumnPanel)
                    {
                        Add(new Layout.DesignMultiColumnPanel(_designParent, reportItem as MultiColumnPanel));
                    }
                    else if (reportItem is Rectangle)
                    {
                        Add(new Layout.DesignRectangle(_designParent, reportItem as Rectangle));
                    }
                    else if (reportItem is Subreport)
                    {
                        Add(new Layout.DesignSubreport(_designParent, reportItem as Subreport));
                    }
                    else if (reportItem is FlowList)
                    {
                        Add(new Layout.DesignFlowList(_designParent, reportItem as FlowList));
                    }
                    else if (reportItem is List)
                    {
                        Add(new Layout.DesignList(_designParent, reportItem as List));
                    }
                    else if (reportItem is Table)
                    {
                        Add(new Layout.DesignTable(_designParent, reportItem as Table));
                    }
                    else if (reportItem is Matrix)
                    {
                        Add(new Layout.DesignMatrix(_designParent, reportItem as Matrix));
                    }
                    else if (reportItem is Chart)
                    {
                        Add(new Layout.DesignChart(_designParent, reportItem as Chart));
                    }
                    else if (reportItem is ChartExpression)
                    {
                        Add(new Facade.DesignChartExpression(_designParent, reportItem as ChartExpression));
                    }
                    else
                    {
                        // A model item of any type not tested above stops construction with this
                        // exception.
                        throw new NotImplementedException(@"Design model facade object");
                    }
                }
            }
            // From here on, every collection change is mirrored into the model list.
            _isInitialising = false;
        }

        /// <summary>
        /// Handle adding or removing items - the UI adds and removes elements from the
        /// DesignReportItems collection but we need to keep the parent item's
        /// DesignerReportItems collection in synch.
        /// </summary>
        /// <param name="eventArguments">The event args</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArguments)
        {
            if (!_isInitialising && _rdlReportItems != null)
            {
                // Holds the model items to insert for Add and Move; it stays empty for the other
                // actions.
                List<ReportItem> reportItems = new List<ReportItem>();
                switch (eventArguments.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Entries that are not LayoutDesignItem, or that have no ReportItem, are
                        // skipped, so only real model items are inserted.
                        foreach (object newDesignItem in eventArguments.NewItems)
                        {
                            LayoutDesignItem newLayoutItem = newDesignItem as LayoutDesignItem;
                            if (newLayoutItem != null)
                            {
                                if (newLayoutItem.ReportItem != null)
                                {
                                    reportItems.Add(newLayoutItem.ReportItem);
                                }
                            }
                        }

                        if (reportItems.Count > 0)
                        {
                            // Inserts at the same index as the wrappers; for example, adding one
                            // wrapper at index 2 inserts its ReportItem at Items[2].
                            _rdlReportItems.Items.InsertRange(eventArguments.NewStartingIndex, reportItems);
                        }
                        break;
                    // Takes the model items out at the old index and puts them back at the new
                    // one; for example, Move(0, 3) removes Items[0] and reinserts it at index 3,
                    // the same way ObservableCollection moves the wrapper.
                    case NotifyCollectionChangedAction.Move:
                        int itemsMoved = eventArguments.OldItems.Count;
                        for (int itemMoveIndex = 0; itemMoveIndex < itemsMoved; itemMoveIndex++)
                        {
                            reportItems.Add(_rdlReportItems.Items[itemMoveIndex + eventArguments.OldStartingIndex]);
                        }

                        _rdlReportItems.Items.RemoveRange(eventArguments.OldStartingIndex, eventArguments.OldItems.Count);
                        _rdlReportItems.Items.InsertRange(eventArguments.NewStartingIndex, reportItems);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Removes as many model entries as wrappers were removed, starting at the
                        // same index.
                        _rdlReportItems.Items.RemoveRange(eventArguments.OldStartingIndex, eventArguments.OldItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Each new wrapper's ReportItem overwrites the model entry at the matching
                        // offset from OldStartingIndex; entries that are not LayoutDesignItem
                        // leave the model entry as it was.
                        int itemsReplaced = eventArguments.NewItems.Count;
                        for (int itemReplaceIndex = 0; itemReplaceIndex < itemsReplaced; itemReplaceIndex++)
                        {
                            LayoutDesignItem replacementItem = eventArguments.NewItems[itemReplaceIndex] as LayoutDesignItem;
                            if (replacementItem != null)
                            {
                                _rdlReportItems.Items[itemReplaceIndex + eventArguments.OldStartingIndex] = replacementItem.ReportItem;
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // A reset gives no item details, so the model list is rebuilt from the
                        // wrappers currently held; after Clear this leaves Items empty.
                        _rdlReportItems.Items.Clear();
                        foreach (LayoutDesignItem layoutItem in this)
                        {
                            _rdlReportItems.Items.Add(layoutItem.ReportItem);
                        }
                        break;
                    default:
                        break;
                }
            }

            // The base event is raised only after the model has been updated, so listeners see
            // both lists already in step.
            base.OnCollectionChanged(eventArguments);
        }

        #region IDocumentNamedCollection Members

        public string DocumentNodeName
        {
            // Fixed segment name for this collection in a document path.
            get { return @"DesignItems"; }
        }

        public IDocumentPathNode PathNodeParent
        {
            get { return _designParent; }
        }

        public object GetNamedProperty(string name)
        {
            // Returns null when no item has the given name.
            return GetByName(name);
        }

        public void SetNamedProperty(string name, object value)
        {
            // A value that is not a LayoutDesignItem is ignored. Every item whose Name matches is
            // replaced, and each assignment raises a Replace change that updates the model list.
            LayoutDesignItem designItem = value as LayoutDesignItem;
            if (designItem != null)
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (this[i].Name == name)
                    {
                        this[i] = designItem;
                    }
                }
            }
        }

        /// <summary>
        /// Return the root of the report document that contains these items.
        /// </summary>
        /// <returns>The root of the report document.</returns>
        public BaseDesignItem GetDocumentPathRoot()
        {
            // Returns null when this collection has no parent.
            return PathNodeParent?.GetDocumentPathRoot();
        }

        /// <summary>
        /// Try to get the name of the given child node.
        /// </summary>
        /// <param name="child">The child to look for.</param>
        /// <param name="name">The output name of the child node if it is a child.</param>
        /// <returns>True if the output name is valid.</returns>
        public bool TryGetChildName(IDocumentPathNode child, out string name)
        {
            // A node counts as a child only if its DesignParent is this collection's parent;
            // otherwise the name comes back empty and the result is false.
            LayoutDesignItem designItem = child as LayoutDesignItem;
            if (designItem != null && designItem.DesignParent == _designParent)
            {
                name = designItem.Name;
                return true;
            }

            name = string.Empty;
            return false;
        }

        /// <summary>
        /// Insert a layout item with the given name immediately after the item for the location string given.
        /// </summary>
        /// <param name="idToInsertAfter">The name of the object to insert after.</param>
        /// <param name="nodeToInsert">The node to insert.</param>
        public void InsertNamed(string idToInsertAfter, IDocumentPathNode nodeToInsert)
        {
            LayoutDesignItem itemToInsert = nodeToInsert as LayoutDesignItem;
            if (itemToInsert != null)
            {
                if (string.IsNullOrEmpty(idToInsertAfter))
                {
                    // A null or empty id puts the item at the front.
                    Insert(0, itemToInsert);
                }
                else
                {
                    // Example: with items A, B, C and id "B", the loop breaks at B with the
                    // counter at 2, so the new item goes in at index 2, giving A, B, new, C.
                    int idOfNameToInsert = 1; // the +1 here allows us to insert at the end, as we insert AFTER the found item.
                    foreach (LayoutDesignItem currentItem in this)
                    {
                        if (currentItem.Name == idToInsertAfter)
                        {
                            break;
                        }

                        idOfNameToInsert++;
                    }

                    // If no name matched, the counter ends at Count + 1; clamping it to Count
                    // appends the item at the end.
                    idOfNameToInsert = Math.Min(idOfNameToInsert, Count);
                    Insert(idOfNameToInsert, itemToInsert);
                }
            }
        }

        /// <summary>
        /// Remove the layout item with the given name.
        /// </summary>
        /// <param name="idToRemove">The name of the object to remove.</param>
        public void RemoveNamed(string idToRemove)
        {
            // If no name matches, index ends equal to Count and nothing is removed.
            int index = 0;

            foreach (LayoutDesignItem currentItem in this)
            {
                if (currentItem.Name == idToRemove)
                {
                    break;
                }

                index++;
            }

            if (index < Count)
            {
                // Removal goes through the item's own Delete call rather than through RemoveAt on
                // this collection.
                this[index].Delete();
            }
        }

        #endregion IDocumentNamedCollection Members

        /// <summary>
        /// Indicates whether any items have ever been added to this collection.
        /// </summary>
        internal bool IsPopulated => Count > 0;

        /// <summary>
        /// Get the parent design item which hosts this design items instance.
        /// </summary>
        internal BaseDesignItem DesignParent => _designParent;

        /// <summary>
        /// Serialise the contents to the given XML writer instance.
        /// </summary>
        /// <param name="writer">The writer to persist the contents to.</param>
        internal void ToXml(XmlWriter writer)
        {
            // The items are written under a ReportItems element.
            RdlPersistenceHelper.SerializeCollection(writer, @"ReportItems", this);
        }

        /// <summary>
        /// Returns the index of the first item with the given name, or -1 when none has it.
        /// </summary>
        internal int IndexOfNamed(string name)
        {
            for (int index = 0; index < Count; ++index)
            {
                if (this[index].Name == name)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Used if data set changes - look for data bound controls and update as appropriate
        /// </summary>
        internal void ProcessDataSetChange(DesignDataSetDefn originalDataSet, DesignDataSetDefn newDataSet)
        {
            // An empty collection has no nested items either, so there is nothing to visit.
            if (Count < 1)
            {
                return;
            }

            // A null new data set leaves matching regions bound to an empty name.
            string newDataSetName = newDataSet == null ? string.Empty : newDataSet.Name;

            IDocumentChangeContext changeContext = null;
            try
            {
                Layout.DesignReport designReport = _designParent.GetDesignReport();

                // A change record is opened only while undo recording is active; otherwise
                // changeContext stays null and property changes are not recorded.
                if (designReport.UndoRedo.IsRecording)
                {
                    changeContext = designReport.UndoRedo.RecordChange(string.Empty);
                }

                foreach (LayoutDesignItem item in this)
                {
                    DesignDataRegion dataItem = item as DesignDataRegion;
                    if (dataItem != null)
                    {
                        // originalDataSet is dereferenced here for every data region, so callers
                        // must pass a non-null original.
                        if (dataItem.DataSetName == originalDataSet.Name)
                        {
                            if (changeContext != null)
                            {
                                // The DataSetName property is registered before it changes, so the
                                // undo record can restore its old value.
                                changeContext.AddPropertyChangeSource(dataItem, @"DataSetName");
                            }

                            dataItem.DataSetName = newDataSetName;
                        }

                        // Any region whose DataSetDefn is not the original object is asked to
                        // refresh its data set.
                        if (dataItem.DataSetDefn != originalDataSet)
                        {
                            dataItem.UpdateDataSet();
                        }
                    }

                    // Recurses into each item's own children so that nested data regions are
                    // handled too; each level that has items opens its own change record.
                    item.DesignItems.ProcessDataSetChange(originalDataSet, newDataSet);
                }
            }
            finally
            {
                // Releases the change context even when an exception is thrown, which closes the
                // undo record.
                BaseDisposable.Release(ref changeContext);
            }
        }

        /// <summary>
        /// Used if data set changes - look for data bound controls and update as appropriate
        /// </summary>
        internal void ProcessEmbeddedValueListChange(DesignEmbeddedValueList originalList, DesignEmbeddedValueList newList)
        {
            if (Count < 1)
            {
                return;
            }

            // Holds the new list's name despite the variable name; a null new list clears the
            // reference to an empty string.
            string newDataSetName = newList == null ? string.Empty : newList.Name;

            IDocumentChangeContext changeContext = null;
            try
            {
                Layout.DesignReport designReport = _designParent.GetDesignReport();

                if (designReport.UndoRedo.IsRecording)
                {
                    changeContext = designReport.UndoRedo.RecordChange(string.Empty);
                }

                foreach (LayoutDesignItem item in this)
                {
                    Layout.DesignTextbox dataItem = item as Layout.DesignTextbox;

                    // Only textboxes whose preview values point at the original list by name are
                    // updated; originalList must be non-null.
                    if (dataItem != null && dataItem.ActivePreviewValues.EmbeddedListName == originalList.Name)
                    {
                        if (changeContext != null)
                        {
                            // The whole preview values object is registered as the change source,
                            // rather than a single named property as in ProcessDataSetChange.
                            changeContext.AddChangeSource(dataItem.ActivePreviewValues);
                        }

                        dataItem.ActivePreviewValues.EmbeddedListName = newDataSetName;
                    }

                    // Recurses so that textboxes nested in containers are also updated.
                    item.DesignItems.ProcessEmbeddedValueListChange(originalList, newList);
                }
            }
            finally
            {
                BaseDisposable.Release(ref changeContext);
            }
        }

        /// <summary>
        /// Linear search that returns the first item with the given name, or null when none has it.
        /// </summary>
        internal LayoutDesignItem GetByName(string name)
        {
            foreach (LayoutDesignItem item in this)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the specified item with a Textbox.
        /// </summary>
        /// <param name="itemToReplace">The item to be replaced.</param>
        public void ReplaceWithTextbox(LayoutDesignItem itemToReplace)
        {
            // An item that is not in this collection gives -1, and the method then does nothing.
            int index = IndexOf(itemToReplace);

            if (index >= 0)
            {
                // The old item is deleted first, and the new textbox then takes its index.
                itemToReplace.Delete();

                // Next, we need to insert a new text item in its place.
                const string TextboxFragment = "<Textbox Name=\"{0}\">\r\n   <Value/>\r\n</Textbox>";

                string name = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignTextBox_DefaultName");

                Layout.DesignReport designReport = _designParent.GetDesignReport();
                // The report-wide name registry produces a name not yet in use from the localised
                // default prefix, so the new textbox cannot clash with existing items.
                string newName = designReport.DesignItemNames.GenerateName(name, false);

                XmlNode xmlItem = ObservableItem.CreateRDLFragment(string.Format(TextboxFragment, newName));

                // Builds the model textbox from the XML fragment, owned by the same report and
                // linked the same way as the parent.
                var rdlReportItem = new Textbox(designReport.GetOwnerReport(), _designParent.Link, xmlItem);

                var newItem = new Layout.DesignTextbox(_designParent, rdlReportItem);

                // This insert raises an Add change, which puts the new textbox's ReportItem into
                // the model list at the same index.
                Insert(index, newItem);

                // The nearest visual ancestor, if one is found, is told about the new visual child
                // and raises VisualChildren so that views refresh.
                if (_designParent.TryFindAncestor(out VisualDesignItem visualAncestor))
                {
                    visualAncestor.OnVisualItemsAdded(new VisualDesignItem[] { newItem });
                    visualAncestor.OnPropertyChanged(@"VisualChildren");
                }
            }
        }
    }
}
