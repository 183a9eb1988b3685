/*
 * Pairs a Line with a Member and an optional LineLocn position; the parameterless constructor
 * leaves all three null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MLine
	{
		public MLine()
		{
		}

		public MLine(Line line, Member member, System.Nullable<LineLocn> where)
		{
			this.line = line;
			this.Member = member;
			this.Where = where;
		}

		public Line line
		{
			get;
			set;
		}

		public Member Member
		{
			get;
			set;
		}

		public System.Nullable<LineLocn> Where
		{
			get;
			set;
		}
	}
}
