namespace Daldaren.ServiceInterfaces.Options
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Geometry;
    using Shared;
    using Shared.DrawingPrimitives;

    /// <summary>
    /// Object holding the entire grid (rows and columns) in review mode.  The container inserts a <see cref="IOptionReviewGridSingleRowContainer"/>
    /// instance into a single option.  This object performs the layout on each grid and pushes the appropriate rows and columns into each
    /// of the other objects (equal width columns).
    /// </summary>
    public interface IOptionReviewGridContainer : IEntity
    {
        /// <summary>
        /// Property indicating of the option review mode is active.  This is true when: the job is loaded, options are available, and the job display property wants to view the options
        /// (the global property, not the per-view setting).  Since this is true and the job is loaded, it is also true when the job options window is presented (when at least one option
        /// is available).
        /// </summary>
        /// <remarks>Used in <see cref="BOMRowBaseContainer" /> to inform children if their column should change or if an option is present.</remarks>
        bool OptionReviewGridActive { get; }

        /// <summary>
        /// Creates the grid where the sizing is updated.  This methods calls back into the reporting object to fill out the various
        /// columns and cells.
        /// </summary>
        /// <param name="sortedPreviews">Array of previews that are used to service each column</param>
        /// <param name="cellBounds">Bounds of the entire display area where all rows and columns go</param>
        void FillReviewGrid(Dictionary<string, IOptionPreview[]> sortedPreviews, RectangleF cellBounds);

        /// <summary>
        /// Causes the shared collection held by the review grid to be cleared.  This operation is typical before the GUI goes into 'option reviewing' mode
        /// </summary>
        void ClearPreviews();

        /// <summary>
        /// Updates the drawing primitives associated with the SupplementalGroups with current values.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="jobPortal"></param>
        void UpdateDrawingVisibilityFlags(IEntityChangeToken token, IJobPortalEx jobPortal);
    }

    /// <summary>
    /// Entities that share the grid service this interface.  This interfaces permits an implementing item to be displayed
    /// during the "option reviewing" state.  These items are typically used for showing a static elevation graphic (along with
    /// the option name) in a column with options.
    /// </summary>
    public interface IOptionPreview
    {
        /// <summary>
        /// Name associated with the option - displayed in the header row of the column
        /// </summary>
        string Name { get; }

        /// <summary>
        /// An entry DrawBuffer.  This one is for the option "in-place" and it's default drawing buffer.
        /// </summary>
        DrawingBuffer CachedDrawingBuffer { get; }
    }
}
