/*
 * Holds four nullable factored values: normal and tractor, each at the start and at the end.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of UnitMemberLoads.
    /// </summary>
    public sealed class UnitMemberLoads
    {
        #region Constructors

        public UnitMemberLoads() { }

        /// <summary>
        /// Arguments are stored unchanged and null is kept, so any one value can be absent while
        /// the others are set.
        /// </summary>
        public UnitMemberLoads(
            float? factoredStartNormal,
            float? factoredEndNormal,
            float? factoredStartTractor,
            float? factoredEndTractor)
        {
            FactoredStartNormal = factoredStartNormal;
            FactoredEndNormal = factoredEndNormal;
            FactoredStartTractor = factoredStartTractor;
            FactoredEndTractor = factoredEndTractor;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Unlike UnitJntLoad, these are float?, so the parameterless constructor leaves them null,
        /// not 0.
        /// </summary>
        public float? FactoredStartNormal { get; set; }
        public float? FactoredEndNormal { get; set; }
        public float? FactoredStartTractor { get; set; }
        public float? FactoredEndTractor { get; set; }

        #endregion Properties
    }
}
