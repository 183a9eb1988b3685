/*
 * Packages the outputs of a truss analysis for later use. A small internal holder keeps an integer
 * result code, a plated flag, a type string and a truss type enum, and it serializes through
 * SerializationHelper. TrussResultStore bundles the design data, the analysis model, a
 * cross-stream collection, a load-case map and a list of nested stores. DesignCondtionResultsStore
 * extends it with a member-to-joint lookup. Every value is set in a constructor and exposed only
 * through getters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.TrussBase;

namespace LormeNix.DesignData
{	
	/// <summary>
	/// Its fields are readonly and set only by the constructors, so an instance cannot change after
	/// it is created.
	/// </summary>
	[Serializable]
	internal class LeanStorage : ISerializable
	{
		private readonly Int32 _analysisResult;
		private readonly Boolean _allPlated;
		private readonly String _selectedTypeTruss;
		private readonly TrussTypeEnum _modeledTrussType;

		public Int32 AnalysisResult { get { return _analysisResult; } }
		public Boolean AllJointsPlated { get { return _allPlated; } }		
		public String SelectedType { get { return _selectedTypeTruss; } }
		public TrussTypeEnum ModeledTrussType { get { return _modeledTrussType; } }

		internal LeanStorage(Int32 ar, Boolean allPlated, String selectedType, TrussTypeEnum modeledTrussType)
		{
			_analysisResult = ar;
			_allPlated = allPlated;
			_selectedTypeTruss = selectedType;
			_modeledTrussType = modeledTrussType;
		}	

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// Serialization constructor: SerializationHelper.SetFields fills the fields from the
		/// stored data, in place of the four-argument constructor.
		/// </summary>
		public LeanStorage(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}
	}

	/// <summary>
	/// Passes null to the base constructor for the nested list, so DesignConditionResults on this
	/// type is null; its extra lookup maps a Guid key to an array of IJoint2.
	/// </summary>
	[Serializable]
	public class DesignCondtionResultsStore : TrussResultStore
	{
		private readonly Dictionary<Guid, IJoint2[]> _memberCrossReference;

		internal DesignCondtionResultsStore(TrussDesignData trussDesignData, AnalysisModel am, CrossStreamSerializationCollection resultsCrossStream, ILoadCaseDataSerialization lcMap, Dictionary<Guid, IJoint2[]> memberCrossReference) : base(trussDesignData, am, resultsCrossStream, lcMap, null)
		{
			_memberCrossReference = memberCrossReference;
		}

		public Dictionary<Guid, IJoint2[]> MemberCrossReference { get { return _memberCrossReference; } }
	}

	/// <summary>
	/// Holds references exactly as they were passed in; the getters return those same objects, so a
	/// change made through them shows up for every holder of the store.
	/// </summary>
	[Serializable]
	public class TrussResultStore : ITrussDesignResult
	{
		private readonly ILoadCaseDataSerialization _loadCaseDataMap;
		private readonly AnalysisModel _analysisModel;
		private readonly TrussDesignData _trussDesignData;
		private readonly CrossStreamSerializationCollection _resultsStream;
		private readonly List<TrussResultStore> _designConditionResults;

		/// <summary>
		/// Neither the arguments nor the list are null-checked or copied, and the constructor is
		/// internal, so only code in this assembly can create stores.
		/// </summary>
		internal TrussResultStore(TrussDesignData trussDesignData, AnalysisModel am, CrossStreamSerializationCollection resultsCrossStream, ILoadCaseDataSerialization lcMap, List<TrussResultStore> designConditionResults)
		{
			_loadCaseDataMap = lcMap;
			_trussDesignData = trussDesignData;
			_analysisModel = am;
			_resultsStream = resultsCrossStream;
			_designConditionResults = designConditionResults;
		}

		public TrussDesignData TrussDesignData { get { return _trussDesignData; } }
		public AnalysisModel AnalysisModel { get { return _analysisModel; } }
		public CrossStreamSerializationCollection ResultsCrossStream { get { return _resultsStream; } }
		public ILoadCaseDataSerialization LoadCaseDataMap { get { return _loadCaseDataMap; } }
		public List<TrussResultStore> DesignConditionResults { get { return _designConditionResults; } }
	}
}
