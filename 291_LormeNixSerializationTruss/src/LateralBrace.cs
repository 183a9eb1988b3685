/*
 * Describes one lateral brace: three placement flags, the internal label of a member, and a
 * read-only list of brace points.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Not sealed, so subclasses can extend it.
    /// </summary>
    public class LateralBrace
	{
		public LateralBrace() { }
		public LateralBrace(bool? onTopChord, bool? onBotChord, bool? onJoint, string memberInternalLabel, IReadOnlyList<Point2D> bracePointHolder)
		{
			this.OnTopChord = onTopChord;
			this.OnBotChord = onBotChord;
			this.OnJoint = onJoint;
			this.MemberInternalLabel = memberInternalLabel;
			// Keeps the given list. IReadOnlyList only blocks writes through this property, not
			// through the caller's own reference to the same list.
			this.BracePointHolder = bracePointHolder;
		}

		public bool? OnTopChord { get; set; }
		public bool? OnBotChord { get; set; }
		public bool? OnJoint { get; set; }
		public string MemberInternalLabel { get; set; }
		public IReadOnlyList<Point2D> BracePointHolder { get; set; }
	}
}
