/*
 * Captures a roof truss's editable geometry and settings into an indexed state object, and replays
 * such a state back onto the truss. It also supplies the hooks that decide how trusses share a DWG
 * block. GetEntityState fills a TrussOptionReplaceState with one entry per TrussOptionReplaceIndex
 * slot, covering chord ends, plane lists, lines, heels, bearings, properties, attic profile and
 * label. RestoreState reads the same slots back, assigns what it finds, sets the shared rebuild
 * flag and calls ReBuildTruss once at the end. Two private helpers convert truss planes between
 * the entity's TrussPlaneCollection and the plain lists held in the state. The
 * IDWGBlockConsolidatable members decide whether two roof trusses can share one block and where
 * that block is placed.
 */
namespace Daldaren.Entity
{
	using LormeNix.DisplayProperties;
	using LormeNix.Geometry.Utilities;
	using LormeNix.Persistence.Utilities;
	using Daldaren.Engineering;
	using Daldaren.Entity.VerticalBlocking;
	using Daldaren.Estimation;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.ServiceInterfaces;
	using Daldaren.ServiceInterfaces.Accessory;
	using Daldaren.ServiceInterfaces.AutoDimension;
	using Daldaren.ServiceInterfaces.Convertor;
	using Daldaren.ServiceInterfaces.DependencyTracking;
	using Daldaren.ServiceInterfaces.DWG;
	using Daldaren.ServiceInterfaces.Options;
	using Daldaren.ServiceInterfaces.SearchAndView;
	using Daldaren.ServiceInterfaces.Truss;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;
	using LormeNix.ModeledTruss;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Daldaren.EntityType.BusinessEntities.Daldaren.EntityType.BusinessEntities.ActiveManager;

