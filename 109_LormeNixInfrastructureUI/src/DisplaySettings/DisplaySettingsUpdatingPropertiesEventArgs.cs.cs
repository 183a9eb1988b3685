/*
 * Pairs an IConfigurableDisplaySettings with a component, both fixed at construction and exposed
 * only through read-only properties.
 */
using System;

using LormeNix.Foundation.UI.DisplaySettings;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Carries the display settings and the component whose properties are being updated.
    /// </summary>
    public class DisplaySettingsUpdatingPropertiesEventArgs : EventArgs
    {
        #region Non-Public Fields

        private readonly IConfigurableDisplaySettings _displaySettings;

        private readonly object _component;

        #endregion Non-Public Fields

        #region Public Constructors

        /// <summary>
        /// Neither argument is validated, so a null settings object or component is stored and
        /// returned as given.
        /// </summary>
        public DisplaySettingsUpdatingPropertiesEventArgs(IConfigurableDisplaySettings displaySettings, object component)
        {
            this._displaySettings = displaySettings;
            this._component = component;
        }

        #endregion Public Constructors

        #region Public Properties

        public IConfigurableDisplaySettings DisplaySettings => this._displaySettings;

        public object Component => this._component;

        #endregion Public Properties
    }
}
