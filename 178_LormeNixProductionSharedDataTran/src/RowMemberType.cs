/*
 * Seven kinds of bundle row entry, numbered 0 to 6.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum RowMemberType
    {
        ForkGap,
        StackedPanel,
        DummyWall,
        EmptyRow,
        Regular,
        Clj,
        Plj
    }
}
