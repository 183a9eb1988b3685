/*
 * Four sanding states for sheet material, valued 0 to 3 in order.
 */
namespace Daldaren.Materials
{
	public enum SheetMaterialSandingStatus
	{
		Sanded,
		Unsanded,
		Textured,
		TouchSanded
	}
}
