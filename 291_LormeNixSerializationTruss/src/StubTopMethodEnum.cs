/*
 * Four methods step by five from 5 to 20, so a zero default matches none of them.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StubTopMethodEnum
    {
        OverAllHeight = 5,
        TrussHeight = 10,
        FromTop = 15,
        FlatLength = 20
    }
}
