namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
	/// <summary>
	/// The actions that a shell hides from its actions tab.
	/// </summary>
	public interface IActionExclusions
	{
		bool Contains(ActionType actionType);
	}
}
