/*
 * Turns the dead, live, roof live, snow and R components of a load into a set of factored load
 * combinations for the design code stored by Init, each paired with a load-duration value. It then
 * returns the single combination whose value divided by its dol is largest. Init must run first,
 * because GetFactoredLoad reads only the code, the locale flag and the five durations it stores.
 * Every combination is wrapped by AddFactoredDOL, which passes the locale flag into each
 * FactoredDOL. Which combinations are built, and with which factors, depends on the code and, for
 * one group of codes, on whether the member is a column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlveRen;
using QualaRio.Utils;
using QualaRio.Interfaces;

namespace QualaRio.Connections
{
    internal class FactoredDOLCalculator
    {
        /// <summary>
        /// Design code set by Init; it decides which combination branch GetFactoredLoad runs.
        /// </summary>
        AnalysisProblems.DesignMethodologyEnum code { get; set; }
        /// <summary>
        /// Locale flag derived from the code in Init and handed to every FactoredDOL built here.
        /// </summary>
        bool isUS { get; set; }

        //int DOL
        int deadDuration { get; set; }
        /// <summary>
        /// Durations set by Init. GetFactoredLoad pairs each combination with one of them, chosen
        /// by the short-term load it contains (wind, then snow, roof live or live), or with the
        /// dead duration for dead load alone.
        /// </summary>
        int liveDuration { get; set; }
        int snowDuration { get; set; }
        int windDuration { get; set; }
        int roofDuration { get; set; }

        /// <summary>
        /// Must be called before GetFactoredLoad. The arguments map in order: dd to dead, ld to
        /// live, sd to snow, wd to wind and rd to roof. Calling it again replaces all of them.
        /// </summary>
        internal void Init(AnalysisProblems.DesignMethodologyEnum code, int dd, int ld, int sd, int wd, int rd)
        {
            this.code = code;
            isUS = LocaleUtils.IsUS(code);

            deadDuration = dd;
            liveDuration = ld;
            snowDuration = sd;
            windDuration = wd;
            roofDuration = rd;
        }

        /// <summary>
        /// Builds every combination for the stored code and returns the governing one. isColumn
        /// changes factors only in the NDS_SD_US / WSD / NBC branch. If the code matches none of
        /// the branches, the list stays empty and First throws InvalidOperationException.
        /// </summary>
        internal FactoredDOL GetFactoredLoad(ILoad load, bool isColumn)
        {
            // Only magnitudes are used: Math.Abs drops the sign, so a component of -5 adds the
            // same as +5 to every combination.
            var d = Math.Abs(LoadUtils.GetComponentValue(load, LoadComponentTypeEnum.DEADLOAD));
            var l = Math.Abs(LoadUtils.GetComponentValue(load, LoadComponentTypeEnum.LIVELOAD));
            var lr = Math.Abs(LoadUtils.GetComponentValue(load, LoadComponentTypeEnum.ROOFLIVELOAD));
            var s = Math.Abs(LoadUtils.GetComponentValue(load, LoadComponentTypeEnum.SNOWLOAD));
            // R is the term the combination comments call W, and every combination tagged with
            // daysW carries it.
            var r = Math.Abs(LoadUtils.GetComponentValue(load, LoadComponentTypeEnum.R));

            var daysD = deadDuration;
            var daysL = liveDuration;
            var daysS = snowDuration;
            var daysW = windDuration;
            var daysR = roofDuration;

            List<FactoredDOL> factoredDol = new List<FactoredDOL>();

            // Single loads use a factor of 1.0 and each extra load 0.75, and .6D+W lowers dead to
            // 0.6. Example: d=10, l=20, s=8 gives D+L = 30 and D+L+S = 10 + 15 + 6 = 31.
            if (code == AnalysisProblems.DesignMethodologyEnum.NDS_ASD_US)
            {
                var dd = 1.0;
                var dnot = 0.6;
                var dL = 1.0;
                var dNotL = 0.75;
                var dLr = 1.0;
                var dNotLr = 0.75;
                var dS = 1.0;
                var dNotS = 0.75;
                var dR = 1.0;
                var dNotR = 0.75;

                //D
                factoredDol.Add(AddFactoredDOL(daysD, d * dd));
                //D+L
                factoredDol.Add(AddFactoredDOL(daysL, d * dd + l * dL));
                //D+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + lr * dLr));
                //D+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + s * dS));
                //D+L+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + l * dNotL + lr * dNotLr));
                //D+L+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + l * dNotL + s * dNotS));
                //D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + r * dR));
                //D+.75L+.75Lr+.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * dNotR + lr * dNotLr));
                //D+.75L+.75S+0.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * dNotR + s * dNotS));
                //.6D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dnot + r * dR));
            }
            else if (code == AnalysisProblems.DesignMethodologyEnum.NDS_SD_US ||
                    code == AnalysisProblems.DesignMethodologyEnum.NDS_WSD_US ||
                    code == AnalysisProblems.DesignMethodologyEnum.ASCE16_WSD_US ||
                    code == AnalysisProblems.DesignMethodologyEnum.IBC_WSD_US ||
                    code == AnalysisProblems.DesignMethodologyEnum.NBC)
            {
                // Columns scale wind by 0.7 here. That gives 0.6 × 0.7 = 0.42 on R in D+W and
                // .6D+W, and 0.75 × 0.42 = 0.315 in the two three-load wind cases. Other members
                // get 0.6 and 0.45.
                var dW = isColumn ? 0.7 : 1.0;
                var dd = 1.0;
                var dnot = 0.6;
                var dL = 1.0;
                var dNotL = 0.75;
                var dLr = 1.0;
                var dNotLr = 0.75;
                var dS = 1.0;
                var dNotS = 0.75;

                // The 0.6 factor goes onto R even in D+W, where dead stays at 1.0. Example for a
                // column with d=10, r=20: D+W = 10 + 8.4 = 18.4, and .6D+W = 6 + 8.4 = 14.4.
                var comb_dnot = dnot * dW;
                // Applied to R in the two three-load wind cases; S there keeps its own 0.75.
                var comb_dNotS_dd = dNotS * comb_dnot;

                //D
                factoredDol.Add(AddFactoredDOL(daysD, d * dd));
                //D+L
                factoredDol.Add(AddFactoredDOL(daysL, d * dd + l * dL));
                //D+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + lr * dLr));
                //D+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + s * dS));
                //D+L+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + l * dNotL + lr * dNotLr));
                //D+L+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + l * dNotL + s * dNotS));
                //D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + r * comb_dnot));
                //D+.75L+.75Lr+.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * comb_dNotS_dd + lr * dNotLr));
                //D+.75L+.75S+0.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * comb_dNotS_dd + s * dNotS));
                //.6D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dnot + r * comb_dnot));
            }
            else if (code == AnalysisProblems.DesignMethodologyEnum.NDS_CD_US ||
                code == AnalysisProblems.DesignMethodologyEnum.NDS_LRFD_US ||
                code == AnalysisProblems.DesignMethodologyEnum.ASCE16_LRFD_US ||
                code == AnalysisProblems.DesignMethodologyEnum.IBC_LRFD_US
                )
            {
                // Same factors and same ten combinations as the NDS_ASD_US branch; isColumn has no
                // effect here.
                var dd = 1.0;
                var dnot = 0.6;
                var dL = 1.0;
                var dNotL = 0.75;
                var dLr = 1.0;
                var dNotLr = 0.75;
                var dS = 1.0;
                var dNotS = 0.75;
                var dR = 1.0;
                var dNotR = 0.75;

                //D
                factoredDol.Add(AddFactoredDOL(daysD, d * dd));
                //D+L
                factoredDol.Add(AddFactoredDOL(daysL, d * dd + l * dL));
                //D+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + lr * dLr));
                //D+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + s * dS));
                //D+L+Lr
                factoredDol.Add(AddFactoredDOL(daysR, d * dd + l * dNotL + lr * dNotLr));
                //D+L+S
                factoredDol.Add(AddFactoredDOL(daysS, d * dd + l * dNotL + s * dNotS));
                //D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + r * dR));
                //D+.75L+.75Lr+.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * dNotR + lr * dNotLr));
                //D+.75L+.75S+0.75W
                factoredDol.Add(AddFactoredDOL(daysW, d * dd + l * dNotL + r * dNotR + s * dNotS));
                //.6D+W
                factoredDol.Add(AddFactoredDOL(daysW, d * dnot + r * dR));
            }
            else if (code == AnalysisProblems.DesignMethodologyEnum.FBC)
            {
                // Nineteen combinations: a lone 1.4D, then each case written once with 1.25 dead
                // and once with 0.9 dead. Lr is not used in this branch or in the two below. A
                // case takes daysW if it has R, otherwise daysS if it has S, otherwise daysL.
                // Example: d=10, l=20, s=8 gives 12.5 + 30 + 4 = 46.5 for the first snow case.
                factoredDol.Add(AddFactoredDOL(daysD, d * 1.4));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 1.5 + s * 0.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 1.5 + s * 0.5));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysL, d * 1.25 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysL, d * 0.9 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 0.5 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 0.5 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + r * 1.4));
            }
            else if (code == AnalysisProblems.DesignMethodologyEnum.TDJ || code == AnalysisProblems.DesignMethodologyEnum.SBC)
            {
                // Same layout as FBC. Only two factors differ: S beside 1.5L is 1.0 instead of
                // 0.5, and L beside 1.5S is 1.0 instead of 0.5.
                factoredDol.Add(AddFactoredDOL(daysD, d * 1.4));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 1.5 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 1.5 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysL, d * 1.25 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysL, d * 0.9 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 1.0 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 1.0 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 1.5 + r * 0.4));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + s * 1.5));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 0.5 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + r * 1.4));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + r * 1.4));
            }
            else if (code == AnalysisProblems.DesignMethodologyEnum.PBC)
            {
                // Same layout with lower factors. R takes 0.3 where the other two use 0.4, and 1.0
                // where they use 1.4. S takes 0.7 beside 1.5L, 1.0 where they use 1.5, and 0.35
                // beside full R.
                factoredDol.Add(AddFactoredDOL(daysD, d * 1.4));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 1.5 + s * 0.7));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 1.5 + s * 0.7));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 1.5 + r * 0.3));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 1.5 + r * 0.3));
                factoredDol.Add(AddFactoredDOL(daysL, d * 1.25 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysL, d * 0.9 + l * 1.5));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + l * 1.0 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + l * 1.0 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 1.0 + r * 0.3));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 1.0 + r * 0.3));
                factoredDol.Add(AddFactoredDOL(daysS, d * 1.25 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysS, d * 0.9 + s * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + l * 0.5 + r * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + l * 0.5 + r * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + s * 0.35 + r * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + s * 0.35 + r * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 1.25 + r * 1.0));
                factoredDol.Add(AddFactoredDOL(daysW, d * 0.9 + r * 1.0));
            }

            // Picks the combination with the highest value / dol ratio. On a tie, the
            // earliest-added one wins, because First scans in list order. The maximum is
            // recomputed for each element tested.
            return factoredDol.First(y => y.value / y.dol == factoredDol.Max(x => x.value / x.dol));
        }

        /// <summary>
        /// Wrapper so every result carries the isUS flag stored by Init.
        /// </summary>
        FactoredDOL AddFactoredDOL(double indol, double invalue)
        {
            return new FactoredDOL(indol, invalue, isUS);
        }
    }

}
