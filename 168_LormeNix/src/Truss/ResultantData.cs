/*
 * Captures a truss's analysis model, design data, load changes, connections, braces, failures and
 * per-member joint and bracing state, so that they can later be put back onto a member list.
 * InitializeFromTruss shares the truss's objects. CloneFromTruss copies them and gives fresh
 * analog and analysis models. ReconnectMembers and LoadBracingData write the saved joints and
 * bracing back onto members. Serialization leaves out the analysis model, design data and joint
 * map unless a clone context is given. Cross-stream collections are built before saving and used
 * up by RepopulateCrossStreamReferences or SetupFromResultsStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.DesignData;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Information;
using LormeNix.Parts;
using System.Security;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;
using LormeNix.Pieces;

namespace LormeNix.Truss
{
	[Serializable]
	public class ResultantData : ISerializable
	{
		#region Member

		private AnalogModel _analogModel;
		private AnalysisModel _analysisModel;
		private TrussDesignData _designData;
		private LoadModifications _loadModifications;
		/// <summary>
		/// Maps a solid member's ID to its two saved joint references, as filled by
		/// SetupMemberCrossReferences.
		/// </summary>
		private Dictionary<Guid, IJoint2[]> _memberCrossReference;
		private Dictionary<Guid,MemberBracingData> _memberBracingData;
		/// <summary>
		/// IDs of brace members found on the bracing lines of manually braced wood members;
		/// LoadBracingData turns on only these braces.
		/// </summary>
		private HashSet<Guid> _TIBraces;
		private ExtendedList<LateralBrace> _lateralBraces;
		private FailuresAndWarningsList _failuresAndWarnings;
		private ExternalConnections _connections;
		/// <summary>
		/// This field is not marked NonSerialized; the result-stream collection below is.
		/// </summary>
		private CrossStreamSerializationCollection _trussStreamCrossData; // Used on serialization and deserialization only

		[NonSerialized]
		private CrossStreamSerializationCollection _resultStreamCrossData; // Used on serialization and deserialization only

		#endregion
		#region Construction and Initialization

		/// <summary>
		/// Instances come only from the two factory methods or from the deserialization
		/// constructor.
		/// </summary>
		private ResultantData() {}

		/// <summary>
		/// Shares references with the truss, so changes on either side are seen by both.
		/// _analysisModel must be assigned before SaveMemberBracingData, because the bracing-line
		/// search walks its chord panels.
		/// </summary>
		public static ResultantData InitializeFromTruss(Truss truss)
		{
			var _db = new ResultantData()
			{
				_analogModel = truss.AnalogModel,
				_analysisModel = truss.AnalysisModel,
				_designData = truss.DesignDataBuilder,
				_loadModifications = truss.LoadChanges,
				_connections = truss.Pieces.ExternalConnections,
				_lateralBraces = truss.Information.LateralBraces,
				_failuresAndWarnings = truss.Information.FailuresAndWarnings
			};
			_db.SetupMemberCrossReferences(truss.Pieces.Members);
			_db.SaveMemberBracingData(truss.Pieces.Members);
			return _db;
		}

		/// <summary>
		/// Builds a new list with each key/value pair of the source, so later adds or removes on
		/// one list do not affect the other. A null source throws in the foreach.
		/// </summary>
		private static FailuresAndWarningsList CopyFailuresAndWarnings(FailuresAndWarningsList failuresAndWarnings)
		{
			FailuresAndWarningsList copy = new FailuresAndWarningsList();
			foreach (KeyValuePair<int, DesignResultMessage> pair in failuresAndWarnings)
			{
				copy.Add(pair.Key, pair.Value);
			}
			return copy;
		}

		/// <summary>
		/// The truss's analysis model is used only while SaveMemberBracingData searches its panels,
		/// and is then replaced by an empty AnalysisModel. The analog model starts empty, so
		/// SetupCrossStreamSerializationCollection finds no joints on it.
		/// </summary>
		public static ResultantData CloneFromTruss(Truss truss)
		{
			ExtendedList<LateralBrace> lateralBracesCopy = new ExtendedList<LateralBrace>();
			lateralBracesCopy.Copy(truss.Information.LateralBraces);
			var _db = new ResultantData
			{
				_analogModel = new AnalogModel(),
				_analysisModel = truss.AnalysisModel,
				_designData = (TrussDesignData)truss.DesignDataBuilder.Clone(),
				_loadModifications = (LoadModifications)truss.LoadChanges.Clone(),
				_connections =  (ExternalConnections)truss.Pieces.ExternalConnections.Clone(),
				_lateralBraces = lateralBracesCopy,
				_failuresAndWarnings = CopyFailuresAndWarnings(truss.Information.FailuresAndWarnings)
			};
			_db.SetupMemberCrossReferences(truss.Pieces.Members);
			_db.SaveMemberBracingData(truss.Pieces.Members);
			_db._analysisModel = new AnalysisModel();
			return _db;
		}
		#endregion
		#region Properties
		
		/// <summary>
		/// Connections, AnalysisModel, DesignData and LoadModifications all create an empty object
		/// on first read if the field is null. AnalogModel does not.
		/// </summary>
		public ExternalConnections Connections
		{
			get
			{
				if ( _connections == null )
				{
					_connections = new ExternalConnections();
				}

				return _connections;
			}
		}

		public AnalogModel AnalogModel
		{
			get { return _analogModel; }

		}

		public AnalysisModel AnalysisModel
		{
			get
			{
				if (_analysisModel == null)
				{
					_analysisModel = new AnalysisModel();
				}

				return _analysisModel;
			}

		}

		public TrussDesignData DesignData
		{
			get
			{
				if (_designData == null)
				{
					_designData = new TrussDesignData();
				}
				
				return _designData;
			}
		}

		public LoadModifications LoadModifications
		{
			get
			{
				if ( _loadModifications == null )
				{
					_loadModifications = new LoadModifications();
				}
				
				return _loadModifications;
			}
		}

		public ExtendedList<LateralBrace> LateralBraces
		{
			get { return _lateralBraces; }
			// Stores the list by reference, unlike FailuresAndWarnings, which copies what it is
			// given.
			set { _lateralBraces = value; }
		}

		public FailuresAndWarningsList FailuresAndWarnings
		{
			// we want to create a copy rather than just take the one passed as the caller may still hold references
			get { return _failuresAndWarnings; }
			set { _failuresAndWarnings = CopyFailuresAndWarnings(value); }
		}
		#endregion

		/// <summary>
		/// Rebuilds the map on each call from every member, not just truss members. Dictionary.Add
		/// throws if two solid members share an ID.
		/// </summary>
		public void SetupMemberCrossReferences(MemberList members) 
		{
			 _memberCrossReference = new Dictionary<Guid, IJoint2[]>();

			//
			// for each solid member it has two reference joints that we need to save and deal with resurrection
			//

			for ( Member mbr = members.FirstMember; mbr != null; mbr = mbr.NextMember )
			{
				var woodMem = mbr as SolidMember;

				if ( woodMem == null )
				{
					continue;
				}

				// Store these for safe keeping
				//
				_memberCrossReference.Add( woodMem.ID, new IJoint2[] { woodMem.pFromToJts[0], woodMem.pFromToJts[1] } );
			}
		}

		/// <summary>
		/// Both collections are replaced before the loop, because GetCurrentBraceInfoForMember adds
		/// to _TIBraces as it goes.
		/// </summary>
		public void SaveMemberBracingData(MemberList members)
		{
			_memberBracingData = new Dictionary<Guid, MemberBracingData>();
			_TIBraces = new HashSet<Guid>();

			for ( Member member = members.FirstTrussMember; member != null; member = member.NextMember )
			{
				var woodMember = member as WoodMember;

				// Members that are not wood members, or whose polygon has fewer than four points,
				// get no bracing entry.
				if (woodMember == null || woodMember.Polygon.Count < 4)
				{
					continue;
				}

				_memberBracingData.Add(member.ID, GetCurrentBraceInfoForMember(woodMember, members));
			}
		}

		/// <summary>
		/// Standard bracing registers the one brace on the side given by the member's reversed
		/// flag. SpecifiedBothSides registers the braces on both sides. Any other type records only
		/// the type and flag. The HashSet keeps a brace that is found twice only once.
		/// </summary>
		private MemberBracingData GetCurrentBraceInfoForMember(WoodMember woodMember, MemberList members)
		{
			var memberBraceInfo = new MemberBracingData()
			{
				BracingType = woodMember.ManuallySelectedBracing,
				BracingReversed = woodMember.BracingReversed
			};
			if (woodMember.ManuallySelectedBracing == BracingTypeFlag.Standard)
			{
				Member braceToRegister = TBracingMemberExistAt(members, GetBracingLineForManualStdBracing(woodMember, woodMember.BracingReversed, members));
				if (braceToRegister != null)
				{
					var braceId = braceToRegister.ID;
					_TIBraces.Add(braceId);
				}
			}

			if (woodMember.ManuallySelectedBracing == BracingTypeFlag.SpecifiedBothSides)
			{
				Member braceToRegister = TBracingMemberExistAt(members, GetBracingLineForManualStdBracing(woodMember, false, members));
				if (braceToRegister != null)
				{
					var braceId = braceToRegister.ID;
					_TIBraces.Add(braceId);
				}
				braceToRegister = TBracingMemberExistAt(members, GetBracingLineForManualStdBracing(woodMember, true, members));
				if (braceToRegister != null)
				{
					var braceId = braceToRegister.ID;
					_TIBraces.Add(braceId);
				}
			}

			return memberBraceInfo;
		}

		/// <summary>
		/// With no saved bracing the member loop is skipped, but the lateral braces are still
		/// assigned. _TIBraces is assumed present whenever _memberBracingData is, since both are
		/// assigned together.
		/// </summary>
		public void LoadBracingData(MemberList members, TrussInformation information)
		{
			// might be brace member in this truss that wasn't there before
			if (this._memberBracingData != null)
			{
				for (Member member = members.FirstTrussMember; member != null; member = member.NextMember)
				{
					if (_memberBracingData.ContainsKey(member.ID))
					{
						// if brace member is in set we always set type and standard reversal, 
						// and set the existence flag to whatever the setup is (BracingSpec213.doc)
						var woodMember = member as WoodMember;
						if (woodMember != null)
						{
							woodMember.BracingReversed = _memberBracingData[member.ID].BracingReversed;
							woodMember.ManuallySelectedBracing = _memberBracingData[member.ID].BracingType;
						}
					}
					// Every brace member ends up existing only if its ID was registered, so a
					// brace that was not registered, including one new to this truss, is turned
					// off.
					if (member.MemberType == MemberType.Brace)
					{
						if (_TIBraces.Contains(member.ID))
						{
							member.Exist = true;
						}
						else
						{
							member.Exist = false;
						}
					}
				}
			}

			// Assign previous lateral braces so the user does not have to reenter them later.
			information.LateralBraces = this.LateralBraces;
		}

		/// <summary>
		/// Members with no saved entry, or that are not solid members, keep their current joints. A
		/// null map, as after serialization without a clone context, makes this a no-op.
		/// </summary>
		public void ReconnectMembers(MemberList members)
		{
			//
			// There are references to parametric joints in UI space that might have been scrubbed out
			// we convert these to straight joint references (JT_SJT_3D) instead if so that the solid member can stand on its own
			//

			// make sure we really have something resurrect
			if (this._memberCrossReference != null)
			{
				for ( Member mbr = members.FirstMember; mbr != null; mbr = mbr.NextMember )
				{
					// make sure it's one we care about
					if ( this._memberCrossReference.ContainsKey( mbr.ID ) )
					{
						var woodMem = mbr as SolidMember;

						if ( woodMem == null )
						{
							continue;
						}

						// restore those non-UI-juncture joint references in truss space
						//
						IJoint2[] jts = this._memberCrossReference[mbr.ID];

						woodMem.pFromToJts[0] = jts[0];
						woodMem.pFromToJts[1] = jts[1];
					}
				}
			}
		}

		#region Implementation of ISerializable

		/// <summary>
		/// The three fields are nulled so that GetFieldData writes them as null, and then restored
		/// so this live object is unchanged. An IAdditionalCloneContext keeps them in the stream.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			AnalysisModel saveAnalysisModel = _analysisModel;
			TrussDesignData saveDesignData = _designData;
			Dictionary<Guid, IJoint2[]> saveMemberCrossReference = _memberCrossReference;

			// used for the sce deep clone scenario to not remove the analysisModel, designData and memberCrossReference
			bool isCopy = false;
			if ((context.Context != null) && (context.Context is IAdditionalCloneContext))
			{
				isCopy = true;
			}

			if (!isCopy)
			{
				_analysisModel = null;
				_designData = null;
				_memberCrossReference = null;
			}

			SerializationHelper.GetFieldData(this, info, context);

			// used for the sce deep clone scenario to not remove the analysisModel, designData and memberCrossReference
			if (!isCopy)
			{
				_analysisModel = saveAnalysisModel;
				_designData = saveDesignData;
				_memberCrossReference = saveMemberCrossReference;
			}
		}

		/// <summary>
		/// Reads _analysisModel and _designData directly, not through the lazy getters, so both
		/// must already be set. The foreach casts each analog joint to Joint2.
		/// </summary>
		public void SetupCrossStreamSerializationCollection()
		{
			_trussStreamCrossData = new CrossStreamSerializationCollection();
			_analysisModel.SetupCrossStreamSerializationCollection(_trussStreamCrossData);
			_designData.SetupCrossStreamSerializationCollection(_trussStreamCrossData);

			_resultStreamCrossData = new CrossStreamSerializationCollection();
			foreach (Joint2 joint in AnalogModel.Joints)
			{
				joint.SetupCrossStreamSerializationCollection(_resultStreamCrossData);
			}
		}

		/// <summary>
		/// Design data is re-linked before the analysis model, and only when the truss-stream data
		/// and design data both exist. Both collections are then nulled, so a second call does
		/// nothing.
		/// </summary>
		public void RepopulateCrossStreamReferences()
		{
			// Update cross references in all the truss model stuff
			if (_trussStreamCrossData != null && _designData != null)
			{
				_designData.RepopulateCrossStreamReferences(_trussStreamCrossData);
				if (_analysisModel != null)
				{
					_analysisModel.RepopulateCrossStreamReferences(_trussStreamCrossData);
				}
			}
			// Update cross references in all the result stream stuff
			if (_resultStreamCrossData != null)
			{
				foreach (Joint2 joint in AnalogModel.Joints)
				{
					joint.RepopulateCrossStreamReferences(_resultStreamCrossData);
				}
			}
			// Discard the cross reference information once it is no longer needed
			_trussStreamCrossData = null;
			_resultStreamCrossData = null;
		}

		/// <summary>
		/// Takes the design data, analysis model and result stream from the store, and uses the
		/// truss-stream data only if it is still present. ReHydrate is called whenever the store
		/// has a load case map. The cross-stream fields are not cleared here.
		/// </summary>
		internal void SetupFromResultsStore(DesignCondtionResultsStore resultStore)
		{
			_designData = resultStore.TrussDesignData;
			_analysisModel = resultStore.AnalysisModel;
			_resultStreamCrossData = resultStore.ResultsCrossStream;

			// Update cross references in all the truss model stuff
			if (_trussStreamCrossData != null)
			{
				_designData.RepopulateCrossStreamReferences(_trussStreamCrossData);
				if (_analysisModel != null)
				{
					_analysisModel.RepopulateCrossStreamReferences(_trussStreamCrossData);
				}
			}
			// Update cross references in all the result stream stuff
			if (_resultStreamCrossData != null)
			{
				foreach (Joint2 joint in _analogModel.Joints)
				{
					joint.RepopulateCrossStreamReferences(_resultStreamCrossData);
				}
			}
			ILoadCaseDataSerialization loadCaseDataMap = resultStore.LoadCaseDataMap;
			if (loadCaseDataMap != null)
			{
				_analysisModel.ReHydrate(loadCaseDataMap);
			}
			_memberCrossReference = resultStore.MemberCrossReference;
		}

		/// <summary>
		/// savedLoadCases starts empty and is passed first to the analysis model and then to the
		/// design data, so the second call sees whatever the first recorded. The returned store
		/// holds references to this object's design data and analysis model.
		/// </summary>
		internal TrussResultStore GetResultsStore(SaveAnalysisModelMode analysisSaveMode, SaveDesignDataMode designDataSaveMode)
		{
			List<int> savedLoadCases = new List<int>();
			ILoadCaseDataSerialization loadCaseReference = _analysisModel.Dessicate(savedLoadCases, analysisSaveMode);
			_designData.Dessicate(savedLoadCases, designDataSaveMode);
			return new DesignCondtionResultsStore(_designData, _analysisModel, _resultStreamCrossData, loadCaseReference, _memberCrossReference);
		}

		// This constructor is used on deserialization only
		private ResultantData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		#endregion

		/// <summary>
		/// Returns the first existing brace whose first three MLine entries include one colinear
		/// with the given line within Tolerance.SmallDistance, or null if none matches.
		/// </summary>
		private Member TBracingMemberExistAt( MemberList members, Line attachedLine )
		{
			for ( Member mbr=members.FirstMember; mbr!=null; mbr=mbr.NextMember )
			{
				if ( !mbr.Exist || mbr.MemberType != MemberType.Brace )
				{
					continue;
				}
				for ( int i=0; i<3; i++)
				{
					if (Lines.AreLinesColinear(mbr.MLine[i].ln, attachedLine, Tolerance.SmallDistance))
					{
						return mbr;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The sign is 1 for a negative member angle and -1 otherwise, and reverse flips it: an
		/// angle of -0.3 gives 1, or -1 when reversed. The first chord panel that holds the member
		/// decides the line. Top is chosen when the connection point lies within 0.05 of the
		/// polygon edge ending at index PointsOnEnd0, and Bottom otherwise. With no such panel the
		/// result is null.
		/// </summary>
		private Line GetBracingLineForManualStdBracing(WoodMember woodMem, bool reverse, MemberList members)
		{
			int iSgn = (woodMem.Angle < 0.0f)? 1: -1;
			iSgn *= (reverse)? -1:1;

			var conPt = new Point2D();
			var extPt = new Point2D();

            foreach (EngrPanel panel in _analysisModel.Chords.SelectMany(ch => ch.Panels))
			{
				if ( panel.Members.Where( mem => mem.TrussMembers.Contains(woodMem)).Any() )
				{
					panel.FindTIBracePoints(woodMem, iSgn, out conPt, out extPt);

					LineLocn eEnd = LineSeg2DUtils.IsPointOnLseg(conPt, woodMem.Polygon[woodMem.PointsOnEnd0-1], 
					                                                    woodMem.Polygon[woodMem.PointsOnEnd0], 0.05f)? 
																        LineLocn.Top: LineLocn.Bottom;
					// needing to extend from the left edge must be reversed on member
					//
					if (Tolerance.IsNearEqual(conPt.x, extPt.x, Tolerance.SmallDistance) && panel.BracingPermanent.BrType != BracingTypeFlag.SpecifiedBothSides)
					{
						eEnd = (reverse)? LineLocn.Top: LineLocn.Bottom;
					}

					return woodMem.Line[eEnd];
				}
			}
			return null;
		}
		/// <summary>
		/// A value type, so each dictionary entry holds its own copy of the type and the reversed
		/// flag.
		/// </summary>
		[Serializable]
		public struct MemberBracingData
		{
			public BracingTypeFlag BracingType;
			public bool BracingReversed;
		}

	}
}