	/// <summary>
	/// Object for a Roof Truss on the interface
	/// </summary>
	public partial class RoofTrussEntity : TrussEntity, IRoofTruss, IOptionReplace, IDWGBlockConsolidatable
	{
		/// <summary>
		/// Gets the state of the entity.
		/// </summary>
		/// <returns>Interfaces.IOptionReplaceState.</returns>
		public IOptionReplaceState GetEntityState()
		{
			// The state is bound to this entity. Each Add below stores one value under a
			// TrussOptionReplaceIndex slot, and RestoreState looks the slots up by the same index.
			TrussOptionReplaceState trussOptionReplaceState = new TrussOptionReplaceState(this);
			// The chord point profiles are stored with FPointListEqualityComparer, so equality of
			// these entries is decided by that comparer. RestoreState does not read the TC or BC
			// points back.
			trussOptionReplaceState.Add(new OptionReplaceData<List<FPoint>>((int)TrussOptionReplaceIndex.TCPoints, new List<FPoint>(Profile.PTC.ToFPointArray()), FPointListEqualityComparer.Instance));
			trussOptionReplaceState.Add(new OptionReplaceData<List<FPoint>>((int)TrussOptionReplaceIndex.BCPoints, new List<FPoint>(Profile.PBC.ToFPointArray()), FPointListEqualityComparer.Instance));
			// Each chord end is wrapped in a new ChordEnd built from the current one, so the state
			// holds its own object rather than the reference held in Ends.
			trussOptionReplaceState.Add(new OptionReplaceData<ChordEnd>((int)TrussOptionReplaceIndex.TopChordLeft, new ChordEnd(Ends.TopChordLeft), false));
			trussOptionReplaceState.Add(new OptionReplaceData<ChordEnd>((int)TrussOptionReplaceIndex.TopChordRight, new ChordEnd(Ends.TopChordRight), false));
			trussOptionReplaceState.Add(new OptionReplaceData<ChordEnd>((int)TrussOptionReplaceIndex.BottomChordLeft, new ChordEnd(Ends.BottomChordLeft), false));
			trussOptionReplaceState.Add(new OptionReplaceData<ChordEnd>((int)TrussOptionReplaceIndex.BottomChordRight, new ChordEnd(Ends.BottomChordRight), false));
			// Plane collections are stored as List<TrussPlane> through GetTrussPlaneList.
			// RestoreState turns them back into collections with GetTrussPlaneCollection.
			trussOptionReplaceState.Add(new OptionReplaceData<List<TrussPlane>>((int)TrussOptionReplaceIndex.TCPlanes, GetTrussPlaneList(TCPlanes), false));
			trussOptionReplaceState.Add(new OptionReplaceData<List<TrussPlane>>((int)TrussOptionReplaceIndex.BCPlanes, GetTrussPlaneList(BCPlanes), false));
			trussOptionReplaceState.Add(new OptionReplaceData<List<TrussPlane>>((int)TrussOptionReplaceIndex.AltTCPlanes, GetTrussPlaneList(AltTCPlanes), false));
			trussOptionReplaceState.Add(new OptionReplaceData<List<TrussPlane>>((int)TrussOptionReplaceIndex.AltBCPlanes, GetTrussPlaneList(AltBCPlanes), false));
			// Lines A, B and C are each wrapped in a new LineSeg. Line C also drives the DWG block
			// transform and the equivalence test at the end of the class.
			trussOptionReplaceState.Add(new OptionReplaceData<LineSeg>((int)TrussOptionReplaceIndex.LineA, new LineSeg(tLineA), false));
			trussOptionReplaceState.Add(new OptionReplaceData<LineSeg>((int)TrussOptionReplaceIndex.LineB, new LineSeg(tLineB), false));
			trussOptionReplaceState.Add(new OptionReplaceData<LineSeg>((int)TrussOptionReplaceIndex.LineC, new LineSeg(tLineC), false));
			trussOptionReplaceState.Add(new OptionReplaceData<Point3D>((int)TrussOptionReplaceIndex.HeelBottomRight, BottomRightHeel, false));
			trussOptionReplaceState.Add(new OptionReplaceData<Point3D>((int)TrussOptionReplaceIndex.HeelBottomLeft, BottomLeftHeel, false));
			trussOptionReplaceState.Add(new OptionReplaceData<Point3D>((int)TrussOptionReplaceIndex.HeelTopRight, TopRightHeel, false));
			trussOptionReplaceState.Add(new OptionReplaceData<Point3D>((int)TrussOptionReplaceIndex.HeelTopLeft, TopLeftHeel, false));
			// Heel types, strut types, truss type, last level height and the blocking flag are
			// read back by RestoreState with direct casts and compared with the current values.
			// Any state passed to it must therefore contain these slots.
			trussOptionReplaceState.Add(new OptionReplaceData<eHeelType>((int)TrussOptionReplaceIndex.RightHeelType, RightHeelType, false));
			trussOptionReplaceState.Add(new OptionReplaceData<eHeelType>((int)TrussOptionReplaceIndex.LeftHeelType, LeftHeelType, false));
			trussOptionReplaceState.Add(new OptionReplaceData<StrutType>((int)TrussOptionReplaceIndex.RightStrutType, RightStrutType, false));
			trussOptionReplaceState.Add(new OptionReplaceData<StrutType>((int)TrussOptionReplaceIndex.LeftStrutType, LeftStrutType, false));
			trussOptionReplaceState.Add(new OptionReplaceData<TrussType>((int)TrussOptionReplaceIndex.RoofTrussType, Type, false));
			trussOptionReplaceState.Add(new OptionReplaceData<float>((int)TrussOptionReplaceIndex.LastLevelHeight, LastLevelBottomHeight, false));
			trussOptionReplaceState.Add(new OptionReplaceData<bool>((int)TrussOptionReplaceIndex.BlockingSetting, IsUsedAsBlocking, false));
			trussOptionReplaceState.Add(new OptionReplaceData<RafterTrussSplice>((int)TrussOptionReplaceIndex.RafterSplice, new RafterTrussSplice(RafterTrussSplice), false));
			// Collects only the bearings that hold this truss up: connections whose Supported is
			// this entity and that have an ActualConnection.
			List<IBearing> bearingList = new List<IBearing>();
			foreach (IMemberConnection member in MemberProblem.GetSupports())
			{
				if (member.Supported == this && member.ActualConnection != null)
					bearingList.Add(member.ActualConnection);
			}

			// first, we need to store a count of the total number of supports.
			trussOptionReplaceState.Add(new OptionReplaceData<int>((int)TrussOptionReplaceIndex.NumberOfBearings, bearingList.Count, true));

			// next we will store their locations and widths
			bearingList.Sort(new BearingLocationSorter(new FPoint(0f, 0f)));

			// Positions and widths are filled in the same sorted order, so index i of both lists
			// describes the same bearing. For three bearings, the count entry is 3 and each list
			// has three items.
			List<FPoint> bearingListValues = new List<FPoint>();
			List<float> bearingWidthValues = new List<float>();
			foreach (IBearing bearing in bearingList)
			{
				bearingListValues.Add(new FPoint(bearing.Location));
				bearingWidthValues.Add(BearingUtilities.CalculateBearingWidth(bearing));
			}

			// Bearing positions use a point-list comparer and widths use
			// DistanceListEqualityComparer. RestoreState does not read the bearing count,
			// positions or widths.
			trussOptionReplaceState.Add(new OptionReplaceData<List<FPoint>>((int)TrussOptionReplaceIndex.BearingPositions, bearingListValues, FPointListEqualityComparer.Instance));
			trussOptionReplaceState.Add(new OptionReplaceData<List<float>>((int)TrussOptionReplaceIndex.BearingWidths, bearingWidthValues, DistanceListEqualityComparer.Instance));

			// A clone of Properties is stored rather than the live object. RestoreState assigns
			// the stored value straight back as TrussProperties.
			trussOptionReplaceState.Add(new OptionReplacePropertyData((int)TrussOptionReplaceIndex.TrussProperties, this.Properties.Clone() as PropertiesBase));
			// The piggyback reference is stored as is. A null here makes RestoreState detach any
			// piggyback present at restore time.
			trussOptionReplaceState.Add(new OptionReplaceData<ITruss>((int)TrussOptionReplaceIndex.AssociatedPiggyBack, AssociatedPiggy, false));

			// attic profile check
			AtticProfileData atticData = Profile.AtticProfile != null ? new AtticProfileData(Profile.AtticProfile) : null;
			// When the profile has no attic, a null AtticProfileData is stored under this slot.
			trussOptionReplaceState.Add(new OptionReplaceData<AtticProfileData>((int)TrussOptionReplaceIndex.AtticProfileData, atticData, AtticProfileDataComparer.Instance));

			// label work
			trussOptionReplaceState.Add(new OptionReplaceData<string>((int)TrussOptionReplaceIndex.LabelText, this.Label.Text, true));

			// girder truss?
			if (IsGirder)
			{
				// Only states taken from a girder carry this slot. Its value is the number of
				// bearings on this truss that carry other trusses, and RestoreState uses only its
				// presence, to force a rebuild.
				trussOptionReplaceState.Add(new OptionReplaceData<int>((int)TrussOptionReplaceIndex.NumberOfSupportedTrusses, GetSupportedTrussBearings().Count(), true));
			}

			return trussOptionReplaceState;
		}

