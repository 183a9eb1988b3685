/*
 * Holds the settings for the TurboWeb importer: flags for vertical handling, two float limits,
 * plus a setting name and flags. Instances are created with defaults, copied in place, cloned with
 * MemberwiseClone, or restored from serialization data. Custom serialization hands all fields to
 * SerializationHelper in both directions. The version field lets the deserializing constructor
 * recognize data saved in an older format and mark it as unique.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Summary description for TurboWeb, used in TurboWeb importer.
    /// </summary>
    [Serializable]
    public class TurboWeb : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
    {
        /// <summary>
        /// Unlike the settings, this is reset by Initialize but not by anything else. The
        /// deserializing constructor may set it for old data.
        /// </summary>
        private bool unique = false;
        /// <summary>
        /// Starts at 0 from this initializer, and Initialize never changes it. Only the
        /// constructors set it to currentVersion.
        /// </summary>
        private sbyte version = 0;
        /// <summary>
        /// A constant, so it is not an instance field and is never read from serialized data.
        /// </summary>
        private const sbyte currentVersion = 1;
        
        // persisted properties
        private bool _square;
        private bool _optimizeApexVertical;
        private bool _optimizeNonApexVerticals;
        private bool _doNotMoveVerticals;
        private float _cantLimit;
        private float _moveLimit;
        private bool _keepVerticalsVertical;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        /// <summary>
        /// This value is later set to true for a default truss.
        /// </summary>
        public bool Unique
        {
            get
            {
                return unique;
            }
            set
            {
                unique = value;
            }
        }

        public bool Square
        {
            get { return _square; }
            set { _square = value; }
        }

        public bool KeepVerticalsVertical
        {
            get { return _keepVerticalsVertical; }
            set { _keepVerticalsVertical = value; }
        }

        public bool OptimizeApexVertical
        {
            get { return _optimizeApexVertical; }
            set { _optimizeApexVertical = value; }
        }

        public bool OptimizeNonApexVerticals
        {
            get { return _optimizeNonApexVerticals; }
            set { _optimizeNonApexVerticals = value; }
        }

        public bool DoNotMoveVerticals
        {
            get { return _doNotMoveVerticals; }
            set { _doNotMoveVerticals = value; }
        }


        public float CantLimit
        {
            get { return _cantLimit; }
            set { _cantLimit = value; }
        }
 
        public float MoveLimit
        {
            get { return _moveLimit; }
            set { _moveLimit = value; }
        }
       
        public TurboWeb()
        {
            // Initialize runs first, and then the instance is stamped with the current version.
            Initialize();
            version = currentVersion;
        }

        public TurboWeb(SerializationInfo info, StreamingContext context)
        {
            // Defaults are set first, so any field that SetFields does not fill keeps its default
            // value.
            Initialize();
            SerializationHelper.SetFields(this, info, context);

            // check for a very old version of this object that wasn't used much
            if (version != currentVersion)
            {
                this.unique = true;
                version = currentVersion;
            }
        }

        public virtual void Initialize()
        {
            Square = false;
            OptimizeApexVertical = false;
            OptimizeNonApexVerticals = false;
            DoNotMoveVerticals = false;
            CantLimit = 0;
            MoveLimit = 0;
            KeepVerticalsVertical = false;
            SettingFlags = PersistedPropertiesFlags.None;
            SettingName = string.Empty;
            // Initialize also clears Unique, so the deserializing constructor can only set it
            // after this call.
            Unique = false; 
        }


        public virtual void Copy(TurboWeb from)
        {
            // A null source or a copy onto itself leaves this object unchanged.
            if (from == null || this == from)
                return;

            this.Square = from.Square;
            this.OptimizeApexVertical = from.OptimizeApexVertical;
            this.OptimizeNonApexVerticals = from.OptimizeNonApexVerticals;
            this.DoNotMoveVerticals = from.DoNotMoveVerticals;
            this.CantLimit = from.CantLimit;
            this.MoveLimit = from.MoveLimit;
            this.KeepVerticalsVertical = from.KeepVerticalsVertical;
            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
            // Unique is copied along with the settings, but version is not.
            this.Unique = from.Unique;
        }

        public virtual object Clone()
        {
            // All fields are value types or a string, so the clone shares nothing that can be
            // changed, and it keeps the source's version.
            return this.MemberwiseClone();
        }

        #region ISettingsPluginProperties Members

        public PersistedPropertiesFlags SettingFlags
        {
            get 
            {
                return _settingFlags;
            }

            set
            {
                _settingFlags = value;
            }
        }


        public string SettingName
        {
            get
            {
                return _settingName;
            }

            set
            {
                _settingName = value;
            }
        }
        #endregion

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated to the same helper that the deserializing constructor reads
            // with.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
