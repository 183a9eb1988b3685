/*
 * Defines the main truss object, which carries a truss's geometry pieces, defaults, bearings and
 * loads together with its design results and the state used while cutting and editing it. Design
 * results live in the design data and analysis model. They are packed into a result store for
 * saving, and later restored and rehydrated. When a truss has more than one design condition, each
 * condition keeps its own loads, bearings and results. ApplyCondition copies one of them onto the
 * truss, and the static helpers loop over every condition and then restore a snapshot of the state
 * they started from. Clone, Copy, Merge, MergeTruss, ShallowCopy and the undo/redo memento differ
 * in which members they share, copy or reset.
 */
namespace LormeNix.Truss
{
	using LormeNix.Analogs;
	using LormeNix.Analogs.Analysis;
	using LormeNix.BuildingCode.NorthAmerica;
	using LormeNix.Defaults;
	using LormeNix.Defaults.Assemblies;
	using LormeNix.DesignData;
	using LormeNix.EntityTypes;
	using LormeNix.FabricatedItems;
	using LormeNix.Foundation.Units;
	using LormeNix.Foundation.Utilities.Serialization;
	using LormeNix.Geometry;
	using LormeNix.Geometry.Utilities;
	using LormeNix.Information;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Loading;
	using LormeNix.MaterialManagement.BusinessEntities;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.ModeledTruss;
	using LormeNix.ModeledTruss.Assemblies;
	using LormeNix.ModeledTruss.Details;
	using LormeNix.ModeledTruss.Interface;
	using LormeNix.Objects.Truss.RepairInfo;
	using LormeNix.Parts;
	using LormeNix.Persistence.Utilities;
	using LormeNix.Pieces;
	using LormeNix.Settings;
	using LormeNix.TrussBase;
	using LormeNix.TrussHelper;
	using LormeNix.Utilities;
	using LormeNix.Utilities.MultiDesign;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using TrussCuttingVars = LormeNix.Truss.CuttingVars;

	/// <summary>
	/// Fields without [NonSerialized] are written by GetObjectData through SerializationHelper. The
	/// analysis model and design data are left out of that write except when cloning, so for saving
	/// they travel separately through GetDesignResult and the DesignResult setter. The many
	/// [NonSerialized] fields hold working state for cutting and editing, and they come back at
	/// their initial values after a load.
	/// </summary>
	[Serializable()]
	public class Truss : AlmedexTruss<TrussDefaults, TrussInformation, TrussParts, LormeNix.Bearings.BearingCollection, LormeNix.Defaults.TrussEndInfo, TrussModifications,
																																				 AnalogModel, AnalysisModel>, IDesignTruss, IBuildingCodeDisplayTrussNA, ISerializable, IDeserializationCallback, IMDSMDesignTruss, ILabellingDesignTruss
	{
		/// <summary>
		/// These three delegate shapes are the callbacks taken by CheckAnyConditionsAgainstMethod,
		/// ApplyMethodToAnyConditions and ApplyMultiParameterMethodToAnyConditions, which run them
		/// once for each design condition.
		/// </summary>
		public delegate bool CheckMethod(Truss truss);
		public delegate void MethodToApply(Truss truss);
		public delegate void ArbitraryVoidMethodToApply(Truss truss, params object[] parameters);

		#region serialized version control

		/// <summary>
		/// Compared with _fileSerializedVersion in ReHydrateDesignDataBuilder. A truss whose stored
		/// version is below CanadianDeflectionCleanup gets CanadaDeflectionCleanup when the
		/// CanadaPE configuration is active. A new cleanup step needs a new member above the last
		/// one, with Current moved to it.
		/// </summary>
		private enum SerializedVersion
		{
			//
			//  Canadian busywork again.  Because we can't refactor the code don't
			//  know how to dereference the structure.
			//
			CanadianDeflectionCleanup = 1,
			//
			//   Make sure this version is always the most current version.
			//

			Current = CanadianDeflectionCleanup
		}

		#endregion serialized version control

		#region static

		/// <summary>
		/// A null value is the cleared state: HandleInvalidation sets it back to null on every
		/// invalidation. The backing field is not serialized, so after a load it also starts as
		/// null.
		/// </summary>
		public System.Nullable<bool> IsStackedRafterTruss
		{
			get { return isStackedRafterTruss; }
			set { isStackedRafterTruss = value; }
		}

		/// <summary>
		/// Only Reporting maps to the reduced analysis-model mode. Every other mode, None included,
		/// maps to Full.
		/// </summary>
		private static SaveAnalysisModelMode GetAnalysisModelStorageType(SaveTrussDesignResultMode mode)
		{
			return (mode == SaveTrussDesignResultMode.Reporting) ? SaveAnalysisModelMode.Reporting : SaveAnalysisModelMode.Full;
		}

		/// <summary>
		/// Same mapping as GetAnalysisModelStorageType, applied to design data: Reporting keeps
		/// only reporting data and every other mode keeps all of it.
		/// </summary>
		private static SaveDesignDataMode GetDesignDataStorageType(SaveTrussDesignResultMode mode)
		{
			return (mode == SaveTrussDesignResultMode.Reporting) ? SaveDesignDataMode.ReportingOnly : SaveDesignDataMode.All;
		}

		#endregion static

		#region TrussBase Functions

		/// <summary> 
		/// Returns the maximum absolute slope of a top chord member.
		/// Horizontal chords are ignored.
		/// </summary>
		/// <returns> The maximum absolute slope, or float.MinValue if no top chord is found.</returns>		
		public override float MaxTopChordSlope()
		{
			// Chords whose absolute Angle lies within Tolerance.LargeAngle of this value are
			// skipped. The returned number is the largest absolute Angle, not a rise-over-run
			// ratio.
			const float horizontalChords = (float)(Math.PI / 2);
			float maxTopChordAngle = float.MinValue;

			// Walks the linked list of truss members through NextMember and considers only
			// existing top chords. For example, top chords at angles -0.4, 0.6 and about 1.5708
			// give 0.6, because the last one falls inside the skip tolerance.
			for (Member webMem = this.Pieces.FirstTrussMember; webMem != null; webMem = webMem.NextMember)
			{
				if (webMem.Exist && webMem.MemberType == MemberType.TopChord)
				{
					float chordAngle = Math.Abs(webMem.Angle);
					if (!Geometry.Utilities.Tolerance.IsNearEqual(chordAngle, horizontalChords, Tolerance.LargeAngle) && chordAngle > maxTopChordAngle)
					{
						maxTopChordAngle = chordAngle;
					}
				}
			}
			return maxTopChordAngle;
		}

		public override ITrussDesignResult GetDesignResult(SaveTrussDesignResultMode mode)
		{
			// The lean store is rebuilt from the current design data before the mode check, so it
			// is refreshed even when the mode is None and null is returned.
			// ReHydrateDesignDataBuilder later uses it to refill design data that arrives empty.
			_leanStore = new LeanStorage(_trussDesignData.analysis_result, _trussDesignData.bAllJointsPlated, _trussDesignData.SelectedTypeTruss, _trussDesignData.TrussType);
			if (mode == SaveTrussDesignResultMode.None)
				return null;
			// Runs before either Dessicate call, so the cross-stream collections are built from
			// the analysis model, design data, analog joints and members as they stand before
			// being reduced. The optional list is shared by both Dessicate calls.
			SetupCrossStreamSerializationCollection();
			var optional = new List<int>();
			var loadCaseModel = _analysisModel.Dessicate(optional, GetAnalysisModelStorageType(mode));
			_trussDesignData.Dessicate(optional, GetDesignDataStorageType(mode));
			// Per-condition results are packed only when there are two or more conditions. With
			// one or none, the result store gets null here.
			var conditionResults = HasMultipleDesigns ? _conditions.GetDesignResultsData(GetAnalysisModelStorageType(mode), GetDesignDataStorageType(mode)) : null;
			return new TrussResultStore(_trussDesignData, _analysisModel, _resultStreamCrossData, loadCaseModel, conditionResults);
		}

		/// <summary>
		/// Unpacks a result store made by GetDesignResult. Any other value, null included, resets
		/// the truss to empty design data and an empty analysis model.
		/// </summary>
		public override ITrussDesignResult DesignResult
		{
			set
			{
				TrussResultStore resultStore = value as TrussResultStore;
				if (resultStore != null)
				{
					_trussDesignData = resultStore.TrussDesignData;
					_analysisModel = resultStore.AnalysisModel;
					_resultStreamCrossData = resultStore.ResultsCrossStream;
					// Cross-stream references are restored before the analysis model is rehydrated
					// with the load-case map. This method also clears both cross-stream
					// collections once it finishes.
					RepopulateCrossStreamReferences();
					var loadingData = resultStore.LoadCaseDataMap;
					if (loadingData != null)
					{
						_analysisModel.ReHydrate(loadingData);
					}
					if (HasMultipleDesigns)
					{
						// Skipped when HasMultipleDesigns is false, which matches GetDesignResult
						// packing no condition results in that case.
						_conditions.SetupDesignResultsData(resultStore.DesignConditionResults);
					}
				}
				else
				{
					_trussDesignData = new TrussDesignData();
					_analysisModel = new AnalysisModel();
				}
			}
		}

		/// <summary>
		/// Rebuilds missing design objects after loading. Its result depends on what the
		/// DesignResult setter left behind: null design data is replaced and may be filled from the
		/// lean store, and a null analysis model is replaced with the member joint links reset.
		/// </summary>
		public override void ReHydrateDesignDataBuilder(bool tmdl)
		{
			base.ReHydrateDesignDataBuilder(tmdl);

			// Records whether the design data had to be created, so the lean-store values are
			// copied only into a fresh object and never over existing results.
			var empty = false;
			if (_trussDesignData == null)
			{
				empty = true;
				_trussDesignData = new TrussDesignData();
			}
			// A new analysis model has no joints yet. Each solid member therefore gets an empty
			// two-slot joint array, and each truss member has its joint serialization location
			// reset, so that no stale links to the old model remain.
			if (_analysisModel == null)
			{
				_analysisModel = new AnalysisModel();
				foreach (var pieceMember in this.Pieces.Members.AllMembers())
				{
					SolidMember memberBase = pieceMember as SolidMember;
					if (memberBase != null)
					{
						memberBase.pFromToJts = new IJoint2[2];
					}
					LormeNix.Parts.TrussMember tm = pieceMember as LormeNix.Parts.TrussMember;
					if (tm != null)
						tm.ForceResetJntsSerializationLocation();
				}
			}

			_trussDesignData.InNoModelState = tmdl;
			// The lean store carries only the analysis result, plating flag and truss type values.
			// The design data is marked as lean, and its load-case design flag is set to false.
			if (empty && (_leanStore != null))
			{
				_trussDesignData.analysis_result = _leanStore.AnalysisResult;
				_trussDesignData.bAllJointsPlated = _leanStore.AllJointsPlated;
				_trussDesignData.SelectedTypeTruss = _leanStore.SelectedType;
				_trussDesignData.TrussType = _leanStore.ModeledTrussType;
				_trussDesignData.LeanStorage = true;
				_trussDesignData.bDesignLoadCases = false;
			}

			//  do busy work after deserialize
			if ((_fileSerializedVersion < (int)SerializedVersion.CanadianDeflectionCleanup) &&
					ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CanadaPE))
			{
				// Runs only for a stored version below CanadianDeflectionCleanup under the
				// CanadaPE configuration, and after both the analysis model and the design data
				// exist.
				CanadaDeflectionCleanup();
			}
		}

		#endregion TrussBase Functions

		#region Public Functions

		/// <summary>
		/// Property with public (shared) access
		/// </summary>
		public TrussIDList IDList
		{
			get { return idlist; }
			// Null assignments are ignored, so the ID list keeps its previous value. LoadCases and
			// LoadChanges guard their setters the same way.
			set { if (value != null) idlist = value; }
		}

		public bool AreLoadCasesOutOfDate
		{
			get { return DesignDataBuilder.bDesignLoadCases; }
		}

		public LoadCaseList LoadCases
		{
			get { return loadCases; }
			set { if (value != null) loadCases = value; }
		}

		public float WallHeight
		{
			set { _wallHeight = value; }
			get { return (_wallHeight); }
		}

		public LoadModifications LoadChanges
		{
			get { return loadModifications; }
			set { if (value != null) loadModifications = value; }
		}

		public DesignConditionsManager Conditions
		{
			get { return _conditions; }
			set { _conditions = value; }
		}

