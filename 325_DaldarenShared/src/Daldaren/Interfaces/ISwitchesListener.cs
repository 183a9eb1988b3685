using Daldaren.Shared;

// The view's side of the visibility switches that its job's view router sets (part 020's drawing
// views list UpdateSwitchTreeDataFromMask among their ISwitchesListener members, and nothing in
// part 020 calls it).
namespace Daldaren.Interfaces
{
    public interface ISwitchesListener
    {
        /// <summary>
        /// The view's switches take the mask's states (those of its lines are on, the others off),
        /// and the switch tree shows them.
        /// </summary>
        void UpdateSwitchTreeDataFromMask(Mask overallMask);
    }
}
