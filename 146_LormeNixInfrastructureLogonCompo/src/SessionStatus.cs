namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// Represents the status of a user's database session.
	/// </summary>
	enum SessionStatus : byte
	{
		/// <summary>
		/// Indicates that the user is actively using Mi Studio.
		/// </summary>
		Active,
		/// <summary>
		/// Indicates that the user was kicked off of Mi Studio for an administrative reason (e.g. system update).
		/// </summary>
		Kicked,
		/// <summary>
		/// Indicates that the user's database session was killed by an administrator.
		/// </summary>
		Killed,
		/// <summary>
		/// Indicates that the user's database session was idle.
		/// </summary>
		Idle
	}
}
