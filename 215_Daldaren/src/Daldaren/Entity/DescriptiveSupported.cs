/*
 * Serializable connection that reports itself as a supporter, while its four positions and its
 * support type return default values instead of computed ones.
 */
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace Daldaren.Entity
{
	[System.Serializable]
	public class DescriptiveSupported : DescriptiveConnection
	{
		/// <summary>
		/// Keeps no state of its own; the truss and the other entity go straight to the base
		/// constructor.
		/// </summary>
		public DescriptiveSupported(DescriptiveTruss truss, DescriptiveConnectingEntity otherEntity) : base(truss, otherEntity)
		{
		}

		public override bool IsSupporter => true;

		public override Point2D EndPosition => default(Point2D);

		public override Point2D StartPosition => default(Point2D);

		public override Point2D AdjustedEndPosition => default(Point2D);

		public override Point2D AdjustedStartPosition => default(Point2D);

		public override BearingSupportType SupportedType => default(BearingSupportType);
	}
}
