/*
 * Message severities, from Invalid at 0 to All at 5.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ReviewMessageType
    {
        Invalid,

        Success,

        Fatal,

        Warning,

        Information,

        All
    }
}
