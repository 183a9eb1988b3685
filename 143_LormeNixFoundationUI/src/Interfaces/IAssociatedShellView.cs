using System;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// A special ShellView interface used by post filter objects.
    /// </summary>
    public interface IAssociatedShellView : IShellView
    {
        #region Public Stuff
        /// <summary>
        /// The Id of the associated ShellView.
        /// </summary>
        Guid AssociatedShellId { get; set; }
        #endregion
    }
}
