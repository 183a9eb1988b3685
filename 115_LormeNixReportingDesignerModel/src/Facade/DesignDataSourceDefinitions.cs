/*
 * Keeps an observable list of design-side data source wrappers in step with the report engine's
 * DataSourcesDefn collection. The constructor wraps each engine definition that already exists.
 * After that, OnCollectionChanged copies every add, remove, replace or reset into the engine
 * collection and works out again which item serves as the context controller. Replacing an item
 * also asks the report's data set definitions to move their references from the old source to the
 * new one. Name lookups return the first match, and ToXml writes only the sources that
 * ReportingDataProvider does not class as internal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Collections.Specialized;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// The DesignDataSourceDefinitions is a wrapper around the DataSourcesDefn class in the ReportEngine.
    /// It is an ObservableCollection, which is linked to the ReportDataSources element of a DesignReport.
    ///
    ///         <ReportDataSources>
    ///            <DataSource Name="sample" IsShared="false">
    ///               <ConnectionProperties>
    ///                  <DataProvider>LormeNix</DataProvider>
    ///                  <ConnectString/>
    ///               </ConnectionProperties>
    ///            </DataSource>
    ///         </ReportDataSources>
    ///
    /// </summary>


    public class DesignDataSourceDefinitions : ObservableCollection<DesignDataSourceDefn>, IDocumentNodeCollection
    {
        #region Instance data

        /// <summary>
        /// Engine collection that OnCollectionChanged mirrors into; it stays null until the
        /// constructor has wrapped the initial items.
        /// </summary>
        private DataSourcesDefn _rdlDataSourceDefinitions;
        /// <summary>
        /// Owning design item; it is exposed as DocumentParent, creates new engine definitions and
        /// gives access to the DesignReport when sources are replaced.
        /// </summary>
        private BaseDesignItem _designParent;
        /// <summary>
        /// Index of the first item whose DataProvider is "LormeNix", or -1 when none; recomputed on
        /// every collection change.
        /// </summary>
        private int _contextProviderIndex = -1;
        /// <summary>
        /// Returned by ContextController when no item uses the LormeNix provider.
        /// </summary>
        private DummyContextController _dummyContextController;

        #endregion

        #region Constructor

        internal DesignDataSourceDefinitions(BaseDesignItem parent, DataSourcesDefn rdlDataSources)
        {
            // Initialise collection classes
            this._designParent = parent;
            // The items are added before the engine link is stored, so each Add raises
            // OnCollectionChanged while the link is null. Only the provider index is refreshed,
            // and definitions the engine collection already holds are not inserted a second time.
            foreach (DataSourceDefn rdlObject in rdlDataSources.Items.Values)
            {
                this.Add(new DesignDataSourceDefn(parent, rdlObject));
            }

            // Save the link back to the rdlObject (to maintain DocumentMap )
            this._rdlDataSourceDefinitions = rdlDataSources;

            // Initialise data context properties
            _dummyContextController = new DummyContextController();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Public property to let a user of the collection determine the DocumentParent
        /// of the collection.
        /// </summary>
        public IDocumentPathNode DocumentParent
        {
            get
            {
                return _designParent;
            }
        }

        /// <summary>
        /// Public property to access the number of nodes in this collection
        /// </summary>
        public int NodeCount
        {
            get { return Count; }
        }
        #endregion

        #region Internal methods to get DocumentMap information

        /// <summary>
        /// True as soon as one item reports IsPopulated; an empty collection gives false.
        /// </summary>
        internal bool IsPopulated
        {
            get 
            {
                foreach (DesignDataSourceDefn defn in this)
                {
                    if (defn.IsPopulated)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The item at the cached provider index acts as the controller, so the result can change
        /// after any change to the collection.
        /// </summary>
        public IDesignContextController ContextController
        {
            get
            {
                // The field starts at -1 and is only recomputed inside OnCollectionChanged, so a
                // collection built with no items returns the dummy controller.
                if (_contextProviderIndex != -1)
                {
                    return this[_contextProviderIndex];
                }
                return _dummyContextController;
            }
        }

        /// <summary>
        /// True if any item's name is not classed as internal by ReportingDataProvider; these are
        /// the items ToXml writes, so false means ToXml writes nothing.
        /// </summary>
        public bool HasExternalDataSource
        {
            get
            {
                foreach (DesignDataSourceDefn defn in this)
                {
                    if (!ReportingDataProvider.IsInternalDataSource(defn.Name))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Server methods

        /// <summary>
        /// String.Equals on two strings is ordinal and case-sensitive, so "Sales" and "sales" are
        /// different names; a null name matches only a null argument.
        /// </summary>
        public bool ContainsName(string dataSourceName)
        {
            foreach (DesignDataSourceDefn defn in this)
            {
                if (String.Equals(defn.Name,dataSourceName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first item with exactly that name; dataSource is null whenever the result is
        /// false.
        /// </summary>
        public bool TryGetNamedDataSource(string dataSourceName, out DesignDataSourceDefn dataSource)
        {
            foreach (DesignDataSourceDefn defn in this)
            {
                if (String.Equals(defn.Name, dataSourceName))
                {
                    dataSource = defn;
                    return true;
                }
            }
            dataSource = null;
            return false;
        }

        /// <summary>
        /// Matches by reference, not by name, and replaces only the first occurrence. The indexer
        /// assignment raises a Replace change, so OnCollectionChanged swaps the engine definitions
        /// and updates data sets that pointed at the original. When original is absent nothing
        /// changes and false is returned.
        /// </summary>
        public bool Replace(DesignDataSourceDefn original, DesignDataSourceDefn replacement)
        {
            // Find and replace the original
            for (int ii=0; ii < Count; ii++)
            {
                if (ReferenceEquals(original, this[ii]))
                {
                    // Replace the original with the replacement
                    this[ii] = replacement;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The DataSources wrapper is opened on the first external source, so a collection that is
        /// empty or holds only internal sources writes no element. Example: sources [internal,
        /// ext1, ext2] give one DataSources element holding ext1 then ext2.
        /// </summary>
        internal void ToXml(XmlWriter writer)
        {
            bool isStartElementWritten = false;
            foreach (DesignDataSourceDefn defn in this)
            {
                if (!ReportingDataProvider.IsInternalDataSource(defn.Name))
                {
                    if (!isStartElementWritten)
                    {
                        writer.WriteStartElement("DataSources");
                        isStartElementWritten = true;
                    }
                    defn.ToXml(writer);
                }
            }

            if (isStartElementWritten)
            {
                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Builds a new engine definition through the parent and wraps it under the given name, but
        /// does not add it. The caller must Add it, and that Add is what inserts its engine
        /// definition into the mirrored collection.
        /// </summary>
        internal DesignDataSourceDefn CreateDataSourceDefn(string nameDataSource)
        {
            DataSourceDefn rdlDefn = _designParent.CreateRDLDataSourceDefinition();
            DesignDataSourceDefn designDefn = new DesignDataSourceDefn(_designParent, rdlDefn){Name=nameDataSource};
            
            return designDefn;
        }
        #endregion

        /// <summary>
        /// Index of the first item with exactly that name, or -1 if there is none.
        /// </summary>
        public int IndexOf(string dataSourceName)
        {
            DesignDataSourceDefn ds;
            if (!TryGetNamedDataSource(dataSourceName, out ds))
            {
                return -1;
            }

            return IndexOf(ds);
        }

        #region IDocumentNodeCollection Members

        /// <summary>
        /// An index out of range gives null rather than throwing.
        /// </summary>
        public IDocumentPathNode GetDocumentNodeAt(int index)
        {
            if (index < 0 || index >= Count)
            {
                return null;
            }
            return this[index];
        }

        /// <summary>
        /// Does nothing when node is not a DesignDataSourceDefn or index is out of range; a valid
        /// call raises a Replace change, as Replace does.
        /// </summary>
        public void SetDocumentNodeAt(int index, IDocumentPathNode node)
        {
            DesignDataSourceDefn ds = node as DesignDataSourceDefn;
            if (ds != null && index >= 0 && index < Count)
            {
                this[index] = ds;
            }
        }

        /// <summary>
        /// A null node gives -1.
        /// </summary>
        public int GetNodeIndex(IDocumentPathNode node)
        {
            DesignDataSourceDefn ds = node as DesignDataSourceDefn;
            return node == null ? -1 : IndexOf(ds);
        }

        /// <summary>
        /// An index at or past Count appends; nodes of any other type are ignored.
        /// </summary>
        public void InsertNodeAt(int index, IDocumentPathNode node)
        {
            DesignDataSourceDefn ds = node as DesignDataSourceDefn;
            if (ds != null)
            {
                if (index >= Count)
                {
                    Add(ds);
                    return;
                }
                Insert(index, ds);
            }
        }

        /// <summary>
        /// An index at or past Count is ignored; a removal raises a Remove change, which deletes
        /// the engine definition by name.
        /// </summary>
        public void RemoveNodeAt(int index)
        {
            if (index < Count)
            {
                RemoveAt(index);
            }
        }
        #endregion

        #region OnCollectionChanged event

        /// <summary>
        /// Listeners are notified first, then the provider index is refreshed, then the change is
        /// copied into the engine collection. That last step is skipped while the link is still
        /// null during construction.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            RefreshContextProviderIndex();

            if (this._rdlDataSourceDefinitions != null)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        if (e.NewItems != null)
                        {
                            // New engine definitions go in at the same positions the items take in
                            // this list, so both keep the same order; each item's Link must be a
                            // DataSourceDefn for the cast.
                            int ii = e.NewStartingIndex;
                            foreach (DesignDataSourceDefn defn in e.NewItems)
                            {
                                _rdlDataSourceDefinitions.Insert(ii++, (DataSourceDefn)defn.Link);
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        if (e.OldItems != null)
                        {
                            foreach (DesignDataSourceDefn defn in e.OldItems)
                            {
                                // Engine definitions are removed by name, not by position.
                                _rdlDataSourceDefinitions.Remove(defn.Name);
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        if (e.OldItems != null)
                        {
                            foreach (DesignDataSourceDefn defn in e.OldItems)
                            {
                                _rdlDataSourceDefinitions.Remove(defn.Name);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            int ii = e.NewStartingIndex;
                            foreach (DesignDataSourceDefn defn in e.NewItems)
                            {
                                _rdlDataSourceDefinitions.Insert(ii++, (DataSourceDefn)defn.Link);
                            }
                        }

                        // Old and new items are paired by position only when their counts match.
                        // Example: Replace(a, b) at index 2 gives OldItems [a] and NewItems [b].
                        // The engine removes a by name and inserts b's definition at 2, then
                        // ProcessDataSourceChange(a, b) runs.
                        if (e.OldItems != null && e.NewItems != null && e.OldItems.Count == e.NewItems.Count)
                        {
                            // Update the DataSet DataSources
                            DesignReport rpt = _designParent.GetDesignReport();
                            for (int ii = e.OldItems.Count, jj = 0; jj < ii; jj++)
                            {
                                DesignDataSourceDefn oldDefn = e.OldItems[jj] as DesignDataSourceDefn;
                                DesignDataSourceDefn newDefn = e.NewItems[jj] as DesignDataSourceDefn;
                                if (oldDefn != null && newDefn != null)
                                {
                                    rpt.DataSetDefinitions.ProcessDataSourceChange(oldDefn, newDefn);
                                }
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Move:
                        // A move changes only the order of this list; the engine collection is
                        // left as it was.
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        // Clear on this list raises Reset, and the engine collection is emptied to
                        // match.
                        this._rdlDataSourceDefinitions.Clear();
                        break;
                }
            }
        }

        /// <summary>
        /// Scans from the start and keeps the first item whose DataProvider equals "LormeNix"
        /// exactly, skipping items without ConnectionProperties. Example: providers [SQL, LormeNix,
        /// LormeNix] give 1; after the item at 1 is removed, the rescan finds the other one, now
        /// also at 1.
        /// </summary>
        private void RefreshContextProviderIndex()
        {
            _contextProviderIndex = -1;
            for (int ii = 0; ii < Count; ii++)
            {
                DesignDataSourceDefn defn = this[ii];
                if (defn.ConnectionProperties != null && defn.ConnectionProperties.DataProvider == "LormeNix")
                {
                    _contextProviderIndex = ii;
                    break;
                }
            }
        }
        #endregion
    }
}
