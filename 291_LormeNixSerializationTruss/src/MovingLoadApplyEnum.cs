/*
 * OnBoth is 3, equal to OnTopChordOnly | OnBotChordOnly; no member is 0.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MovingLoadApplyEnum
    {
        OnTopChordOnly = 1,

        OnBotChordOnly = 2,

        OnBoth = 3,
    }
}
