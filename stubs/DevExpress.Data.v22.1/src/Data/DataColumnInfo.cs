// Stand-in for DevExpress.Data's IDataColumnInfo (DevExpress.Data.v22.1): a column an expression is
// written for.
namespace DevExpress.Data
{
    public interface IDataColumnInfo
    {
        string FieldName { get; }

        string UnboundExpression { get; set; }
    }
}
