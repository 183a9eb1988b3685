using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Materials.Common;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;
using LormeNix.Common;

namespace LormeNix.Defaults
{
  /// <summary>
  /// This object saves the persisted properties of the current repair set of preferences.
  /// </summary>
  [Serializable]
  public class GussetRepairOptions : ICloneable, ISerializable, ISettingsPluginProperties
  {
    #region *** ISettingsPluginProperties ***

    public bool Unique
    {
      get { return unique; }
      set { unique = value; }
    }

    #endregion *** ISettingsPluginProperties ***

    private bool _checkGrainDirection; // Indicates if the grain direction should be checked.
    private bool _incrementMaterial; // Uses an incrementally higher strength lumber when a member fails.
    private bool _doubleLayer; // Adds a second layer of repair if the first cannot fix the problem.
    [NonSerialized]
    private IMaterial _lumberMaterial; // The material used for repairing members
    private Guid _lumberMatID; // The material used for repairing members
    [NonSerialized]
    private IConsiderList _lumberInventoryID; // The material used for repairing members
    private Guid _lumberConsiderListID; // The ID to the inventory used when repairing members.
    [NonSerialized]
    private IMaterial _lumberFastener; // The lumber fastener to be used to fasten a lumber repair.
    private Guid _lumberFastenerID; // The lumber fastener to be used to fasten a lumber repair.
    private bool _lumberFastenerFixed; // Use fixed fasteners on a lumber repair.
    [NonSerialized]
    private IConsiderList _lumberFastenerInventoryID; // The nail inventory ID to be used to fasten a lumber repair.
    private Guid _lumberFastenerConsiderListID; // The nail inventory ID to be used to fasten a lumber repair.
    [NonSerialized]
    private IMaterial _sheathingFastener; // The fastener to be used to fasten sheathing repair material.
    private Guid _sheathingFastenerID; // The fastener to be used to fasten sheathing repair material.
    private bool _sheathingFastenerFixed; // Use fixed fasteners on a sheathing repair.
    [NonSerialized]
    private IConsiderList _sheathingFastenerInventoryID; // The nail inventory ID to be used to fasten a sheathing repair.
    private Guid _sheathingFastenerConsiderListID; // The nail inventory ID to be used to fasten a sheathing repair.
    [NonSerialized]
    private IMaterial _sheathing; // The sheathing to be used to repair a member.
    private Guid _sheathingMaterialID; // The sheathing to be used to repair a member.
    [NonSerialized]
    private IConsiderList _sheathingInventoryID; // The sheathing inventory ID to be used to repair a member with sheathing.
    private Guid _sheathingConsiderListID; // The sheathing inventory ID to be used to repair a member with sheathing.
    private List<GussetRepairEnum> _order; // Stores the GussetRepaireEnum in a list so they can be accessed dynamically.
    private PersistedPropertiesFlags _settingFlags;
    private string _settingName;

    #region ** serialization interface members **

    private bool unique; // Customer desires: individual user settings
    private sbyte version; // version changes if new members/fields are added to this class
    private const sbyte currentVersion = 1;

    #endregion ** serialization interface members **

    #region ** Accessors **

    /// <summary>
    /// Reading these four properties can load or create consider lists as a side effect, so this
    /// check is not free of state changes.
    /// </summary>
    public bool MaterialsAvailable
    {
      get
      {
        if (LumberInventoryID != null && LumberFastenerInventoryID != null && SheathingFastenerInventoryID != null
          && SheathingInventoryID != null) { return true; }
        return false;
      }
    }

    /// <summary>
    /// Indicates if the grain direction should be checked.
    /// </summary>
    public bool CheckGrainDirection
    {
      get { return _checkGrainDirection; }
      set { _checkGrainDirection = value; }
    }

    /// <summary>
    /// Indicates if an incrementally higher strength material should be used when a member fails.
    /// </summary>
    public bool IncrementMaterial
    {
      get { return _incrementMaterial; }
      set { _incrementMaterial = value; }
    }

    /// <summary>
    /// Indicates if a second layer of repair should be added.
    /// </summary>
    public bool DoubleLayer
    {
      get { return _doubleLayer; }
      set { _doubleLayer = value; }
    }

    /// <summary>
    /// Sets the order the <see cref="GussetRepair"/> objects should be used for gusset repairs.
    /// </summary>
    public GussetRepairEnum this[int i]
    {
      get { return _order[i]; }
      set { _order[i] = value; }
    }

