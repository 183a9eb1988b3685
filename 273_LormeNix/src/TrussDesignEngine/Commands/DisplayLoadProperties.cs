using LormeNix.DisplayProperties;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Encapsulates the properties that can be shown for a <see cref="ITrussLoad"/> instance
    /// </summary>
    public abstract class DisplayLoadProperties : DisplayPropertiesBase
    {
        #region Methods...

        /// <summary>
        /// Updates the action buttons for the <see cref="DisplayLoadProperties"/> instance
        /// </summary>
        /// <param name="action">
        /// The action taken on the <see cref="DisplayLoadProperties"/> instance
        /// </param>
        public abstract void UpdateActionButtons(ObjectAction action);

        /// <summary>
        /// Updates the <see cref="DisplayNameOverride"/>.
        /// </summary>
        /// <param name="newDisplayName">
        /// The new display name to be applied to the <see cref="LormeNix.DisplayProperties.DisplayPropertiesBase.DisplayNameOverride"/>
        /// </param>
        /// <remarks>
        /// For derived classes that construct their own display name, they
        /// must simply provide an implementation which calls the base.
        /// Right now, this is only needed in display load properties.
        /// </remarks>
        public abstract void UpdateDisplayName(string newDisplayName = null);

        #endregion
        #region Properties...

        /// <summary>
        /// Gets or sets the parent container of this display load property
        /// </summary>
        public abstract DisplayLoadPropertiesContainer ParentContainer
        {
            // Links a child back to its container, so a rename can trigger
            // UpdateAndSortChildrenNames on the siblings.
            get;
            set;
        }

        #endregion
    }
}
