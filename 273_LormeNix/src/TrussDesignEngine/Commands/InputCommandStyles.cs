/*
 * Lists the styles for member input commands, such as point-to-point and division.
 */
using System.Threading.Tasks;

namespace LormeNix.TrussDesignEngine.Commands
{
	public enum InputCommandStyles
	{
		PointToPoint,
		Parallel,
		Perpendicular,
		PointSlope,
		Division,
	}
}
