using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// What one search-and-view tab shows, as the window hands it to its presenter
    /// (SearchAndViewPresenter.ViewableData): the tab's text, its groups, its visible columns in
    /// order and the rows left after its filters, in their order.
    /// </summary>
    public class SnVTabDisplayInfo
    {
        public SnVTabDisplayInfo(string tabName, ModelDataGroup[] groupTypes, List<ColumnSetting> columns, List<ModelData> rows)
        {
            TabName = tabName;
            GroupTypes = groupTypes ?? new ModelDataGroup[0];
            Columns = columns ?? new List<ColumnSetting>();
            Rows = rows ?? new List<ModelData>();
        }

        public string TabName { get; }

        public ModelDataGroup[] GroupTypes { get; }

        public List<ColumnSetting> Columns { get; }

        public List<ModelData> Rows { get; }
    }

    /// <summary>
    /// The rows of several model data groups as one list (a custom search-and-view group's grid
    /// binds it): the groups' rows in the groups' order, made again whenever one of the groups'
    /// lists changes.
    /// </summary>
    public class CompositeModelDataBindingList : BindingList<ModelData>
    {
        private readonly IModelDataGroupBindingList[] _parts;

        public CompositeModelDataBindingList(IModelDataGroupBindingList[] parts)
        {
            _parts = parts ?? new IModelDataGroupBindingList[0];
            foreach (IModelDataGroupBindingList part in _parts)
            {
                if (part != null)
                    part.ListChanged += Part_ListChanged;
            }
            Rebuild();
        }

        /// <summary>The groups' lists combined.</summary>
        public IEnumerable<IModelDataGroupBindingList> Parts
        {
            get { return _parts; }
        }

        private void Part_ListChanged(object sender, ListChangedEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            Clear();
            foreach (IModelDataGroupBindingList part in _parts.Where(p => p != null))
            {
                foreach (object row in part)
                {
                    ModelData data = row as ModelData;
                    if (data != null)
                        Add(data);
                }
            }
            RaiseListChangedEvents = raise;
            ResetBindings();
        }
    }
}
