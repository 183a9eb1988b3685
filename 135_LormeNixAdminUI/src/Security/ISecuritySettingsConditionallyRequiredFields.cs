using System;
using System.Windows;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// The interface exposes a means of extracting fields that are considered to be
    /// conditionally required so that validation may be interjected when the settings
    /// are required to be saved.
    /// </summary>
    internal interface ISecuritySettingsConditionallyRequiredFields
    {
        /// <summary>
        /// Value signifies whether or not the security settings are required to save their
        /// value or are currently turned off.
        /// </summary>
        Boolean IsSecuritySettingsFieldRequired { get; }
    }
}
