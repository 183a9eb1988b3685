/*
 * Generic EWP kinds, with None as the zero default.
 */
namespace Daldaren.Materials
{
	public enum GenericEWPType
	{
        None = 0,
		IJoist = 1,
        LVL = 2,
        Other = 3
	}
}
