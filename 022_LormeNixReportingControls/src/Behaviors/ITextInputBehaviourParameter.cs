/*
 * Carries typed text and its composition event to behavior commands, with a settable handled flag.
 */
namespace LormeNix.Reporting.Controls.Behaviors
{
    using System.Windows.Input;

    public interface ITextInputBehaviourParameter : IBehaviorParameter
    {
        string Text { get; }
        TextCompositionEventArgs EventArgs { get; }
        bool IsHandled { get; set; }
    }
}
