using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	public partial class MaterialListItem
	{
		/// <summary>
		/// Where the item's label of the kind stands: the callout label at the middle of the
		/// segment its member's label stands on (the origin while the item has none).
		/// </summary>
		public FPoint LabelLocation(MemberLabelLocation location)
		{
			switch (location)
			{
				case MemberLabelLocation.CalloutLabel:
				default:
					return labelLineSegment == null ? new FPoint(0f, 0f) : labelLineSegment.MidPoint;
			}
		}
	}
}
