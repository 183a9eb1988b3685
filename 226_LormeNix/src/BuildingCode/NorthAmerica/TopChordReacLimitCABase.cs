/*
 * Answers top chord bearing reaction-limit queries for the California details by passing each
 * query to a detail object that a subclass supplies. GetTCBearingLimit chooses that object from
 * the query's joint detail type. Types it does not list get a fixed fallback result. The static
 * GetTopChordSizeEnum sorts a chord depth into a nominal size class, with a small tolerance below
 * each step.
 */
using System;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;

namespace LormeNix.BuildingCode.NorthAmerica
{
	/// <summary>
	/// Contains methods used to find top chord reaction limit for the California code
	/// </summary>
	[Serializable]
	public abstract class TopChordReacLimitCABase : TopChordReacLimit
	{
		#region Abstract properties

		/// <summary>
		/// The seven edge details serve TCE_CA_DETAIL1 through TCE_CA_DETAIL7, in matching order.
		/// </summary>
		protected abstract ITopChordBearingDetail EdgeDetail1 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail2 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail3 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail4 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail5 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail6 { get; }
		protected abstract ITopChordBearingDetail EdgeDetail7 { get; }

		/// <summary>
		/// The ten flat details serve TCF_CA_DETAIL1 through TCF_CA_DETAIL10, in matching order.
		/// </summary>
		protected abstract ITopChordBearingDetail FlatDetail1 { get; }
		protected abstract ITopChordBearingDetail FlatDetail2 { get; }
		protected abstract ITopChordBearingDetail FlatDetail3 { get; }
		protected abstract ITopChordBearingDetail FlatDetail4 { get; }
		protected abstract ITopChordBearingDetail FlatDetail5 { get; }
		protected abstract ITopChordBearingDetail FlatDetail6 { get; }
		protected abstract ITopChordBearingDetail FlatDetail7 { get; }
		protected abstract ITopChordBearingDetail FlatDetail8 { get; }
		protected abstract ITopChordBearingDetail FlatDetail9 { get; }
		protected abstract ITopChordBearingDetail FlatDetail10 { get; }

		/// <summary>
		/// This detail serves the BC_TRIM_END joint type.
		/// </summary>
		protected abstract ITopChordBearingDetail BC_TRIMEND { get; }


		#endregion

		#region Public methods

		/// <summary>
		/// Gets tc bearing limit
		/// </summary>
		public override ITopChordReacLimitQueryResult GetTCBearingLimit(ITopChordReacLimitQueryData queryData)
		{
			// A null query gives null rather than a result, so callers must check for it.
			if (queryData == null)
				return null;

			// Each case hands the whole query to one detail and returns its answer unchanged. A
			// subclass must give a non-null detail for every type that can arrive, or the call
			// throws NullReferenceException.
			switch (queryData.JointDetailType)
			{
				case TC_BEARING_DUP.TCE_CA_DETAIL1:
					return EdgeDetail1.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL2:
					return EdgeDetail2.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL3:
					return EdgeDetail3.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL4:
					return EdgeDetail4.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL5:
					return EdgeDetail5.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL6:
					return EdgeDetail6.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCE_CA_DETAIL7:
					return EdgeDetail7.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL1:
					return FlatDetail1.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL2:
					return FlatDetail2.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL3:
					return FlatDetail3.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL4:
					return FlatDetail4.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL5:
					return FlatDetail5.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL6:
					return FlatDetail6.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL7:
					return FlatDetail7.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL8:
					return FlatDetail8.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL9:
					return FlatDetail9.GetReactionLimits(queryData);

				case TC_BEARING_DUP.TCF_CA_DETAIL10:
					return FlatDetail10.GetReactionLimits(queryData);

				case TC_BEARING_DUP.BC_TRIM_END:
					return BC_TRIMEND.GetReactionLimits(queryData);
			}

			// Any joint type not listed above falls back to a fixed result built from 10f.
			return new TopChordReactLimitResult(10f);
		}

		public static TopChordSize GetTopChordSizeEnum(float topChordSize)
		{
			// The threshold is half of Tolerance.SixteenthInch, so a depth slightly under a
			// nominal step still counts as that step.
			float threshold = Tolerance.SixteenthInch / 2.0f;
			// Steps are tested from the largest down, so the first match wins and any depth at or
			// above about 5.5 inches is SixByTwo.
			if (topChordSize >= UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.5f, LengthMeasurementUnit.Inches) - threshold)
				return TopChordSize.SixByTwo;
			if (topChordSize >= UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(4.5f, LengthMeasurementUnit.Inches) - threshold)
				return TopChordSize.FiveByTwo;
			if (topChordSize >= UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Inches) - threshold)
				return TopChordSize.FourByTwo;
			if (topChordSize >= UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(2.5f, LengthMeasurementUnit.Inches) - threshold)
				return TopChordSize.ThreeByTwo;
			// A depth below the 2.5-inch step, including zero or a negative value, is Unknown.
			return TopChordSize.Unknown;
		}
		#endregion
	}
}
