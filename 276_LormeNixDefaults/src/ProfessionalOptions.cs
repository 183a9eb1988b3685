/*
 * Holds truss design option flags, a setting name and flags, and a heel moment design method name,
 * and carries them through serialization and copying. The deserialization constructor fills fields
 * through SerializationHelper.SetFields, and GetObjectData writes them through GetFieldData. Clone
 * builds a fresh instance and fills it through Copy, so every copy passes through the property
 * accessors. Five of the six booleans start true from field initializers; UserDefinedMember starts
 * false.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
    /// <summary>
    /// This class is responsible to hold custom profession option data
    /// </summary>
    [Serializable]
    public class ProfessionalOptions : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
    {
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        private bool _designForStrength = true;
        private bool _designForShear = true;
        private bool _checkOverhang = true;
        private bool _showMemberSize = true;
        private bool _recomputeStiffness = true;
        private bool _userDefinedMember;
        private string _heelMomentDesignMethod;

        public ProfessionalOptions()
        {
        }

        /// <summary>
        /// Field initializers run before this body, so any field SetFields leaves untouched keeps
        /// its initializer value, such as true for DesignForStrength.
        /// </summary>
        public ProfessionalOptions(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
        public object Clone()
        {
            // The new instance starts with initializer defaults, and Copy then overwrites every
            // property, so the result does not depend on those defaults.
            ProfessionalOptions clone = new ProfessionalOptions();
            clone.Copy(this);
            return clone;
        }
        public virtual void Copy(ProfessionalOptions from)
        {
            // A null source or copying onto itself returns with nothing changed.
            if (from == null || this == from)
                return;

            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
            this.DesignForStrength = from.DesignForStrength;
            this.DesignForShear = from.DesignForShear;
            this.CheckOverhang = from.CheckOverhang;
            this.ShowMemberSize = from.ShowMemberSize;
            this.RecomputeStiffness = from.RecomputeStiffness;
            this.UserDefinedMember = from.UserDefinedMember;
            // Reading the source's getter here can write "Optimal" into the source when its stored
            // value is null or empty, so both objects end up holding "Optimal".
            this.HeelMomentDesignMethod = from.HeelMomentDesignMethod;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        /// <summary>
        /// Returns HeelMomentDesignMethod string.
        /// </summary>
        public string HeelMomentDesignMethod
        {
            get
            {
                // A null or empty value is replaced by "Optimal" on read and stored; setting null
                // or "" therefore reads back as "Optimal".
                if (String.IsNullOrEmpty(_heelMomentDesignMethod))
                {
                    _heelMomentDesignMethod = "Optimal";
                }
                return _heelMomentDesignMethod;
            }
            set
            {
                _heelMomentDesignMethod = value;
            }
        }
        public bool DesignForStrength
        {
            get { return _designForStrength; }
            set { _designForStrength = value; }
        }
        public bool DesignForShear
        {
            get { return _designForShear; }
            set { _designForShear = value; }
        }
        public bool CheckOverhang
        {
            get { return _checkOverhang; }
            set { _checkOverhang = value; }
        }
        public bool ShowMemberSize
        {
            get { return _showMemberSize; }
            set { _showMemberSize = value; }
        }
        public bool RecomputeStiffness
        {
            get { return _recomputeStiffness; }
            set { _recomputeStiffness = value; }
        }
        public bool UserDefinedMember
        {
            get { return _userDefinedMember; }
            set { _userDefinedMember = value; }
        }
        public PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }
        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }
    }
}
