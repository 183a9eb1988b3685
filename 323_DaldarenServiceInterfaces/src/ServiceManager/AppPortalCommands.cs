using Daldaren.Shared;

// Part 325's IUIServices.cs (the portal) is compiled here, in ServiceInterfaces.dll.

namespace Daldaren.Interfaces
{
    // What part 020's command handlers and views ask of the program's portal besides: running a
    // command by its id, the next step of the running command now, and the user's answer to a
    // step the handler showed itself (the library manager's dialog).
    public partial interface IAppPortal
    {
        /// <summary>
        /// Runs the command of the int id (its handler's command id) in the active view.
        /// </summary>
        void DoCommand(int commandID);

        /// <summary>
        /// Asks the running command of the view router's view (the active view's when null) for its
        /// next step now, without waiting for input.
        /// </summary>
        void ForceNextCommandStep(IViewRouter viewRouter = null);

        /// <summary>
        /// Hands the user's answer to the step (its buttons and properties) to the running command,
        /// as when the program showed the step.
        /// </summary>
        void RaiseCommandStepUserResults(CommandStep step);
    }
}

namespace Daldaren.Shared
{
    public static class ViewChangedEventArgsMembers
    {
        extension(ViewChangedEventArgs args)
        {
            /// <summary>
            /// The view now shows another job than before: both views show a job, and not the same
            /// one.
            /// </summary>
            public bool IsJobDifferent
            {
                get
                {
                    return !args.PrevDetails.IsEmpty() && !args.CurrDetails.IsEmpty() &&
                        args.PrevDetails.IsJob && args.CurrDetails.IsJob &&
                        args.PrevDetails.ObjectID != args.CurrDetails.ObjectID;
                }
            }
        }
    }
}
