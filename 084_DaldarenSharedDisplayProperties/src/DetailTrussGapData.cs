using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Whether a truss bears at its end (the flat roof truss input's left end bearing condition).
    /// </summary>
    public enum DetailTrussBearingCondition
    {
        Unspecified,
        Yes,
        No
    }

    /// <summary>
    /// What a fill-gap run hands to the trusses it makes when they are detail (flat) trusses: whether they
    /// are, and how their left end bears. Written from part 088's flat roof and fill-gap commands, which
    /// no part answered; a copy has its own values.
    /// </summary>
    [Serializable]
    public class DetailTrussGapData
    {
        public DetailTrussGapData()
        {
        }

        public DetailTrussGapData(bool isDetailTruss, DetailTrussBearingCondition leftEndBearingCondition)
        {
            IsDetailTruss = isDetailTruss;
            LeftEndBearingCondition = leftEndBearingCondition;
        }

        public DetailTrussGapData(DetailTrussGapData source)
        {
            if (source != null)
            {
                IsDetailTruss = source.IsDetailTruss;
                LeftEndBearingCondition = source.LeftEndBearingCondition;
            }
        }

        public bool IsDetailTruss { get; set; }

        public DetailTrussBearingCondition LeftEndBearingCondition { get; set; }
    }
}
