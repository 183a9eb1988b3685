namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// The settings that hold frame image setting entities and decide who may change them.
    /// </summary>
    public interface ISettingsDatabase
    {
        bool CanEditEntity(SettingEntity entity, bool isLormeNixUser);

        bool TryGetEntity(System.Type entityType, System.Guid id, out SettingEntity entity);

        /// <summary>The entities of the kind (and kinds derived from it) that the settings hold.</summary>
        System.Collections.ICollection GetAllEntities(System.Type entityType);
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

        public ISettingsDatabase Owner { get; private set; }

        /// <summary>The id that other settings name this setting by.</summary>
        public System.Guid Id { get; set; }

        /// <summary>The kind of setting, by which the settings look entities up.</summary>
        public System.Type EntityType => GetType();

        /// <summary>The name the user knows the setting by.</summary>
        public virtual string DisplayName { get; set; }

        /// <summary>False for a setting the supplier delivers.</summary>
        public virtual bool IsUserDefined { get; set; } = true;

        public string Description { get; set; }

        /// <summary>Makes this setting a new user-defined one, under a new id (a copy saved as another setting).</summary>
        public void SaveAs()
        {
            Id = System.Guid.NewGuid();
            IsUserDefined = true;
        }

        /// <summary>A copy of the setting, for editing; a derived setting copies the parts it holds by reference.</summary>
        public virtual SettingEntity Clone()
        {
            return (SettingEntity)MemberwiseClone();
        }

        /// <summary>A copy of the setting held by other settings.</summary>
        public SettingEntity Clone(ISettingsDatabase owner)
        {
            SettingEntity clone = Clone();
            clone.Owner = owner;
            return clone;
        }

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
