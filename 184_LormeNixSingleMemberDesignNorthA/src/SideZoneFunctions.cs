/*
 * Keeps loads laid along line segments and finds or removes them by matching the segment start X
 * and end X within FragmentUtility.ToleranceDistance_Feet, and can also pick the largest load. Y
 * coordinates play no part in matching.
 */
using System;
using System.Collections.Generic;

using LormeNix.Geometry;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal class LoadLineSeg
    {
        public float Load { get; set; }

        public LineSeg2D LineSeg { get; set; }

        public float LoadDurationFactor { get; set; }

        internal LoadLineSeg(LineSeg2D line, float load, float loadDurationFactor)
        {
            this.Load = load;
            this.LineSeg = line;
            this.LoadDurationFactor = loadDurationFactor;
        }

        internal LoadLineSeg(LoadLineSeg loadLine)
        {
            this.Load = loadLine.Load;
            this.LineSeg = loadLine.LineSeg;
            this.LoadDurationFactor = loadLine.LoadDurationFactor;
        }
    }

    internal class LoadLineList : List<LoadLineSeg>
    {
        public LoadLineList()
            : base()
        { 
        }

        /// <summary>
        /// Builds new LoadLineSeg objects, so changing Load or the duration factor on the copy
        /// leaves the source list's entries as they were.
        /// </summary>
        public LoadLineList(LoadLineList other)
        { 
            foreach(LoadLineSeg line in other)
            {
                this.Add(new LoadLineSeg(line.LineSeg, line.Load, line.LoadDurationFactor));
            }
        }
        
        /// <summary>
        /// Returns the first entry whose start X and end X are both within tolerance of the given
        /// segment's, or null when no entry matches.
        /// </summary>
        public LoadLineSeg this [LoadLineSeg loadLineSeg]
        {
            get
            {
                foreach (LoadLineSeg otherLoadLineSeg in this)
                {
                    if (Math.Abs(otherLoadLineSeg.LineSeg.Start.X - loadLineSeg.LineSeg.Start.X) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        if (Math.Abs(otherLoadLineSeg.LineSeg.End.X - loadLineSeg.LineSeg.End.X) < FragmentUtility.ToleranceDistance_Feet)
                        {
                            return otherLoadLineSeg;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Removes only the first matching entry and does nothing when no entry matches.
        /// </summary>
        public void Delete(LoadLineSeg loadLineSeg)
        {
            for (int i=0; i<Count; i++)
            {
                LoadLineSeg otherLoadLineSeg = this[i];

                if (Math.Abs(otherLoadLineSeg.LineSeg.Start.X - loadLineSeg.LineSeg.Start.X) < FragmentUtility.ToleranceDistance_Feet)
                {
                    if (Math.Abs(otherLoadLineSeg.LineSeg.End.X - loadLineSeg.LineSeg.End.X) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        RemoveAt(i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest signed load with its duration factor, and on a tie the earlier entry
        /// is kept. An empty list returns float.MinValue with a factor of 0.
        /// </summary>
        public float MaxLoad(out float loadDurationFactor)
        {
            float maxLoad = float.MinValue;
            loadDurationFactor = 0.0f;

            foreach (LoadLineSeg loadLineSeg in this)
            {
                if (maxLoad < loadLineSeg.Load)
                {
                    maxLoad = loadLineSeg.Load;
                    loadDurationFactor = loadLineSeg.LoadDurationFactor;
                }
            }

            return maxLoad;
        }
    }
}
