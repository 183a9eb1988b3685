namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Tests of a user's privilege for single grants, as the screens read them (part 182's item
	/// pricing details: edit, create and read).
	/// </summary>
	public static class PriviledgeExtensions
	{
		public static bool CanEdit(this Privilege privilege)
		{
			return (privilege & Privilege.Update) == Privilege.Update;
		}

		public static bool HasCreatePrivilege(this Privilege privilege)
		{
			return (privilege & Privilege.Create) == Privilege.Create;
		}

		public static bool HasReadPrivilege(this Privilege privilege)
		{
			return (privilege & Privilege.Read) == Privilege.Read;
		}
	}
}
