using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	/// <summary>
	/// A lateral transfer line placed on a level (part 134's input command makes it from the picked
	/// or offset line); the line it runs along.
	/// </summary>
	[Serializable]
	public class LateralTransferLine : EntityBase
	{
		public LateralTransferLine(LineSeg segment)
		{
			Segment = segment;
		}

		public LineSeg Segment { get; }

		public override string EntityName => "Lateral Transfer Line";

		public override string EntityTypeName => "Lateral Transfer Line";

		protected override FamilyType FamilyType => FamilyType.LateralTransferLine;
	}
}
