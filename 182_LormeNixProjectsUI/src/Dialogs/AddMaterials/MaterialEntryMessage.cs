/*
 * Base type for messages that decide which material entry view model handles them.
 */
namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public abstract class MaterialEntryMessage
	{
		#region Constructors

		protected MaterialEntryMessage()
		{
		}

		#endregion Constructors
	}
}
