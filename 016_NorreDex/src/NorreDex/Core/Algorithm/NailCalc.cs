/*
 * Computes a per-fastener capacity value for a nail or screw from the static tmps table, keyed by
 * nail type and by a wood value that getFem derives from the material. getNailSteel and
 * getNailWood each call getFem, then scan tmps in list order for the requested nail type and
 * return at the first usable row. A row with nonzero fyb goes to calc1, which takes the smallest
 * of six closed-form values and may reduce it for short lengths. A row with zero fyb is used only
 * when its fe equals fem, and goes to calc2, which picks a tabulated value and scales it by
 * penetration. When no row matches, both entry points return 0.0.
 */
using System;
using GalraRen;

namespace NorreDex.Core.Algorithm
{


    internal class NailCalc
    {
        /// <summary>
        /// One row of tmps; its public fields are set only by the constructor in the code shown.
        /// </summary>
        class Tmp
        {
            public GalraRen.Enums.DALTATO_NAIL nailType;
            /// <summary>
            /// Compared with getFem's result (4650, 3350, 5550 or 0) to pick among rows of one nail
            /// type, and only consulted when fyb is zero.
            /// </summary>
            public uint fe;
            /// <summary>
            /// Nonzero fyb sends the row to calc1, where it is the bending value; zero sends the
            /// lookup on to the fe match and calc2.
            /// </summary>
            public uint fyb;
            /// <summary>
            /// nl and nd are stored in thousandths and divided by 1000.0 before use, so 3000
            /// becomes 3.0 and 148 becomes 0.148.
            /// </summary>
            public ushort nl;
            public ushort nd;
            /// <summary>
            /// minPen is also in thousandths; calc2 scales its value down in proportion when the
            /// penetration falls below it, and a zero minPen disables that scaling.
            /// </summary>
            public ushort minPen;
            /// <summary>
            /// calc2 takes v1 when its ls is at most 0.1026 and v2 otherwise.
            /// </summary>
            public double v1;
            public double v2;
            /// <summary>
            /// Added by calc2 to whichever of v1 or v2 it picks; only getNailWood passes it
            /// through, while getNailSteel passes 0.
            /// </summary>
            public ushort wood;
            public Tmp(
                GalraRen.Enums.DALTATO_NAIL nailType,
                uint fe,
                uint fyb,
                ushort nl,
                ushort nd,
                ushort minPen,
                double v1,
                double v2,
                ushort wood
                )
            {
                this.nailType = nailType;
                this.fe = fe;
                this.fyb = fyb;
                this.nl = nl;
                this.nd = nd;
                this.minPen = minPen;
                this.v1 = v1;
                this.v2 = v2;
                this.wood = wood;
            }
        }
        /// <summary>
        /// The first matching row wins, so the order of rows within a nail type matters. Each nail
        /// type with a nonzero fyb has exactly one row, which returns at once. Types with a zero
        /// fyb have groups of rows that differ by fe, and a lookup returns 0.0 when none of those
        /// fe values equals getFem's result.
        /// </summary>
        static System.Collections.Generic.List<Tmp> tmps = new System.Collections.Generic.List<Tmp>{
            //type, fe, fyb, nl, nd, minPen, v1, v2, wood
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_8D,      0,    90000,  3000,   148,    0,  0.000,    0.000,      0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_10D,     0,    90000,  1500,  148 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_8DXXD,   0,    90000,  3000,  148 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_10D915,  0,    90000,  1500,  148 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_10DXXD_9, 0,   90000,  2500,  148 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_12D,     0,    90000,  3500,  162 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_12DXXD,  0,    90000,  3500,  162 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_16D,     0,    90000,  2500,  162 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_16DXXD,  0,    90000,  2500,  162 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_20D,     0,    100000, 2500,  131 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_20DTAB,  0,    100000, 1500,  131 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_5D,      0,    80000,  1750,  192 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_6D,      0,    80000,  2125,  192 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_4D,      0,    70000,  2500,  250 , 	0,	0.000,	    0.000,	    0),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS6,    3350,  0,     1500,  109 , 	910,	112.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS6,    3500,  0,     1500,  109 , 	910,	112.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS6,    4650,  0,     1500,  109 , 	910,	171.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS6,    5550,  0,     1500,  109 , 	910,	171.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS52,   3350,  0,     2500,  109 , 	910,	112.00,	    0.000,	    72 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS52,   3500,  0,     2500,  109 , 	910,	112.00,	    0.000,	    72 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS52,   4650,  0,     2500,  109 , 	910,	200.00,	    0.000,	    93 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS52,   5550,  0,     2500,  109 , 	910,	200.00,	    0.000,	    93 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v50, 3350,  0,     1500,  122 , 	910,	138.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v50, 3500,  0,     1500,  122 , 	910,	138.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v50, 4650,  0,     1500,  122 , 	910,	173.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v50, 5550,  0,     1500,  122 , 	910,	173.00,	    0.000,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v8,  3350,  0,     2500,  122 , 	910,	165.00,	    0.000,	    80 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v8,  3500,  0,     2500,  122 , 	910,	165.00,	    0.000,	    80 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v8,  4650,  0,     2500,  122 , 	910,	215.00,	    0.000,	    101 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDS5v8,  5550,  0,     2500,  122 , 	910,	215.00,	    0.000,	    101 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725,  3350,  0,     1500,  237 , 	1500,	180,     	180,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725,  3500,  0,     1500,  237 , 	1500,	180,     	180,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725,  4650,  0,     1500,  237 , 	1500,	250,	    250,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725,  5550,  0,     1500,  237 , 	1500,	250,	    250,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127, 3350,  0,     1750,  237 , 	1500,	180,	    180,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127, 3500,  0,     1750,  237 , 	1500,	180,	    180,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127, 4650,  0,     1750,  237 , 	1500,	250,	    250,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127, 5550,  0,     1750,  237 , 	1500,	250,	    250,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120,  3350,  0,     2000,  237 , 	1750,	208.8,	208.8,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120,  3500,  0,     2000,  237 , 	1750,	208.8,	208.8,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120,  4650,  0,     2000,  237 , 	1750,	290,	    290,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120,  5550,  0,     2000,  237 , 	1750,	290,	    290,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526,  3350,  0,     2500,  237 , 	1750,	280.8,	302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526,  3500,  0,     2500,  237 , 	1750,	280.8,	302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526,  4650,  0,     2500,  237 , 	1750,	390,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526,  5550,  0,     2500,  237 , 	1750,	390,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30,   3350,  0,     3000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30,   3500,  0,     3000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30,   4650,  0,     3000,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30,   5550,  0,     3000,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD45,   3350,  0,     4500,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD45,   3500,  0,     4500,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD45,   4650,  0,     4500,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD45,   5550,  0,     4500,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDF60,   3350,  0,     6000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDF60,   3500,  0,     6000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDF60,   4650,  0,     6000,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDF60,   5550,  0,     6000,  237 , 	1750,	420,	    420,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD30,    3350,  0,     3500,  162 , 	10,	999,	    999,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD30,    4650,  0,     3500,  162 , 	10,	999,	    999,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD30,    5550,  0,     3500,  162 , 	10,	999,	    999,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDG38, 9999,  0,     4000,  375 , 	1000,	9999,	    9999,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDG50, 9999,  0,     5000,  625 , 	1000,	9999,	    9999,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDG22, 9999,  0,     2250,  250 , 	1000,	310,	    310,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDGF35, 3350,  0,     3500,  198 , 	3000,	385,	    0,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDGF35, 3500,  0,     3500,  198 , 	3000,	385,	    0,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDGF35, 4650,  0,     3500,  198 , 	3000,	470,	    0,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SDGF35, 5550,  0,     3500,  198 , 	3000,	560,	    0,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725SDS,  3350,  0,     1500,  237 , 	1500,	180,	    180,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725SDS,  3500,  0,     1500,  237 , 	1500,	180,	    180,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725SDS,  4650,  0,     1500,  237 , 	1500,	250,	    250,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD1725SDS,  5550,  0,     1500,  237 , 	1500,	250,	    250,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127SDS, 3350,  0,     1750,  237 , 	1500,	180,	    180,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127SDS, 3500,  0,     1750,  237 , 	1500,	180,	    180,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127SDS, 4650,  0,     1750,  237 , 	1500,	250,	    250,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_SD17127SDS, 5550,  0,     1750,  237 , 	1500,	250,	    250,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120SDS,  3350,  0,     2000,  237 , 	1750,	208.8,	208.8,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120SDS,  3500,  0,     2000,  237 , 	1750,	208.8,	208.8,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120SDS,  4650,  0,     2000,  237 , 	1750,	290,	    290,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2120SDS,  5550,  0,     2000,  237 , 	1750,	290,	    290,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526SDS,  3350,  0,     2500,  237 , 	1750,	280.8,	302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526SDS,  3500,  0,     2500,  237 , 	1750,	280.8,	302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526SDS,  4650,  0,     2500,  237 , 	1750,	390,	    420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_DO2526SDS,  5550,  0,     2500,  237 , 	1750,	390,	    420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_PNL32,  3350,  0,     3000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_PNL32,  3500,  0,     3000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_PNL32,  4650,  0,     3000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_PNL32,  5550,  0,     3000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDS,  3350,  0,     3000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDS,  3500,  0,     3000,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDS,  4650,  0,     3000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDS,  5550,  0,     3000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDSXXD,  3350,  0,     4500,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDSXXD,  3500,  0,     4500,  237 , 	1750,	302.4,	    302.4,	0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDSXXD,  4650,  0,     4500,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_THD30SDSXXD,  5550,  0,     4500,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_HDR48,  3350,  0,     6000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_HDR48,  3500,  0,     6000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_HDR48,  4650,  0,     6000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_NAIL_HDR48,  5550,  0,     6000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_SCREW_STRUCSTRONG_48_HF, 3350,  0,     6000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_SCREW_STRUCSTRONG_48, 3500,  0,     6000,  237 , 	1750,	302.4,	    302.4,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_SCREW_STRUCSTRONG_48XXD_H, 4650,  0,     6000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_SCREW_STRUCSTRONG_48XXD_DF, 5550,  0,     6000,  237 , 	1750,	420,    	420,	    0 ),
            new Tmp(GalraRen.Enums.DALTATO_NAIL.DALTATO_SCREW_STRUCSTRONG_48XXD_SP, 5550,  0,     6000,  237 , 	1750,	420,    	420,	    0 ),
        };
        /// <summary>
        /// Capacity against a steel member. The value from steelType.getThk() fills the ls slot of
        /// calc1 or calc2, and jpen, in thousandths, fills the length-limit slot. For a fyb row,
        /// fes is 2.2 times steelType.getFes() divided by loadType; for example, 50 and 1.0 give
        /// 110. flag reaches calc1 only.
        /// </summary>
        public static double getNailSteel(
            GalraRen.Enums.DALTATO_NAIL nailType,
            global::NorreDex.Core.Models.Stirrup steelType,
            SSTHGR_MATL woodType,
            ushort jpen,
            double loadType,
            ushort flag)
        {
            // fem is the key used for the fe match; it is 0 for any material that getFem does not
            // recognise.
            var fem = getFem(woodType);
            var ts = steelType.getThk();
            foreach (var tmp in tmps)
            {
                if (tmp.nailType != nailType)
                {
                    // Rows of other nail types are skipped; rows of the requested type are tried
                    // in list order.
                    continue;
                }
                // A fyb row returns right away, whatever fem is.
                if (tmp.fyb != 0)
                {
                    double fes = 2.2 * steelType.getFes() / loadType;
                    // Argument order matters: jpen / 1000.0 fills calc1's hdrx slot and ts fills
                    // its ls slot.
                    return calc1(tmp.nl / 1000.0, tmp.nd / 1000.0, tmp.fyb, fem, fes, jpen / 1000.0, ts, flag);
                }
                // For zero-fyb rows the loop keeps going until fe equals fem; for example,
                // DALTATO_NAIL_SDS6 with fem 4650 stops at the third SDS6 row, with v1 171.
                if (tmp.fe == fem)
                {
                    // ts picks v1 or v2 inside calc2, jpen / 1000.0 is compared with minPen, and
                    // the wood term is 0 here.
                    return calc2(ts, jpen / 1000.0, tmp.minPen / 1000.0, tmp.v1, tmp.v2, 0);
                }
            }
            // Reached when nailType has no row in tmps, or when none of its zero-fyb rows has fe
            // equal to fem.
            return 0.0;
        }
        /// <summary>
        /// Capacity for a wood-to-wood joint: calc1 gets the same fem for both material values,
        /// hdrx in thousandths divided by 0.707 becomes the length limit, and ls is the shorter of
        /// the nail length and jpen.
        /// </summary>
        public static double getNailWood(
            GalraRen.Enums.DALTATO_NAIL nailType,
            global::NorreDex.Core.Models.Stirrup.Stirrup_E steelType,
            SSTHGR_MATL woodType,
            ushort jpen,
            ushort hdrx,
            ushort flag)
        {
            // For example, hdrx 1500 gives 1.5 / 0.707 ≈ 2.122.
            var fes = hdrx / 1000.0 / 0.707;
            var fem = getFem(woodType);
            foreach (var tmp in tmps)
            {
                if (tmp.nailType != nailType)
                    continue;
                // ls is clamped to the fastener length: nl 3000 with jpen 1750 gives 1.75, while
                // jpen 4000 gives 3.0.
                var ls = Math.Min(tmp.nl, jpen) / 1000.0;
                if (tmp.fyb != 0)
                {
                    // fem is passed as both material values, so rem inside calc1 is 1.
                    return calc1(tmp.nl / 1000.0, tmp.nd / 1000.0, tmp.fyb, fem, fem, fes, ls, flag);
                }
                if (tmp.fe == fem)
                {
                    // The scaled hdrx held in fes is what calc2 compares with minPen, and tmp.wood
                    // is added, unlike in getNailSteel; for example, DALTATO_NAIL_SDS52 at fem
                    // 4650 with ls above 0.1026 gives v2 0 plus wood 93, which is 93.
                    return calc2(ls, fes, tmp.minPen / 1000.0, tmp.v1, tmp.v2, tmp.wood);
                }
            }
            return 0.0;
        }
        /// <summary>
        /// Maps a material to the fe key used in tmps. df is tested first, and hf and spf both give
        /// 3350. A material that none of the four helpers accepts gives 0, which equals no fe among
        /// the zero-fyb rows.
        /// </summary>
        static int getFem(SSTHGR_MATL type)
        {
            if (df(type)) return 4650;
            else if (hf(type)) return 3350;
            else if (sp(type)) return 5550;
            else if (spf(type)) return 3350;
            return 0;
        }
        /// <summary>
        /// True only for the 14 listed materials; every other value falls to default.
        /// </summary>
        static bool df(SSTHGR_MATL wd)
        {
            switch (wd)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF:
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF:
                case SSTHGR_MATL.SSTHGR_MATL_LSL:
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP:
                case SSTHGR_MATL.SSTHGR_MATL_PSL:
                case SSTHGR_MATL.SSTHGR_MATL_TLDF:
                case SSTHGR_MATL.SSTHGR_MATL_FTDF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Public, unlike df and spf; true only for the sawn and truss HF values.
        /// </summary>
        public static bool hf(SSTHGR_MATL wd)
        {
            if (wd == SSTHGR_MATL.SSTHGR_MATL_SAWN_HF || wd == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Public; true only for the sawn and truss SP values.
        /// </summary>
        public static bool sp(SSTHGR_MATL wd)
        {
            if (wd == SSTHGR_MATL.SSTHGR_MATL_SAWN_SP || wd == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only for the six listed materials; getFem checks it after df, hf and sp.
        /// </summary>
        static bool spf(SSTHGR_MATL wd)
        {
            switch (wd)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TLSF:
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns the smallest of six candidate values built from nd, fyb, fem, fes and the two
        /// lengths x and ls, then reduces it when nl - ls is short, unless flag is set. A zero fes
        /// or ls returns 0.0 before either is used as a divisor.
        /// </summary>
        static double calc1(double nl, double nd,
            double fyb, double fem, double fes,
            double hdrx, double ls, ushort flag)
        {
            if (fes == 0.0 || ls == 0.0)
                return 0.0;
            double x = 0;
            // x is nl - ls capped at hdrx, and one more diameter is taken off when that remainder
            // is under 10 diameters. For example, with nl 3.0, nd 0.148 and ls 1.5, the remainder
            // 1.5 is not under 1.48, so x = min(hdrx, 1.5).
            if (nl - ls < 10.0 * nd)
            {
                x = Math.Min(hdrx, nl - ls - nd);
            }
            else
            {
                x = Math.Min(hdrx, nl - ls);
            }
            // When the length is under 6 diameters, the capacity is zero. The 0.00001 tolerance
            // lets exactly 6 * nd pass despite rounding.
            if (x <= 6.0 * nd - 0.00001)
                return 0.0;
            // rem is the ratio of the two material values; it is 1 when called from getNailWood.
            var rem = fem / fes;

            // The divisors keep 9999 when nd is above 0.25, for example 0.375, so every candidate
            // is then divided by 9999.
            double Rv1 = 9999;
            double Rv2 = 9999;
            double Rv3 = 9999;

            // nd 0.148 gives 2.2; nd 0.192 gives 10 × 0.192 + 0.5 = 2.42; exactly 0.25, which 250
            // / 1000.0 gives exactly, gives (2.5 + 0.5) × 1.25 = 3.75.
            if (nd <= 0.17)
            {
                Rv1 = Rv2 = Rv3 = 2.2;
            }
            else if (nd > 0.17 && nd < 0.25)
            {
                Rv1 = Rv2 = Rv3 = 10.0 * nd + 0.5;
            }
            else if (nd == 0.25)
            {
                Rv1 = Rv2 = Rv3 = (10.0 * nd + 0.5) * 1.25;
            }
            // ls is nonzero here because of the first check, so x / ls is defined.
            var rLsHdrx = x / ls;
            var rKk = (Math.Sqrt(rem + 2.0 * rem * rem * (1 + rLsHdrx + rLsHdrx * rLsHdrx) + rLsHdrx * rLsHdrx * rem * rem * rem)
                - rem * (1 + rLsHdrx)) / (1 + rem);

            // x exceeds about 6 × nd at this point, so the x * x divisor in rl is positive.
            var rl = -1 + Math.Sqrt(2 * (1 + rem) + 2 * fyb * (1 + 2.0 * rem) * nd * nd / (3 * fem * x * x));
            var rc = -1 + Math.Sqrt(2 * (1 + rem) / rem + 2 * fyb * (2 + rem) * nd * nd / (3 * fem * ls * ls));

            // Lv1 scales with x and fem, Lv2 and Lv3 with ls and fes, Lv4 with x, and Lv5 with ls
            // and fem; Lv6 depends on neither length, and each is divided by the Rv chosen above.
            double Lv1 = nd * x * fem / Rv1;
            double Lv2 = nd * ls * fes / Rv1;
            double Lv3 = rKk * nd * ls * fes / Rv2;
            double Lv4 = rl * nd * x * fem / (1 + 2 * rem) / Rv3;
            double Lv5 = rc * nd * ls * fem / (2 + rem) / Rv3;
            double Lv6 = nd * nd / Rv3 * Math.Sqrt(2 * fem * fyb / (3 * (1 + rem)));

            // The nesting of Math.Min does not affect which of Lv1 to Lv6 is returned.
            double result = Math.Min(
                                Math.Min(Lv5, Lv6),
                                Math.Min(
                                    Math.Min(Lv1, Lv2),
                                    Math.Min(Lv3, Lv4)
                                    )
                                );

            // A nonzero flag returns the minimum without the short-length reduction below.
            if (flag != 0)
            {
                return result;
            }
            // The reduction is linear in nl - ls, not in x: nl 3.0, ls 1.5 and nd 0.148 give 1.5 /
            // 1.776 ≈ 0.845 of the result.
            if (nl - ls < 12.0 * nd)
            {
                result *= (nl - ls) / (12.0 * nd);
            }
            return result;
        }
        /// <summary>
        /// Tabulated path: takes v1 or v2 according to ls, adds wood, then scales by hdrx / minPen
        /// when hdrx is below minPen. Since hdrx is never negative from the two callers, that
        /// factor lies between 0 and 1, so the value is never raised.
        /// </summary>
        static double calc2(double ls, double hdrx, double minPen,
            double v1, double v2, double wood)
        {
            double retVal = 0.0;
            // The boundary is inclusive: ls of exactly 0.1026 takes v1.
            if (ls <= 0.1026)
            {
                retVal = v1;
            }
            else
            {
                retVal = v2;
            }
            retVal += wood;

            // For example, v1 171, minPen 0.910 and hdrx 0.700 give 171 × 0.700 / 0.910 ≈ 131.5. A
            // zero retVal or a zero minPen skips the scaling, and the zero-minPen check also keeps
            // the division from having a zero divisor.
            if (retVal != 0 && minPen != 0 && hdrx < minPen)
            {
                retVal *= hdrx / minPen;
            }
            return retVal;
        }
    }
}
