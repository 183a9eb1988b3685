using System;
using System.Windows;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Defines the event args for when a job shell's schema data is updated.
    /// </summary>
    public sealed class PluginPropertyUpdatedEventArgs : RoutedEventArgs
    {
        #region Member Variables
        /// <summary>
        /// Set only by the constructors, which reject null, so Property never returns null.
        /// </summary>
        private IProperty _property;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginPropertyUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEvent"/>.</param>
        /// <param name="property">The <see cref="IProperty"/> that is being updated.</param>
        public PluginPropertyUpdatedEventArgs(RoutedEvent e, IProperty property)
            : base(e)
        {
            // Both constructors reject null, so handlers can read Property without checking it.
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            _property = property;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginPropertyUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEvent"/>.</param>
        /// <param name="source">The source.</param>
        /// <param name="property">The <see cref="IProperty"/> that is being updated.</param>
        public PluginPropertyUpdatedEventArgs(RoutedEvent e, object source, IProperty property)
            : base(e, source)
        {
            // Same rule as the other constructor, because a routed source does not excuse a
            // missing property.
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            _property = property;
        }

        /// <summary>
        /// Gets the <see cref="IProperty"/> that was updated.
        /// </summary>
        public IProperty Property
        {
            get { return _property; }
        }
    }
}
