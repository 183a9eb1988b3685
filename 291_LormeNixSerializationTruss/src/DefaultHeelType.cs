/*
 * Heel choice whose values start at 6109, so Top is 6110 and Bottom 6111.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DefaultHeelType 
	{
		Shortest = 6109, 
		Top, 
		Bottom,
	};
}
