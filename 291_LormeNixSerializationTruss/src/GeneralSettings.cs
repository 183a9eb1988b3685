/*
 * Holds a group of general truss settings as nullable properties, so an unset value stays null and
 * is kept apart from false or any enum member. There is no logic: callers either use the empty
 * constructor and set properties one by one, or pass all seven values at once.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class GeneralSettings 
    {
        public TrussApplicationType? TrussApplicationType  { get; set; }

        public bool? IsUninhabitableAttic { get; set; }

        public InputMethod? InputMethod { get; set; }

        public bool? IsUninhabitable { get; set; }

        public bool? IsTemplate { get; set; }

        public PersistedPropertiesFlags? SettingFlags { get; set; }

        public string SettingName { get; set; }

        public GeneralSettings()
        {
        }

        /// <summary>
        /// Copies each argument into its property with no checks, so nulls are stored as given.
        /// </summary>
        public GeneralSettings(TrussApplicationType? trussApplicationType, bool? isUninhabitableAttic, InputMethod? inputMethod, bool? isUninhabitable, bool? isTemplate, PersistedPropertiesFlags? settingFlags, string settingName)
        {
            TrussApplicationType = trussApplicationType;
            IsUninhabitableAttic = isUninhabitableAttic;
            InputMethod = inputMethod;
            IsUninhabitable = isUninhabitable;
            IsTemplate = isTemplate;
            SettingFlags = settingFlags;
            SettingName = settingName;
        }
    }
}
