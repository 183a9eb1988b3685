/*
 * Exposes an external connection's identity, design state, usage, fixing details, supported pieces
 * and placement, all for reading. It builds on IPiece and ICloneable, so each implementer is also
 * a piece and can be cloned. Values come from DesignFlag, ExternalConnectorUsage, FixingMount and
 * ConnectionFace.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
	public interface IExternalConnectionInfo : IPiece, ICloneable
	{
		Guid ID { get; }

		DesignFlag DesignFlag { get; }

		ExternalConnectorUsage Used { get; }

		bool IsStandard { get; }

		bool IsUseActualJointGroup { get; }

		string InventoryID { get; }

		string SelectedHanger { get; }

		bool IsWall { get; }

		bool IsBlockHeel { get; }

		bool IsOnTopChord { get; }

		/// <summary>
		/// WallDepth is the only member with a setter, so it is the one value a caller may change
		/// through this interface.
		/// </summary>
		float WallDepth { get; set; }

		long WallJointGroup { get; }

		string Name { get; }

		string FixDesc { get; }

		string FixTitle { get; }

		FixingMount FixingMount { get; }

		float FramingTrussDepth { get; }

		bool IsNail { get; }

		int Quantity { get; }

		IConsiderList ConsiderList { get; }

		bool IsGeometricalFitOnly { get; }

		ConnectionFace ConnectionFace { get; }

		bool IsFactoryFitted { get; }

		bool IsFastenerOnly { get; }

		List<Guid> SupportedIDs { get; }

		string FixingMessage { get; }

		int SupportedCount { get; }

		List<SkewInformation> SupportedSkewInformationCollection { get; }

		bool IsInjected { get; }

		/// <summary>
		/// Here Location names the type, the one with TOP and BOTTOM, not the Point2D property
		/// below, because C# resolves a type position only against types.
		/// </summary>
		Location Placement { get; }

		Point2D Location { get; }

		Point2D LocationMin { get; }

		Point2D LocationMax { get; }

		Guid ParentSupporterId { get; }

		Point2D ParentLocation { get; }

		bool IsUserSelected { get; }
	}
}
