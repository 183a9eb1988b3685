using System;

namespace LormeNix.Reporting.BusinessEntities
{
    /// <summary>
    /// Provides methods for correctly loading and storing the localized (user-friendly) names and descriptions into an entity's fields.
    /// If not dealt with correctly, entities might store localization-specific values (or overwrite their non-localized values with
    /// localized values).  This might then resurface in other localization environments if the database is shared.
    /// </summary>
    public static class LocalizableEntityHelper
    {
        /// <summary>
        /// Retrieves the display value for an entity field (name or description).
        /// </summary>
        /// <param name="localizedValue">The localized value retrieved from a localization resource with the localized ID</param>
        /// <param name="defaultValue">The non-localized value attached to the entity</param>
        /// <returns>The localized value if found, otherwise the non-localized value</returns>
        public static string GetLocalizationOrDefault(string localizedValue, string defaultValue)
        {
            // A null, empty or whitespace-only localization falls back to the stored value, so "
            // " shows the non-localized name.
            if (!string.IsNullOrWhiteSpace(localizedValue))
                return localizedValue;
            return defaultValue;
        }

        /// <summary>
        /// (Re)load the localized values following a loading or creation of an entity.  This is to ensure the entity gets the correct default values.
        /// If this isn't dealt with correctly, entities might store localization-specific values.
        /// </summary>
        /// <param name="propertyChangedAction">The action to call following a successful property update, otherwise null.</param>
        /// <param name="propertyName">The name of the property to pass into onPropertyChanged, unless it is null.</param>
        /// <param name="value">The field or property to update.</param>
        /// <param name="updateValue">The value to assign the field or property to.</param>
        public static void UpdateLocalization(Action<string> propertyChangedAction, string propertyName, ref string value, string updateValue)
        {
            // Assigns and notifies only on a real change, so reloading the same localization does
            // not mark the entity edited.
            if (value != updateValue)
            {
                value = updateValue;
                // A null action lets callers update the field without raising a notification, for
                // example during construction.
                if (propertyChangedAction != null)
                    propertyChangedAction(propertyName);
            }
        }
    }
}
