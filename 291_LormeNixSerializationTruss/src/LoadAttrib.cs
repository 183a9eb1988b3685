/*
 * Declares an empty type with only a parameterless constructor and no data.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class LoadAttrib
	{
		public LoadAttrib() { }
	}
}
