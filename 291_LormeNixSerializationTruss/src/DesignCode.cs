/*
 * Design code editions in declaration order, from TPI85 at 0 to TPIC2024 at 11, not sorted by
 * year.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DesignCode
    {
        TPI85,
        TPI2002,
        TPI2007,
        TPIC1996,
        TPIC2007,
        TPIC2011,
        ANSI95,
        TPI2014,
        TPIC2014,
        TPIC2019,
        TPI2022,
        TPIC2024,
    };
}
