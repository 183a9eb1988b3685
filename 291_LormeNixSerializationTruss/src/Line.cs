/*
 * Holds three float? values A, B and C, which the constructor assigns in order.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Line
	{

		public Line() { }
		public Line(float? a, float? b, float? c)
		{
			this.A = a;
			this.B = b;
			this.C = c;
		}

		public float? A { get; set; }
		public float? B { get; set; }
		public float? C { get; set; }
	}
}
