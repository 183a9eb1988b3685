/*
 * Wraps a production group id in the IntData base and adds nothing.
 */
namespace LormeNix.Management.Reporting.Entities
{
	public class ProductionGroupIDData : IntData
	{
		public ProductionGroupIDData ( long groupId )
		: base (groupId)
		{
		}
	}
}
