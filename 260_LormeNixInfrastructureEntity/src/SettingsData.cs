/*
 * Holds one settings record: its id, owner and owner type, a data type string, a schema version,
 * and a payload kept either as XML text or as a binary blob. Assigning a non-null value to one
 * payload clears the other, and StorageMode reports which one is present. For XML serialization
 * the SchemaVersion property is skipped and written instead as the string attribute
 * DataVersionString.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Specialized entity to hold data describing options settings.
  /// </summary>
  [PersistentlySerializable]
  public sealed class SettingsData
  {
    private static readonly Guid _lormeNixSettingsId = new Guid("9E4206EF-7867-4689-8103-C84B7C3D3901");
    private static readonly Guid _systemSettingsId = new Guid("BB900354-DC8B-42F7-9D2B-858D1D2503F3");

    #region Static Properites

    public static Guid LormeNixSettingsId
    {
      get { return _lormeNixSettingsId; }
    }

    public static Guid SystemSettingsId
    {
      get { return _systemSettingsId; }
    }

    #endregion

    #region Fields

    private Guid _settingsId;
    private Guid? _ownerId;
    private SettingsOwnerType _ownerType;
    private string _dataType;
    private string _xml;
    private MemoryBlob _blob;
    private SchemaVersion _dataVersion = SchemaVersion.Empty;
    
    #endregion

    #region Constructors

    public SettingsData()
    {
    }

    #endregion

    #region Properties

    public Guid SettingsId
    {
      get { return _settingsId; }
      set { _settingsId = value; }
    }

    public Guid? OwnerId
    {
      get { return _ownerId; }
      // Assigning a null owner forces OwnerType to System, while a non-null owner leaves the type
      // unchanged; set OwnerId before OwnerType, or a later null owner overwrites the chosen type.
      set
      {
        _ownerId = value;

        // Can't have a null owner ID and an owner type other than system
        if (!_ownerId.HasValue)
          _ownerType = SettingsOwnerType.System;
      }
    }

    public SettingsOwnerType OwnerType
    {
      get { return _ownerType; }
      set { _ownerType = value; }
    }

    /// <summary>
    /// True for every owner type except System.
    /// </summary>
    public bool IsUserDefined
    {
      get { return _ownerType != SettingsOwnerType.System; }
    }

    public string DataType
    {
      get { return _dataType; }
      set { _dataType = value; }
    }

    public MemoryBlob Blob
    {
      get { return _blob; }
      set
      {
        _blob = value;
        // Assigning null leaves the XML in place, so both payloads can be null and StorageMode
        // then reports None.
        if (value != null)
          _xml = null;
      }
    }

    public string Xml
    {
      get { return _xml; }
      set
      {
        _xml = value;
        if (value != null)
          _blob = null;
      }
    }


    [XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public SchemaVersion DataVersion
    {
      get { return _dataVersion; }
      // A null value is stored as SchemaVersion.Empty, so DataVersion is never null.
      set { _dataVersion = value ?? SchemaVersion.Empty; }
    }

    [XmlAttribute("DataVersion")]
    public string DataVersionString
    {
      get { return DataVersion.ToString(); }
      // A null string passes null to DataVersion, which turns it into SchemaVersion.Empty.
      set { DataVersion = value == null ? null : new SchemaVersion(value); }
    }

    public SettingStorageMode StorageMode
    {
      get
      {
        // The blob is checked first, although the setters never leave both payloads non-null.
        if (_blob != null) return SettingStorageMode.Binary;
        if (_xml != null) return SettingStorageMode.Xml;
        return SettingStorageMode.None;
      }
    }
    #endregion

  }
}
