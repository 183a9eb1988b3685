// Stand-in for DevExpress.Data's ColumnSortOrder and DevExpress.Data.Filtering's CriteriaOperator: a
// column's sort direction, and a grid's filter as its criteria text.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending,
    }
}

namespace DevExpress.Data.Filtering
{
    public partial class CriteriaOperator
    {
        private readonly string _text;

        public CriteriaOperator(string text)
        {
            _text = text;
        }

        public override string ToString() => _text;
    }
}
