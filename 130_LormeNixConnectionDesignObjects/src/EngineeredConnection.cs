using System;
using System.Collections.Generic;
using Contracts = LormeNix.ConnectionDesign.Interfaces;
using ConnectorFaceType = LormeNix.Pieces.ConnectionFace;
using System.Xml.Serialization;
using LormeNix.EntityType.BusinessObjects;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;

namespace LormeNix.ConnectionDesign.Objects
{
	[Serializable]
	public class EngineeredConnection : Contracts.IEngineeredConnection
	{
		#region Connection Field Variables

		private string _connectionID = String.Empty;
		private Point2D _centre;
		private EngineeredConstructCollection _supportingConstructs = new EngineeredConstructCollection ();
		private EngineeredConstructCollection _supportedConstructs = new EngineeredConstructCollection ();
		private bool _isSupporter;
		private bool _isBearingEnhancer;
		private float? _windSpeed;
		private float? _deadLoad;
		private float? _liveLoad;
		private bool _applyPreAndPostDesignProcessing = false;
		private Contracts.ConnectorProductFilterType _connectorProductTypeFilter;
		private ConnectionType _connectionType = ConnectionType.None;
		private float _requiredVerticalConnectionSegmentOverlap;

		//This hashset contains pointers to EngineeredConstructs that allow topmount
		//of support.
		private HashSet<EngineeredConstruct> _topMountFlags = new HashSet<EngineeredConstruct> ();

		//This hashset contains pointers to EngineeredConstruct that allow supported
		//members to mount to the face of the supporting member in situations where
		//the supported member is to be mounted 90 degrees to the supporter face.
		//The implementation is this: if the supported member depth is greater than
		//the support member depth, and the supporter shifts so that it is below the
		//supported member, then facemount flags are reset to indicate a topmount is 
		//required in this case. Stated another way, as long as the supporter overlaps 
		//the supported member, a facemount will be allowed when the supported member
		//is to be facemounted.
		private HashSet<EngineeredConstruct> _faceMountFlags = new HashSet<EngineeredConstruct> ();
		private Contracts.ConnectionDesignType _connectionDesignType = Contracts.ConnectionDesignType.Standard;

		public EngineeredConnection () : base ()
		{

		}

		public EngineeredConnection (Contracts.ConnectorProductFilterType connectorProductTypeFilter)
		{
			_connectorProductTypeFilter = connectorProductTypeFilter;
		}

		public EngineeredConnection (string connectionID, Point2D centre, EngineeredConstructCollection supportingConstructs,
										EngineeredConstructCollection supportedConstructs, bool applyPreAndPostDesignProcessing,
											Contracts.ConnectorProductFilterType connectorProductTypeFilter, bool metric)
		{
			// Both collections are checked before anything is assigned, so a rejected call leaves
			// no half-built connection behind.
			if (supportedConstructs == null) {
				throw new ArgumentNullException ("supportedConstructs");
			}
			if (supportingConstructs == null) {
				throw new ArgumentNullException ("supportingConstructs");
			}

			Centre = centre;
			SupportingConstructs = supportingConstructs;
			SupportedConstructs = supportedConstructs;
			_connectionID = connectionID;
			_applyPreAndPostDesignProcessing = applyPreAndPostDesignProcessing;
			_connectorProductTypeFilter = connectorProductTypeFilter;

			// This must run after the collections, the processing switch and the product filter
			// are assigned, because the mount flags are built from all of them.
			ApplyPreDesignProcessing (metric);
		}

		public EngineeredConnection (Point2D centre, EngineeredConstructCollection supportingConstructs, EngineeredConstructCollection supportedConstructs) :
							this (string.Empty, centre, supportingConstructs, supportedConstructs, false, Contracts.ConnectorProductFilterType.None, false)
		{
		}

		public EngineeredConnection (string connectionId, Point2D centre, EngineeredConstructCollection supportingConstructs, EngineeredConstructCollection supportedConstructs) :
						this (connectionId, centre, supportingConstructs, supportedConstructs, false, Contracts.ConnectorProductFilterType.None, false)
		{
		}

