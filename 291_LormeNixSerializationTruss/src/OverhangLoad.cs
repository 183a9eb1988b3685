/*
 * Holds a single non-nullable Length, which is 0 when the parameterless constructor is used.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class OverhangLoad
	{
		public OverhangLoad()
		{
		}

		public OverhangLoad(double length)
		{
			this.Length = length;
		}

		public double Length
		{
			get;
			set;
		}
	}
}
