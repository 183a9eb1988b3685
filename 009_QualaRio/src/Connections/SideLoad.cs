/*
 * Pairs a load with its factored demand and, for linear and trapezoidal loads, its span in
 * left-end coordinates on an item of the given length. SideLoadRow is a plain list of these.
 */
using QualaRio.Interfaces;
using System;
using System.Collections.Generic;

namespace QualaRio.Connections
{
    [Serializable]
    internal class SideLoad
    {
        internal IConnectionLoad originalLoad { get; private set; }
        internal double start { get; private set; }
        internal double end { get; private set; }
        internal FactoredDOL factoredLoad { get; private set; }

        internal SideLoad(IConnectionLoad load, double itemLength, FactoredDOL factored)
        {
            this.originalLoad = load;
            this.factoredLoad = factored;

            AlveRen.GenericLoadType loadType = load.GetLoadType();
            // Only linear and trapezoidal loads get a span; for any other type, start and end stay
            // at 0.
            if (loadType == AlveRen.GenericLoadType.LT_LinearLoad
                || loadType == AlveRen.GenericLoadType.LT_LinearLoad
                || loadType == AlveRen.GenericLoadType.LT_TrapezoidalLinearLoad)
            {
                this.start = load.Start(itemLength);
                this.end = load.End(itemLength);
            }
        }
    }
    /// <summary>
    /// Named list type for a row of side loads; it adds no members to List.
    /// </summary>
    internal class SideLoadRow : List<SideLoad>
    { }
}
