/*
 * A two-state switch for opening trimming; None is zero, the default.
 */
namespace LormeNix.Production.Output.BTL.Enums
{
	public enum BTLOpeningTrimming
	{
		None = 0,
		On
	}
}
