using System;

namespace LormeNix.Infrastructure.AuditTracking.Formatters
{
	/// <summary>
	/// Gives the id of the user an audited change is made by, through the delegate the caller sets
	/// (the management APIs, part 153, set the user they act for).
	/// </summary>
	public class CurrentUserIdResolver
	{
		public Func<Guid> ResolveCurrentUserIdDelegate { get; set; }

		/// <summary>The user from the delegate; Guid.Empty where none is set.</summary>
		public Guid ResolveCurrentUserId()
		{
			return ResolveCurrentUserIdDelegate == null ? Guid.Empty : ResolveCurrentUserIdDelegate();
		}
	}

	/// <summary>
	/// Gives the name of a user by id, through the delegate the caller sets.
	/// </summary>
	public class CurrentUserNameResolver
	{
		public Func<Guid, string> ResolveCurrentUserNameDelegate { get; set; }

		/// <summary>The name from the delegate; null where no delegate is set.</summary>
		public string ResolveCurrentUserName(Guid userId)
		{
			return ResolveCurrentUserNameDelegate?.Invoke(userId);
		}
	}
}
