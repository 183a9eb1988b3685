using LormeNix.Foundation.Core;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ProductInfo;
using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Describes various system information that does not (still) belong in <see cref="SysInfo"/>.
  /// </summary>
  public sealed class SysInfo
  {
    #region Fields

    /// <summary>
    /// The version fields are never null; their setters turn null into Empty.
    /// </summary>
    private SchemaVersion _dbVersion = SchemaVersion.Empty;
    private SchemaVersion _prevDbVersion = SchemaVersion.Empty;
    private RegionType _region;
    private InternalUnits _internalUnits;
    private string _lormeNixCompany;
    private DatasetType _dataset;
    private bool _areBlobVersionsCurrent;
    private DBMode _dbMode;

    private SchemaVersion _lastFullyUpgradedVersion = SchemaVersion.Empty;
    /// <summary>
    /// MinValue means no sync has been recorded.
    /// </summary>
    private DateTime _lastSyncTimeUtc = DateTime.MinValue;

    private string _sqlVersion;
    private float _databaseSize;
    private string _sqlVersionProp;
    private string _sqlProductLevel;
    private string _sqlServerEdition;

    #endregion

    #region Public Properites

    /// <summary>
    /// The current database version.
    /// </summary>
    public SchemaVersion DBVersion
    {
      get { return _dbVersion; }
      internal set { _dbVersion = value ?? SchemaVersion.Empty; }
    }

    /// <summary>
    /// The previous database version.
    /// </summary>
    public SchemaVersion PrevDBVersion
    {
      get { return _prevDbVersion; }
      internal set { _prevDbVersion = value ?? SchemaVersion.Empty; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public RegionType Region
    {
      get { return _region; }
      internal set { _region = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public InternalUnits InternalUnits
    {
      get { return _internalUnits; }
      internal set { _internalUnits = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public string LormeNixCompany
    {
      get { return _lormeNixCompany; }
      internal set { _lormeNixCompany = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public string SQLVersion
    {
      get { return _sqlVersion; }
      internal set { _sqlVersion = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public float DatabaseSize
    {
      get { return _databaseSize; }
      internal set { _databaseSize = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public string SQLVersionProp
    {
      get { return _sqlVersionProp; }
      internal set { _sqlVersionProp = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public string SQLProductLevel
    {
      get { return _sqlProductLevel; }
      internal set { _sqlProductLevel = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public string SQLServerEdition
    {
      get { return _sqlServerEdition; }
      internal set { _sqlServerEdition = value; }
    }

    /// <summary>
    /// Various reporting information.
    /// </summary>
    public DatasetType Dataset
    {
      get { return _dataset; }
      internal set { _dataset = value; }
    }

    /// <summary>
    /// If SchemeData, SettingsData, MaterialListEX and CostCategoryEX
    /// are all up to date with the running software.
    /// </summary>
    public bool AreBlobVersionsCurrent
    {
      get { return _areBlobVersionsCurrent; }
      internal set { _areBlobVersionsCurrent = value; }
    }

    /// <summary>
    /// The last version that was fully upgraded by InformationServices.
    /// </summary>
    public SchemaVersion LastFullyUpgradedVersion
    {
      get { return _lastFullyUpgradedVersion; }
      internal set { _lastFullyUpgradedVersion = value ?? SchemaVersion.Empty; }
    }

    /// <summary>
    /// The mode that the database is in.
    /// </summary>
    public DBMode DBMode
    {
      get { return _dbMode; }
      internal set { _dbMode = value; }
    }

    /// <summary>
    /// Last sync with Relational Data indicated by time stamp
    /// </summary>
    public DateTime LastSyncTimeUtc
    {
      get { return _lastSyncTimeUtc; }
      internal set { _lastSyncTimeUtc = value; }
    }

    #endregion

    /// <summary>
    /// Partial update: a null property means leave that value unchanged.
    /// </summary>
    public sealed class Updates
    {
      public bool? AreBlobVersionsCurrent { get; set; }
      public DateTime? LastSyncTimeUtc { get; set; }
    }

  }
}