		public EngineeredConnection (EngineeredConnection connectionCopy)
		{
			if (connectionCopy == null) {
				throw new ArgumentNullException ("connectionCopy");
			}

			Centre = connectionCopy.Centre;
			ConnectionType = connectionCopy.ConnectionType;
			IsBearingEnhancer = connectionCopy.IsBearingEnhancer;
			IsSupporter = connectionCopy.IsSupporter;
			WindSpeed = connectionCopy.WindSpeed;
			DeadLoad = connectionCopy.DeadLoad;
			LiveLoad = connectionCopy.LiveLoad;

			// When processing is on, the flag sets hold the source's own construct instances. Each
			// new copy is therefore added in place of its original, so that AllowTopMount and
			// AllowFaceMount still find the copied constructs.
			SupportingConstructs = EngineeredConstructCollection.CreateCopy (connectionCopy.SupportingConstructs);
			if (connectionCopy.ApplyPreAndPostDesignProcessing) {
				EngineeredConstructCollection supportedCopy = new EngineeredConstructCollection (connectionCopy.SupportedConstructs.Capacity);
				foreach (EngineeredConstruct ec in connectionCopy.SupportedConstructs) {
					EngineeredConstruct ecCopy = new EngineeredConstruct (ec);
					supportedCopy.Add (ecCopy);
					if (connectionCopy._topMountFlags.Contains (ec)) {
						_topMountFlags.Add (ecCopy);
					}
					if (connectionCopy._faceMountFlags.Contains (ec)) {
						_faceMountFlags.Add (ecCopy);
					}
				}
				SupportedConstructs = supportedCopy;

			}
			else {
				SupportedConstructs = EngineeredConstructCollection.CreateCopy (connectionCopy.SupportedConstructs);
			}

			_connectionID = connectionCopy.ConnectionID;
			_applyPreAndPostDesignProcessing = connectionCopy.ApplyPreAndPostDesignProcessing;
			_connectorProductTypeFilter = connectionCopy.ConnectorProductTypeFilter;
			_connectionDesignType = connectionCopy.ConnectionDesignType;
			_requiredVerticalConnectionSegmentOverlap = connectionCopy.RequiredVerticalConnectionSegmentOverlap;
		}

		/// <summary>
		/// Only runs for hanger products with processing switched on. Every supported construct is
		/// flagged for top mount, and face mount is added only where the geometry allows it. Only
		/// the first supporting construct is measured, and nothing is flagged when there is none.
		/// </summary>
		private void ApplyPreDesignProcessing (bool metric)
		{
			if (ApplyPreAndPostDesignProcessing && this.IsHangerProductTypeValid && SupportingConstructs.Count > 0) {
				EngineeredConstruct supporting = SupportingConstructs [0];
				foreach (EngineeredConstruct ec in SupportedConstructs) {
					_topMountFlags.Add (ec);
					if (FaceMountAllowed (metric, supporting.ElementDepth, ec.ElementDepth, ec.SupportedOffset, supporting.ApplicationType)) {
						_faceMountFlags.Add (ec);
					}
				}
			}
		}

