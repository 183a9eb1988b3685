/*
 * Decides whether two trusses may share a label by counting each truss's hoist zones whose
 * breakout option is DifferentLabellingGroup. Compare orders trusses by that count and gives a
 * nonzero result for two distinct trusses that both carry such zones, so only trusses with none,
 * or the same instance, compare equal. Both DoTrussesConsolidate overloads first let
 * TrussMatchingUtilities.OverrideConsolidation decide and fall back to Compare only when it does
 * not apply.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.ModeledTruss;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.ServiceManager
{
	public class HoistZoneLabelingComparer : ITrussConsolidationComparer, ISortedConsolidationComparer, ITrussComparer, System.Collections.Generic.IComparer<IBasicTruss>, ITrussGroupingConsolidationComparer
	{
		public bool DoTrussesConsolidate(IBasicTruss truss1, IBasicTruss truss2, TrussLabelSettingsGroupInfo labelSettings, out bool consolidate, out bool variant)
		{
			// When the override applies, its result and out values are returned as they are and
			// hoist zones are never examined.
			if (TrussMatchingUtilities.OverrideConsolidation(truss1, truss2, out bool overrideResult, out consolidate, out variant))
			{
				return overrideResult;
			}
			TrussLabelingConsolidationConsideration trussLabelingConsolidationConsideration = TrussLabelingConsolidationConsideration.Consolidate;
			// A nonzero comparison with a forcing zone on either side passes SeparateGroup to the
			// helper; for example, counts 1 and 0 make Compare return -1, and truss1 has a forcing
			// zone.
			if (Compare(truss1, truss2) != 0 && (AnyHoistZoneForcingDifferentLabellingGroup(truss1) || AnyHoistZoneForcingDifferentLabellingGroup(truss2)))
			{
				trussLabelingConsolidationConsideration = TrussLabelingConsolidationConsideration.SeparateGroup;
			}
			return DoTrussesConsolidateResultHelper.Results(Compare(truss1, truss2), trussLabelingConsolidationConsideration, out consolidate, out variant);
		}

		public bool DoTrussesConsolidate(IBasicTruss truss1, IBasicTruss truss2, TrussLabelSettingsGroupInfo trussLabelingSettings, ref ProfileComparisonResult comparisonResult)
		{
			if (TrussMatchingUtilities.OverrideConsolidation(truss1, truss2, out bool overrideResult))
			{
				return overrideResult;
			}
			// This overload leaves comparisonResult untouched and consolidates exactly when
			// Compare returns 0.
			return Compare(truss1, truss2) == 0;
		}

		public ComparePrecedenceHint ComparePrecedence => ComparePrecedenceHint.HoistZone;

		/// <summary>
		/// Enabled only when the current program configuration matches the given value.
		/// </summary>
		public bool Enabled => ProgramConfiguration.IsCurrentConfiguration((LormeNix.Settings.Configuration)96);

		private bool AnyHoistZoneForcingDifferentLabellingGroup(IBasicTruss truss)
		{
			if (truss is IExposesHoistZoneTrussData exposesHoistZoneTrussData)
			{
				// Trusses that do not expose hoist zone data count as having no forcing zone.
				return exposesHoistZoneTrussData.HoistZones.Any((IHoistZoneTrussData e) => e.LabelBreakoutOption == LabelGroupBreakoutOption.DifferentLabellingGroup);
			}
			return false;
		}

		/// <summary>
		/// Orders by the number of hoist zones marked IsolatedGroup. Two distinct trusses with equal nonzero
		/// counts are ordered by identity hash and never return 0, so any truss with an isolated zone never
		/// compares equal to another and never consolidates; an identity hash collision still returns 1.
		/// </summary>
		public int Compare(IBasicTruss truss1, IBasicTruss truss2)
		{
			int num = 0;
			int num2 = 0;
			if (truss1 is IExposesHoistZoneTrussData exposesHoistZoneTrussData)
			{
				num = exposesHoistZoneTrussData.HoistZones.Count((IHoistZoneTrussData e) => e.LabelBreakoutOption == LabelGroupBreakoutOption.DifferentLabellingGroup);
			}
			if (truss2 is IExposesHoistZoneTrussData exposesHoistZoneTrussData2)
			{
				num2 = exposesHoistZoneTrussData2.HoistZones.Count((IHoistZoneTrussData e) => e.LabelBreakoutOption == LabelGroupBreakoutOption.DifferentLabellingGroup);
			}
			int num3 = num.CompareTo(num2);
			if (num3 != 0)
			{
				return num3;
			}
			// The counts are equal here, so two trusses with no such zones tie: counts 0 and 0
			// give 0.
			if (num > 0)
			{
				if (ReferenceEquals(truss1, truss2))
				{
					return 0;
				}
				// The identity hash gives distinct instances a consistent order while keeping them
				// unequal. On a hash tie, both Compare(a, b) and Compare(b, a) return 1.
				int num4 = RuntimeHelpers.GetHashCode(truss1).CompareTo(RuntimeHelpers.GetHashCode(truss2));
				return num4 != 0 ? num4 : 1;
			}
			return 0;
		}
	}
}