		/// <summary>
		/// Walks the bearings from GetSortedBearingsList(true) and keeps those whose
		/// SupportedEntity is a truss other than this one. Connections with no actual bearing are
		/// skipped, as are bearings supporting this truss or a non-truss entity. The result keeps
		/// the sorted order.
		/// </summary>
		private List<IBearing> GetSupportedTrussBearings()
		{
			List<IBearing> returnList = new List<IBearing>();

			foreach (IMemberConnection connection in MemberProblem.GetSortedBearingsList(true))
			{
				IBearing bearing = connection.ActualConnection;
				if (bearing != null && bearing.SupportedEntity != this && bearing.SupportedEntity is ITruss)
				{
					returnList.Add(connection.ActualConnection);
				}
			}

			return returnList;
		}

		/// <summary>
		/// Builds a new TrussPlane from each plane in the collection, keeping their order. An empty
		/// collection gives an empty list.
		/// </summary>
		private List<TrussPlane> GetTrussPlaneList(TrussPlaneCollection trussPlanes)
		{
			List<TrussPlane> rVal = new List<TrussPlane>();
			foreach (TrussPlane trussPlane in trussPlanes)
			{
				rVal.Add(new TrussPlane(trussPlane));
			}

			return rVal;
		}

		/// <summary>
		/// Builds a fresh TrussPlaneCollection by adding the saved planes in list order. The
		/// collection assigned in RestoreState is therefore a new object, not the one that was
		/// captured.
		/// </summary>
		private TrussPlaneCollection GetTrussPlaneCollection(List<TrussPlane> trussPlanes)
		{
			TrussPlaneCollection rVal = new TrussPlaneCollection();
			foreach (ITrussPlane plane in trussPlanes)
			{
				rVal.Add(plane);
			}

			return rVal;
		}