		/// <summary>
		/// Heights are taken from the bottom of the deeper member, then both are shifted by the
		/// vertical offset. Face mount is refused when the supporter's bottom sits more than the
		/// edge tolerance above the supported top.
		/// </summary>
		private bool FaceMountAllowed (bool metric, float supporterDepth, float supportedDepth, float verticalOffset, ApplicationType supporterType)
		{
			bool faceMountAllowed = true;
			float tolerance;
			float edgeDistanceTolerance;
			// Tolerances are in millimetres when metric and in inches otherwise: 1 mm or 1/32 in
			// for treating depths as equal, and 12 mm or 0.5 in for the edge distance.
			if (metric) {
				tolerance = 1f;
				edgeDistanceTolerance = 12f;
			}
			else {
				tolerance = 1f / 32f;
				edgeDistanceTolerance = 0.5f;
			}
			float relativeDepth = supporterDepth - supportedDepth;
			float supporterTop, supporterBottom, supportedTop;
			// Imperial example: supporter 11.875 and supported 9.25 give relativeDepth 2.625, so
			// the supported top sits at 2.625. An offset of -3 moves it to -0.375, a 0.375 gap,
			// and face mount is allowed. An offset of -4 gives a 1.375 gap, which exceeds 0.5, so
			// face mount is refused.
			if (relativeDepth > tolerance) {
				supporterTop = supporterDepth;
				supporterBottom = 0f;
				supportedTop = relativeDepth;
			}
			else if (Math.Abs (relativeDepth) > tolerance) {
				supporterTop = supportedDepth;
				supporterBottom = Math.Abs (relativeDepth);
				supportedTop = 0f;
			}
			else {
				supporterTop = (supporterDepth > supportedDepth) ? supporterDepth : supportedDepth;
				supportedTop = supporterBottom = 0f;
			}
			supporterTop += verticalOffset;
			supportedTop += verticalOffset;
			if (supporterBottom - supportedTop > edgeDistanceTolerance) {
				faceMountAllowed = false;
			}
			// A wall supporter also needs the supported member to sit at least the edge tolerance
			// lower, that is an offset of -0.5 in or -12 mm or below. A zero or positive offset
			// always refuses face mount.
			if (faceMountAllowed && supporterType == ApplicationType.Wall) {
				if (-verticalOffset < edgeDistanceTolerance) {
					faceMountAllowed = false;
				}
			}
			return faceMountAllowed;
		}

		private bool IsHangerProductTypeValid {
			get {
				// This is a bit test, so a filter that combines Hanger with other product types
				// still counts as valid.
				return ((Contracts.ConnectorProductFilterType.Hangers == (ConnectorProductTypeFilter & Contracts.ConnectorProductFilterType.Hangers)));
			}
		}
		#endregion

		#region IEngineeredConnection Members

		/// <summary>
		/// A unique descriptive reference to the connection. Can be the node number,
		/// or something as random as deliveryNote-JoistMarker-node 
		/// </summary>
		public string ConnectionID { get => _connectionID; set => _connectionID = value; }

		/// <summary>
		/// A list of EngineeredConstructs.  The joists need to be connection
		/// oriented.  Even if it is only a flat chord bearing.
		/// </summary>
		public EngineeredConstructCollection SupportingConstructs { get => _supportingConstructs; set => _supportingConstructs = value; }

		/// <summary>
		/// A list of EngineeredConstructs.  The joists need to be connection
		/// oriented.  Even if it is only a flat chord bearing.
		/// </summary>
		public EngineeredConstructCollection SupportedConstructs { get => _supportedConstructs; set => _supportedConstructs = value; }

		/// <summary>
		/// Supporter centroid intersection point for all Engineered Constructs
		/// </summary>
		public Point2D Centre { get => _centre; set => _centre = value; }

		/// <summary>
		/// The connectionThing can be the supporter or the supported piece, 
		/// this identifies what is what.
		/// </summary>
		public bool IsSupporter { get => _isSupporter; set => _isSupporter = value; }

		public float? WindSpeed { get => _windSpeed; set => _windSpeed = value; }

		public float? DeadLoad { get => _deadLoad; set => _deadLoad = value; }

		public float? LiveLoad { get => _liveLoad; set => _liveLoad = value; }

