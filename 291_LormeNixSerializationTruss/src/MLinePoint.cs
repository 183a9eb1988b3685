/*
 * Holds two MLine references, Line0 and Line1, stored as given with no check that either is
 * non-null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MLinePoint
	{
		public MLine Line0
		{
			get;
			set;
		}

		public MLine Line1
		{
			get;
			set;
		}

		public MLinePoint()
		{
		}

		public MLinePoint(MLine line0, MLine line1)
		{
			this.Line0 = line0;
			this.Line1 = line1;
		}
	}
}