		public bool IsMultiConditionEnabled
		{
			// The null-conditional chain yields a null count when the manager or its list is
			// missing, and a null count compared with > 0 is false. A single condition enables
			// multi-condition mode but is not yet a multiple design.
			get { return Conditions?.Conditions?.Count > 0; }
		}

		public bool HasMultipleDesigns
		{
			// Needs at least two conditions. Most of the condition switching in this class is
			// gated on this test, while the display and ID helpers use IsMultiConditionEnabled
			// instead.
			get { return Conditions?.Conditions?.Count > 1; }
		}

		public TrussDesignData DesignDataBuilder
		{
			get { return _trussDesignData; }
			set { _trussDesignData = value; }
		}

		public override AnalysisModel AnalysisModel
		{
			get { return _analysisModel; }
			set { _analysisModel = value; }
		}

		public override Int32 NumberOfSplices
		{
			get { return _numberOfSplices; }
			set { _numberOfSplices = value; }
		}

		public override int NumberOfPureSplices
		{
			get
			{
				// Not cached: the plates are counted on every read. Compare NumberOfSplices, which
				// is a stored value set from outside.
				int pureSplicesCount = 0;
				for (int plateIndex = 0; plateIndex < this.Pieces.Plates.Count; plateIndex++)
				{
					if (this.Pieces.Plates[plateIndex].IsPureSplice)
						pureSplicesCount++;
				}

				return pureSplicesCount;
			}
		}

		public override Int32 NumberOfJoints
		{
			get { return _numberOfJoints; }
			set { _numberOfJoints = value; }
		}

		/// <summary>
		/// The fourth field is the bottom dead value.
		/// </summary>
		public override String Loading
		{
			get
			{
				// Joins top live, top dead, bottom live and bottom dead with '~'. For example 40,
				// 10, 0 and 10 give "40~10~0~10".
				return string.Format("{0}~{1}~{2}~{3}", Defaults.BuildingCodeSettings.LoadingOptions.TopLive, Defaults.BuildingCodeSettings.LoadingOptions.TopDead,
					Defaults.BuildingCodeSettings.LoadingOptions.BotLive, Defaults.BuildingCodeSettings.LoadingOptions.BotDead);
			}
		}

		public override String Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public override String Family
		{
			get { return _family; }
			set { _family = value; }
		}

		public override Double MaxSpan
		{
			get { return _maxSpan; }
			set { _maxSpan = value; }
		}

		public override string PosiStrutType
		{
			get { return _posiStrutType; }
			set { _posiStrutType = value; }
		}

		/// <summary>
		/// Property with public (shared) access
		/// </summary>
		public String MasterTruss
		{
			get { return _masterTruss; }
			set { _masterTruss = value; }
		}

		public bool TurboWebAuthorized
		{
			get { return _turboWebAuthorized; }
			set { _turboWebAuthorized = value; }
		}

		public AnalogModifications AnalogChanges
		{
			get { return _analogModifications; }
			set { _analogModifications = value; }
		}

		public bool HaveToAdd33GirderLoads
		{
			get { return haveToAdd33GirderLoads; }
			set { haveToAdd33GirderLoads = value; }
		}

		IAnalysisModel IDesignTruss.AnalysisModel
		{
			get { return AnalysisModel; }
		}

		public INonFabricatedMembers NonFabricatedMembers
		{
			get { return this.Pieces.Members; }
		}

		public IEnumerable<ITrussReaction> TrussReactions()
		{
			return Enumerable.Empty<ITrussReaction>();
		}

		public IEnumerable<IConcentratedLoadInformation> ConcentratedLoadInformationCollection()
		{
			return Enumerable.Empty<IConcentratedLoadInformation>();
		}

		public UserLevel UserLevel
		{
			get { return _userLevel; }
			set { _userLevel = value; }
		}

		public StructureInformation StructureInformation
		{
			get { return structureInformation; }
			set { structureInformation = value; }
		}

		public RepairInfo RepairInfo
		{
			get { return repairInfo; }
			set { repairInfo = value; }
		}

		public Boolean IsDesigned
		{
			get { return DesignDataBuilder.bTrussDesigned; }
		}

		public bool IsUnlinkedTruss
		{
			// A descriptive truss always reads as linked here, whatever the stored flag holds. The
			// setter stores the raw value without that check.
			get { return isUnlinkedTruss && !IsDescriptiveTruss; }
			set { isUnlinkedTruss = value; }
		}

		/// <summary> 
		/// A library truss is a truss whose parameters are applied to a new truss.
		/// </summary>
		public Guid LibraryTrussId
		{
			get { return libraryTrussId; }
			set { libraryTrussId = value; }
		}

		public bool IsLibraryTruss
		{
			// Any id other than Guid.Empty marks a library truss. Initialize and the field
			// initializer both start from Guid.Empty.
			get { return libraryTrussId != Guid.Empty; }
		}

		public DateTime LibraryEditDate
		{
			get { return _libraryEditDate; }
			set { _libraryEditDate = value; }
		}

		public string LibraryEditUser
		{
			get { return _libraryEditUser; }
			set { _libraryEditUser = value; }
		}

		public bool IsShapeTruss
		{
			get
			{
				// A shape name that is null, blank or exactly "NONE" means the truss is not a
				// shape truss. The comparison is case-sensitive.
				return !string.IsNullOrWhiteSpace(Modifications.WebsetInfo.ShapeName) &&
								 Modifications.WebsetInfo.ShapeName != "NONE";
			}
		}

		public bool IsRepairTruss
		{
			get { return structureInformation.RepairTruss; }
			set { StructureInformation.RepairTruss = value; }
		}

		public bool IsDescriptiveTruss
		{
			get { return StructureInformation.DescriptiveTruss; }
			set { StructureInformation.DescriptiveTruss = value; }
		}

		public bool IsPiggybackBaseTruss
		{
			get { return StructureInformation.PiggybackBaseTruss; }
		}

		public bool IsShapeDescriptiveTruss
		{
			get { return IsShapeTruss && IsDescriptiveTruss; }
		}

		public bool IsProfileDescriptiveTruss
		{
			get { return !IsShapeTruss && IsDescriptiveTruss; }
		}

		public List<IBraceDrawingInfo> ChordBraceDrawingInfoList
		{
			get
			{
				// The utility is created on first use and then reused. Each read still builds and
				// returns a new list, so callers should not expect the same list instance twice.
				if (null == braceDrawingInfoCreationUtility)
				{
					braceDrawingInfoCreationUtility = new BraceDrawingInfoCreationUtility(this);
				}

				return braceDrawingInfoCreationUtility.CreateBraceDrawingInfo(this, TrussBracedMemberType.ChordBrace);
			}
		}

		public List<IBraceDrawingInfo> WebBraceDrawingInfoList
		{
			get
			{
				if (null == braceDrawingInfoCreationUtility)
				{
					braceDrawingInfoCreationUtility = new BraceDrawingInfoCreationUtility(this);
				}

				return braceDrawingInfoCreationUtility.CreateBraceDrawingInfo(this, TrussBracedMemberType.WebBrace);
			}
		}

		public bool IsAutoSplice
		{
			get { return _isAutoSplice; }
			set { _isAutoSplice = value; }
		}

		#endregion Public Functions

		#region Local Fuctions

		internal double GetMaxSpan(string maxSpanString)
		{
			// The text is parsed as a number of millimetres and converted to internal length
			// units. Double.Parse uses the current culture and throws on text that is not a
			// number.
			return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(Double.Parse(maxSpanString), LengthMeasurementUnit.Millimeter);
		}

		#endregion Local Fuctions

		#region IBuildingCodeDisplayTrussNA Members

		public override IEnumerable<IPiece> GetPieces()
		{
			return Pieces.GetPieces();
		}

		public override IEnumerable<IPiece> GetAllPieces()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetCurrentCondition(DesignCondition condition)
		{
			// Has no effect with fewer than two conditions. Both the manager's current condition
			// and the applied index are updated, but the condition's data is not applied to the
			// truss.
			if (HasMultipleDesigns)
			{
				Conditions.CurrentCondition = condition;
				_currentlyAppliedConditionIndex = Conditions.IndexOfCondition(condition);
			}
		}

		public bool ApplyConditionForId(Guid id)
		{
			// Returns false when there are fewer than two conditions or when no condition owns the
			// id. Otherwise it applies the condition first and then marks it current in the
			// manager.
			var wasApplied = false;
			if (HasMultipleDesigns)
			{
				var condition = _conditions.DesignConditionForId(id);
				if (condition != null)
				{
					ApplyCondition(condition);
					Conditions.CurrentCondition = condition;
					wasApplied = true;
				}
			}
			return wasApplied;
		}

		public IEnumerable<Guid> GetIdsForAppliedCondition()
		{
			if (IsMultiConditionEnabled)
			{
				// Reads the applied index without a range check, so it depends on that index
				// staying inside the condition list.
				return _conditions.IdsForCondition(_conditions.Conditions[_currentlyAppliedConditionIndex]);
			}
			return Enumerable.Empty<Guid>();
		}

		public bool ApplyNextCondition()
		{
			if (HasMultipleDesigns)
			{
				// Steps the applied index forward and wraps it. With three conditions, index 2
				// becomes 3 % 3 = 0 and the first condition is applied again.
				_currentlyAppliedConditionIndex = ++_currentlyAppliedConditionIndex % _conditions.Conditions.Count;
				ApplyCondition(_conditions.Conditions[_currentlyAppliedConditionIndex]);
				return true;
			}
			return false;
		}

		public int ActiveCondition
		{
			get
			{
				// Callers always get 0 when multi-condition mode is off, whatever the stored index
				// holds.
				return IsMultiConditionEnabled ? _currentlyAppliedConditionIndex : 0;
			}
		}

		public void ApplyCondition(DesignCondition designCondition)
		{
			// Does nothing when multi-condition mode is off or the condition is null. Otherwise
			// the condition's loads, bearings, settings and results replace the truss's own.
			if (IsMultiConditionEnabled && designCondition != null)
			{
				// The user loads are cloned, so edits made on the truss do not reach the
				// condition. The other assignments below share the condition's objects by
				// reference.
				StructureInformation.StructureUserAppliedLoads = (StructureLoads)designCondition.UserLoads.Clone();
				structureInformation.StructureTrussConnections = designCondition.Connections;

				Defaults.Basics.Spacing = designCondition.Spacing;
				Defaults.Basics.RepStress = designCondition.UseRepetitiveStress;
				Bearings = designCondition.Bearings;
				LoadCases = designCondition.LoadCases;
				AnalogModel = designCondition.ConditionResults.AnalogModel;
				AnalysisModel = designCondition.ConditionResults.AnalysisModel;
				DesignDataBuilder = designCondition.ConditionResults.DesignData;
				LoadChanges = designCondition.ConditionResults.LoadModifications;
				// Runs after the models are assigned and before the piece connections are
				// reconnected. It only touches the building-code loading options.
				ApplyLoadingOptions();
				if (designCondition.ConditionResults.FailuresAndWarnings != null)
					Information.FailuresAndWarnings = designCondition.ConditionResults.FailuresAndWarnings;
				// Connections are set on the pieces first, and only then are members reconnected
				// and bracing loaded from the condition results.
				Pieces.ExternalConnections = designCondition.ConditionResults.Connections;
				designCondition.ConditionResults.ReconnectMembers(Pieces.Members);
				designCondition.ConditionResults.LoadBracingData(Pieces.Members, Information);
				// Heels are set to solve on both sides each time a condition is applied.
				Defaults.HeelOptions.SolveHeels = HeelSolveOption.SolveBoth;
				// The applied index is looked up again instead of being passed in, so it is
				// correct for callers that give the condition object directly, as the static
				// helpers do.
				_currentlyAppliedConditionIndex = FindConditionIndex(designCondition);
			}

			void ApplyLoadingOptions()
			{
				// Without its own loading options, the condition keeps the truss's current options
				// and only its drag loads are swapped in.
				if (designCondition.LoadingOptions == null)
				{
					Defaults.BuildingCodeSettings.LoadingOptions.DragLoadConditionArray = designCondition.DragLoads;
				}
				else
				{
					Defaults.BuildingCodeSettings.LoadingOptions = designCondition.LoadingOptions;
				}
				// Drag loads are marked for removal when the drag array is null or empty. For
				// example, an array with two entries gives false.
				Defaults.BuildingCodeSettings.LoadingOptions.RemoveDragLoads = Defaults.BuildingCodeSettings.LoadingOptions.DragLoadConditionArray?.Count > 0 ? false : true;
			}
		}

