// Stand-in for DevExpress.Data's IDataColumnInfo and DevExpress.Utils.DefaultBoolean
// (DevExpress.Data.v22.1): a column an expression is written for, and a yes/no that may be left to
// its default.
namespace DevExpress.Data
{
    public interface IDataColumnInfo
    {
        string FieldName { get; }

        string UnboundExpression { get; set; }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default,
    }
}
