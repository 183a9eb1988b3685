using Daldaren.Interfaces;
using Daldaren.Shared;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Replays a recorded user input: hands it to the program's portal as the view would have.
    /// </summary>
    public class InputHandler
    {
        public static InputHandler Instance { get; } = new InputHandler();

        /// <summary>
        /// An input event (a key event, a delete, a visual shortcut hit).
        /// </summary>
        public void HandleInput(IViewRouter viewRouter, UserInput input, IAppPortal appPortal)
        {
            appPortal.ProcessInputEvent(ref input, viewRouter);
        }

        /// <summary>
        /// A mouse button pressed or released, else a move of the mouse.
        /// </summary>
        public void HandleMouseEvent(IViewRouter viewRouter, UserInput input, IAppPortal appPortal)
        {
            if (input.LeftButtonDown || input.LeftButtonUp || input.RightButtonDown || input.RightButtonUp ||
                input.MiddleButtonDown || input.MiddleButtonUp)
                appPortal.ProcessMouseButton(ref input, viewRouter);
            else
                appPortal.ProcessMouseMove(ref input, viewRouter);
        }

        public void HandleKeyEvent(IViewRouter viewRouter, UserKeyInput input, IAppPortal appPortal)
        {
            appPortal.ProcessKeyInput(ref input, viewRouter);
        }
    }
}
