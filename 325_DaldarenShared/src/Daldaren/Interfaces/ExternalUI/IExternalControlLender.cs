using System.Collections.Generic;
using System.Windows.Forms;

namespace Daldaren.Interfaces.ExternalUI
{
    /// <summary>
    /// A plug-in (found in an "*ExternalControls*.dll" beside the program) that lends the main
    /// window tool windows: whether it is turned on, the controls it lends (the window manager
    /// docks each) and how they follow the active view's job.
    /// </summary>
    public interface IExternalControlLender
    {
        bool ShouldEnableControls { get; }

        IEnumerable<Control> RegisteredControls { get; }

        /// <summary>Brings the lent controls up to date for the view now active (null: none).</summary>
        void UpdateControls(IViewRouter viewRouter);
    }
}
