using System;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    public abstract class PersistedPropertiesBase : PropertiesBase, IPersistedProperties
    {
        #region Members
        /// <summary>
        /// SettingName and the flags are the parts of this class that decide how a setting is
        /// saved.
        /// </summary>
        private string persistedSettingName;
        private PersistedPropertiesFlags persistedSettingFlags;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PersistedPropertiesBase() : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="persistedPropertiesSource">The persisted property type to copy</param>
        public PersistedPropertiesBase(PersistedPropertiesBase persistedPropertiesSource)
            : base(persistedPropertiesSource)
        {
            // Name and flags are copied by value, on top of the base copy of the item array.
            persistedSettingName = persistedPropertiesSource.persistedSettingName;
            persistedSettingFlags = persistedPropertiesSource.persistedSettingFlags;
        }
        #endregion

        #region IPersistedSettings Members

        /// <summary>
        /// The name of the setting.
        /// </summary>
        public string SettingName
        {
            get
            {
                return persistedSettingName;
            }
            set
            {
                persistedSettingName = value;
            }
        }

        /// <summary>
        /// The setting's modifier flags that determine saving exceptions and restrictions.
        /// </summary>
        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return persistedSettingFlags;
            }
            set
            {
                persistedSettingFlags = value;
            }
        }

        #endregion

    }
}
