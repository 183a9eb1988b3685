/*
 * Three stub positions with explicit values 0 to 2, where LeftEnd is zero.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StubTypeEnum
    {
        LeftEnd = 0,
        RightEnd = 1,
        Top = 2
    }
}