		public int FindConditionIndex(DesignCondition condition)
		{
			// Matches by reference first. The fallback handles a condition object that is not the
			// one stored in the list.
			for (var i = 0; i < _conditions.Conditions.Count; ++i)
			{
				if (ReferenceEquals(condition, _conditions.Conditions[i]))
					return i;
			}

			//  the reference mighth have changed, if so refind using the id
			return _conditions.IndexOfCondition(condition);
		}

		public void UpdateTrussInformation(DesignCondition condition)
		{
			// Bracing results are saved before the failures and warnings reference is handed to
			// the condition.
			SaveBracingResults(condition);
			condition.ConditionResults.FailuresAndWarnings = Information.FailuresAndWarnings;
		}

		public void SaveBracingResults(DesignCondition condition)
		{
			condition.UpdateConditionBracingResults(Pieces.Members, Information.LateralBraces);
		}

		public void UpdateMemberConnections(DesignCondition designCondition)
		{
			designCondition.ConditionResults.SetupMemberCrossReferences(Pieces.Members);
		}

		public void UpdateMemberConnections()
		{
			// The range check guards the index, which can go out of date when the condition list
			// changes size.
			if (HasMultipleDesigns && _currentlyAppliedConditionIndex >= 0 && _currentlyAppliedConditionIndex < _conditions.Conditions.Count)
			{
				UpdateMemberConnections(_conditions.Conditions[_currentlyAppliedConditionIndex]);
			}
		}

		private string ConditionString(int index)
		{
			// The condition list is counted through LINQ. An empty list gives an empty string, and
			// otherwise the index is shown one-based: index 1 of 3 conditions gives " c2/3".
			int count = (from condition in _conditions.Conditions select condition).Count();
			return count > 0 ? " c" + (index + 1) + "/" + count : "";
		}

		public string DesignConditionString
		{
			get
			{
				// Uses the manager's current index, which SetCurrentCondition and
				// ApplyConditionForId move. CurrentlyAppliedDesignConditionString below uses the
				// applied index instead, and the two can differ.
				return IsMultiConditionEnabled ? ConditionString(_conditions.CurrentConditionIndex) : "";
			}
		}

		public string CurrentlyAppliedDesignConditionString
		{
			get
			{
				return IsMultiConditionEnabled ? ConditionString(_currentlyAppliedConditionIndex) : "";
			}
		}

		public string DesignConditionStringForId(Guid id)
		{
			return IsMultiConditionEnabled ? ConditionString(_conditions.IndexOfCondition(id)) : "";
		}

		public bool IsIdInActiveCondition(Guid id)
		{
			if (IsMultiConditionEnabled)
			{
				var condition = _conditions.DesignConditionForId(id);
				if (condition != null)
				{
					// True only when the condition owning the id is the one last applied. An
					// unknown id or multi-condition mode being off gives false.
					return _conditions.IndexOfCondition(condition) == _currentlyAppliedConditionIndex;
				}
			}
			return false;
		}

		/// <summary>
		/// The count of the number of items for the display.
		/// </summary>
		public int TrussCountForActiveCondition
		{
			get
			{
				// For example, with ID counts of 2 and 3 per condition and the second condition
				// applied: printing conditions one by one gives 3, otherwise a non-descriptive
				// truss gives 5, and a descriptive truss falls through to the quantity in the
				// defaults.
				if (IsMultiConditionEnabled)
				{
					if (PrintIndividualConditions)
					{
						return _conditions.IdsPerCondition[_currentlyAppliedConditionIndex].Count();
					}
					if (!IsDescriptiveTruss)
					{ // descriptive trusss are okay with counting every item
						return (from ids in _conditions.IdsPerCondition select ids.Count()).Sum();
					}
				}
				return Defaults.Basics.Quantity;
			}
		}

		public bool PrintIndividualConditions
		{
			get { return _printIndividualConditions; }
			set { _printIndividualConditions = value; }
		}

		public int OriginalReportingConditionIndex
		{
			get { return _originalReportingConditionIndex; }
			set { _originalReportingConditionIndex = value; }
		}

		/// <summary>
		/// This code is a last minute code in version 10 to fix a problem that was leading to outputing output data that
		/// belonged to vproj.  More investigation is required, however trying to do this at the last minute.<br/>
		/// This code checks to see if the truss contained more than 400 entries (ground, version 10 limit) in the MemberArray.
		/// This occurred with when a job was converted from version 9 to 10 and brace connections were not (fully) deleted from 
		/// version 9. It appears that files saved under Vista or Window 7 do not show it in the MemberArray.
		/// </summary>
		public void CleanUpAfterDeserialization()
		{
			if (Pieces.MemberArray.Count == 400)
			{ // an extra 400 members would indicate a problem
				// Walks backward from the last slot. Entries with an empty internal label are
				// removed until the first labelled entry is reached, and null entries are passed
				// over and left in place.
				for (int i = 399; i >= 0; i--)
				{
					var member = Pieces.MemberArray[i];
					if (member != null)
					{
						if (member.InternalLabel != String.Empty)
						{ // this is where it should have ended
							break;
						}
						Pieces.MemberArray.Remove(Pieces.MemberArray[i]);
					}
				}
			}
			// The remaining repairs run on every call, not only when the 400-entry case was found.
			FixOverhangMismatch();
			//  in the past we had default fixities that were saved with the job unit.  That no longer exists
			//  and the data structure of the test rig was changed for this mod.  So restore the fixity
			//  from the file to the test sustem defaults.
			FixityModel fixityInformation = Defaults.AnalogFixityInfo;
			if (fixityInformation != null)
			{
				Defaults.DesignInfo.AnalogFixityInfo.Copy(fixityInformation);
			}
			// The floor depth is rebuilt only for linked, non-descriptive floor trusses, since it
			// is taken from the structure geometry profile points.
			if ((Defaults.GeneralSettings.TrussApplicationType == TrussApplicationType.Floor) && !isUnlinkedTruss && !IsDescriptiveTruss)
			{
				FixFloorTrussDepthMismatch();
			}

			FixSliderMemberPolygon();

			// A descriptive truss is forced to modelled quantity control, and the modelled
			// quantity is taken from the structure information.
			if (structureInformation.DescriptiveTruss &&
					Defaults.Basics.QuantityControl != Basics.QuantityCalculation.Modeled)
			{
				Defaults.Basics.QuantityControl = Basics.QuantityCalculation.Modeled;
				Defaults.Basics.ModelQuantity = StructureInformation.Quantity;
			}
		}

		public Boolean IsMemberPointsInWrongOrder(Member member)
		{
			// Precondition: PointsOnEnd0 is at least 1 and below the polygon count, otherwise the
			// indexing throws.
			var lastPoint = member.Polygon[0];
			var firstPoint = member.Polygon[member.Polygon.Count - 1];
			var contactEndPoint1 = member.Polygon[member.PointsOnEnd0 - 1];
			var contactEndPoint2 = member.Polygon[member.PointsOnEnd0];
			// The 2D cross product of the vector between the polygon's first and last points and
			// the vector between the two points around PointsOnEnd0. Zero means the two are
			// parallel. For example (0,4) against (0,2) gives 0 and returns false, while (0,4)
			// against (2,0) gives -8 and returns true.
			if (!Tolerance.IsNearZero((lastPoint.X - firstPoint.X) * (contactEndPoint1.Y - contactEndPoint2.Y) - (contactEndPoint1.X - contactEndPoint2.X) * (lastPoint.Y - firstPoint.Y),
				0.01f))
			{
				return true;
			}
			return false;
		}

		public void FixSliderMemberPolygon()
		{
			for (int i = 0; i < Pieces.MemberArray.Count; i++)
			{
				Member member = Pieces.MemberArray[i];
				// Only existing slider members with more than three points are checked, and only
				// those failing the order test are changed.
				if (member.Exist && member.Polygon.Count > 3 && member.MemberType == MemberType.Slider && IsMemberPointsInWrongOrder(member))
				{
					// Rotates the polygon one place to the right: [p0,p1,p2,p3] becomes
					// [p3,p0,p1,p2]. The last point is saved first because the shift overwrites
					// it.
					Point2D pt1 = member.Polygon[member.Polygon.Count - 1];
					for (Int32 j = member.Polygon.Count - 1; j > 0; j--)
					{
						member.Polygon[j] = member.Polygon[j - 1];
					}
					member.Polygon[0] = pt1;
				}
			}
		}

		public void FixOverhangMismatch()
		{
			// Skipped for descriptive or unlinked trusses and when there are no structure truss
			// basics. Otherwise it brings the overhangs in the defaults in line with the structure
			// basics.
			if (!IsDescriptiveTruss && !IsUnlinkedTruss && StructureInformation.StructureTrussBasics != null)
			{
				var ohLeft = Pieces.variables["OHL"];
				var ohRight = Pieces.variables["OHR"];
				if (ohLeft != null && ohRight != null && StructureInformation.StructureTrussBasics != null)
				{
					var leftOHL = ohLeft.value;
					var rightOHL = ohRight.value;
					// Swapping only matters when the two overhangs differ by more than a sixteenth
					// of an inch. Equal overhangs look the same in either order.
					if (!Geometry.Utilities.Tolerance.IsNearEqual(leftOHL, rightOHL, Geometry.Utilities.Tolerance.SixteenthInch))
					{
						// Reverses left and right only for a clean swap: neither side matches its
						// own value while each matches the other's. For example, OHL 12 and OHR 24
						// against basics of 24 left and 12 right.
						if (!StructureInformation.StructureTrussBasics.IsLeftOverhangLengthSame(leftOHL) &&
								!StructureInformation.StructureTrussBasics.IsRightOverhangLengthSame(rightOHL) &&
								StructureInformation.StructureTrussBasics.IsLeftOverhangLengthSame(rightOHL) &&
								StructureInformation.StructureTrussBasics.IsRightOverhangLengthSame(leftOHL))
						{
							StructureInformation.StructureTrussBasics.ReverseLeftRight();
						}
					}
				}
				// Lengths are copied only when they differ by more than 0.01. The overhang types
				// are then mapped from the structure detail types.
				if (!Geometry.Utilities.Tolerance.IsNearEqual(Defaults.Basics.LeftEnd.Overhang.OverhangLength, StructureInformation.StructureTrussBasics.LeftOverhangLength, 0.01))
				{
					Defaults.Basics.LeftEnd.Overhang.OverhangLength = StructureInformation.StructureTrussBasics.LeftOverhangLength;
				}
				// Detail types not listed in the switch fall back to HipFromCorner.
				// PitchWithPlumbCutDetail maps to it explicitly as well.
				var type = OverhangTypes.HipFromCorner;
				switch (StructureInformation.StructureTrussBasics.LeftOverhangType)
				{
					case RoofOverhangEndDetailType.TOE:
						type = OverhangTypes.Square;
						break;
					case RoofOverhangEndDetailType.PitchWithPlumbCutDetail:
						type = OverhangTypes.HipFromCorner;
						break;
					case RoofOverhangEndDetailType.FourWaySlopeDetail:
						type = OverhangTypes.FourWayPitch;
						break;
					case RoofOverhangEndDetailType.DoublePlumbCutDetail:
						type = OverhangTypes.DoublePlumbCut;
						break;
				}
				if (Defaults.Basics.LeftEnd.Overhang.OverhangType != type)
				{
					Defaults.Basics.LeftEnd.Overhang.OverhangType = type;
				}
				if (!Geometry.Utilities.Tolerance.IsNearEqual(Defaults.Basics.RightEnd.Overhang.OverhangLength, StructureInformation.StructureTrussBasics.RightOverhangLength, 0.01))
				{
					Defaults.Basics.RightEnd.Overhang.OverhangLength = StructureInformation.StructureTrussBasics.RightOverhangLength;
				}
				// Same mapping for the right end. The type is reset first so the left result is
				// not carried over.
				type = OverhangTypes.HipFromCorner;
				switch (StructureInformation.StructureTrussBasics.RightOverhangType)
				{
					case RoofOverhangEndDetailType.TOE:
						type = OverhangTypes.Square;
						break;
					case RoofOverhangEndDetailType.PitchWithPlumbCutDetail:
						type = OverhangTypes.HipFromCorner;
						break;
					case RoofOverhangEndDetailType.FourWaySlopeDetail:
						type = OverhangTypes.FourWayPitch;
						break;
					case RoofOverhangEndDetailType.DoublePlumbCutDetail:
						type = OverhangTypes.DoublePlumbCut;
						break;
				}
				if (Defaults.Basics.RightEnd.Overhang.OverhangType != type)
				{
					Defaults.Basics.RightEnd.Overhang.OverhangType = type;
				}
			}
		}

