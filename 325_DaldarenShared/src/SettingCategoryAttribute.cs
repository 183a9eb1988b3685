using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// The categories under which the data mover groups the user settings.
    /// </summary>
    public enum ProgramSettingsDataMoverCategory
    {
    }

    /// <summary>
    /// Names the data mover category of a user settings class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class SettingCategoryAttribute : Attribute
    {
        public SettingCategoryAttribute(ProgramSettingsDataMoverCategory category)
        {
            Category = category;
        }

        public ProgramSettingsDataMoverCategory Category { get; }
    }
}
