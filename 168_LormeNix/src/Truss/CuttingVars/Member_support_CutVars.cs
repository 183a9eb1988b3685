/*
 * Defines two support flag sets, each starting with _NONE at 0.
 */
namespace LormeNix.Truss.CuttingVars
{
	public enum Support_TypeFlag
	{
		_NONE,
		_BUTT,
		_CROSS
	};
	
	public enum Support_CrossFlag
	{
		_NONE,
		_WALL,
		_TRUSS
	};
}