		public void SetUniquePropertiesAfterCreation(Boolean unique)
		{
			// Sets the same Unique flag on twelve option groups across the defaults and the
			// information object.
			Defaults.DesignInfo.BearingOptions.Unique = unique;
			Defaults.DesignInfo.BracingOptions.Unique = unique;
			Defaults.FastenerOptions.Unique = unique;
			Defaults.DesignInfo.GeneralPreferences.Unique = unique;
			Defaults.DesignInfo.GussetRepairOptions.Unique = unique;
			Defaults.PlatingOptions.Unique = unique;
			Defaults.DesignInfo.AnalogFixityInfo.Unique = unique;
			Defaults.SpecialQuantities.Unique = unique;
			Defaults.WebOptimisationOptions.TurboWeb.Unique = unique;
			Information.MVSettings.Unique = unique;
			Defaults.BuildingCodeSettings.Unique = unique;
			Defaults.StructuralAssemblyInfo.Unique = unique;
		}

		public void FixFloorTrussDepthMismatch()
		{
			var geometry = this.StructureInformation.StructureGeometry;
			var TCPoints = geometry.TCProfilePoints;
			var BCPoints = geometry.BCProfilePoints;
			float depth = 0.0f;
			float maxTCPt = float.MinValue;
			float minBCPt = float.MaxValue;
			// Depth is the highest top chord profile Y minus the lowest bottom chord profile Y.
			// For example, top points at Y 12 and 11.5 with bottom points at Y 0 and 0.5 give 12.
			foreach (var pt in TCPoints)
			{
				if (pt.Y > maxTCPt)
				{
					maxTCPt = pt.Y;
				}
			}
			foreach (var pt in BCPoints)
			{
				if (pt.Y < minBCPt)
				{
					minBCPt = pt.Y;
				}
			}
			// The depth in the defaults is written only when it differs exactly from the computed
			// value.
			depth = maxTCPt - minBCPt;
			if (Defaults.Basics.DetailBasics.Depth != depth)
			{
				Defaults.Basics.DetailBasics.Depth = depth;
			}
		}

		public void CanadaDeflectionCleanup()
		{
			//  Check for existence of deflections for existing trusses, force to create if not
			Boolean needToInvalidate = false;
			// Each joint is cast to the concrete EngrJoint to reach its deflection sets, so the
			// joint collection must hold that type.
			foreach (IEngrJoint joint in AnalysisModel.Joints)
			{
				foreach (IJntDeflections dflctn in ((EngrJoint)joint).JntDeflectionsOP)
				{
					// An empty deflection set gets five zeroed entries and marks the design for
					// invalidation.
					if (dflctn.Deflections.Count == 0)
					{
						needToInvalidate = true;
						dflctn.Deflections.Add(new JntDeflection(0, 0, 0));
						dflctn.Deflections.Add(new JntDeflection(0, 0, 0));
						dflctn.Deflections.Add(new JntDeflection(0, 0, 0));
						dflctn.Deflections.Add(new JntDeflection(0, 0, 0));
						dflctn.Deflections.Add(new JntDeflection(0, 0, 0));
					}
					else
					{
						// The first set found with entries ends the method at once, so nothing
						// after it is checked and InvalidateTrussDesign is not reached.
						return;
					}
				}
			}
			if (needToInvalidate)
			{
				InvalidateTrussDesign();
			}
		}

		public void SetupInvalidationHandler()
		{
			// Wires the defaults' invalidation callback to this truss. OnDeserialization calls
			// this after loading.
			Defaults.Basics.InvalidationHandler = HandleInvalidation;
		}

		/// <summary>
		/// Static, so one handler is shared by every truss. HandleInvalidation passes the
		/// invalidated truss to it.
		/// </summary>
		public static JobInvalidationHandlerDelegate JobInvalidationHandler
		{
			get { return _jobInvalidationHandler; }
			set { _jobInvalidationHandler = value; }
		}

		public void HandleInvalidation()
		{
			// The cached stacked-rafter flag is cleared before the job-level handler runs, so the
			// handler sees it as unknown.
			IsStackedRafterTruss = null;
			if (JobInvalidationHandler != null)
			{
				JobInvalidationHandler(this);
			}
		}

		public void InvalidateTrussDesign()
		{
			// With conditions, every condition's design data is marked. Without them, only the
			// truss's own design data is marked.
			Defaults.Basics.TrussStatus = TrussStatus.FabricationIncomplete;
			if (_conditions?.Conditions?.Count > 0)
			{
				foreach (var condition in _conditions.Conditions)
				{
					if (condition.ConditionResults?.DesignData != null)
					{
						InvalidateDesignData(condition.ConditionResults.DesignData);
					}
				}
			}
			else
			{
				InvalidateDesignData(DesignDataBuilder);
			}

			void InvalidateDesignData(TrussDesignData designData)
			{
				// 27 is the marker IsTrussDesignInvalidated looks for. Girder-load recalculation
				// is also flagged whenever loading data is present.
				designData.analysis_result = 27; //  nonsensicle value used to convey invalidation information
				designData.bTrussDesigned = false;
				if (designData.sLoading1Data != null)
				{
					designData.sLoading1Data.bRecalcLayoutGirderLoads = true;
				}
			}
		}

		public bool IsTrussDesignInvalidated
		{
			get
			{
				// All three markers must hold, so a design that was later redesigned or given
				// another analysis result no longer reads as invalidated.
				return (Defaults.Basics.TrussStatus == TrussStatus.FabricationIncomplete) &&
						(DesignDataBuilder.analysis_result == 27) && (DesignDataBuilder.bTrussDesigned == false);
			}
		}

		/// <summary>
		/// This is used for uni-bearings <seealso cref="UniBearingTransformations"/>.  For these
		/// files, the bearing includes both left and right bearings.  At one time it made sense to
		/// change both left and right fixities.  This change allows
		/// a user to define the fixity on the bearings page but have a different fixity on the connections page.
		/// With this change, unibearings that have userdefined fixities and entity types are not changed, just bearings which
		/// came from load definitions and are redundant.
		/// </summary>
		/// <param name="entityTypeProperty"></param>
		/// <param name="bearingFixity"></param>
		public void UpdateAllBearingsFixityEntityType(EntityTypeProperty entityTypeProperty, LormeNix.FabricatedItems.BearingFixity bearingFixity)
		{
			// Fixity is forced on every bearing only when entity-type results exist and the given
			// property is set in them. Otherwise the bearings are left unchanged.
			if (EntityTypeResults != null && EntityTypeResults.IsPropertySet(entityTypeProperty)) //  we will not need to force fixity
			{
				Bearings.ForEach(b => b.FixityType = bearingFixity);
			}
		}

		#endregion Local Fuctions

		#region Private Members

		/// <summary>
		/// These initializers run before the constructor body. Initialize, which the base class is
		/// expected to call, replaces several of them with new instances.
		/// </summary>
		private TrussIDList idlist = new TrussIDList();
		private LoadModifications loadModifications = new LoadModifications();
		private DateTime _libraryEditDate = DateTime.MinValue;
		private string _libraryEditUser = string.Empty;
		String _description = String.Empty;
		String _family = String.Empty;
		String _posiStrutType = String.Empty;
		StructureInformation structureInformation = new StructureInformation();
		RepairInfo repairInfo = new RepairInfo();
		private Guid libraryTrussId = Guid.Empty;

		/// <summary>
		/// Starts at -1 and is stored only through its property. It is not serialized.
		/// </summary>
		[NonSerialized]
		private int _originalReportingConditionIndex = -1;
		[NonSerialized]
		private Boolean _uglyMemberRemove = true;

		/// <summary>
		/// The cutting work lists below are not serialized and come back empty after a load. Their
		/// properties expose the lists without setters, so they can only be changed in place.
		/// </summary>
		[NonSerialized]
		private List<TrussCuttingVars.ProfileBearing> _profileBearings = new List<TrussCuttingVars.ProfileBearing>();
		[NonSerialized]
		private List<TrussCuttingVars.ProfileJoint> _profileJoints = new List<TrussCuttingVars.ProfileJoint>();
		[NonSerialized]
		private List<TrussCuttingVars.ProfileWeb> _profileWebs = new List<TrussCuttingVars.ProfileWeb>();
		[NonSerialized]
		private List<TrussCuttingVars.MovableJoint> _mjoints = new List<TrussCuttingVars.MovableJoint>();
		[NonSerialized]
		private List<TrussCuttingVars.MovableJoint> _atticMjoints = new List<TrussCuttingVars.MovableJoint>();
		/// <summary>
		/// -1 means no movable joint is selected. The clear methods reset both selections back to
		/// -1.
		/// </summary>
		[NonSerialized]
		private int _selectedMjoint = -1;
		[NonSerialized]
		private int _selectedAtticMjoint = -1;
		[NonSerialized]
		private List<Member> _mpMultiSelect = new List<Member>();
		[NonSerialized]
		private List<LormeNix.Objects.Truss.Truss.PreviousSplice> _previousSplices = new List<LormeNix.Objects.Truss.Truss.PreviousSplice>();
		[NonSerialized]
		private List<TrussCuttingVars.Mitre> _mitres = new List<TrussCuttingVars.Mitre>();
		[NonSerialized]
		private List<String> _standardBearings = new List<String>();

		[NonSerialized]
		private TrussCuttingVars.TrussHeelReduction _heelReductionLeft = new TrussCuttingVars.TrussHeelReduction();
		[NonSerialized]
		private TrussCuttingVars.TrussHeelReduction _heelReductionRight = new TrussCuttingVars.TrussHeelReduction();

		private Boolean haveToAdd33GirderLoads;
		private float _wallHeight;
		private LoadCaseList loadCases;
		private Int32 _numberOfSplices;
		private Int32 _numberOfJoints;

		/// <summary>
		/// Set to null during a normal save in GetObjectData and rebuilt in
		/// ReHydrateDesignDataBuilder when it comes back missing.
		/// </summary>
		private TrussDesignData _trussDesignData;
		/// <summary>
		/// Written by GetDesignResult and read by ReHydrateDesignDataBuilder to refill empty design
		/// data.
		/// </summary>
		private LeanStorage _leanStore;

		private AnalysisModel _analysisModel;

		private double _maxSpan;
		private string _masterTruss;
		private Boolean _turboWebAuthorized;
		private AnalogModifications _analogModifications;
		private UserLevel _userLevel;

		/// <summary>
		/// Backs IsStackedRafterTruss. Not serialized, so it is null after a load.
		/// </summary>
		[NonSerialized]
		private System.Nullable<bool> isStackedRafterTruss;

