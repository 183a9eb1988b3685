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
		// The database is in single-user mode: the entity is held for that user alone.
		SingleUserMode = 0x20,
	}
}
