using System;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Interface for displaying windows and user controls.
    /// </summary>
    public interface IShellView
    {
        /// <summary>
        /// Gets the name of the shell that will be identifiable as a property of an object.
        /// </summary>
        /// <seealso cref="Attributes.ShellAttribute"/>
        string ShellName { get; }

        /// <summary>
        /// Shows the view.
        /// </summary>
        void Show();

        /// <summary>
        /// Activates the view (gives it focus).
        /// </summary>
        /// <returns>true if the window activates, false if the window does not activate</returns>
        bool Activate();

        /// <summary>
        /// Closes the view.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the id of the view.  Most likely related to a function of a view.
        /// </summary>
        Guid ShellId { get; }
    }
}
