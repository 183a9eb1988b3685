/*
 * How hinge field values are entered. NONE is 3, so an unset value means HINGE_HEIGHT.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HingeFieldInputMethod
    {
        HINGE_HEIGHT = 0,
        MEMBER_LENGTH_BELOW = 1,
        MEMBER_LENGTH_ABOVE = 2,
        NONE = 3
    }
}