		public bool TopMount {
			get {
				foreach (EngineeredConstruct supporter in SupportingConstructs) {
					// True if any supporter has the Top face bit set, even among other face bits.
					if (ConnectorFaceType.Top == (supporter.ConnectionFace & ConnectorFaceType.Top)) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsBearingEnhancer { get => _isBearingEnhancer; set => _isBearingEnhancer = value; }

		public ConnectionType ConnectionType { get => _connectionType; set => _connectionType = value; }

		public bool ApplyPreAndPostDesignProcessing => _applyPreAndPostDesignProcessing;

		public Contracts.ConnectorProductFilterType ConnectorProductTypeFilter => _connectorProductTypeFilter;

		public Contracts.ConnectionDesignType ConnectionDesignType {
			get => _connectionDesignType;
			set => _connectionDesignType = value;
		}

		public float RequiredVerticalConnectionSegmentOverlap { get => _requiredVerticalConnectionSegmentOverlap; set => _requiredVerticalConnectionSegmentOverlap = value; }

		public bool AllowTopMount (EngineeredConstruct supportedConstruct)
		{
			// Without processing, or for non-hanger filters, every construct is allowed. Otherwise
			// only constructs flagged by ApplyPreDesignProcessing or the copy constructor are
			// allowed.
			bool allowTopMount = true;
			if (ApplyPreAndPostDesignProcessing && this.IsHangerProductTypeValid) {
				allowTopMount = _topMountFlags.Contains (supportedConstruct);
			}
			return allowTopMount;
		}

		/// <summary>
		/// Based on the supporter yoffset, determines if a facemounted support
		/// member is allowed based on depths. If supporter shifted to extend
		/// above the supported, then a top mount is required and is flagged appropriately.
		/// If the supporter is below the supported with little or no overlap reguired to mount
		/// to the face, then a topmount is required and has been flagged.
		/// </summary>
		public bool AllowFaceMount (EngineeredConstruct supportedConstruct)
		{
			// Follows the same rule as AllowTopMount, using the face mount flags.
			bool allowFaceMount = true;
			if (ApplyPreAndPostDesignProcessing && this.IsHangerProductTypeValid) {
				allowFaceMount = _faceMountFlags.Contains (supportedConstruct);
			}
			return allowFaceMount;
		}

		public Contracts.FailureType GetCriticalFailureCategory ()
		{
			// This relies on the FailureType order, where a higher value counts as more critical.
			// A null or empty collection reports a pass.
			Contracts.FailureType criticalFailureType = Contracts.FailureType.PassedEngineeringTest;
			if (_supportedConstructs != null) {
				foreach (EngineeredConstruct ec in _supportedConstructs) {
					criticalFailureType = ((ec.FailureType > criticalFailureType) ? ec.FailureType : criticalFailureType);
				}
			}
			return criticalFailureType;
		}

		public float GetMinimumSideNailing (float seatLength)
		{
			// Takes the largest requirement over all supported constructs, and returns 0 when
			// there are none.
			float sideNailing = 0.0f;
			foreach (EngineeredConstruct ec in SupportedConstructs) {
				sideNailing = Math.Max (ec.GetMinimumSideNailing (seatLength), sideNailing);
			}
			return sideNailing;
		}

		public bool IsConnectionSupportedOffsetValid {
			get {
				bool isOffsetValid = true;

				if (ApplyPreAndPostDesignProcessing && this.IsHangerProductTypeValid) {
					// With processing on for hangers, an empty supporting or supported collection
					// counts as invalid.
					isOffsetValid = SupportingConstructs.Count > 0 && SupportedConstructs.Count > 0;
					if (isOffsetValid) {
						EngineeredConstruct supporter = SupportingConstructs [0];
						foreach (EngineeredConstruct supported in SupportedConstructs) {
							// && binds tighter than ||. An upward offset may not exceed the
							// supported member's own depth, and a downward offset may not exceed
							// the first supporter's depth. An offset of zero always passes.
							if (supported.SupportedOffset > 0.0 && supported.SupportedOffset > supported.MaterialDepth ||
								supported.SupportedOffset < 0.0 && Math.Abs (supported.SupportedOffset) > supporter.MaterialDepth) {
								isOffsetValid = false;
								break;
							}
						}

					}
				}
				return isOffsetValid;
			}
		}
		#endregion
	}
}
