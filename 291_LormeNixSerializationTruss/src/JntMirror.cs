/*
 * Pairs a joint index IJnt and a BReal flag with two int arrays, IMbrArray and ISymmArray. The
 * arrays are stored by reference, and nothing ties their lengths together.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JntMirror
	{
		public JntMirror() { }
		public JntMirror(int? iJnt, bool? bReal, int[] iMbrArray, int[] iSymmArray)
		{
			this.IJnt = iJnt;
			this.BReal = bReal;
			this.IMbrArray = iMbrArray;
			this.ISymmArray = iSymmArray;
		}

		public int? IJnt { get; set; }
		public bool? BReal { get; set; }
		public int[] IMbrArray { get; set; }
		public int[] ISymmArray { get; set; }
	}
}
