/*
 * Enumerates auto-scale choices for a transformed group: None or Text.
 */
namespace Daldaren.Shared.DrawingPrimitives
{
	public enum TransformedGroupAutoScaleType
	{
		None,
		Text
	}
}
