/*
 * Describes a concentrated connection pattern. It adds a connector count and six pattern
 * dimensions, each kept in an imperial and a metric form, and reports its capacity through
 * IConcentratedConnection. The constructor copies every argument into fields unchanged, except the
 * gid, which gains a ply-thickness suffix so that patterns differing only in thickness get
 * distinct gids. CalculateCapacity picks the capacity for the requested locale and scales it by
 * the connector count and a ply ratio.
 */
using QualaRio.Connections.Interface;
using System;
namespace QualaRio.Connections.Models
{
    [Serializable]
    internal class ConcentratedConnectionPattern : BasicConnectionPattern, IConcentratedConnection
    {
        internal int connectors;

        internal double a_dim_imperial;
        internal double b_dim_imperial;
        internal double c_dim_imperial;
        internal double d_dim_imperial;
        internal double e_dim_imperial;
        internal double f_dim_imperial;

        internal double a_dim_metric;
        internal double b_dim_metric;
        internal double c_dim_metric;
        internal double d_dim_metric;
        internal double e_dim_metric;
        internal double f_dim_metric;

        internal ConcentratedConnectionPattern( int id, string gid, ConnectionFastenerModel fastener, double plyThickness, double capacityUS, double capacityCA, int plies, double minMemberDepth, double maxMemberDepth, int connectors, Plies fastenerSides, double a_dim_imperial, double b_dim_imperial, double c_dim_imperial, double d_dim_imperial, double e_dim_imperial, double f_dim_imperial, double a_dim_metric, double b_dim_metric, double c_dim_metric, double d_dim_metric, double e_dim_metric, double f_dim_metric )
        {
            this.id = id;
            // The suffix is plyThickness divided by 0.0254, rounded to two decimals. For example,
            // gid "P7" with plyThickness 0.0381 gives 1.5 and becomes "P7_1.5".
            this.gid = gid + "_" + ( Math.Round( plyThickness / 0.0254, 2 ) ).ToString();
            this.fastener = fastener;
            this.plyThickness = plyThickness;
            this.capacityUS = capacityUS;
            this.capacityCA = capacityCA;
            this.plies = plies;
            this.fastenerSides = fastenerSides;
            this.minMemberDepth = minMemberDepth;
            this.maxMemberDepth = maxMemberDepth;
            this.connectors = connectors;

            this.a_dim_imperial = a_dim_imperial;
            this.b_dim_imperial = b_dim_imperial;
            this.c_dim_imperial = c_dim_imperial;
            this.d_dim_imperial = d_dim_imperial;
            this.e_dim_imperial = e_dim_imperial;
            this.f_dim_imperial = f_dim_imperial;

            this.a_dim_metric = a_dim_metric;
            this.b_dim_metric = b_dim_metric;
            this.c_dim_metric = c_dim_metric;
            this.d_dim_metric = d_dim_metric;
            this.e_dim_metric = e_dim_metric;
            this.f_dim_metric = f_dim_metric;
        }


        public int GetConnectors() => connectors;
        /// <summary>
        /// Always returns the imperial d dimension, whatever the locale.
        /// </summary>
        public double DistanceFurthestFastener() => d_dim_imperial;

        public double CalculateCapacity( bool us )
        {
            // The result is the locale capacity times connectors times plies/(plies-1). For
            // example, capacity 100, 4 connectors and 3 plies give 100*4*1.5 = 600. The float cast
            // keeps the ratio fractional; integer division would turn 3/2 into 1.
            return ( ( us ) ? capacityUS : capacityCA ) * connectors * ( plies / (float)( plies - 1 ) );
        }
    }
}
