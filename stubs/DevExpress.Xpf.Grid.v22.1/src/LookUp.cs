// Stand-in for DevExpress.Xpf.Grid.LookUp (DevExpress.Xpf.Grid.v22.1): the lookup editor whose popup
// holds a grid of its items, its column settings and the search style.
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid.LookUp
{
    public partial class LookUpEdit : LookUpEditBase
    {
        private GridControl _grid;

        /// <summary>The grid inside the popup, over the editor's items.</summary>
        public GridControl GetGridControl()
        {
            if (_grid == null)
            {
                _grid = new GridControl { View = new TableView() };
            }
            _grid.ItemsSource = ItemsSource;
            return _grid;
        }
    }

    public class LookUpEditSettings : LookUpEditSettingsBase
    {
    }

    public class SearchLookUpEditStyleSettings : BaseEditStyleSettings
    {
    }
}
