/*
 * Names three kinds of business, valued 0, 1 and 2 in order.
 */
namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	public enum BusinessType
	{
		Standard,
		Market,
		Region,
	}
}
