/*
 * Selects which diagram GetDiagram returns: force, shear, moment or deflection.
 */
namespace LormeNix.ModeledTruss
{
	public enum DesignDiagramType
	{
		Force,
		Shear,
		Moment,
		Deflection
	}
}