    /// <summary>
    /// Resolved lazily from the stored id and the inventory field, not the inventory property, so
    /// reading the material never creates a default inventory.
    /// </summary>
    public IMaterial LumberMaterial
    {
      get
      {
        if (_lumberMaterial == null)
        {
          _lumberMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_lumberMaterial, _lumberMatID, _lumberInventoryID);
        }

        return _lumberMaterial;
      }
      // Only the id is serialized because the material object is NonSerialized; the setter keeps
      // the id in step, and null clears it to Guid.Empty.
      set
      {
        _lumberMaterial = value;
        if (_lumberMaterial != null)
        {
          _lumberMatID = _lumberMaterial.Id;
        }
        else
        {
          _lumberMatID = Guid.Empty;
        }
      }
    }

    public Guid LumberMatID
    { get { return _lumberMatID; } }

    public IConsiderList LumberInventoryID
    {
      set
      {
        _lumberInventoryID = value;
        if (_lumberInventoryID != null)
        {
          _lumberConsiderListID = _lumberInventoryID.Id;
        }
        else
        {
          _lumberConsiderListID = Guid.Empty;
        }
      }
      // The stored id is tried first. A default list is fetched for the facility only when the id
      // is empty; a non-empty id that cannot be resolved returns null.
      get
      {
        if (_lumberInventoryID == null)
        {
          _lumberInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberInventoryID, _lumberConsiderListID, ApplicationCategoryIds.RepairsTrussMembers);
        }
        if (_lumberInventoryID == null && _lumberConsiderListID == Guid.Empty)
        {
          InitializeConsiderList(ApplicationCategoryIds.RepairsTrussMembers, out _lumberConsiderListID, out _lumberInventoryID);
        }
        return _lumberInventoryID;
      }
    }

    public Guid LumberConsiderListID
    { get { return _lumberConsiderListID; } }

    public IMaterial LumberFastener
    {
      get
      {
        if (_lumberFastener != null) return _lumberFastener;
        return
          _lumberFastener = MaterialDeserializeUtils.GetSerializedMaterial(_lumberFastener, LumberFastenerID,
                                                                           _lumberFastenerInventoryID);
      }
      set
      {
        _lumberFastener = value;
        if (_lumberFastener != null)
        {
          _lumberFastenerID = _lumberFastener.Id;
        }
        else
        {
          _lumberFastenerID = Guid.Empty;
        }
      }
    }

    public Guid LumberFastenerID
    {
      get { return _lumberFastenerID; }
    }

    /// <summary>
    /// If the lumber fastener should be fixed during fastener solutions.
    /// </summary>
    public bool LumberFastenerFixed
    {
      get { return _lumberFastenerFixed; }
      set { _lumberFastenerFixed = value; }
    }

    public IConsiderList LumberFastenerInventoryID
    {
      set
      {
        _lumberFastenerInventoryID = value;
        if (_lumberFastenerInventoryID != null)
        {
          _lumberFastenerConsiderListID = _lumberFastenerInventoryID.Id;
        }
        else
        {
          _lumberFastenerConsiderListID = Guid.Empty;
        }
      }
      get
      {
        if (_lumberFastenerInventoryID == null)
        {
          _lumberFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_lumberFastenerInventoryID, _lumberFastenerConsiderListID, ApplicationCategoryIds.RepairsFasteners);
        }
        if (_lumberFastenerInventoryID == null && _lumberFastenerConsiderListID == Guid.Empty)
        {
          InitializeConsiderList(ApplicationCategoryIds.RepairsFasteners, out _lumberFastenerConsiderListID, out _lumberFastenerInventoryID);
        }
        return _lumberFastenerInventoryID;
      }
    }

    public Guid LumberFastenerConsiderListID
    { get { return _lumberFastenerConsiderListID; } }

    public IMaterial SheathingFastener
    {

      get
      { 
        if (_sheathingFastener != null) return _sheathingFastener;
        return _sheathingFastener = MaterialDeserializeUtils.GetSerializedMaterial(_sheathingFastener, _sheathingFastenerID, _sheathingFastenerInventoryID);
      }
      set
      {
        _sheathingFastener = value;
        if (_sheathingFastener != null)
        {
          _sheathingFastenerID = _sheathingFastener.Id;
        }
        else
        {
          _sheathingFastenerID = Guid.Empty;
        }
      }
    }

    public bool SheathingFastenerFixed
    {
      get { return _sheathingFastenerFixed; }
      set { _sheathingFastenerFixed = value; }
    }

    public Guid SheathingFastenerID
    { get { return _sheathingFastenerID; } }

    public IConsiderList SheathingFastenerInventoryID
    {
      set
      {
        _sheathingFastenerInventoryID = value;
        if (_sheathingFastenerInventoryID != null)
        {
          _sheathingFastenerConsiderListID = _sheathingFastenerInventoryID.Id;
        }
        else
        {
          _sheathingFastenerConsiderListID = Guid.Empty;
        }
      }
      get
      {
        if (_sheathingFastenerInventoryID == null)
        {
          _sheathingFastenerInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingFastenerInventoryID, _sheathingFastenerConsiderListID,
                                                                                             ApplicationCategoryIds.RepairsFasteners);
        }
        if (_sheathingFastenerInventoryID == null && _sheathingFastenerConsiderListID == Guid.Empty)
        {
          InitializeConsiderList(ApplicationCategoryIds.RepairsFasteners, out _sheathingFastenerConsiderListID, out _sheathingFastenerInventoryID);
        }
        return _sheathingFastenerInventoryID;
      }
    }

    public Guid SheathingFastenerConsiderListID
    { get { return _sheathingFastenerConsiderListID; } }

    public IMaterial Sheathing
    {

      get
      { 
        if (_sheathing != null)
          return _sheathing;

        return _sheathing = MaterialDeserializeUtils.GetSerializedMaterial(_sheathing, _sheathingMaterialID, _sheathingInventoryID);
      }
      set
      {
        _sheathing = value;
        if (_sheathing != null)
        {
          _sheathingMaterialID = _sheathing.Id;
        }
        else
        {
          _sheathingMaterialID = Guid.Empty;
        }
      }
    }

    public Guid SheatingMatID
    { get { return _sheathingMaterialID; } }

    public IConsiderList SheathingInventoryID
    {
      set
      {
        _sheathingInventoryID = value;
        if (_sheathingInventoryID != null)
        {
          _sheathingConsiderListID = _sheathingInventoryID.Id;
        }
        else
        {
          _sheathingConsiderListID = Guid.Empty;
        }
      }
      get
      {
        if (_sheathingInventoryID == null)
        {
          _sheathingInventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_sheathingInventoryID, _sheathingConsiderListID, ApplicationCategoryIds.RepairsSheathing);
        }
        if (_sheathingInventoryID == null && _sheathingConsiderListID == Guid.Empty)
        {
          InitializeConsiderList(ApplicationCategoryIds.RepairsSheathing, out _sheathingConsiderListID, out _sheathingInventoryID);
        }
        return _sheathingInventoryID;
      }
    }

    public Guid SheathingConsiderListID
    { get { return _sheathingConsiderListID; } }

    /// <summary>
    /// Guid.Empty asks for the default list of the category. When none exists the id stays empty,
    /// so the next get tries again.
    /// </summary>
    private void InitializeConsiderList( Guid categoryId, out Guid considerListID, out IConsiderList considerList )
    {
      var applicationCategory = MaterialApi.MaterialLists.GetApplicationCategory( categoryId );
      considerList = MaterialApi.MaterialLists.GetConsiderList(Guid.Empty, applicationCategory, EngMaterialApi.Instance.Facility, false );
      considerListID = considerList != null ? considerList.Id : Guid.Empty;
    }

    /// <summary>
    /// Nothing changes unless all three categories have at least one list. Both fastener slots draw
    /// from the same fastener lists.
    /// </summary>
    public void InitializeConsiderLists( IOrganization facility )
    {
      var memberConsiderLists = MaterialApi.MaterialLists.GetConsiderLists( MaterialApi.MaterialLists.GetApplicationCategory( ApplicationCategoryIds.RepairsTrussMembers ), facility );
      var fastenerConsiderLists = MaterialApi.MaterialLists.GetConsiderLists( MaterialApi.MaterialLists.GetApplicationCategory( ApplicationCategoryIds.RepairsFasteners ), facility );
      var sheathingConsiderLists = MaterialApi.MaterialLists.GetConsiderLists( MaterialApi.MaterialLists.GetApplicationCategory( ApplicationCategoryIds.RepairsSheathing ), facility );

      if ( memberConsiderLists.Count < 1 || fastenerConsiderLists.Count < 1 || sheathingConsiderLists.Count < 1 )
      {
        return;
      }

      InitializeConsiderList( memberConsiderLists, ref _lumberConsiderListID, ref _lumberInventoryID );
      InitializeConsiderList( fastenerConsiderLists, ref _lumberFastenerConsiderListID, ref _lumberFastenerInventoryID );
      InitializeConsiderList( fastenerConsiderLists, ref _sheathingFastenerConsiderListID, ref _sheathingFastenerInventoryID );
      InitializeConsiderList( sheathingConsiderLists, ref _sheathingConsiderListID, ref _sheathingInventoryID );
    }

    /// <summary>
    /// An empty id, or an id not found among the available lists, selects the first list. A found
    /// id is kept along with the current list object.
    /// </summary>
    private static void InitializeConsiderList( IList<IConsiderList> _availableConsiderLists, ref Guid considerListID, ref IConsiderList considerList )
    {
      if (considerListID == Guid.Empty)
      {
        considerList = _availableConsiderLists[0];
      }
      else
      {
        var fInventoryFound = false;
        foreach ( IConsiderList cl in _availableConsiderLists )
        {
          if ( cl.Id.Equals( considerListID ) )
          {
            fInventoryFound = true;
            break;
          }
        }

        if ( !fInventoryFound )
        {
          considerList = _availableConsiderLists[0];
        }
      }

      if ( considerList != null ) considerListID = considerList.Id;
    }

    /// <summary>
    /// The properties are read so that lists and materials get resolved before checking. Each
    /// result is written to the backing field, which leaves the stored ids as they were.
    /// </summary>
    public void UpdateMaterials()
    {
      _lumberMaterial = UpdateMaterial( LumberInventoryID, LumberMaterial );
      _lumberFastener = UpdateMaterial( LumberFastenerInventoryID, LumberFastener );
      _sheathingFastener = UpdateMaterial( SheathingFastenerInventoryID, SheathingFastener );
      _sheathing = UpdateMaterial( SheathingInventoryID, Sheathing );
    }

    /// <summary>
    /// A material not found in the list is replaced by the first material of that list; an empty or
    /// null list leaves the material unchanged.
    /// </summary>
    private IMaterial UpdateMaterial( IConsiderList considerList, IMaterial material )
    {
      if ( !MaterialApi.MaterialLists.IsMaterialInConsiderList( material, considerList ) )
      {
        var materials = MaterialApi.MaterialLists.GetMaterials<IMaterial>( considerList );
        if ( materials != null && materials.Length > 0 )
        {
          material = materials[0];
        }
      }

      return material;
    }

    public int GussetRepairOptionsCount
    {
      get { return _order.Count; }
    }

    public PersistedPropertiesFlags SettingFlags
    {
      get { return _settingFlags; }
      set { _settingFlags = value; }
    }

    /// <summary>
    /// unique identifier for this setting
    /// </summary>
    public string SettingName
    {
      get { return _settingName; }
      set { _settingName = value; }
    }

    #endregion ** Accessors **

    /// <summary>
    /// Constructs a set of preferences for how the gusset repairs should be handled.
    /// </summary>
    public GussetRepairOptions()
    {
      Initialize();

      version = currentVersion;
    }

    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    public virtual void Initialize()
    {
      CheckGrainDirection = true;
      IncrementMaterial = true;
      DoubleLayer = true;
      // Clearing through the setters also resets every stored id to Guid.Empty, so the lazy
      // getters later fall back to facility defaults.
      SheathingInventoryID = null;
      LumberInventoryID = null;
      LumberFastenerInventoryID = null;
      LumberMaterial = null;
      LumberFastener = null;
      LumberFastenerFixed = true;
      SheathingFastener = null;
      SheathingFastenerFixed = true;
      Sheathing = null;
      SheathingFastenerInventoryID = null;
      SettingFlags = PersistedPropertiesFlags.None;
      SettingName = String.Empty;
      Unique = false;

      // Default repair order: grain direction check, then material increment, then double layer.
      _order = new List<GussetRepairEnum>();
      _order.Add( GussetRepairEnum.CheckGrainDirection );
      _order.Add( GussetRepairEnum.IncrementMaterial );
      _order.Add( GussetRepairEnum.DoubleLayer );
    }

    /// <summary>
    /// Constructs the <see cref="GussetRepairOptions"/> object with the data stored in the
    /// <see cref="SerializationInfo"/> parameter.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> containing the data the object will
    /// be constructed with.</param>
    /// <param name="context">The source from which the data was sent.</param>
    public GussetRepairOptions( SerializationInfo info, StreamingContext context )
    {
      // Defaults are set before the stored fields are applied, so any field missing from the
      // stream keeps its default and _order is never null.
      Initialize();

      SerializationHelper.SetFields( this, info, context );

      // A stored version other than currentVersion marks the set Unique and upgrades its version.
      if ( version == currentVersion )
      {
      }
      else
      {
        Unique = true;
        version = currentVersion;
      }
    }

    /// <summary>
    /// Varies the order in which gusset repairs are handled, moving the gusset repair at
    /// the specified position up in order.
    /// </summary>
    /// <param name="curPosition">The index of the current placement of the gusset repair.</param>
    /// <param name="repairOption">The <see cref="GussetRepairEnum"/> for the gusset repairs
    /// at the specified position.</param>
    public void MoveUp( int curPosition, GussetRepairEnum repairOption )
    {
      GussetRepairEnum temp;
      int nextPosition = curPosition - 1;
      // A swap with the previous entry; the first position or an index out of range does nothing.
      // Example: [A, B, C] with curPosition 2 becomes [A, C, B].
      if ( nextPosition >= 0 && curPosition < _order.Count )
      {
        temp = _order[nextPosition];
        _order[nextPosition] = _order[curPosition];
        _order[curPosition] = temp;
      }
    }

    /// <summary>
    /// Varies the order in which gusset repairs are handled, moving the gusset repair at
    /// the specified position down in order.
    /// </summary>
    /// <param name="curPosition">The index of the current placement of the gusset repair.</param>
    /// <param name="repairOption">The <see cref="GussetRepairEnum"/> for the gusset repairs
    /// at the specified position.</param>
    public void MoveDown( int curPosition, GussetRepairEnum repairOption )
    {
      GussetRepairEnum temp;
      int nextPosition = curPosition + 1;
      // A swap with the next entry; the last position or a negative index does nothing. Example:
      // [A, B, C] with curPosition 0 becomes [B, A, C].
      if ( nextPosition < _order.Count && curPosition >= 0 )
      {
        temp = _order[nextPosition];
        _order[nextPosition] = _order[curPosition];
        _order[curPosition] = temp;
      }
    }

    /// <summary>
    /// Creates a clone of the <see cref="GussetRepairOptions"/> object and returns it.
    /// </summary>
    /// <returns>A cloned instance of the <see cref="GussetRepairOptions"/> object.</returns>
    public virtual object Clone()
    {
      // MemberwiseClone shares the material and list references. Only the order list is copied, so
      // reordering the clone leaves the original order untouched.
      GussetRepairOptions obj = (GussetRepairOptions)MemberwiseClone();
      obj._order = CloneHelper.ShallowClone( _order );
      return obj;
    }

    /// <summary>
    /// Copies the values of one <see cref="GussetRepairOptions"/> object to another object.
    /// </summary>
    /// <param name="from">The object being copied.</param>
    public virtual void Copy( GussetRepairOptions from )
    {
      // A null source or a copy onto itself leaves this set unchanged.
      if ( from == null || (Object.ReferenceEquals( this, from )) )
      {
        return;
      }

      CheckGrainDirection = from.CheckGrainDirection;
      IncrementMaterial = from.IncrementMaterial;
      DoubleLayer = from.DoubleLayer;
      // The getters on the source may resolve or create its lists and materials before they are
      // assigned. The setters then copy the ids along with the objects.
      SheathingInventoryID = from.SheathingInventoryID;
      LumberInventoryID = from.LumberInventoryID;
      LumberFastenerInventoryID = from.LumberFastenerInventoryID;
      LumberMaterial = from.LumberMaterial;
      LumberFastener = from.LumberFastener;
      LumberFastenerFixed = from.LumberFastenerFixed;
      SheathingFastener = from.SheathingFastener;
      SheathingFastenerFixed = from.SheathingFastenerFixed;
      Sheathing = from.Sheathing;
      SheathingFastenerInventoryID = from.SheathingFastenerInventoryID;
      SettingFlags = from.SettingFlags;
      SettingName = from.SettingName;
      Unique = from.Unique;

      // The order is copied rather than shared, so later MoveUp or MoveDown calls on either set do
      // not affect the other.
      _order = from._order == null ? null : CloneHelper.ShallowClone( from._order );
    }

    /// <summary>
    /// Saves and serializes the member variables of this class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object
    /// data.</param>
    /// <param name="context">The contextual information about the source or
    /// destination.</param>
    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Backing fields marked NonSerialized are skipped, so only the Guid ids persist, and the
      // objects are resolved again after loading.
      SerializationHelper.GetFieldData( this, info, context );
    }
  }
}
