/*
 * Describes one joint constraint as a type, a range, a numeric Limit and an IsActive switch. All
 * four are nullable and unchecked, so a constraint whose IsActive is false or null still keeps its
 * Limit.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JointConstraint
	{
		public JointConstraint() { }
		public JointConstraint(JointConstraintType? jointConstraintType, JointConstraintRange? jointConstraintRange, float? limit, bool? isActive)
		{
			this.JointConstraintType = jointConstraintType;
			this.JointConstraintRange = jointConstraintRange;
			this.Limit = limit;
			this.IsActive = isActive;
		}

		public JointConstraintType? JointConstraintType { get; set; }
		public JointConstraintRange? JointConstraintRange { get; set; }
		public float? Limit { get; set; }
		public bool? IsActive { get; set; }
	}
}
