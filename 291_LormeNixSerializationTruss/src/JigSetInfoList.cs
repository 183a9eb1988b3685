/*
 * Stores one jig set entry: two float? points, a FirstNum and LastNum pair, and two nullable
 * settings of types JigUnitType and JigReadLocation.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JigSetInfoList
	{
		public JigSetInfoList() { }
		public JigSetInfoList(float? startPt, float? basePt, int? firstNum, int? lastNum, JigUnitType? isFINS, JigReadLocation? isReadIn)
		{
			this.StartPt = startPt;
			this.BasePt = basePt;
			this.FirstNum = firstNum;
			this.LastNum = lastNum;
			this.IsFINS = isFINS;
			this.IsReadIn = isReadIn;
		}

		public float? StartPt { get; set; }
		public float? BasePt { get; set; }
		/// <summary>
		/// Nothing checks that FirstNum is at most LastNum, or that either one is set when the
		/// other is.
		/// </summary>
		public int? FirstNum { get; set; }
		public int? LastNum { get; set; }
		public JigUnitType? IsFINS { get; set; }
		public JigReadLocation? IsReadIn { get; set; }
	}
}
