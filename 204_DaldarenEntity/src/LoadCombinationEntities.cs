/*
 * Adds up the loads from a set of combined loads, either for one bearing or for a group of point
 * loads that sit at the same point. Tracing of each sum is compiled in only when
 * TRACE_LOAD_COMBINATIONS is defined. Point loads are grouped by location before they are summed.
 * The New Zealand generator yields one combination for each pair of detail and K factor, in each
 * of eight directions.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	/// <summary>
	/// Implementation of the logic for calculating load combinations
	/// </summary>
	internal class LoadCombination
	{
		/// <summary>
		/// Each of these is evaluated on its own and the results are added; the array order only
		/// shows up in the trace and in ToString.
		/// </summary>
		readonly CombinedLoad[] _combinedLoads;

		public LoadCombination(params CombinedLoad[] combinedLoads)
		{
			_combinedLoads = combinedLoads;
		}

		public float GetLoad(IBearing bearing)
		{
			// Because of the Conditional attribute, this call is removed unless
			// TRACE_LOAD_COMBINATIONS is defined; when present, every combined load is evaluated
			// two more times.
			TraceLoads(bearing);

			return SumOfLoads(bearing);
		}

		float SumOfLoads(IBearing bearing)
		{
			// An empty array sums to 0.
			return _combinedLoads.Sum(x => x.GetLoad(bearing));
		}

		[Conditional("TRACE_LOAD_COMBINATIONS")]
		void TraceLoads(IBearing bearing)
		{
			var builder = new StringBuilder();

			var loads = _combinedLoads.Select(x => x.GetLoad(bearing).ToString("F4"));
			// With parts giving 1.5 and 2.25, this logs "... : 3.75 = (1.5000 + 2.2500)".
			Trace.TraceInformation("LoadCombination {0} : {1} = ({2})", ToString(), SumOfLoads(bearing), string.Join(" + ", loads));
		}

		public float GetLoad(LocatedUserPointLoads pointLoads)
		{
			TraceLoads(pointLoads);

			return SumOfLoads(pointLoads);
		}

		float SumOfLoads(LocatedUserPointLoads pointLoads)
		{
			return _combinedLoads.Sum(x => x.GetLoad(pointLoads));
		}

		[Conditional("TRACE_LOAD_COMBINATIONS")]
		void TraceLoads(LocatedUserPointLoads pointLoads)
		{
			var builder = new StringBuilder();

			var loads = _combinedLoads.Select(x => x.GetLoad(pointLoads).ToString("F4"));
			Trace.TraceInformation("LoadCombination {0} : {1} = ({2})", ToString(), SumOfLoads(pointLoads), string.Join(" + ", loads));
		}

		#region Overrides

		public override string ToString()
		{
			var output = new StringBuilder();
			output.Append(string.Join(" + ", _combinedLoads.Select(x => x.ToString())));
			return output.ToString();
		}

		#endregion
	}

	internal class UserPointLoadPartitioner
	{
		/// <summary>
		/// Holds one entry per distinct point, in the order each point is first seen; the list is
		/// never cleared, so repeated Partition calls keep adding to it.
		/// </summary>
		private readonly List<LocatedUserPointLoads> _partitioned = new List<LocatedUserPointLoads>(); 

		public IEnumerable<LocatedUserPointLoads> PartitionedLoads
		{
			get { return _partitioned; }
		}

		public void Partition(IEnumerable<IPointLoadEx> pointLoads)
		{
			foreach (var pointLoad in pointLoads)
			{
				// This is a linear search, so loads at A, B, A end up as [A, A] and [B].
				var loads = _partitioned.Find(x => x.IsSamePoint(pointLoad));
				if (loads == null)
				{
					loads = new LocatedUserPointLoads();
					_partitioned.Add(loads);
				}
				loads.Add(pointLoad);
			}
		}
	}

	class NewZealandLoadCombinationGenerator
	{
		/// <summary>
		/// Each detail and K factor pair gives one combination per entry here, so eight in all.
		/// </summary>
		private static readonly Direction[] newZealandwindDirections = new[]
		{

			Direction.Right,
			Direction.Left,
			Direction.Down,
			Direction.Up,
			Direction.Whatever,
			Direction.Front,
			Direction.Back,
			Direction.Both

		};
		/// <summary>
		/// Combinations are produced lazily; the total is the sum over all details of the K factor
		/// count times eight.
		/// </summary>
		public IEnumerable<LoadCombination> GetLoadCombinations()
		{
			foreach (var detail in NewZealandLoadCombinationDetailGenerator.Details)
			{
				foreach (var k in detail.KFactors)
				{
					foreach (Direction direction in newZealandwindDirections)
					{
						yield return new LoadCombination(new GridLoadCombination(detail.GridFactor, direction), new KLoadCombination(k));
					}
				}
			}
		}
	}

	
}