		/// <summary>
		/// Restores the state of an entity from a previous state;
		/// </summary>
		/// <param name="previousState">the passed state of this entity</param>
		public void RestoreState(IOptionReplaceState previousState)
		{
			// Optional slots follow one pattern. A missing entry leaves the current value
			// untouched, while a present one is assigned and sets rebuild.
			IOptionReplaceData topChordLeft = previousState[(int)TrussOptionReplaceIndex.TopChordLeft];
			if (topChordLeft != null)
			{
				Ends.TopChordLeft = topChordLeft.GetValue() as ChordEnd;
				rebuild = true;
			}

			IOptionReplaceData topChordRight = previousState[(int)TrussOptionReplaceIndex.TopChordRight];
			if (topChordRight != null)
			{
				Ends.TopChordRight = topChordRight.GetValue() as ChordEnd;
				rebuild = true;
			}

			IOptionReplaceData bottomChordLeft = previousState[(int)TrussOptionReplaceIndex.BottomChordLeft];
			if (bottomChordLeft != null)
			{
				Ends.BottomChordLeft = bottomChordLeft.GetValue() as ChordEnd;
				rebuild = true;
			}

			IOptionReplaceData bottomChordRight = previousState[(int)TrussOptionReplaceIndex.BottomChordRight];
			if (bottomChordRight != null)
			{
				Ends.BottomChordRight = bottomChordRight.GetValue() as ChordEnd;
				rebuild = true;
			}

			// tensionPlanes stays in scope because the method reuses it after the rebuild.
			IOptionReplaceData tensionPlanes = previousState[(int)TrussOptionReplaceIndex.TCPlanes];
			if (tensionPlanes != null)
			{
				TCPlanes = GetTrussPlaneCollection(tensionPlanes.GetValue() as List<TrussPlane>);
				rebuild = true;
			}

			IOptionReplaceData compressionPlanes = previousState[(int)TrussOptionReplaceIndex.BCPlanes];
			if (compressionPlanes != null)
			{
				BCPlanes = GetTrussPlaneCollection(compressionPlanes.GetValue() as List<TrussPlane>);
				rebuild = true;
			}

			IOptionReplaceData altTensionPlanesData = previousState[(int)TrussOptionReplaceIndex.AltTCPlanes];
			if (altTensionPlanesData != null)
			{
				AltTCPlanes = GetTrussPlaneCollection(altTensionPlanesData.GetValue() as List<TrussPlane>);
				rebuild = true;
			}

			IOptionReplaceData altCompressionPlanes = previousState[(int)TrussOptionReplaceIndex.AltBCPlanes];
			if (altCompressionPlanes != null)
			{
				AltBCPlanes = GetTrussPlaneCollection(altCompressionPlanes.GetValue() as List<TrussPlane>);
				rebuild = true;
			}

			IOptionReplaceData linedataA = previousState[(int)TrussOptionReplaceIndex.LineA];
			if (linedataA != null)
			{
				tLineA = linedataA.GetValue() as LineSeg;
				rebuild = true;
			}

			IOptionReplaceData linedataB = previousState[(int)TrussOptionReplaceIndex.LineB];
			if (linedataB != null)
			{
				tLineB = linedataB.GetValue() as LineSeg;
				rebuild = true;
			}

			IOptionReplaceData linedataC = previousState[(int)TrussOptionReplaceIndex.LineC];
			if (linedataC != null)
			{
				tLineC = linedataC.GetValue() as LineSeg;
				rebuild = true;
			}

			IOptionReplaceData properties = previousState[(int)TrussOptionReplaceIndex.TrussProperties];
			if (properties != null)
			{
				// The stored value was cloned as PropertiesBase. The as-cast yields null if it is
				// not a TrussProperties.
				Properties = properties.GetValue() as TrussProperties;
				rebuild = true;
			}

			IOptionReplaceData bottomLeftHeel = previousState[(int)TrussOptionReplaceIndex.HeelBottomLeft];
			if (bottomLeftHeel != null)
			{
				BottomLeftHeel = bottomLeftHeel.GetValue() as Point3D;
				rebuild = true;
			}

			IOptionReplaceData bottomRightHeel = previousState[(int)TrussOptionReplaceIndex.HeelBottomRight];
			if (bottomRightHeel != null)
			{
				BottomRightHeel = bottomRightHeel.GetValue() as Point3D;
				rebuild = true;
			}

			IOptionReplaceData topLeftHeel = previousState[(int)TrussOptionReplaceIndex.HeelTopLeft];
			if (topLeftHeel != null)
			{
				TopLeftHeel = topLeftHeel.GetValue() as Point3D;
				rebuild = true;
			}

			IOptionReplaceData topRightHeel = previousState[(int)TrussOptionReplaceIndex.HeelTopRight];
			if (topRightHeel != null)
			{
				TopRightHeel = topRightHeel.GetValue() as Point3D;
				rebuild = true;
			}

			// This slot is required: the unboxing cast throws if the entry or its value is
			// missing. The heel type is assigned, with a rebuild, only when it differs from the
			// current one.
			eHeelType leftHeelType = (eHeelType)previousState[(int)TrussOptionReplaceIndex.LeftHeelType].GetValue();
			if (LeftHeelType != leftHeelType)
			{
				LeftHeelType = leftHeelType;
				rebuild = true;
			}

			eHeelType rightHeelType = (eHeelType)previousState[(int)TrussOptionReplaceIndex.RightHeelType].GetValue();
			if (RightHeelType != rightHeelType)
			{
				RightHeelType = rightHeelType;
				rebuild = true;
			}

			StrutType leftStrutType = (StrutType)previousState[(int)TrussOptionReplaceIndex.LeftStrutType].GetValue();
			if (LeftStrutType != leftStrutType)
			{
				LeftStrutType = leftStrutType;
				rebuild = true;
			}

			StrutType rightStrutType = (StrutType)previousState[(int)TrussOptionReplaceIndex.RightStrutType].GetValue();
			if (RightStrutType != rightStrutType)
			{
				RightStrutType = rightStrutType;
				rebuild = true;
			}

			TrussType roofTrussType = (TrussType)previousState[(int)TrussOptionReplaceIndex.RoofTrussType].GetValue();
			if (Type != roofTrussType)
			{
				Type = roofTrussType;
				rebuild = true;
			}

			// An exact float comparison is used, so any difference in the stored height marks the
			// truss for rebuild.
			float lastLevelHeight = (float)previousState[(int)TrussOptionReplaceIndex.LastLevelHeight].GetValue();
			if (LastLevelBottomHeight != lastLevelHeight)
			{
				LastLevelBottomHeight = lastLevelHeight;
				rebuild = true;
			}

			bool blockingSetting = (bool)previousState[(int)TrussOptionReplaceIndex.BlockingSetting].GetValue();
			if (IsUsedAsBlocking != blockingSetting)
			{
				IsUsedAsBlocking = blockingSetting;
				rebuild = true;
			}

			IOptionReplaceData splice = previousState[(int)TrussOptionReplaceIndex.RafterSplice];
			if (splice != null)
			{
				this.RafterTrussSplice = splice.GetValue() as RafterTrussSplice;
				rebuild = true;
			}

			// Piggyback handling has three outcomes. A stored truss is assigned. A stored null
			// with a current piggyback detaches it and turns off RespectPiggyBackPlane. Both null
			// leaves everything unchanged.
			ITruss associatedPiggy = (ITruss)previousState[(int)TrussOptionReplaceIndex.AssociatedPiggyBack].GetValue();
			if (associatedPiggy != null)
			{
				AssociatedPiggy = associatedPiggy;
				rebuild = true;
			}
			else if (AssociatedPiggy != null)
			{
				AssociatedPiggy = null;
				Properties.RespectPiggyBackPlane = false;
				rebuild = true;
			}

			// attic data checks
			IOptionReplaceData atticData = previousState[(int)TrussOptionReplaceIndex.AtticProfileData];
			// When the entry exists, its value is assigned even if it is null, which clears the
			// attic profile.
			if (atticData != null)
			{
				Profile.AtticProfile = atticData.GetValue() as AtticProfileData;
				rebuild = true;
			}

			// label updates
			IOptionReplaceData labelString = previousState[(int)TrussOptionReplaceIndex.LabelText];
			if (labelString != null)
			{
				Label.Text = labelString.GetValue() as string;
				SetLabelMasks();
				rebuild = true;
			}

			// girder check.
			IOptionReplaceData supportedTrussCount = previousState[(int)TrussOptionReplaceIndex.NumberOfSupportedTrusses];
			// The saved supported-truss count is not compared with anything. Its presence alone
			// forces a rebuild.
			if (supportedTrussCount != null)
			{
				rebuild = true;
			}

			// now, rebuild the truss with the new information!
			if (rebuild)
			{
				// ReBuildTruss runs once, after every assignment, so it sees the complete restored
				// state. rebuild is only ever set to true in this method, never cleared.
				ReBuildTruss();
			}

			// After the rebuild, an empty TCPlanes is refilled from the saved list. A restore that
			// saved top-chord planes therefore does not end with none.
			if (tensionPlanes != null)
				if (!TCPlanes.Any())
				{
					TCPlanes = GetTrussPlaneCollection(tensionPlanes.GetValue() as List<TrussPlane>);
					rebuild = true;
				}
		}

