using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// One record of reporting settings: the settings XML that an owner (the vendor, an operating
    /// company, a facility or a user) keeps for a target (a report definition, an output report or
    /// scheme, or a configuration named by its target id). Vendor records are not user defined.
    /// </summary>
    [Serializable]
    public class ReportingSettings : CacheableDataMoverEntity
    {
        private bool _isUserDefined;
        private ReportingSettingsOwnerType _ownerType;
        private Guid _ownerId;
        private SettingsTargetType _targetType;
        private Guid _targetId;
        private string _settingsXml;
        private Guid? _blockId;
        [ClientOnly]
        private string _uniqueTargetName;

        public ReportingSettings()
        {
            _isUserDefined = true;
        }

        public ReportingSettings(Guid id, bool isUserDefined, ReportingSettingsOwnerType ownerType, Guid ownerId, SettingsTargetType targetType,
            Guid targetId, string settingsXml = null, Guid? blockId = null, SqlBinary timestamp = default(SqlBinary)) : base(id)
        {
            _isUserDefined = isUserDefined;
            _ownerType = ownerType;
            _ownerId = ownerId;
            _targetType = targetType;
            _targetId = targetId;
            _settingsXml = settingsXml;
            _blockId = blockId;
            if (!timestamp.IsNull)
                TimeStamp = timestamp;
        }

        public override bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { Set(ref _isUserDefined, value); }
        }

        public ReportingSettingsOwnerType OwnerType
        {
            get { return _ownerType; }
            set { Set(ref _ownerType, value); }
        }

        public Guid OwnerId
        {
            get { return _ownerId; }
            set { Set(ref _ownerId, value); }
        }

        public SettingsTargetType TargetType
        {
            get { return _targetType; }
            set { Set(ref _targetType, value); }
        }

        public Guid TargetId
        {
            get { return _targetId; }
            set { Set(ref _targetId, value); }
        }

        /// <summary>The settings themselves, one child element of a ReportingSettings root per section.</summary>
        public string SettingsXml
        {
            get { return _settingsXml; }
            set { Set(ref _settingsXml, value); }
        }

        /// <summary>The report block the settings belong to, if any.</summary>
        public Guid? BlockId
        {
            get { return _blockId; }
            set { Set(ref _blockId, value); }
        }

        /// <summary>The name that tells the target apart while settings are transferred; not stored.</summary>
        public string UniqueTargetName
        {
            get { return _uniqueTargetName; }
            set { _uniqueTargetName = value; }
        }

        /// <summary>
        /// Infers the ownership from the owner: the vendor's settings are the vendor's own, any
        /// other owner's are user defined.
        /// </summary>
        public void CalculateInferredOwnership()
        {
            _isUserDefined = _ownerType != ReportingSettingsOwnerType.LormeNix;
        }
    }
}
