/*
 * Two series values, HFXMF = 0 and HFXPIC = 1, in declaration order.
 */
namespace Daldaren.Materials
{
	public enum Series
	{
		HFXMF,
		HFXPIC,
	};
}
