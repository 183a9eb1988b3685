namespace LormeNix.Analogs
{
	/// <summary>
	/// How a joint of the analog is locked, read from the lock status of the member ends that meet
	/// there; NONE is a member end's status before any is set.
	/// </summary>
	public enum JointLockStatus
	{
		NONE,
		Unlocked,
		Indeterminate,
		StaticallyLocked
	}
}
