/*
 * The two methods are numbered 5 and 10, so zero and the values in between match no member.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StubEndMethodEnum
    {
        StubDistance = 5,
        RemainingSpan = 10
    }
}
