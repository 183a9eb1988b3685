/*
 * Records the bracing at a joint as a nullable BracingTypeFlag, a count of braces per location and
 * a stabilizer-failed flag, each of which may be null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JointBracing
	{
		public JointBracing() { }
		public JointBracing(BracingTypeFlag? bracingType, int? bracesPerLocation, bool? stabilizerFailed)
		{
			this.BracingType = bracingType;
			this.BracesPerLocation = bracesPerLocation;
			this.StabilizerFailed = stabilizerFailed;
		}

		public BracingTypeFlag? BracingType { get; set; }
		public int? BracesPerLocation { get; set; }
		public bool? StabilizerFailed { get; set; }
	}
}
