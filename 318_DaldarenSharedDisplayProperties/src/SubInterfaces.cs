/*
 * Declares the contracts the display-properties layer relies on. These give read-only access to
 * mechanical zone data and to member materials, and setters through which detail property objects
 * receive modeled-truss, ledger or leg-down information from their caller. A delegate type lets
 * callers supply schemes on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using Daldaren.EntityManager;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	#region Interface IMechZoneEntityData

	/// <summary>
    /// This is the interface that must be supported to support reading the ZoneEntityData
    /// for a blocking or mechanical truss object
    /// </summary>
    public interface IMechZoneEntityData : IMechZoneBasics
    {
        float Angle { get; }

        string SchemeUsed { get; }

        float BottomHeight { get; }

		/// <summary>
		/// Exposed as an IList, so the interface does not say whether callers may add to or remove
		/// from the loads.
		/// </summary>
		IList<IUserLoad> AssociatedUserLoads { get; }
    }

    #endregion
    #region ITrussMemberMaterial

	/// <summary>
	/// Requiring IEquatable means each implementer defines when two member-material entries count
	/// as equal, which governs lookups and duplicate checks over them.
	/// </summary>
	public interface ITrussMemberMaterial : IEquatable<ITrussMemberMaterial>
	{
		EntityTypeMember TrussMember { get; }
		MaterialSelectionBase MemberMaterial { get; }
		MaterialAnalysisInfo AnalysisInfo { get; }
	}
	#endregion

	#region Interface IDisplayModeledTrussDetailProperty

	public interface IDisplayModeledTrussDetailProperty : IDisplayRoofTrussDetailProperty
	{
		void SetModeledTrussInfo(IMemberProblem mp);
	}
	#endregion

	#region Interface IDisplayLedgerDetailProperty

    public interface IDisplayLedgerDetailProperty : IDisplayRoofTrussDetailProperty
    {
        /// <summary>
        /// Both offsets are floats, so passing them in the wrong order still compiles.
        /// </summary>
        void SetLedgerInfo(float tcLedgerEntityOffset, float bcLedgerEntityOffset);
    }
	#endregion

	#region Interface IDisplayLegDownDetailProperty

	public interface IDisplayLegDownDetailProperty : IDisplayRoofTrussDetailProperty
	{
		/// <summary>
		/// Takes the full-name LormeNix ITrussMemberMaterial because this namespace declares its
		/// own interface with the same name.
		/// </summary>
		void SetLegDownInfo( StringPickerNodeCollection potentialLegDownLinkedEntities, float legDownEntityOffset, bool trimBottomChordToEndVertical, LormeNix.ModeledTruss.ITrussMemberMaterial designMaterial );
	}
	#endregion

	#region Class Choices

    /// <summary>
    /// Returns a sequence rather than a list, so enumerating the result twice may run the
    /// supplier's logic twice.
    /// </summary>
    public delegate IEnumerable<Scheme> SchemeDropTopCallback();

	#endregion
}
