/*
 * Whether a shear panel bears on a foundation or on a frame.
 */
namespace Daldaren.Materials
{
	public enum ShearPanelBearingCondition
	{
		Foundation,
		Frame
	}
}
