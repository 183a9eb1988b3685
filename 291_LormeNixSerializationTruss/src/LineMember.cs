/*
 * Holds the state of one line-based member: whether its lines are solved, the controlling line
 * location, its LineParameter, flags for status display and roof cut creation, an infill area
 * zone, and two Member references, Child and Member.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class LineMember
	{
		public bool? LinesSolved { get; set; }
		public LineLocn ControllingLineLocation { get; set; }
		public bool? VersaModified { get; set; }
		public LineParameter LineParameter { get; set; }
		public Member Child { get; set; }
		public bool? ShowStatus { get; set; }
		public bool? CreatedForRoofSQCut { get; set; }
		public int? InfillAreaZone { get; set; }
		/// <summary>
		/// Child and Member are separate references of the same type. The constructor takes child
		/// before member, so swapping them still compiles.
		/// </summary>
		public Member Member { get; set; }
		public LineMember() { }
		public LineMember(bool? linesSolved, LineLocn controllingLineLocation, bool? versaModified, LineParameter lineParameter, Member child, bool? showStatus, bool? createdForRoofSQCut, int? infillAreaZone, Member member)
		{
			this.LinesSolved = linesSolved;
			this.ControllingLineLocation = controllingLineLocation;
			this.VersaModified = versaModified;
			this.LineParameter = lineParameter;
			this.Child = child;
			this.ShowStatus = showStatus;
			this.CreatedForRoofSQCut = createdForRoofSQCut;
			this.InfillAreaZone = infillAreaZone;
			this.Member = member;
		}
	}
}