		/// <summary>
		/// Gets or sets whether this truss was relabeled
		/// </summary>
		public bool WasRelabeled
		{
			// Plain accessor pair over the _wasRelabeled field.
			get { return _wasRelabeled; }
			set { _wasRelabeled = value; }
		}

		/// <summary>
		/// Gets whether the label is kept on relabel
		/// </summary>
		public bool KeepLabelOnRelabel
		{
			// Constant true for every roof truss, with no backing state.
			get { return true; }
		}

		/// <summary>
		/// Places the shared block at the first point of line C, at the Z of the first top-chord
		/// point, rotated by line C's angle to horizontal. A new BlockTransform is built on every
		/// read.
		/// </summary>
		BlockTransform IDWGBlockConsolidatable.Transform
		{
			get
			{
				return new BlockTransform
				{
					TransformOffset = new Point3D(tLineC[0], TCPoints[0].Z),
					Rotation = tLineC.FindAngleToHorizontal()
				};
			}
		}

		/// <summary>
		/// Any IDWGBlockConsolidatable that is not a RoofTrussEntity gives false. Otherwise
		/// CompareTrussProfiles(other, this, true) must return nonzero, and the line C lengths must
		/// also agree.
		/// </summary>
		bool IDWGBlockConsolidatable.IsEquivalent(IDWGBlockConsolidatable otherEntity)
		{
			RoofTrussEntity otherTruss = otherEntity as RoofTrussEntity;
			if (otherTruss == null)
			{
				return false;
			}

			// The length test is strict. For line C lengths of 240 and 240 plus half of
			// Units.ToleranceDistance it passes, while a difference equal to the tolerance fails.
			return TrussEntity.CompareTrussProfiles(otherTruss, this, true) != 0 && Math.Abs(tLineC.Length() - otherTruss.tLineC.Length()) < Units.ToleranceDistance;
		}
	}
}
