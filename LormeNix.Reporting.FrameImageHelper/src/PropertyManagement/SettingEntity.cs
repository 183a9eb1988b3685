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

        /// <summary>The name the user knows the setting by.</summary>
        public virtual string DisplayName { get; set; }

        /// <summary>False for a setting the supplier delivers.</summary>
        public virtual bool IsUserDefined { get; set; } = true;

        /// <summary>Writes the setting's own properties (those beyond its id and name) as XML elements.</summary>
        protected virtual void SerializeProperties(System.Xml.XmlWriter writer)
        {
        }

        /// <summary>Reads one of the setting's own properties at the reader's element; false where it is not one of them.</summary>
        protected virtual bool DeserializeProperty(System.Xml.XmlReader reader)
        {
            return false;
        }
    }
}
