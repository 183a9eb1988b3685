// Stand-in for DevExpress.Data.Filtering.FilterCondition: how typed text matches lookup items.
namespace DevExpress.Data.Filtering
{
    public enum FilterCondition
    {
        Default,
        StartsWith,
        Contains,
        Like,
        Equals,
    }
}
