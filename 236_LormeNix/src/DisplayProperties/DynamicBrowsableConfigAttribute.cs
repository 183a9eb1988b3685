using System;
using LormeNix.Settings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Shows a class, property or field only in the allowed application configuration,
    /// and optionally only when executing in system trace mode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class DynamicBrowsableConfigAttribute : Attribute
    {
        private readonly Settings.Configuration configurationAllowed;
        private readonly bool systemTraceOnly;       // only display if system trace option is set?

        public bool IsBrowsable
        {            
            get 
            {
                // The configuration and the trace setting are both read on every call, so the
                // result can change at run time.
                return ApplicationConfiguration.IsCurrentConfiguration(configurationAllowed) && (!systemTraceOnly || ApplicationSettings.IsSystemTrace);
            }
        }

        /// <summary>
        /// Initializes a new instance of the DynamicBrowsableConfigAttribute class.
        /// </summary>
        /// <param name="configurationAllowed">The configuration in which this property will be shown (Beam or Jim)</param>
        public DynamicBrowsableConfigAttribute(Settings.Configuration configurationAllowed)
            :this (configurationAllowed, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DynamicBrowsableConfigAttribute class.
        /// </summary>
        /// <param name="configurationAllowed">The configuratin in which this property will be shown(Beam, Jim or Simulator)</param>
        /// <param name="traceModeOnly">
        /// When true, allows an option to be shown only when executing in system trace mode.
        /// This allows options to be shown only for debugging purposes, or internal engineering support.
        /// </param>
        public DynamicBrowsableConfigAttribute(Settings.Configuration configurationAllowed, bool traceModeOnly)
        {
            this.configurationAllowed = configurationAllowed;            
            systemTraceOnly = traceModeOnly;
        }

        /// <summary>
        /// Returns if a setting is visible to the user in the current build
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static bool IsSettingVisible(Enum enumValue)
        {
            // A value with no named field makes GetField return null, and that throws here.
            object[] attArray = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(DynamicBrowsableConfigAttribute), false);
            return !((attArray != null) && (attArray.Length > 0)) || ((DynamicBrowsableConfigAttribute)attArray[0]).IsBrowsable;
        }
    }
}
