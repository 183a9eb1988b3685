namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// The settings that hold frame image setting entities and decide who may change them.
    /// </summary>
    public interface ISettingsDatabase
    {
        bool CanEditEntity(SettingEntity entity, bool isLormeNixUser);
    }

    /// <summary>
    /// A frame image setting (a style, a colour, a dimension), owned by the settings that hold it.
    /// </summary>
    public abstract class SettingEntity
    {
        protected SettingEntity(ISettingsDatabase owner)
        {
            Owner = owner;
        }

        public ISettingsDatabase Owner { get; }

        /// <summary>The id that other settings name this setting by.</summary>
        public System.Guid Id { get; set; }

        /// <summary>The kind of setting, by which the settings look entities up.</summary>
        public System.Type EntityType => GetType();

        public abstract string DisplayName { get; }

        /// <summary>False for a setting the supplier delivers.</summary>
        public abstract bool IsUserDefined { get; }
    }
}
