using System;

namespace ColumnCapAPI
{
    /// <summary>
    /// Cap record in its app shape: rotation is a bool and handing an enum, where the DTO sends an
    /// int and a string.
    /// </summary>
    [Serializable]
    public  class ColumnCapModel
    {
        [Serializable]
         public enum CapTypeEnum : int
        {
            End_Cap = 0, //One main beam, one side beam, one column
            Mid_Cap = 1,    //One main beam, two side beams, one column
            L_Cap = 2,      //One main beam, one side beam, one column. Beams at 90 degrees
            T_Cap = 3,
            Cross_Cap = 4,
        }

        [Serializable]
        public enum HandingSide
        {
            NA,
            Left,
            Right,
            Both
        }

        /// <summary>
        /// Seat lengths start at 0. The nested capacity, install and geometry models stay null
        /// until set.
        /// </summary>
        public ColumnCapModel()
        {
            MainSeatLength = 0;
            SideSeatLength = 0;
        }

        // Column cap parameters
        public CapTypeEnum CapStyle { get; set; }
        public string Sku { get; set; }

        public string Series { get; set; }

        public bool AllowRotation { get; set; }

        public HandingSide Handing { get; set; }
        public string CorrosionResistance { get; set; }
        public double MainSeatLength { get; set; }
        public double SideSeatLength { get; set; }
        public CapacityModel Capacities { get; set; }
        public InstallationModel Installation { get; set; }
        public GeometryModel GeometryRestrictions { get; set; }

        [Serializable]
        public class CapacityModel
        {
            public ColumnModel Column { get; set; }
            public BeamModel MainBeam { get; set; }
            public BeamModel SideBeam { get; set; }

            [Serializable]
            public class ColumnModel
            {
                public double TotalUplift { get; set; }
                public double TotalDownload { get; set; }
                public double LateralLoads { get; set; }
            }

            [Serializable]
            public class BeamModel
            {
                public double Uplift { get; set; }
                public double Download { get; set; }
            }
        }

        [Serializable]
        public class InstallationModel
        {
            public string FasteningMethod { get; set; }
            public double InstalledCost { get; set; }
        }

        [Serializable]
        public class GeometryModel
        {
            public ColumnModel Column { get; set; }
            public BeamModel MainBeam { get; set; }
            public BeamModel SideBeam1 { get; set; }
            public BeamModel SideBeam2 { get; set; }

            /// <summary>
            /// One size limit with a target, minimum and maximum.
            /// </summary>
            [Serializable]
            public class Dimension
            {
                /// <summary>
                /// Same units as the values compared; 0.001 lets small floating error still match.
                /// </summary>
                const double Tolerance = 0.001;

                public double Target { get; set; }
                public double Min { get; set; }
                public double Max { get; set; }

                public Dimension(double target, double min, double max)
                {
                    Target = target;
                    Min = min;
                    Max = max;
                }

                /// <summary>
                /// When set, Max bounds the value from above, so any value from Min to Max passes. A
                /// Target of 0 with a Min set also takes any value from Min up to Max, if set.
                /// </summary>
                public bool IsValid(double value)
                {
                    // If all values are zero, treat as valid (no constraint specified)
                    if (Target == 0 && Min == 0 && Max == 0)
                        return true;

                    // If value matches Target, always allow it
                    if (Math.Abs(value - Target) <= Tolerance)
                        return true;

                    // If Min/Max are unset but Target is set, constrain to Target only
                    if (Min == 0 && Max == 0 && Target != 0)
                        return false;

                    // If Min is set, value must be >= Min
                    if (Min > 0 && value + Tolerance < Min)
                        return false;

                    // If Max is set, value must be <= Max
                    if (Max > 0 && value - Tolerance > Max)
                        return false;

                    return true;
                }
            }

            [Serializable]
            public class ColumnModel
            {
                public Dimension Width { get; set; }
                public Dimension Depth { get; set; }
            }

            [Serializable]
            public class BeamModel
            {
                public Dimension Height { get; set; }
                public Dimension Width { get; set; }
            }
        }
    }
}
