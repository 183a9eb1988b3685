/*
 * Three member-type codes for panel objects; NA, being first, is the enum's default value.
 */
namespace LormeNix.PlugIn.PanelObjects
{
	public enum PanelObjectMemberType
	{
		NA,
		TP,
		S
	}
}
