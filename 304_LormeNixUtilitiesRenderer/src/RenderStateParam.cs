/*
 * Internal keys for render state parameters, spaced in steps of ten from zero.
 */
namespace LormeNix.Utilities.Renderer
{
	internal enum RenderStateParam
	{
		DefaultFlags	    = 0,
		FillMode		    = 10,
		Culling         	= 20,
	}
}
