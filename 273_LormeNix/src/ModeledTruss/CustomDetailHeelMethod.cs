/*
 * Heel method for a custom detail, standard or custom, with Standard as the zero value.
 */
namespace LormeNix.ModeledTruss
{
	public enum CustomDetailHeelMethod
	{
		Standard,
		Custom
	}
}
