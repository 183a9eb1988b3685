/*
 * Records audit findings per truss in two parallel maps: one for evaluation kinds found and one
 * for correction kinds applied. Each map keys a truss to an ordered list of typed details with
 * descriptions. Callers add entries through Evaluations.Add or Corrections.Add, then read them
 * back per truss or through the name-sorted key views. HasIssues reports whether either map holds
 * anything.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public class AuditTrussData
	{
		private readonly IEnumerable<ITruss> _trusses;
		public IEnumerable<ITruss> Trusses => _trusses;

		public AuditTrussData(IEnumerable<ITruss> trusses)
		{
			_trusses = trusses;
		}
	}

	public class AuditTrussResults
	{
		public enum EvaluationType 
		{
			SharedAnalysisModel,
			SharedDesignData,
			SharedID
		}
		public enum CorrectionType
		{
			None,
			SharedAnalysisModelFixed,
			SharedDesignDataFixed,
			SharedIDFixed
		}
		public class ResultDetail<T>
		{
			private readonly T _resultType;
			public T ResultType => _resultType;

			private readonly string _description;
			public string Description => _description;

			public ResultDetail(T resultType, string description)
			{
				_resultType = resultType;
				_description = description;
			}
		}
		public class ResultsMap<T> 
		{
			private readonly Dictionary<ITruss, List<ResultDetail<T>>> _results = new Dictionary<ITruss, List<ResultDetail<T>>>();
			public Dictionary<ITruss, List<ResultDetail<T>>> Results => _results;
			public Dictionary<ITruss, List<ResultDetail<T>>>.KeyCollection Trusses => _results.Keys;
			public int Count => _results.Count;
 
			public void Add(ITruss truss, T resultType, string description) 
			{
				// A null truss is dropped silently, because Dictionary keys cannot be null.
				if (truss is not null)
				{
					// The first finding for a truss creates its list and later ones append, so
					// repeated findings are all kept in insertion order.
					if(!_results.ContainsKey(truss)) 
					{
						_results[truss] = new List<ResultDetail<T>>();
					}
					_results[truss].Add(new ResultDetail<T>(resultType, description));
				}
			}
			public IList<ResultDetail<T>> ResultDetails(ITruss truss)
			{
				if(_results.TryGetValue(truss, out List<ResultDetail<T>> result))
				{
					return result;
				}
				// An unknown truss gets a new empty list, so adding to that list records nothing
				// in the map.
				return new List<ResultDetail<T>>();
			}
		}
		
		private readonly ResultsMap<EvaluationType> _evaluations;
		public ResultsMap<EvaluationType> Evaluations => _evaluations;
		public IEnumerable<ITruss> EvaluationTrusses => _evaluations.Trusses;
		/// <summary>
		/// The keys are already distinct, so this view only orders them by Name, and it re-sorts on
		/// every enumeration.
		/// </summary>
		public IEnumerable<ITruss> UniqueEvaluationsTrusses => EvaluationTrusses.OrderBy(t => t.Name);
 
		private readonly ResultsMap<CorrectionType> _corrections;
		public ResultsMap<CorrectionType> Corrections => _corrections;
		public IEnumerable<ITruss> CorrectionTrusses => _corrections.Trusses;
		public IEnumerable<ITruss> UniqueCorrectionTrusses => CorrectionTrusses.OrderBy(t => t.Name);
		/// <summary>
		/// Two distinct trusses that share a Name give the same name twice here.
		/// </summary>
		public IEnumerable<string> UniqueCorrectionTrussesByName => UniqueCorrectionTrusses.Select(t => t.Name);
 
		/// <summary>
		/// This is true as soon as any truss has at least one entry in either map.
		/// </summary>
		public bool HasIssues => _evaluations.Count > 0 || _corrections.Count > 0;
 
		public AuditTrussResults()
		{
			_evaluations = new ResultsMap<EvaluationType>();
			_corrections = new ResultsMap<CorrectionType>();
		}
 
		public IList<ResultDetail<EvaluationType>> EvaluationResultDetailsForTruss(ITruss truss)
		{
			return _evaluations.ResultDetails(truss);
		}
		public IList<ResultDetail<CorrectionType>> CorrectionResultDetailsForTruss(ITruss truss)
		{
			return _corrections.ResultDetails(truss);
		}
	}
}
