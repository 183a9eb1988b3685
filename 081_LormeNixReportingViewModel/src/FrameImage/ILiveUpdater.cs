namespace LormeNix.Reporting.ViewModel.FrameImage
{
    using System.Collections;

    using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
    using LormeNix.Reporting.FrameImageHelper.Settings;

    /// <summary>
    /// Defines the actions a live updater can take on a setting entity.
    /// </summary>
    public enum LiveUpdateAction
    {
        /// <summary>
        /// Indicates that the entity should be added to live updates.
        /// </summary>
        Create,

        /// <summary>
        /// Indicates that the entity is being saved and all its previous live changes are committed.
        /// </summary>
        Save,

        /// <summary>
        /// Indicates that the entity is being removed from live updates.
        /// </summary>
        Delete,
    }

    /// <summary>
    /// Classes that implement this interface expose access to their ability
    /// to provide live update to previews.
    /// </summary>
    public interface ILiveUpdater
    {
        /// <summary>
        /// Gets a value indicating whether this instance has applied updates.
        /// </summary>
        /// <value><c>true</c> if this instance has applied updates; otherwise, <c>false</c>.</value>
        bool HasAppliedUpdates { get; }

        /// <summary>
        /// Gets a value indicating whether the parent can receive updates.
        /// It tipically accepts updates unless its hosted inside a dialog, a.k.a (ReplaceableEdit Mode).
        /// </summary>
        bool CanParentUpdate { get; }

        /// <summary>
        /// Gets the style the preview is configured to display.
        /// </summary>
        /// <value>The <see cref="DiagramStyle"/> the preview is configured to display.</value>
        DiagramStyle PreviewedStyle { get; }

        /// <summary>
        /// Saves the live changes.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="action">The action.</param>
        void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action);

        /// <summary>
        /// Gets all entities.
        /// </summary>
        /// <param name="entityType">i.e. Wood, Metal, Collection, Line,... </param>
        /// <returns>
        /// A collection of entities for a particular type.
        /// </returns>
        ICollection GetAllEntities(System.Type entityType);
    }
}
