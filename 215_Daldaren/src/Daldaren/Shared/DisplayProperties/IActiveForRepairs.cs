// The mark of display properties that are shown while a truss design's repairs are edited (part 215's
// repair gusset and repair scab display properties carry it); nothing reads members of it.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Display properties that are active for repairs.
    /// </summary>
    public interface IActiveForRepairs
    {
    }
}
