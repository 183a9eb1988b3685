/*
 * Factory with a single method that makes an IInventoryMaterialCollection on request.
 */
namespace Daldaren.Materials.External
{
	public interface IExternalMaterialFactory
	{
		IInventoryMaterialCollection MakeInventoryMaterialCollection();
	}
}
