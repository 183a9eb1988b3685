/*
 * Strongback inclusion: FromTop is 0 and the default, FromBottom is 1 and None is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum IncludeStrongbackEnum
    {
        FromTop,
        FromBottom,
        None,
    }
}
