/*
 * Left, center or right justification, implicitly numbered 0, 1 and 2.
 */
namespace Daldaren.Shared.DisplayProperties
{
	public enum RoofAccessoryJustification
	{
		Left,
		Center,
		Right,
	}
}
