using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using System.Threading;

namespace LormeNix.Infrastructure.SoftLocking.Entity
{
  /// <summary>
  /// Records who holds a lock on one or more entities, from where, and of what kind; LockResult is
  /// read as a set of flags, so one lock can be several kinds at once.
  /// </summary>
  [Serializable()]
  public class EntityLock : BaseEntity
  {
    private string _lockOwnerShellId = string.Empty;
    private readonly IEnumerable<Guid> _lockedEntityIdList;
    private readonly string _lockedEntityType;
    private string _lockInfo;
    private DateTime _lockInitiated;
    private DateTime _lastRefreshTime;
    private readonly string _lockOwnerLoginName;
    private string _lockOwnerMachineName;
    private int _lockOwnerProcessId;
    private LockResult _lockResult;
    private string _lockCheckoutPath;

    /// <summary>
    /// The locked id list is stored as passed and not copied; the owner login name, entity type and
    /// id list are fixed for the life of the lock.
    /// </summary>
    public EntityLock(Guid id, long? databaseId, IEnumerable<Guid> lockedEntityIdList, string lockedEntityType,
      string lockInfo, DateTime lockInitiated, DateTime lastRefreshTime, string lockOwnerLoginName, string lockOwnerMachineName,
      int lockOwnerProcessId, LockResult lockResult, string lockOwnerShellId, string lockCheckoutPath)
      : base(id, databaseId)
    {
      _lockedEntityIdList = lockedEntityIdList;
      _lockedEntityType = lockedEntityType;
      _lockInfo = lockInfo;
      _lockInitiated = lockInitiated;
      _lastRefreshTime = lastRefreshTime;
      _lockOwnerLoginName = lockOwnerLoginName;
      _lockOwnerMachineName = lockOwnerMachineName;
      _lockOwnerProcessId = lockOwnerProcessId;
      _lockResult = lockResult;
      _lockOwnerShellId = lockOwnerShellId;
      _lockCheckoutPath = lockCheckoutPath;
    }

    /// <summary>
    /// Gets the GUID of the entity(ies) for which this lock is put in place.
    /// </summary>
    public IEnumerable<Guid> LockedEntityIdList
    {
      get
      {
        return _lockedEntityIdList;
      }
    }

    /// <summary>
    /// Gets the GUID of the entity for which this lock is put in place.
    /// </summary>
    public Guid LockedEntityId
    {
      get
      {
        // Throws if the id list is empty and fails if it is null; only the first id is returned
        // when several entities share the lock.
        return LockedEntityIdList.First();
      }
    }

    /// <summary>
    /// Gets the name of the type of the locked entity.
    /// </summary>
    public string LockedEntityType
    {
      get { return _lockedEntityType; }
    }

    /// <summary>
    /// Gets or sets the lock info.
    /// </summary>
    public string LockInfo
    {
      get { return _lockInfo; }
      set
      {
        // Each setter raises a change notification only when the value really changes, so
        // assigning the same value is silent.
        if (_lockInfo != value)
        {
          _lockInfo = value;
          OnPropertyChanged("LockInfo");
        }
      }
    }

    /// <summary>
    /// Gets or sets the date and time when this lock was initiated.
    /// </summary>
    public DateTime LockInitiated
    {
      get { return _lockInitiated; }
      set
      {
        if (_lockInitiated != value)
        {
          _lockInitiated = value;
          OnPropertyChanged("LockInitiated");
        }
      }
    }

    /// <summary>
    /// Gets or sets the date and time when this lock was last refreshed.
    /// </summary>
    public DateTime LastRefreshTime
    {
      get { return _lastRefreshTime; }
      set
      {
        if (_lastRefreshTime != value)
        {
          _lastRefreshTime = value;
          OnPropertyChanged("LastRefreshTime");
        }
      }
    }

    /// <summary>
    /// Gets the login name of the user/owner of this lock.
    /// </summary>
    public string LockOwnerLoginName
    {
      get { return _lockOwnerLoginName; }
    }

