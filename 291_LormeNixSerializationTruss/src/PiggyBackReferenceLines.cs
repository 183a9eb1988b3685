/*
 * Holds an Enabled flag and five LineMember references: butt-cut reference lines for the left and
 * right top and bottom chords, plus a tail offset line.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PiggyBackReferenceLines
	{
		/// <summary>
		/// This flag is stored apart from the lines, so the lines may be set while it is false or
		/// null, and consumers must check it themselves.
		/// </summary>
		public System.Nullable<bool> Enabled
		{
			get;
			set;
		}

		public LineMember LeftTopChordButtCutReferenceLine
		{
			get;
			set;
		}

		public LineMember LeftBottomChordButtCutReferenceLine
		{
			get;
			set;
		}

		public LineMember RightTopChordButtCutReferenceLine
		{
			get;
			set;
		}

		public LineMember RightBottomChordButtCutReferenceLine
		{
			get;
			set;
		}

		public LineMember TailOffsetLineMember
		{
			get;
			set;
		}

		public PiggyBackReferenceLines()
		{
		}

		/// <summary>
		/// All five lines are stored as given, so any of them may be null.
		/// </summary>
		public PiggyBackReferenceLines(System.Nullable<bool> enabled, LineMember leftTopChordButtCutReferenceLine, LineMember leftBottomChordButtCutReferenceLine, LineMember rightTopChordButtCutReferenceLine, LineMember rightBottomChordButtCutReferenceLine, LineMember tailOffsetLineMember)
		{
			this.Enabled = enabled;
			this.LeftTopChordButtCutReferenceLine = leftTopChordButtCutReferenceLine;
			this.LeftBottomChordButtCutReferenceLine = leftBottomChordButtCutReferenceLine;
			this.RightTopChordButtCutReferenceLine = rightTopChordButtCutReferenceLine;
			this.RightBottomChordButtCutReferenceLine = rightBottomChordButtCutReferenceLine;
			this.TailOffsetLineMember = tailOffsetLineMember;
		}
	}
}
