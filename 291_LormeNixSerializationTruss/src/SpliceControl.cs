/*
 * Gathers the splice control options for one truss type. It starts with overall limits and
 * switches, then covers twelve chord situations, each named by a suffix from VerTop through
 * MetalWebBot. For every suffix there is a bool? Spl flag, an Algorithm and a SpliceZones, always
 * in the same suffix order in the parameters, assignments and properties. A final value gives the
 * minimum distance of splices to joints. SpliceDefaults holds two of these objects; both
 * constructors only set properties.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class SpliceControl
    {
        #region constructors
        public SpliceControl() { }

        /// <summary>
        /// Takes forty-six positional parameters: nine general values, then twelve bool? flags,
        /// twelve Algorithm values and twelve SpliceZones in matching suffix order, then
        /// minDistOfSplicesToJoints. Within each group every argument has the same type. A call
        /// shifted by one still compiles and silently pairs each flag, algorithm or zone set with
        /// the wrong suffix, so named arguments are the safer way to call it.
        /// </summary>
        public SpliceControl(
            SpliceTrussTypeEnum? trsType,
            float? minSplLen,
            float? minLbrLmt,
            float? minLbrLmtOnFlat,
            bool? lbrGtMax,
            bool? cntJntSpl,
            bool? splSamePnl,
            bool? isReSpliceSavedTruss,
            bool? isSpliceDuringCutting,
            bool? splVerTop,
            bool? splSlpTop,
            bool? splHzTopPit,
            bool? splHzTopHz,
            bool? splVerBot,
            bool? splSlpBot,
            bool? splHzBotPit,
            bool? splHzBotHz,
            bool? splOnFlatTop,
            bool? splOnFlatBot,
            bool? splMetalWebTop,
            bool? splMetalWebBot,
            Algorithm algVerTop,
            Algorithm algSlpTop,
            Algorithm algHzTopPit,
            Algorithm algHzTopHz,
            Algorithm algVerBot,
            Algorithm algSlpBot,
            Algorithm algHzBotPit,
            Algorithm algHzBotHz,
            Algorithm algOnFlatTop,
            Algorithm algOnFlatBot,
            Algorithm algMetalWebTop,
            Algorithm algMetalWebBot,
            SpliceZones znVerTop,
            SpliceZones znSlpTop,
            SpliceZones znHzTopPit,
            SpliceZones znHzTopHz,
            SpliceZones znVerBot,
            SpliceZones znSlpBot,
            SpliceZones znHzBotPit,
            SpliceZones znHzBotHz,
            SpliceZones znOnFlatTop,
            SpliceZones znOnFlatBot,
            SpliceZones znMetalWebTop,
            SpliceZones znMetalWebBot,
            float? minDistOfSplicesToJoints)
        {
            // TrsType holds a SpliceTrussTypeEnum value. The general limits and switches that
            // follow are float? and bool?, and null means the value was not given.
            this.TrsType = trsType;
            this.MinSplLen = minSplLen;
            this.MinLbrLmt = minLbrLmt;
            this.MinLbrLmtOnFlat = minLbrLmtOnFlat;
            this.LbrGtMax = lbrGtMax;
            this.CntJntSpl = cntJntSpl;
            this.SplSamePnl = splSamePnl;
            this.IsReSpliceSavedTruss = isReSpliceSavedTruss;
            this.IsSpliceDuringCutting = isSpliceDuringCutting;
            // Adding a situation takes a new parameter in each of the three groups, plus three
            // assignments and three properties. Each must sit at the same suffix position so the
            // groups stay aligned.
            this.SplVerTop = splVerTop;
            this.SplSlpTop = splSlpTop;
            this.SplHzTopPit = splHzTopPit;
            this.SplHzTopHz = splHzTopHz;
            this.SplVerBot = splVerBot;
            this.SplSlpBot = splSlpBot;
            this.SplHzBotPit = splHzBotPit;
            this.SplHzBotHz = splHzBotHz;
            this.SplOnFlatTop = splOnFlatTop;
            this.SplOnFlatBot = splOnFlatBot;
            this.SplMetalWebTop = splMetalWebTop;
            this.SplMetalWebBot = splMetalWebBot;
            this.AlgVerTop = algVerTop;
            this.AlgSlpTop = algSlpTop;
            this.AlgHzTopPit = algHzTopPit;
            this.AlgHzTopHz = algHzTopHz;
            this.AlgVerBot = algVerBot;
            this.AlgSlpBot = algSlpBot;
            this.AlgHzBotPit = algHzBotPit;
            this.AlgHzBotHz = algHzBotHz;
            this.AlgOnFlatTop = algOnFlatTop;
            this.AlgOnFlatBot = algOnFlatBot;
            this.AlgMetalWebTop = algMetalWebTop;
            this.AlgMetalWebBot = algMetalWebBot;
            // Each SpliceZones argument is stored as the same object, not a copy. If one instance
            // is passed for several suffixes, they all share it, and a change through one property
            // shows in all of them.
            this.ZnVerTop = znVerTop;
            this.ZnSlpTop = znSlpTop;
            this.ZnHzTopPit = znHzTopPit;
            this.ZnHzTopHz = znHzTopHz;
            this.ZnVerBot = znVerBot;
            this.ZnSlpBot = znSlpBot;
            this.ZnHzBotPit = znHzBotPit;
            this.ZnHzBotHz = znHzBotHz;
            this.ZnOnFlatTop = znOnFlatTop;
            this.ZnOnFlatBot = znOnFlatBot;
            this.ZnMetalWebTop = znMetalWebTop;
            this.ZnMetalWebBot = znMetalWebBot;
            this.MinDistOfSplicesToJoints = minDistOfSplicesToJoints;
        }
        #endregion

        #region proerties
        public SpliceTrussTypeEnum? TrsType { get; set; }
        public float? MinSplLen { get; set; }
        public float? MinLbrLmt { get; set; }
        public float? MinLbrLmtOnFlat { get; set; }
        public bool? LbrGtMax { get; set; }
        public bool? CntJntSpl { get; set; }
        public bool? SplSamePnl { get; set; }
        public bool? IsReSpliceSavedTruss { get; set; }
        public bool? IsSpliceDuringCutting { get; set; }
        public bool? SplVerTop { get; set; }
        public bool? SplSlpTop { get; set; }
        public bool? SplHzTopPit { get; set; }
        public bool? SplHzTopHz { get; set; }
        public bool? SplVerBot { get; set; }
        public bool? SplSlpBot { get; set; }
        public bool? SplHzBotPit { get; set; }
        public bool? SplHzBotHz { get; set; }
        public bool? SplOnFlatTop { get; set; }
        public bool? SplOnFlatBot { get; set; }
        public bool? SplMetalWebTop { get; set; }
        public bool? SplMetalWebBot { get; set; }
        /// <summary>
        /// Algorithm and SpliceZones properties are reference types with no initializer, so they
        /// are null after the parameterless constructor, just as the bool? flags are null rather
        /// than false.
        /// </summary>
        public Algorithm AlgVerTop { get; set; }
        public Algorithm AlgSlpTop { get; set; }
        public Algorithm AlgHzTopPit { get; set; }
        public Algorithm AlgHzTopHz { get; set; }
        public Algorithm AlgVerBot { get; set; }
        public Algorithm AlgSlpBot { get; set; }
        public Algorithm AlgHzBotPit { get; set; }
        public Algorithm AlgHzBotHz { get; set; }
        public Algorithm AlgOnFlatTop { get; set; }
        public Algorithm AlgOnFlatBot { get; set; }
        public Algorithm AlgMetalWebTop { get; set; }
        public Algorithm AlgMetalWebBot { get; set; }
        public SpliceZones ZnVerTop { get; set; }
        public SpliceZones ZnSlpTop { get; set; }
        public SpliceZones ZnHzTopPit { get; set; }
        public SpliceZones ZnHzTopHz { get; set; }
        public SpliceZones ZnVerBot { get; set; }
        public SpliceZones ZnSlpBot { get; set; }
        public SpliceZones ZnHzBotPit { get; set; }
        public SpliceZones ZnHzBotHz { get; set; }
        public SpliceZones ZnOnFlatTop { get; set; }
        public SpliceZones ZnOnFlatBot { get; set; }
        public SpliceZones ZnMetalWebTop { get; set; }
        public SpliceZones ZnMetalWebBot { get; set; }
        /// <summary>
        /// This is the only value after the three suffix groups, and existing positional calls rely
        /// on it staying last.
        /// </summary>
        public float? MinDistOfSplicesToJoints { get; set; }
        #endregion
    }
}
