using System.Linq;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Follows the edits of a tract screen's query grid (the tract releases and quotes screens)
    /// and carries the query context the grid's results manager checks edits against.
    /// </summary>
    public class QueryChangeTracker : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly System.Action<System.Data.DataTable> _save;
        private bool _hasChanges;

        /// <summary>
        /// Follows the rows of the context's table; <paramref name="save"/> stores the changed rows
        /// (a table of the added, changed and deleted rows) when the edits are committed.
        /// </summary>
        public QueryChangeTracker(LormeNix.Common.BusinessManagers.FilterConfiguration.EditDataTableContext context, System.Action<System.Data.DataTable> save)
        {
            Context = context ?? throw new System.ArgumentNullException(nameof(context));
            _save = save ?? throw new System.ArgumentNullException(nameof(save));
            Context.Table.RowChanged += (sender, e) => OnTableChanged(e.Action);
            Context.Table.RowDeleted += (sender, e) => OnTableChanged(e.Action);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>The table edited, which the results manager checks edits against.</summary>
        public LormeNix.Common.BusinessManagers.FilterConfiguration.EditDataTableContext Context { get; }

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
            var table = Context.Table;
            var changes = table.GetChanges();
            if (changes != null)
            {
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
            Context.Table.RejectChanges();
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

    /// <summary>
    /// A tract screen's view (the tract master and releases views).
    /// </summary>
    public interface ITractView
    {
    }
}
