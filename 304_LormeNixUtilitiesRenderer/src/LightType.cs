/*
 * Light kinds stored in a byte and numbered from one, so zero matches no member.
 */
namespace LormeNix.Utilities.Renderer
{

	public enum LightType : byte
	{
		Directional = 1,
		Point	    = 2,
		Spot	    = 3,
	}

}
