using LormeNix.DisplayProperties;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Provides a way to contain a set of <see cref="DisplayLoadProperties"/> child instances
    /// </summary>
    public abstract class DisplayLoadPropertiesContainer : PropertyGridListContainer
    {
        #region Methods...

        /// <summary>
        /// Updates the display names of its <see cref="LormeNix.DisplayProperties.PropertyGridListContainer.Children"/> collection
        /// and then resorts the collection
        /// </summary>
        public abstract void UpdateAndSortChildrenNames();
        #endregion
    }
}
