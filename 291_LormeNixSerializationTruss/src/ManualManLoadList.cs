/*
 * Holds a list of ManualManLoadInfo entries together with span limits and a flag for whether
 * messages are allowed; each value is stored as given.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ManualManLoadList
    {
        public float? SpanLimit { get; set; }

        /// <summary>
        /// TCSpanLimitMin and TCSpanLimitMax are not checked against each other, so a minimum above
        /// the maximum is stored as is.
        /// </summary>
        public float? TCSpanLimitMin { get; set; }

        public float? TCSpanLimitMax { get; set; }

        public bool? AllowMessages { get; set; }

        /// <summary>
        /// May be null or empty; an empty list and a null one are different states that nothing
        /// here merges.
        /// </summary>
        public System.Collections.Generic.List<ManualManLoadInfo> ManualManLoads { get; set; }

        public ManualManLoadList() { }

        public ManualManLoadList(float? spanLimit, float? tCSpanLimitMin, float? tCSpanLimitMax, bool? allowMessages, System.Collections.Generic.List<ManualManLoadInfo> manualManLoads)
        {
            SpanLimit = spanLimit;
            TCSpanLimitMin = tCSpanLimitMin;
            TCSpanLimitMax = tCSpanLimitMax;
            AllowMessages = allowMessages;
            ManualManLoads = manualManLoads;
        }
    }
}
