using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The one soft lock of the materials screens of this process: the active screen's zone of an
    /// organization's data, plus extra zones a command takes for a while (adding materials from
    /// costing locks the material search). Each zone of an organization is one lock row of the
    /// suite's soft locking (LockHelper, part 263, up to the server), under an id made from the
    /// zone and the organization, so two users editing the same zone meet on the same row.
    /// EntityLock is the screen's state as the screens show it: the zone's lock, or Mixed
    /// (with the holder in LockInfo) while the zone is held but another user holds an extra zone.
    /// </summary>
    public partial class MaterialSoftLock : INotifyPropertyChanged
    {
        private static readonly MaterialSoftLock _instance = new MaterialSoftLock();

        private readonly List<EntityLock> _additionalLocks = new List<EntityLock>();
        private LockingZone _zone = LockingZone.NotLocked;
        private Guid _organizationId;
        private EntityLock _zoneLock;
        private EntityLock _entityLock;

        public static MaterialSoftLock Instance => _instance;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The screen's lock state; null before the first Lock.
        /// </summary>
        public EntityLock EntityLock => _entityLock;

        /// <summary>
        /// The lock id of a zone of an organization's data: the same for every process.
        /// </summary>
        public static Guid GetZoneLockId(LockingZone zone, Guid organizationId)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes("MaterialSoftLock:" + zone + ":" + organizationId.ToString("D")));
                return new Guid(hash);
            }
        }

        /// <summary>
        /// Locks the zone of the organization for the active screen (releasing what was locked
        /// before). NotLocked locks nothing: the screen's state then reads not locked.
        /// </summary>
        public void Lock(LockingZone zone, Guid organizationId)
        {
            Unlock();
            _zone = zone;
            _organizationId = organizationId;
            Guid lockId = GetZoneLockId(zone, organizationId);
            if (zone != LockingZone.NotLocked)
            {
                _zoneLock = LockHelper.LockEntity(new[] { lockId }, string.Empty, typeof(MaterialSoftLock));
                if (_zoneLock != null)
                    _zoneLock.PropertyChanged += OnLockPropertyChanged;
            }

            EntityLock source = _zoneLock;
            SetEntityLock(new EntityLock(source?.Id ?? Guid.NewGuid(), null, new[] { lockId }, nameof(MaterialSoftLock),
                string.Empty, source?.LockInitiated ?? DateTime.UtcNow, source?.LastRefreshTime ?? DateTime.UtcNow,
                source?.LockOwnerLoginName ?? Thread.CurrentPrincipal?.Identity?.Name, Environment.MachineName,
                System.Diagnostics.Process.GetCurrentProcess().Id, LockResult.NotLocked, string.Empty, string.Empty));
        }

        /// <summary>
        /// Releases the screen's zone (the extra zones first).
        /// </summary>
        public void Unlock()
        {
            UnlockAllAdditionalZones();
            if (_zoneLock != null)
            {
                _zoneLock.PropertyChanged -= OnLockPropertyChanged;
                LockHelper.UnlockEntity(_zoneLock);
                _zoneLock = null;
            }
            _zone = LockingZone.NotLocked;
            UpdateEntityLock();
        }

        /// <summary>
        /// Locks one more zone of the screen's organization. Null when the screen holds no zone;
        /// else the zone's lock (read IsLocked: another user may hold it), and isNewlyLocked tells
        /// whether this call took it (false when the screen already held it).
        /// </summary>
        public EntityLock LockAdditionalZone(out bool isNewlyLocked, LockingZone zone)
        {
            isNewlyLocked = false;
            if (_zoneLock == null || zone == LockingZone.NotLocked)
                return null;

            Guid lockId = GetZoneLockId(zone, _organizationId);
            EntityLock held = _additionalLocks.FirstOrDefault(l => l.LockedEntityIdList.Contains(lockId));
            if (held != null && held.IsLocked)
                return held;
            if (held != null)
                UnlockAdditionalZone(held);

            EntityLock zoneLock = LockHelper.LockEntity(new[] { lockId }, string.Empty, typeof(MaterialSoftLock));
            if (zoneLock == null)
                return null;
            isNewlyLocked = true;
            _additionalLocks.Add(zoneLock);
            zoneLock.PropertyChanged += OnLockPropertyChanged;
            UpdateEntityLock();
            return zoneLock;
        }

        public void UnlockAdditionalZone(EntityLock zoneLock)
        {
            if (zoneLock == null || !_additionalLocks.Remove(zoneLock))
                return;
            zoneLock.PropertyChanged -= OnLockPropertyChanged;
            LockHelper.UnlockEntity(zoneLock);
            UpdateEntityLock();
        }

        public void UnlockAllAdditionalZones()
        {
            foreach (EntityLock zoneLock in _additionalLocks.ToList())
                UnlockAdditionalZone(zoneLock);
        }

        private void OnLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateEntityLock();
        }

        /// <summary>
        /// The zone's result and holder; Mixed while the zone is held and an extra zone is not.
        /// </summary>
        private void UpdateEntityLock()
        {
            if (_entityLock == null)
                return;
            LockResult result = _zoneLock?.LockResult ?? LockResult.NotLocked;
            string info = _zoneLock?.LockInfo ?? string.Empty;
            EntityLock refused = _additionalLocks.FirstOrDefault(l => (l.LockResult & LockResult.FailToGetLock) == LockResult.FailToGetLock);
            if (_zoneLock != null && _zoneLock.IsEditLock && refused != null)
            {
                result = LockResult.Mixed;
                info = refused.LockInfo;
            }
            _entityLock.LockInfo = info;
            _entityLock.LockResult = result;
        }

        private void SetEntityLock(EntityLock entityLock)
        {
            _entityLock = entityLock;
            UpdateEntityLock();
            _entityLock.PropertyChanged += (s, e) => OnPropertyChanged(nameof(EntityLock));
            OnPropertyChanged(nameof(EntityLock));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
