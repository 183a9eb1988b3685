using System;

namespace LormeNix.Infrastructure.SoftLocking.Entity
{
	/// <summary>
	/// Flag values may be combined, for example EditLock | LockRescinded is 0x9.
	/// </summary>
	[Serializable]
	[Flags]
	public enum LockResult : byte
	{
		// No flag: a lock request that holds nothing (the soft-lock controller, part 254).
		NotLocked = 0,
		EditLock = 0x1,
		CheckoutLock = 0x2,
		FailToGetLock = 0x4,
		LockRescinded = 0x8,
		ExportLock = 0x10,
		// Held in part and refused in part: the materials soft lock (part 162) holds a screen's
		// zone while another user holds one of its extra zones.
		Mixed = EditLock | FailToGetLock,
		// The names the lock converter (part 109) reads: the lock just acquired is the edit lock,
		// a lock held by another user the refused request.
		EntityLockAcquired = EditLock,
		Locked = FailToGetLock,
		// The database is in single-user mode: the entity is held for that user alone.
		SingleUserMode = 0x20,
		// The projects shell's names (part 182): the entity locked for this user is the edit lock;
		// a refused request failed, and a lock held by another user, which a forced check-in must
		// fetch again, is flagged by the refusal.
		EntityLocked = EditLock,
		Failed = FailToGetLock,
		Force = FailToGetLock,
		// The projects controller's names (part 182): a lock acquired is the edit lock, and an
		// export-locked transaction holds the export lock.
		Acquired = EditLock,
		Export = ExportLock
	}
}
