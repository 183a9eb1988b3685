/*
 * Side a member grows from in ReMember, which defaults to FromBack.
 */
using LormeNix.DisplayProperties;

namespace Daldaren.Member 
{
    public enum ShapeGrowth
    {
        FromBack,
        FromFront
    }
}
