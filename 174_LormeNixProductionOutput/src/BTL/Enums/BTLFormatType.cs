/*
 * Enumerates the two BTL output formats; Cutting is zero, the default value.
 */
namespace LormeNix.Production.Output.BTL.Enums
{
	public enum BTLFormatType
	{
		Cutting = 0,
		Assembly
	}
}
