using System;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// The window that previews the image of a structure, as the quick search view models drive it
    /// (see <see cref="ICommonDialogService.CreateImageWindow"/>).
    /// </summary>
    public interface IImageWindow
    {
        /// <summary>
        /// Gets or sets the database id of the structure whose image is shown.
        /// </summary>
        long? StructureDbId { get; set; }

        /// <summary>
        /// Gets or sets the model path of the structure whose image is shown.
        /// </summary>
        string StructureModelPath { get; set; }

        void Show();

        void Close();

        /// <summary>
        /// Raised once the window has closed.
        /// </summary>
        event EventHandler Closed;
    }
}