    /// <summary>
    /// Gets or sets the machine name of the user/owner of this lock.
    /// </summary>
    public string LockOwnerMachineName
    {
      get { return _lockOwnerMachineName; }
      set
      {
        if (_lockOwnerMachineName != value)
        {
          _lockOwnerMachineName = value;
          OnPropertyChanged("LockOwnerMachineName");
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID of the process associated with the owner of this lock.
    /// </summary>
    public int LockOwnerProcessId
    {
      get { return _lockOwnerProcessId; }
      set
      {
        if (_lockOwnerProcessId != value)
        {
          _lockOwnerProcessId = value;
          OnPropertyChanged("LockOwnerProcessId");
        }
      }
    }

    /// <summary>
    /// Gets or sets the lock result, which describes the nature of the lock.
    /// </summary>
    public LockResult LockResult
    {
      get { return _lockResult; }
      set
      {
        if (_lockResult != value)
        {
          _lockResult = value;
          // The Is*Lock and IsLocked properties are derived from this value and have no setters of
          // their own, so their change notifications must be raised here as well.
          OnPropertyChanged(() => LockResult);
          OnPropertyChanged(() => IsLocked);
          OnPropertyChanged(() => IsEditLock);
          OnPropertyChanged(() => IsCheckoutLock);
          OnPropertyChanged(() => IsExportLock);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is edit lock.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is edit lock; otherwise, <c>false</c>.
    /// </value>
    public bool IsEditLock
    {
      // HasFlag tests for the bit, so a result combining EditLock with another flag still counts
      // as an edit lock.
      get { return _lockResult.HasFlag(LockResult.EditLock); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is checkout lock.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is checkout lock; otherwise, <c>false</c>.
    /// </value>
    public bool IsCheckoutLock
    {
      get { return _lockResult.HasFlag(LockResult.CheckoutLock); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is export lock.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is export lock; otherwise, <c>false</c>.
    /// </value>
    public bool IsExportLock
    {
      get { return _lockResult.HasFlag(LockResult.ExportLock); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is locked.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is locked; otherwise, <c>false</c>.
    /// </value>
    public bool IsLocked
    {
      // True when any of the three lock bits is set; a result with none of them reads as unlocked.
      get { return IsEditLock || IsCheckoutLock || IsExportLock; }
    }

    /// <summary>
    /// The owner shell id starts as an empty string, but the constructor overwrites it with
    /// whatever is passed, including null.
    /// </summary>
    public string LockOwnerShellId
    {
      get { return _lockOwnerShellId; }
      set
      {
        if (_lockOwnerShellId != value)
        {
          _lockOwnerShellId = value;
          OnPropertyChanged("LockOwnerShellId");
        }
      }
    }

    public string LockCheckoutPath
    {
      get { return _lockCheckoutPath; }
      set
      {
        if (_lockCheckoutPath != value)
        {
          _lockCheckoutPath = value;
          OnPropertyChanged("LockCheckoutPath");
        }
      }
    }

    /// <summary>
    /// The locked entity's name, where the lock's row gives one (the administrator's list of
    /// locks shows it); else null.
    /// </summary>
    public string LockedEntityName { get; set; }

    public bool IsLockOwnerCurrentUser
    {
      // Compares the stored login name to the thread's current principal, ignoring case; the
      // answer follows whichever principal is set on the calling thread.
      get { return string.Equals(_lockOwnerLoginName, Thread.CurrentPrincipal.Identity.Name, StringComparison.OrdinalIgnoreCase); }
    }

    /// <summary>
    /// A lock that names its entity (the management integration's check-out and edit locks, part 153).
    /// </summary>
    public EntityLock(Guid id, long? databaseId, IEnumerable<Guid> lockedEntityIdList, string lockedEntityType,
      string lockInfo, DateTime lockInitiated, DateTime lastRefreshTime, string lockOwnerLoginName, string lockOwnerMachineName,
      int lockOwnerProcessId, LockResult lockResult, string lockOwnerShellId, string lockCheckoutPath, string lockedEntityName)
      : this(id, databaseId, lockedEntityIdList, lockedEntityType, lockInfo, lockInitiated, lastRefreshTime, lockOwnerLoginName,
          lockOwnerMachineName, lockOwnerProcessId, lockResult, lockOwnerShellId, lockCheckoutPath)
    {
      LockedEntityName = lockedEntityName;
    }
  }  
}
