using System.Linq;

// In the root namespace: the files that name it (182's tract screens, 144's grid gadgets) share no
// other namespace in scope.
namespace LormeNix
{
    /// <summary>
    /// Follows the edits of a query grid (the tract releases and quotes screens, the grid gadgets)
    /// and carries the query context the grid's results manager checks edits against.
    /// </summary>
    public class QueryChangeTracker : System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        private readonly System.Action<System.Data.DataTable> _save;
        private bool _hasChanges;

        /// <summary>
        /// Follows the rows of the context's table; <paramref name="save"/> stores the changed rows
        /// (a table of the added, changed and deleted rows) when the edits are committed.
        /// </summary>
        public QueryChangeTracker(LormeNix.Common.BusinessManagers.FilterConfiguration.EditDataTableContext context, System.Action<System.Data.DataTable> save)
        {
            _save = save ?? throw new System.ArgumentNullException(nameof(save));
            Track((context ?? throw new System.ArgumentNullException(nameof(context))).Table);
        }

        /// <summary>
        /// A tracker of a grid gadget's results: the grid hands it its table with <see cref="Track"/>;
        /// <paramref name="resultsManager"/> decides which cells may be edited.
        /// </summary>
        public QueryChangeTracker(LormeNix.Common.BusinessManagers.FilterConfiguration.IEditableQueryResultsManager resultsManager)
        {
            ResultsManager = resultsManager ?? throw new System.ArgumentNullException(nameof(resultsManager));
        }

        /// <summary>The grid's results manager, where the tracker was made for a gadget.</summary>
        public LormeNix.Common.BusinessManagers.FilterConfiguration.IEditableQueryResultsManager ResultsManager { get; }

        /// <summary>
        /// Follows the rows of <paramref name="table"/> from now on (and no longer those of a table
        /// followed before); a null table stops the following.
        /// </summary>
        public void Track(System.Data.DataTable table)
        {
            Untrack();
            Context = table == null ? null : new LormeNix.Common.BusinessManagers.FilterConfiguration.EditDataTableContext(table);
            if (Context != null)
            {
                Context.Table.RowChanged += Table_RowChanged;
                Context.Table.RowDeleted += Table_RowChanged;
            }
        }

        /// <summary>Stops following the table.</summary>
        public void Dispose()
        {
            Untrack();
        }

        private void Untrack()
        {
            if (Context != null)
            {
                Context.Table.RowChanged -= Table_RowChanged;
                Context.Table.RowDeleted -= Table_RowChanged;
            }
        }

        private void Table_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            OnTableChanged(e.Action);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>The table edited, which the results manager checks edits against.</summary>
        public LormeNix.Common.BusinessManagers.FilterConfiguration.EditDataTableContext Context { get; private set; }

        /// <summary>Whether edits wait to be committed; set by the screens once they have reloaded.</summary>
        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(HasChanges)));
                }
            }
        }

        /// <summary>
        /// Stores the changed rows and accepts those without errors; rows with errors keep their
        /// changes, so HasChanges stays set while any remain.
        /// </summary>
        public void Commit()
        {
            if (Context == null)
            {
                return;
            }

            var table = Context.Table;
            var changes = table.GetChanges();
            if (changes != null)
            {
                if (_save == null)
                {
                    // A gadget's tracker has no store for the rows yet (the results save handlers
                    // have no members): the edits stay pending, not accepted as stored.
                    HasChanges = true;
                    return;
                }

                _save(changes);
            }

            foreach (System.Data.DataRow row in table.Rows.Cast<System.Data.DataRow>().Where(r => r.RowState != System.Data.DataRowState.Unchanged && !r.HasErrors).ToList())
            {
                row.AcceptChanges();
            }

            HasChanges = table.GetChanges() != null;
        }

        /// <summary>Gives the rows back their values from before the edits.</summary>
        public void RejectChanges()
        {
            Context?.Table.RejectChanges();
            HasChanges = false;
        }

        private void OnTableChanged(System.Data.DataRowAction action)
        {
            if (action == System.Data.DataRowAction.Change || action == System.Data.DataRowAction.Add || action == System.Data.DataRowAction.Delete)
            {
                HasChanges = true;
            }
        }
    }
}

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// A tract screen's view (the tract master and releases views).
    /// </summary>
    public interface ITractView
    {
    }
}
