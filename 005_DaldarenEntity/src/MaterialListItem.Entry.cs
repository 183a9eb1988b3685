namespace Daldaren.Entity
{
	/// <summary>
	/// An entry of an entity's material list: a member's material list item (part 186's shoulder
	/// assemblies take a member's entry under this name; none of its members is called).
	/// </summary>
	public interface IMaterialListEntry
	{
	}

	public partial class MaterialListItem : IMaterialListEntry
	{
	}
}
