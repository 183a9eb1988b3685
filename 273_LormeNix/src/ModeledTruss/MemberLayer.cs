/*
 * Names the layer a truss member belongs to: main, front or back.
 */
namespace LormeNix.ModeledTruss
{
	public enum MemberLayer
	{
		Main,
		Front,
		Back,
	}
}