		[NonSerialized]
		private Boolean _useExistingTruss;
		[NonSerialized]
		private Boolean _reAutoSpliceTruss;
		[NonSerialized]
		private Member _mpStudioBC;
		[NonSerialized]
		private Member _mpMLF;
		[NonSerialized]
		private Boolean _isLayoutTruss;
		[NonSerialized]
		private Boolean _createLayoutTruss;
		[NonSerialized]
		private Boolean _removeAllSplices;
		[NonSerialized]
		private Line _lnMember1Extreme;
		[NonSerialized]
		private Line _lnMember2Extreme;
		[NonSerialized]
		private Int32 _rightHeelType;
		[NonSerialized]
		private Int32 _leftHeelType;
		[NonSerialized]
		private bool _blockLeft;
		[NonSerialized]
		private bool _leftTCBrg;
		[NonSerialized]
		private bool _blockRight;
		[NonSerialized]
		private bool _rightTCBrg;
		[NonSerialized]
		private Boolean _spanChangedByProfile;
		[NonSerialized]
		private float _leftHaunchBevelAngle;
		[NonSerialized]
		private float _rightHaunchBevelAngle;
		[NonSerialized]
		private Boolean _trussTypeByWebPattern;
		[NonSerialized]
		private Boolean _trussWasProfile;
		[NonSerialized]
		private Boolean _readShapeFile;
		[NonSerialized]
		private Boolean _calHipTruss;
		[NonSerialized]
		private Boolean _legDownAlreadyStated;
		[NonSerialized]
		private Boolean _keepBadCutting;
		[NonSerialized]
		private Boolean _openLayout;
		[NonSerialized]
		private Boolean _trussModified;
		[NonSerialized]
		private Boolean _showStudioBCasWB;
		[NonSerialized]
		private Boolean _trussReadFromTRE;
		[NonSerialized]
		private Boolean _autoSpliceCalledfromDesign;
		[NonSerialized]
		private Boolean _plumbNew;
		[NonSerialized]
		private Fixity _fixityBlockLeft;
		[NonSerialized]
		private IFixity _fixityDefBlock;
		[NonSerialized]
		private Fixity _fixityBlockRight;
		[NonSerialized]
		private bool _leftBlock;
		[NonSerialized]
		private bool _rightBlock;
		[NonSerialized]
		private IMaterial _blockMatRight;
		[NonSerialized]
		private IMaterial _blockMatLeft;
		[NonSerialized]
		private IMaterial _defBlockMat;
		[NonSerialized]
		private bool _keepRightEV;
		[NonSerialized]
		private bool _keepLeftEV;
		[NonSerialized]
		private float _rightBlockHeight;
		[NonSerialized]
		private float _leftBlockHeight;
		[NonSerialized]
		private EntityTypeMember _defMaterial;
		[NonSerialized]
		private EntityTypeMember _defMaterialLeft;
		[NonSerialized]
		private EntityTypeMember _defMaterialRight;
		[NonSerialized]
		float _leftTopBevelAngle;
		[NonSerialized]
		float _leftBotBevelAngle;
		[NonSerialized]
		float _rightTopBevelAngle;
		[NonSerialized]
		float _rightBotBevelAngle;
		[NonSerialized]
		private String _selectedTrussTypeFamily;
		[NonSerialized]
		private String _trussProfileDescription;
		[NonSerialized]
		private String _selectedTrussTypeHold;
		[NonSerialized]
		private Boolean _fromLayout;
		[NonSerialized]
		private Boolean _trussFlipped;
		[NonSerialized]
		private int _numFlips;
		[NonSerialized]
		private int _addWedgesAndBlocks;
		[NonSerialized]
		private int _numTopPeaks;
		[NonSerialized]
		private int _numBotPeaks;
		[NonSerialized]
		private int _numFillers;
		[NonSerialized]
		private float _rightBrgHeight;
		[NonSerialized]
		private float _rightBrgWidth;
		[NonSerialized]
		private float _leftBrgHeight;
		[NonSerialized]
		private float _leftBrgWidth;
		[NonSerialized]
		private IConsiderList _invIDBlockRight;
		[NonSerialized]
		private IConsiderList _invIDBlockLeft;
		[NonSerialized]
		private IConsiderList _invIDDefBlock;
		[NonSerialized]
		private Boolean _topChordBearingsReadIn;
		[NonSerialized]
		private Boolean _maintainWebs;
		[NonSerialized]
		private Boolean _NZLJackSingleWebCutting;
		[NonSerialized]
		private Int32 _topBotBevel;
		[NonSerialized]
		private Int32 _jtBeforeProfile;
		[NonSerialized]
		private StdProfTypeEnum _profileTypeGlobal;
		[NonSerialized]
		private Boolean _readingTRS;
		[NonSerialized]
		private Boolean _CHjointWasRecut;
		[NonSerialized]
		private Boolean _recutJoint;
		[NonSerialized]
		private Int32 _numTopPJts;
		[NonSerialized]
		private Int32 _TC;
		[NonSerialized]
		private Int32 _BC;
		[NonSerialized]
		private Int32 _NumTC;
		[NonSerialized]
		private Int32 _NumBC;
		[NonSerialized]
		private Boolean _chkSplicesMode;
		[NonSerialized]
		private Boolean _multiSelect;
		[NonSerialized]
		private Int32 _numMultiSel;
		[NonSerialized]
		private Int32 _iSelPrevSplice;
		[NonSerialized]
		private Boolean _autoMultiSelect;
		[NonSerialized]
		private Int32 _numPliesSave;
		[NonSerialized]
		private float _bcLOverhang;
		[NonSerialized]
		private Boolean _stopForOptimize;
		[NonSerialized]
		private Boolean _topStubbing;
		[NonSerialized]
		private Int16 _stdBaseUnit;
		[NonSerialized]
		private BevelType _jackBevelType;
		[NonSerialized]
		private Point2D _maxtrussMemberPt;
		[NonSerialized]
		private Point2D _mintrussMemberPt;

		private bool trussDesignLabelConsolidated;

		/// <summary>
		/// Serialized with the truss and filled by SetupCrossStreamSerializationCollection.
		/// RepopulateCrossStreamReferences consumes it and sets it back to null.
		/// </summary>
		private CrossStreamSerializationCollection _trussStreamCrossData;
		/// <summary>
		/// Not serialized with the truss: it travels inside the result store and is restored
		/// through the DesignResult setter.
		/// </summary>
		[NonSerialized]
		private CrossStreamSerializationCollection _resultStreamCrossData;

		/// <summary>
		/// Created lazily by the brace drawing properties and not serialized, so it is rebuilt
		/// after a load.
		/// </summary>
		[NonSerialized]
		private BraceDrawingInfoCreationUtility braceDrawingInfoCreationUtility = null;

		private Boolean _printIndividualConditions = false;
		private bool _isAutoSplice;
		private Boolean isUnlinkedTruss = false;

		/// <summary>
		/// Static shared handler, see JobInvalidationHandler.
		/// </summary>
		[NonSerialized]
		private static JobInvalidationHandlerDelegate _jobInvalidationHandler;
		/// <summary>
		/// Null when the truss has no design conditions. Most condition checks use null-conditional
		/// access because of that.
		/// </summary>
		private DesignConditionsManager _conditions;
		/// <summary>
		/// Position in the condition list of the condition last applied to the truss. Several
		/// readers index the list with it directly.
		/// </summary>
		private int _currentlyAppliedConditionIndex = 0;

		/// <summary>
		/// Both constructors set it to Current. ReHydrateDesignDataBuilder compares it with
		/// SerializedVersion to decide on the Canadian cleanup.
		/// </summary>
		Int32 _fileSerializedVersion;

		#endregion Private Members

		#region Serialization

		/// <summary>
		/// A truss created in code is always stamped with the current version.
		/// </summary>
		public Truss()
		{
			_fileSerializedVersion = (int)SerializedVersion.Current;
		}

		/// <summary>
		/// Resets every main part to a new, empty instance. Conditions is set to null, so a new
		/// truss starts without multi-condition mode.
		/// </summary>
		protected override void Initialize()
		{
			Defaults = new TrussDefaults();
			Information = new TrussInformation();
			Pieces = new TrussParts();
			Bearings = new LormeNix.Bearings.BearingCollection();
			WallHeight = 0.0f;
			Modifications = new TrussModifications();
			DesignDataBuilder = new TrussDesignData();
			AnalogModel = new AnalogModel();
			AnalysisModel = new AnalysisModel();
			MasterTruss = "";
			TurboWebAuthorized = false;
			AnalogChanges = new AnalogModifications();
			haveToAdd33GirderLoads = false;
			UserLevel = UserLevel.Beginner;
			StructureInformation = new StructureInformation();
			RepairInfo = new RepairInfo();
			IsUnlinkedTruss = false;
			TrussDesignLabelConsolidated = false;
			LibraryTrussId = Guid.Empty;
			IsAutoSplice = false;
			Conditions = null;
		}

		public Truss(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_fileSerializedVersion = (int)SerializedVersion.Current;
			// Older streams stored the unlinked flag under the name "isLockedTruss". It is read
			// only when that name exists in the stream.
			if (SerializationHelper.ContainsName(info, "isLockedTruss"))
			{
				IsUnlinkedTruss = info.GetBoolean("isLockedTruss");
			}
		}

