// Stand-in for DevExpress.Data's UnboundColumnType: the kind of value a grid column that is not
// bound to a data field holds.
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object,
    }
}
