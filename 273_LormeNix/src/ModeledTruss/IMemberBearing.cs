/*
 * Describes a bearing on a truss member. It gives the connecting entities by name and IDs, start,
 * end and contact points, support, snap and supporting entity types, and release flags.
 */
using LormeNix.Geometry;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IMemberBearing
	{
		string ConnectingEntityName { get; }
		Point2D Start { get; }
		Point2D End { get; }
		Point2D ContactStart { get; }
		Point2D ContactEnd { get; }
		IEnumerable<Guid> ConnectingEntityIds { get; }
		SupportType SupportType { get; }
		SnapDirection SnapDirection { get; }
		SupportingEntityType SupportingEntityType { get; }
		Guid ID { get; }
		bool IsReleasedBearing { get; }
		bool IsReleasedAtWall { get; }
	}
}