		/// <summary>
		/// Runs after the whole object graph is deserialized, so the handler is hooked to the
		/// defaults only once they are complete.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			SetupInvalidationHandler();
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The references are held here so they can be put back after the field write.
			var savedAnalysisModel = _analysisModel;
			var savedTrussDesignData = _trussDesignData;
			var isCloneSerialize = false;
			// Only a clone context implementing IAdditionalCloneContext keeps the analysis model
			// and design data in the stream. Saves and undo/redo leave them out.
			if (context.Context != null && context.Context is IAdditionalCloneContext)
			{
				// only save off for just the clone process NOT for undo/redo

				isCloneSerialize = true;
			}
			// Setting the fields to null leaves them out of the field write that follows.
			if (!isCloneSerialize)
			{
				_analysisModel = null;
				_trussDesignData = null;
			}
			//  we want to double save some fields do to compatibility requirements
			SerializationHelper.GetFieldData(this, info, context);
			// Puts the live objects back, so the truss is unchanged once serialization returns.
			if (!isCloneSerialize)
			{
				_analysisModel = savedAnalysisModel;
				_trussDesignData = savedTrussDesignData;
			}
		}

		private void SetupCrossStreamSerializationCollection()
		{
			// Two separate collections are built: one shared by the analysis model and design
			// data, and one for the analog joints and members. The second one goes into the result
			// store.
			_trussStreamCrossData = new CrossStreamSerializationCollection();
			_analysisModel.SetupCrossStreamSerializationCollection(_trussStreamCrossData);
			_trussDesignData.SetupCrossStreamSerializationCollection(_trussStreamCrossData);

			_resultStreamCrossData = new CrossStreamSerializationCollection();
			foreach (Joint2 joint2 in AnalogModel.Joints)
			{
				joint2.SetupCrossStreamSerializationCollection(_resultStreamCrossData);
			}
			foreach (Member member in this.Pieces.Members.AllMembers())
			{
				if (member is ICrossStreamSerialization)
				{
					(member as ICrossStreamSerialization).SetupCrossStreamSerializationCollection(_resultStreamCrossData);
				}
			}
			// With more than one condition, the manager only sets up its own stream here and works
			// off these parent streams.
			if (HasMultipleDesigns)
			{
				_conditions.SetupCrossStreamSerializationCollection(); // we are going to work off the parent streams, this just sets the stream up
			}
		}

		/// <summary>
		/// Reverses SetupCrossStreamSerializationCollection: each collection, when present, hands
		/// the saved references back to its owners.
		/// </summary>
		private void RepopulateCrossStreamReferences()
		{
			// Expects design data to be present whenever the truss collection exists. The analysis
			// model is checked for null separately.
			if (_trussStreamCrossData != null)
			{
				_trussDesignData.RepopulateCrossStreamReferences(_trussStreamCrossData);
				if (_analysisModel != null)
				{
					_analysisModel.RepopulateCrossStreamReferences(_trussStreamCrossData);
				}
			}
			if (_resultStreamCrossData != null)
			{
				foreach (Joint2 joint2 in AnalogModel.Joints)
				{
					joint2.RepopulateCrossStreamReferences(_resultStreamCrossData);
				}
				foreach (Member member in this.Pieces.Members.AllMembers())
				{
					if (member is ICrossStreamSerialization)
					{
						(member as ICrossStreamSerialization).RepopulateCrossStreamReferences(_resultStreamCrossData);
					}
				}
			}
			// Both collections are dropped after use, so a second call does nothing until they are
			// built again.
			_trussStreamCrossData = null;
			_resultStreamCrossData = null;
		}

		#endregion Serialization

		#region ICloneable Members

		public override object Clone()
		{
			Truss wholeTruss = (Truss)base.Clone();
			wholeTruss.IDList = (TrussIDList)idlist.Clone();
			wholeTruss.LoadCases = loadCases == null ? null : (LoadCaseList)loadCases.Clone();
			wholeTruss.LoadChanges = loadModifications == null ? null : (LoadModifications)loadModifications.Clone();
			// The clone starts with empty analysis, analog and design objects, so design results
			// are never carried into a clone.
			wholeTruss.AnalysisModel = new AnalysisModel();
			wholeTruss.AnalogModel = new AnalogModel();
			wholeTruss.DesignDataBuilder = new TrussDesignData();
			wholeTruss.StructureInformation = new StructureInformation();
			if (structureInformation != null)
			{
				wholeTruss.StructureInformation.Copy(structureInformation);
			}
			wholeTruss.RepairInfo = new RepairInfo();
			if (repairInfo != null)
			{
				wholeTruss.RepairInfo.Copy(repairInfo);
			}
			if (_conditions != null)
			{
				wholeTruss.Conditions = new DesignConditionsManager();
				wholeTruss.Conditions.Copy(_conditions);
			}
			// Runs last, after every part of the clone is in place.
			TrussCloneUtils.AssignReferences(this, wholeTruss);
			return wholeTruss;
		}

		#endregion ICloneable Members

		/// <summary>
		/// Copies the source's settings into this truss. Returns at once for a null source or the
		/// truss itself. Any other part becomes null when the source's part is null; otherwise the
		/// existing instance is reused, or a new one created, and then copied into.
		/// </summary>
		public override void Copy(AlmedexTruss<TrussDefaults, TrussInformation, TrussParts, LormeNix.Bearings.BearingCollection, LormeNix.Defaults.TrussEndInfo, TrussModifications, AnalogModel, AnalysisModel> from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			var trussFrom = from as Truss;
			if (trussFrom != null)
			{
				UserLevel = trussFrom.UserLevel;
				NumberOfSplices = trussFrom.NumberOfSplices;
				NumberOfJoints = trussFrom.NumberOfJoints;
				Description = trussFrom.Description;
				Family = trussFrom.Family;
				MaxSpan = trussFrom.MaxSpan;
				PosiStrutType = trussFrom.PosiStrutType;
				MasterTruss = trussFrom.MasterTruss;
				TurboWebAuthorized = trussFrom.TurboWebAuthorized;
				WallHeight = trussFrom.WallHeight;
				AnalogChanges = trussFrom.AnalogChanges;
				AnalysisModel = new AnalysisModel();

				// The nested conditional keeps the existing defaults object when there is one, so
				// references to it held elsewhere stay valid.
				Defaults = trussFrom.Defaults == null ? null : Defaults == null ? new TrussDefaults() : Defaults;
				if (Defaults != null)
				{
					Defaults.Copy((AlmedexTrussDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings, LormeNix.Defaults.TrussEndInfo, ExternalConnectionOptionsCollection, WebOptimisationOptions>)(ITrussDefaults)trussFrom.Defaults);
				}
				Information = trussFrom.Information == null ? null : Information == null ? new TrussInformation() : Information;
				if (Information != null)
				{
					Information.Copy((AlmedexInformation<CreationInfo,DimensionCollection>)(IInformation )trussFrom.Information);
				}

				Pieces = trussFrom.Pieces == null ? null : Pieces == null ? new TrussParts() : Pieces;
				if (Pieces != null)
				{
					Pieces.Copy((AlmedexTrussPieces<MemberList , PlatePartList, ExternalConnections, FasteningPartList>)(ITrussPieces) trussFrom.Pieces );
				}
				Bearings = trussFrom.Bearings == null ? null : Bearings == null ? new LormeNix.Bearings.BearingCollection() : Bearings;
				if (Bearings != null)
				{
					Bearings.Copy(trussFrom.Bearings);
				}

				Modifications = trussFrom.Modifications == null ? null : Modifications == null ? new TrussModifications() : Modifications;
				if (Modifications != null)
				{
					Modifications.Copy((AlmedexCuttingInformation<StubData>)trussFrom.Modifications );
				}
				IDList = trussFrom.IDList == null ? null : IDList == null ? new TrussIDList() : IDList;
				if (IDList != null)
				{
					IDList.Copy(trussFrom.IDList);
				}
				LoadCases = trussFrom.LoadCases == null ? null : LoadCases == null ? new LoadCaseList() : LoadCases;
				if (LoadCases != null)
				{
					LoadCases.Copy(trussFrom.LoadCases);
				}
				LoadChanges = trussFrom.LoadChanges == null ? null : LoadChanges == null ? new LoadModifications() : LoadChanges;
				if (LoadChanges != null)
				{
					LoadChanges.Copy(trussFrom.LoadChanges);
				}
				// Design data is not copied from the source. The existing instance is kept and
				// only reinitialized, and the analog model below is handled the same way.
				DesignDataBuilder = trussFrom.DesignDataBuilder == null ? null : DesignDataBuilder;
				if (DesignDataBuilder != null)
				{
					DesignDataBuilder.Initialize();
				}
				AnalogModel = trussFrom.AnalogModel == null ? null : AnalogModel == null ? new AnalogModel() : AnalogModel;

				if (AnalogModel != null)
				{
					AnalogModel.Initialize();
				}

				// Only the shape file name is taken from the source's structure information.
				// Conditions are not copied at all.
				if (structureInformation != null)
				{
					structureInformation.ShapeFile = trussFrom.structureInformation == null ? "" : trussFrom.structureInformation.ShapeFile;
				}
				RepairInfo = trussFrom.RepairInfo == null ? null : RepairInfo == null ? new RepairInfo() : RepairInfo;
				if (RepairInfo != null)
				{
					RepairInfo.Copy(trussFrom.RepairInfo);
				}
				// Runs after the parts are copied and before the library and linking fields are
				// set.
				TrussCloneUtils.AssignReferences(trussFrom, this);
				isUnlinkedTruss = trussFrom.isUnlinkedTruss;
				libraryTrussId = trussFrom.libraryTrussId;
				_libraryEditDate = trussFrom._libraryEditDate;
				_libraryEditUser = trussFrom._libraryEditUser;
				trussDesignLabelConsolidated = trussFrom.trussDesignLabelConsolidated;
			}
		}

		/// <summary>
		/// Runs the same steps as Copy, including base.Copy, on the same parts.
		/// </summary>
		public override void Merge(AlmedexTruss<TrussDefaults, TrussInformation, TrussParts, LormeNix.Bearings.BearingCollection, LormeNix.Defaults.TrussEndInfo, TrussModifications, AnalogModel, AnalysisModel> from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			var trussFrom = from as Truss;
			if (trussFrom != null)
			{
				UserLevel = trussFrom.UserLevel;
				NumberOfSplices = trussFrom.NumberOfSplices;
				NumberOfJoints = trussFrom.NumberOfJoints;
				Description = trussFrom.Description;
				Family = trussFrom.Family;
				MaxSpan = trussFrom.MaxSpan;
				PosiStrutType = trussFrom.PosiStrutType;
				MasterTruss = trussFrom.MasterTruss;
				TurboWebAuthorized = trussFrom.TurboWebAuthorized;
				WallHeight = trussFrom.WallHeight;
				AnalogChanges = trussFrom.AnalogChanges;
				AnalysisModel = new AnalysisModel();

				Defaults = trussFrom.Defaults == null ? null : Defaults == null ? new TrussDefaults() : Defaults;
				if (Defaults != null)
				{
					Defaults.Copy((AlmedexTrussDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings, LormeNix.Defaults.TrussEndInfo, ExternalConnectionOptionsCollection, WebOptimisationOptions>)(ITrussDefaults)trussFrom.Defaults);
				}
				Information = trussFrom.Information == null ? null : Information == null ? new TrussInformation() : Information;
				if (Information != null)
				{
			Information.Copy((AlmedexInformation<CreationInfo,DimensionCollection>)(IInformation )trussFrom.Information);
				}

				Pieces = trussFrom.Pieces == null ? null : Pieces == null ? new TrussParts() : Pieces;
				if (Pieces != null)
				{
					Pieces.Copy((AlmedexTrussPieces<MemberList , PlatePartList, ExternalConnections, FasteningPartList>)(ITrussPieces) trussFrom.Pieces );
				}
				Bearings = trussFrom.Bearings == null ? null : Bearings == null ? new LormeNix.Bearings.BearingCollection() : Bearings;
				if (Bearings != null)
				{
					Bearings.Copy(trussFrom.Bearings);
				}

				Modifications = trussFrom.Modifications == null ? null : Modifications == null ? new TrussModifications() : Modifications;
				if (Modifications != null)
				{
					Modifications.Copy((AlmedexCuttingInformation<StubData>)trussFrom.Modifications );
				}
				IDList = trussFrom.IDList == null ? null : IDList == null ? new TrussIDList() : IDList;
				if (IDList != null)
				{
					IDList.Copy(trussFrom.IDList);
				}
				LoadCases = trussFrom.LoadCases == null ? null : LoadCases == null ? new LoadCaseList() : LoadCases;
				if (LoadCases != null)
				{
					LoadCases.Copy(trussFrom.LoadCases);
				}
				LoadChanges = trussFrom.LoadChanges == null ? null : LoadChanges == null ? new LoadModifications() : LoadChanges;
				if (LoadChanges != null)
				{
					LoadChanges.Copy(trussFrom.LoadChanges);
				}
				DesignDataBuilder = trussFrom.DesignDataBuilder == null ? null : DesignDataBuilder;
				if (DesignDataBuilder != null)
				{
					DesignDataBuilder.Initialize();
				}
				AnalogModel = trussFrom.AnalogModel == null ? null : AnalogModel == null ? new AnalogModel() : AnalogModel;

				if (AnalogModel != null)
				{
					AnalogModel.Initialize();
				}

				if (structureInformation != null)
				{
					structureInformation.ShapeFile = trussFrom.structureInformation == null ? "" : trussFrom.structureInformation.ShapeFile;
				}
				RepairInfo = trussFrom.RepairInfo == null ? null : RepairInfo == null ? new RepairInfo() : RepairInfo;
				if (RepairInfo != null)
				{
					RepairInfo.Copy(trussFrom.RepairInfo);
				}
				TrussCloneUtils.AssignReferences(trussFrom, this);
				isUnlinkedTruss = trussFrom.isUnlinkedTruss;
				libraryTrussId = trussFrom.libraryTrussId;
				_libraryEditDate = trussFrom._libraryEditDate;
				_libraryEditUser = trussFrom._libraryEditUser;
				trussDesignLabelConsolidated = trussFrom.trussDesignLabelConsolidated;
			}
		}

		/// <summary>
		/// Like Copy, but only the general settings are taken from the source's defaults, and load
		/// cases and load modifications are left as they are.
		/// </summary>
		public override void MergeTruss(AlmedexTruss<TrussDefaults, TrussInformation, TrussParts, LormeNix.Bearings.BearingCollection, LormeNix.Defaults.TrussEndInfo, TrussModifications, AnalogModel, AnalysisModel> from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			var trussFrom = from as Truss;
			if (trussFrom != null)
			{
				UserLevel = trussFrom.UserLevel;
				NumberOfSplices = trussFrom.NumberOfSplices;
				NumberOfJoints = trussFrom.NumberOfJoints;
				Description = trussFrom.Description;
				Family = trussFrom.Family;
				MaxSpan = trussFrom.MaxSpan;
				PosiStrutType = trussFrom.PosiStrutType;
				MasterTruss = trussFrom.MasterTruss;
				TurboWebAuthorized = trussFrom.TurboWebAuthorized;
				WallHeight = trussFrom.WallHeight;
				AnalogChanges = trussFrom.AnalogChanges;
				AnalysisModel = new AnalysisModel();

				Defaults = trussFrom.Defaults == null ? null : Defaults == null ? new TrussDefaults() : Defaults;
				// A non-null Defaults here means the source's defaults were not null, so reading
				// their general settings is safe from that side.
				if (Defaults != null && trussFrom.Defaults.GeneralSettings != null)
				{
					Defaults.GeneralSettings.Copy(trussFrom.Defaults.GeneralSettings);
				}

				Information = trussFrom.Information == null ? null : Information == null ? new TrussInformation() : Information;
				if (Information != null)
				{
					Information.Copy((AlmedexInformation<CreationInfo, DimensionCollection>)(IInformation)trussFrom.Information);
				}

				Pieces = trussFrom.Pieces == null ? null : Pieces == null ? new TrussParts() : Pieces;
				if (Pieces != null)
				{
					Pieces.Copy((AlmedexTrussPieces< MemberList, PlatePartList, ExternalConnections, FasteningPartList>)(ITrussPieces) trussFrom.Pieces );
				}

				Bearings = trussFrom.Bearings == null ? null : Bearings == null ? new LormeNix.Bearings.BearingCollection() : Bearings;
				if (Bearings != null)
				{
					Bearings.Copy(trussFrom.Bearings);
				}

				Modifications = trussFrom.Modifications == null ? null : Modifications == null ? new TrussModifications() : Modifications;
				if (Modifications != null)
				{
					Modifications.Copy((AlmedexCuttingInformation<StubData>)trussFrom.Modifications );
				}

				IDList = trussFrom.IDList == null ? null : IDList == null ? new TrussIDList() : IDList;
				if (IDList != null)
				{
					IDList.Copy(trussFrom.IDList);
				}

				// As in Copy, design data and the analog model are reinitialized, not copied.
				DesignDataBuilder = trussFrom.DesignDataBuilder == null ? null : DesignDataBuilder;
				if (DesignDataBuilder != null)
				{
					DesignDataBuilder.Initialize();
				}
				AnalogModel = trussFrom.AnalogModel == null ? null : AnalogModel == null ? new AnalogModel() : AnalogModel;
				if (AnalogModel != null)
				{
					AnalogModel.Initialize();
				}

				if (structureInformation != null)
				{
					structureInformation.ShapeFile = trussFrom.structureInformation == null ? "" : trussFrom.structureInformation.ShapeFile;
				}

				RepairInfo = trussFrom.RepairInfo == null ? null : RepairInfo == null ? new RepairInfo() : RepairInfo;
				if (RepairInfo != null)
				{
					RepairInfo.Copy(trussFrom.RepairInfo);
				}

				TrussCloneUtils.AssignReferences(trussFrom, this);
				isUnlinkedTruss = trussFrom.isUnlinkedTruss;
				libraryTrussId = trussFrom.libraryTrussId;
				_libraryEditDate = trussFrom._libraryEditDate;
				_libraryEditUser = trussFrom._libraryEditUser;
				trussDesignLabelConsolidated = trussFrom.trussDesignLabelConsolidated;
			}
		}


		/// <summary>
		/// Performs a <b>shallow copy</b> of the specified truss
		/// </summary>
		/// <param name="trussToCopy">the truss to copy</param>
		public void ShallowCopy(Truss trussToCopy)
		{
			// Every reference-type member, including the design data, analysis model and condition
			// manager, is shared with the source rather than copied.
			_userLevel = trussToCopy._userLevel;
			_numberOfSplices = trussToCopy._numberOfSplices;
			_numberOfJoints = trussToCopy._numberOfJoints;
			_description = trussToCopy._description;
			_family = trussToCopy._family;
			_maxSpan = trussToCopy._maxSpan;
			_posiStrutType = trussToCopy._posiStrutType;
			_masterTruss = trussToCopy._masterTruss;
			_turboWebAuthorized = trussToCopy._turboWebAuthorized;
			_wallHeight = trussToCopy._wallHeight;
			_analogModifications = trussToCopy._analogModifications;
			_analysisModel = trussToCopy._analysisModel;
			structureInformation = trussToCopy.structureInformation;
			repairInfo = trussToCopy.repairInfo;
			isUnlinkedTruss = trussToCopy.isUnlinkedTruss;
			trussDesignLabelConsolidated = trussToCopy.trussDesignLabelConsolidated;
			libraryTrussId = trussToCopy.libraryTrussId;
			haveToAdd33GirderLoads = trussToCopy.haveToAdd33GirderLoads;
			idlist = trussToCopy.idlist;
			loadCases = trussToCopy.loadCases;
			loadModifications = trussToCopy.loadModifications;
			_trussDesignData = trussToCopy._trussDesignData;
			_conditions = trussToCopy._conditions;
			_libraryEditDate = trussToCopy._libraryEditDate;
			_libraryEditUser = trussToCopy._libraryEditUser;
			// The base fields are shared last, after this class's own fields.
			base.ShallowCopy(trussToCopy);
		}

		/// <summary>
		/// The order of this array is fixed: SetData reads it back by index from 0 to 29, so an
		/// entry added here needs the matching index there.
		/// </summary>
		public UndoRedoMemento GetData()
		{
			//  I did the following because serialization classes were cached with only hold truss data time
			return new UndoRedoMemento(new Object[] {
				Defaults ,
				Information ,
				Pieces ,
				Bearings ,
				Modifications,
				IDList,
				LoadCases,
				LoadChanges,
				DesignDataBuilder,
				AnalogChanges,
				AnalogModel,
				AnalysisModel,
				StructureInformation,
				RepairInfo,
				UserLevel,
				Description,
				Family,
				MaxSpan,
				NumberOfSplices,
				NumberOfJoints,
				PosiStrutType,
				MasterTruss,
				TurboWebAuthorized,
				WallHeight,
				HaveToAdd33GirderLoads,
				IsUnlinkedTruss,
				Name,
				LibraryTrussId,
				Conditions,
				TrussDesignLabelConsolidated
			});
		}

		/// <summary>
		/// An empty state array leaves the truss unchanged. Otherwise each of the 30 slots is cast
		/// back in the order GetData wrote them.
		/// </summary>
		public void SetData(UndoRedoMemento memento)
		{
			object[] stateData = (object[])memento.StateData;
			// An array with some entries but fewer than 30 would fail at the first missing index.
			if (stateData.Length != 0)
			{
				Defaults = (TrussDefaults)stateData[0];
				Information = (TrussInformation)stateData[1];
				Pieces = (TrussParts)stateData[2];
				Bearings = (LormeNix.Bearings.BearingCollection)stateData[3];
				Modifications = (TrussModifications)stateData[4];
				IDList = (TrussIDList)stateData[5];
				LoadCases = (LoadCaseList)stateData[6];
				LoadChanges = (LoadModifications)stateData[7];
				DesignDataBuilder = (TrussDesignData)stateData[8];
				AnalogChanges = (AnalogModifications)stateData[9];
				AnalogModel = (AnalogModel)stateData[10];
				AnalysisModel = (AnalysisModel)stateData[11];
				StructureInformation = (StructureInformation)stateData[12];
				RepairInfo = (RepairInfo)stateData[13];
				UserLevel = (UserLevel)stateData[14];
				Description = (String)stateData[15];
				Family = (String)stateData[16];
				MaxSpan = (Double)stateData[17];
				NumberOfSplices = (Int32)stateData[18];
				NumberOfJoints = (Int32)stateData[19];
				PosiStrutType = (String)stateData[20];
				MasterTruss = (String)stateData[21];
				TurboWebAuthorized = (Boolean)stateData[22];
				WallHeight = (float)stateData[23];
				HaveToAdd33GirderLoads = (Boolean)stateData[24];
				IsUnlinkedTruss = (Boolean)stateData[25];
				Name = (string)stateData[26];
				LibraryTrussId = (Guid)stateData[27];
				Conditions = (DesignConditionsManager)stateData[28];
				TrussDesignLabelConsolidated = (Boolean)stateData[29];
			}
		}

		/// <summary>
		/// Takes the truss's current loads, spacing, bearings, load cases, connections and loading
		/// options as a condition that is not in the condition list. The helpers below apply it
		/// afterwards to restore the truss.
		/// </summary>
		private static DesignCondition CreateCachedCondition(Truss truss)
		{
			var userLoads = truss.StructureInformation.StructureUserAppliedLoads;
			var connections = truss.StructureInformation.StructureTrussConnections;
			// The standalone bearing list is always new and empty. The other values are taken from
			// the truss as they are.
			var originalCondition = new DesignCondition(userLoads, truss.Defaults.Basics.Spacing, truss.Name, truss.Defaults.Basics.RepStress,
																			truss.Bearings, new List<LormeNix.Bearings.StandaloneBearingData>(), truss.loadCases, connections, truss.Defaults.BuildingCodeSettings.LoadingOptions);

			var results = ResultantData.InitializeFromTruss(truss);
			originalCondition.ConditionResults = results;
			return originalCondition;
		}

		/// <summary>
		/// Returns true as soon as the callback returns true for one condition. For example, with
		/// three conditions and a match on the second, the third is never applied.
		/// </summary>
		public static bool CheckAnyConditionsAgainstMethod(Truss truss, CheckMethod method)
		{
			var wasChecked = false;
			if (truss.HasMultipleDesigns)
			{
				// The snapshot is taken before any condition is applied, and it is always applied
				// again after the loop.
				var originalCondition = Truss.CreateCachedCondition(truss);
				for (int i = 0; i < truss._conditions.Conditions.Count; ++i)
				{
					var condition = truss._conditions.Conditions[i];
					truss.ApplyCondition(condition);
					if (method(truss))
					{
						wasChecked = true;
						break;
					}
				}
				// Applying the snapshot sets the applied index through FindConditionIndex, whose
				// fallback looks the snapshot up by id.
				truss.ApplyCondition(originalCondition);
			}
			else
			{
				wasChecked = method(truss);
			}
			return wasChecked;
		}

		/// <summary>
		/// With two or more conditions, the callback runs once for each condition with that
		/// condition applied. With fewer, it runs once on the truss as it is.
		/// </summary>
		public static void ApplyMethodToAnyConditions(Truss truss, MethodToApply method)
		{
			if (truss.HasMultipleDesigns)
			{
				var originalCondition = Truss.CreateCachedCondition(truss);
				foreach (var condition in truss._conditions.Conditions)
				{
					truss.ApplyCondition(condition);
					method(truss);
				}
				truss.ApplyCondition(originalCondition);
			}
			else
			{
				method(truss);
			}
		}

		/// <summary>
		/// Same as ApplyMethodToAnyConditions, with the same parameter array passed to every call.
		/// </summary>
		public static void ApplyMultiParameterMethodToAnyConditions(Truss truss, ArbitraryVoidMethodToApply method, params object[] parameters)
		{
			if (truss.HasMultipleDesigns)
			{
				var originalCondition = Truss.CreateCachedCondition(truss);
				foreach (var condition in truss._conditions.Conditions)
				{
					truss.ApplyCondition(condition);
					method(truss, parameters);
				}
				truss.ApplyCondition(originalCondition);
			}
			else
			{
				method(truss, parameters);
			}
		}

		#region Cutting Properties

		/// <summary>
		/// The cutting properties below only read and write [NonSerialized] fields. Their values
		/// last for the session and are lost on save or clone by serialization.
		/// </summary>
		public bool UseExistingTruss
		{
			get { return _useExistingTruss; }
			set { _useExistingTruss = value; }
		}

		public bool ReAutoSpliceTruss
		{
			get { return _reAutoSpliceTruss; }
			set { _reAutoSpliceTruss = value; }
		}

		public Member mpStudioBC
		{
			get { return _mpStudioBC; }
			set { _mpStudioBC = value; }
		}

		public Member mpMLF
		{
			get { return _mpMLF; }
			set { _mpMLF = value; }
		}

		public bool IsLayoutTruss
		{
			get { return _isLayoutTruss; }
			set { _isLayoutTruss = value; }
		}

		public bool CreateLayoutTruss
		{
			get { return _createLayoutTruss; }
			set { _createLayoutTruss = value; }
		}

		public bool RemoveAllSplices
		{
			get { return _removeAllSplices; }
			set { _removeAllSplices = value; }
		}

		public Line LnMember1Extreme
		{
			get { return _lnMember1Extreme; }
			set { _lnMember1Extreme = value; }
		}

		public Line LnMember2Extreme
		{
			get { return _lnMember2Extreme; }
			set { _lnMember2Extreme = value; }
		}

		public int RightHeelType
		{
			get { return _rightHeelType; }
			set { _rightHeelType = value; }
		}

		public int LeftHeelType
		{
			get { return _leftHeelType; }
			set { _leftHeelType = value; }
		}

		public bool BlockLeft
		{
			get { return _blockLeft; }
			set { _blockLeft = value; }
		}

		public bool LeftTCBrg
		{
			get { return _leftTCBrg; }
			set { _leftTCBrg = value; }
		}

		public bool BlockRight
		{
			get { return _blockRight; }
			set { _blockRight = value; }
		}

		public bool RightTCBrg
		{
			get { return _rightTCBrg; }
			set { _rightTCBrg = value; }
		}

		public bool SpanChangedByProfile
		{
			get { return _spanChangedByProfile; }
			set { _spanChangedByProfile = value; }
		}

		public float LeftHaunchBevelAngle
		{
			get { return _leftHaunchBevelAngle; }
			set { _leftHaunchBevelAngle = value; }
		}

		public float RightHaunchBevelAngle
		{
			get { return _rightHaunchBevelAngle; }
			set { _rightHaunchBevelAngle = value; }
		}

		public bool TrussTypeByWebPattern
		{
			get { return _trussTypeByWebPattern; }
			set { _trussTypeByWebPattern = value; }
		}

		public bool TrussWasProfile
		{
			get { return _trussWasProfile; }
			set { _trussWasProfile = value; }
		}

		public bool ReadShapeFile
		{
			get { return _readShapeFile; }
			set { _readShapeFile = value; }
		}

		public float RightBotBevelAngle
		{
			get { return _rightBotBevelAngle; }
			set { _rightBotBevelAngle = value; }
		}

		public float RightTopBevelAngle
		{
			get { return _rightTopBevelAngle; }
			set { _rightTopBevelAngle = value; }
		}

		public bool CalHipTruss
		{
			get { return _calHipTruss; }
			set { _calHipTruss = value; }
		}

		public bool LegDownAlreadyStated
		{
			get { return _legDownAlreadyStated; }
			set { _legDownAlreadyStated = value; }
		}

		public float LeftTopBevelAngle
		{
			get { return _leftTopBevelAngle; }
			set { _leftTopBevelAngle = value; }
		}

		public float LeftBotBevelAngle
		{
			get { return _leftBotBevelAngle; }
			set { _leftBotBevelAngle = value; }
		}

		public bool KeepBadCutting
		{
			get { return _keepBadCutting; }
			set { _keepBadCutting = value; }
		}

		public bool OpenLayout
		{
			get { return _openLayout; }
			set { _openLayout = value; }
		}

		/// <summary>
		/// Starts as true, unlike the other flags here, which start as false.
		/// </summary>
		public bool UglyMemberRemove
		{
			get { return _uglyMemberRemove; }
			set { _uglyMemberRemove = value; }
		}

		public bool TrussModified
		{
			get { return _trussModified; }
			set { _trussModified = value; }
		}

		public bool ShowStudioBCasWB
		{
			get { return _showStudioBCasWB; }
			set { _showStudioBCasWB = value; }
		}

		public bool TrussReadFromTRE
		{
			get { return _trussReadFromTRE; }
			set { _trussReadFromTRE = value; }
		}

		public bool AutoSpliceCalledfromDesign
		{
			get { return _autoSpliceCalledfromDesign; }
			set { _autoSpliceCalledfromDesign = value; }
		}

		public Fixity FixityBlockLeft
		{
			get { return _fixityBlockLeft; }
			set { _fixityBlockLeft = value; }
		}

		public Fixity FixityBlockRight
		{
			get { return _fixityBlockRight; }
			set { _fixityBlockRight = value; }
		}

		public bool LeftBlock
		{
			get { return _leftBlock; }
			set { _leftBlock = value; }
		}

		public bool RightBlock
		{
			get { return _rightBlock; }
			set { _rightBlock = value; }
		}

		public IMaterial BlockMatRight
		{
			get { return _blockMatRight; }
			set { _blockMatRight = value; }
		}

		public IMaterial BlockMatLeft
		{
			get { return _blockMatLeft; }
			set { _blockMatLeft = value; }
		}

		public IMaterial DefBlockMat
		{
			get { return _defBlockMat; }
			set { _defBlockMat = value; }
		}

		public bool KeepRightEV
		{
			get { return _keepRightEV; }
			set { _keepRightEV = value; }
		}

		public String SelectedTrussTypeFamily
		{
			get { return _selectedTrussTypeFamily; }
			set { _selectedTrussTypeFamily = value; }
		}

		public String TrussProfileDescription
		{
			get { return _trussProfileDescription; }
			set { _trussProfileDescription = value; }
		}

		public String SelectedTrussTypeHold
		{
			get { return _selectedTrussTypeHold; }
			set { _selectedTrussTypeHold = value; }
		}

		public bool FromLayout
		{
			get { return _fromLayout; }
			set { _fromLayout = value; }
		}

		public bool PlumbNew
		{
			get { return _plumbNew; }
			set { _plumbNew = value; }
		}

		public bool TrussFlipped
		{
			get { return _trussFlipped; }
			set { _trussFlipped = value; }
		}

		public int NumFlips
		{
			get { return _numFlips; }
			set { _numFlips = value; }
		}

		public int AddWedgesAndBlocks
		{
			get { return _addWedgesAndBlocks; }
			set { _addWedgesAndBlocks = value; }
		}

		public float RightBlockHeight
		{
			get { return _rightBlockHeight; }
			set { _rightBlockHeight = value; }
		}

		public float LeftBlockHeight
		{
			get { return _leftBlockHeight; }
			set { _leftBlockHeight = value; }
		}

		public EntityTypeMember DefMaterial
		{
			get { return _defMaterial; }
			set { _defMaterial = value; }
		}

		public EntityTypeMember DefMaterialLeft
		{
			get { return _defMaterialLeft; }
			set { _defMaterialLeft = value; }
		}

		public EntityTypeMember DefMaterialRight
		{
			get { return _defMaterialRight; }
			set { _defMaterialRight = value; }
		}

		public IFixity FixityDefBlock
		{
			get { return _fixityDefBlock; }
			set { _fixityDefBlock = value; }
		}

		public float RightBrgHeight
		{
			get { return _rightBrgHeight; }
			set { _rightBrgHeight = value; }
		}

		public float RightBrgWidth
		{
			get { return _rightBrgWidth; }
			set { _rightBrgWidth = value; }
		}

		public float LeftBrgHeight
		{
			get { return _leftBrgHeight; }
			set { _leftBrgHeight = value; }
		}

		public float LeftBrgWidth
		{
			get { return _leftBrgWidth; }
			set { _leftBrgWidth = value; }
		}

		public bool KeepLeftEV
		{
			get { return _keepLeftEV; }
			set { _keepLeftEV = value; }
		}

		public int NumTopPeaks
		{
			get { return _numTopPeaks; }
			set { _numTopPeaks = value; }
		}

		public int NumBotPeaks
		{
			get { return _numBotPeaks; }
			set { _numBotPeaks = value; }
		}

		public int NumFillers
		{
			get { return _numFillers; }
			set { _numFillers = value; }
		}

		public IConsiderList InvIDBlockRight
		{
			get { return _invIDBlockRight; }
			set { _invIDBlockRight = value; }
		}

		public IConsiderList InvIDBlockLeft
		{
			get { return _invIDBlockLeft; }
			set { _invIDBlockLeft = value; }
		}

		public IConsiderList InvIDDefBlock
		{
			get { return _invIDDefBlock; }
			set { _invIDDefBlock = value; }
		}

		public bool TopChordBearingsReadIn
		{
			get { return _topChordBearingsReadIn; }
			set { _topChordBearingsReadIn = value; }
		}

		public bool MaintainWebs
		{
			get { return _maintainWebs; }
			set { _maintainWebs = value; }
		}

		public bool NZLJackSingleWebCutting
		{
			get { return _NZLJackSingleWebCutting; }
			set { _NZLJackSingleWebCutting = value; }
		}

		public int TopBotBevel
		{
			get { return _topBotBevel; }
			set { _topBotBevel = value; }
		}

		public int JtBeforeProfile
		{
			get { return _jtBeforeProfile; }
			set { _jtBeforeProfile = value; }
		}

		public StdProfTypeEnum ProfileTypeGlobal
		{
			get { return _profileTypeGlobal; }
			set { _profileTypeGlobal = value; }
		}

		public bool ReadingTRS
		{
			get { return _readingTRS; }
			set { _readingTRS = value; }
		}

		public bool CHjointWasRecut
		{
			get { return _CHjointWasRecut; }
			set { _CHjointWasRecut = value; }
		}

		public bool RecutJoint
		{
			get { return _recutJoint; }
			set { _recutJoint = value; }
		}

		/// <summary>
		/// Read-only list properties: callers change the contents in place, and the add and insert
		/// methods below write to the same lists.
		/// </summary>
		public List<TrussCuttingVars.ProfileBearing> ProfileBearings
		{
			get { return _profileBearings; }
		}

		public List<TrussCuttingVars.ProfileJoint> ProfileJoints
		{
			get { return _profileJoints; }
		}

		public List<TrussCuttingVars.ProfileWeb> ProfileWebs
		{
			get { return _profileWebs; }
		}

		/// <summary>
		/// List.Insert accepts an index from 0 up to the current count and throws outside that
		/// range.
		/// </summary>
		public void InsertProfileJoint(int indx, TrussCuttingVars.ProfileJoint pj)
		{
			_profileJoints.Insert(indx, pj);
		}

		public void AddProfileWeb(TrussCuttingVars.ProfileWeb pw)
		{
			_profileWebs.Add(pw);
		}

		public void AddProfileBearing(TrussCuttingVars.ProfileBearing pb)
		{
			_profileBearings.Add(pb);
		}

		public int NumTopPJts
		{
			get { return _numTopPJts; }
			set { _numTopPJts = value; }
		}

		public List<TrussCuttingVars.MovableJoint> Mjoints
		{
			get { return _mjoints; }
		}

		public List<TrussCuttingVars.MovableJoint> AtticMjoints
		{
			get { return _atticMjoints; }
		}

		public int SelectedMjoint
		{
			get { return _selectedMjoint; }
			set { _selectedMjoint = value; }
		}

		public int SelectedAtticMjoint
		{
			get { return _selectedAtticMjoint; }
			set { _selectedAtticMjoint = value; }
		}

		/// <summary>
		/// The selection is reset along with the list, so it never points into a cleared list.
		/// </summary>
		public void ClearAtticMjointsAndSelected()
		{
			_atticMjoints.Clear();
			_selectedAtticMjoint = -1;
		}

		public void ClearMjointsAndSelected()
		{
			_mjoints.Clear();
			_selectedMjoint = -1;
		}

		public int TC
		{
			get { return _TC; }
			set { _TC = value; }
		}

		public int NumTC
		{
			get { return _NumTC; }
			set { _NumTC = value; }
		}

		public int BC
		{
			get { return _BC; }
			set { _BC = value; }
		}

		public int NumBC
		{
			get { return _NumBC; }
			set { _NumBC = value; }
		}

		public bool ChkSplicesMode
		{
			get { return _chkSplicesMode; }
			set { _chkSplicesMode = value; }
		}

		public bool MultiSelect
		{
			get { return _multiSelect; }
			set { _multiSelect = value; }
		}

		public int NumMultiSel
		{
			get { return _numMultiSel; }
			set { _numMultiSel = value; }
		}

		public List<Member> MpMultiSelect
		{
			get { return _mpMultiSelect; }
		}

		public bool AutoMultiSelect
		{
			get { return _autoMultiSelect; }
			set { _autoMultiSelect = value; }
		}

		public int NumPliesSave
		{
			get { return _numPliesSave; }
			set { _numPliesSave = value; }
		}

		public float BCLOverhang
		{
			get { return _bcLOverhang; }
			set { _bcLOverhang = value; }
		}

		public bool StopForOptimize
		{
			get { return _stopForOptimize; }
			set { _stopForOptimize = value; }
		}

		public bool TopStubbing
		{
			get { return _topStubbing; }
			set { _topStubbing = value; }
		}

		public Int16 StdBaseUnit
		{
			get { return _stdBaseUnit; }
			set { _stdBaseUnit = value; }
		}

		public int ISelectedPrevSplice
		{
			get { return _iSelPrevSplice; }
			set { _iSelPrevSplice = value; }
		}

		public List<LormeNix.Objects.Truss.Truss.PreviousSplice> PreviousSplices
		{
			get { return _previousSplices; }
		}

		public BevelType JackBevelType
		{
			get { return _jackBevelType; }
			set { _jackBevelType = value; }
		}

		public List<TrussCuttingVars.Mitre> Mitres
		{
			get { return _mitres; }
		}

		public List<String> StandardBearings
		{
			get { return _standardBearings; }
		}

		public TrussCuttingVars.TrussHeelReduction HeelReductionLeft
		{
			get { return _heelReductionLeft; }
			set { _heelReductionLeft = value; }
		}

		public TrussCuttingVars.TrussHeelReduction HeelReductionRight
		{
			get { return _heelReductionRight; }
			set { _heelReductionRight = value; }
		}

		public Point2D MaxTrussMemberPt
		{
			get { return _maxtrussMemberPt; }
			set { _maxtrussMemberPt = value; }
		}

		public Point2D MinTrussMemberPt
		{
			get { return _mintrussMemberPt; }
			set { _mintrussMemberPt = value; }
		}

		public bool TrussDesignLabelConsolidated
		{
			get { return trussDesignLabelConsolidated; }
			set { trussDesignLabelConsolidated = value; }
		}

		/// <summary>
		/// Explicit implementation that forwards to the base Name, so labelling code reads and
		/// writes the same name.
		/// </summary>
		string ILabellingDesignTruss.Name
		{
			get { return Name; }
			set { Name = value; }
		}

		#endregion Cutting Properties
	}
}
