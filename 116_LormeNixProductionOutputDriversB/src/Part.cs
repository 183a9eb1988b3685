/*
 * Describes one part to be produced: its size, quantities, grade, profile, free-form user
 * attributes and the list of operations to run on it. Flag fields record which optional values
 * count as given; the constructor clears them and two Enable methods switch them on in groups.
 * SortOperations orders the Operations list in place by each operation's position along the part,
 * read through GetOperationOffset, with tie-breaking rules for saw cuts and for operations of
 * different types. Offsets are parsed from strings, so the sort depends on those strings being
 * valid numbers.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Part
    {
        private const bool enableInternals = false;

        /// <summary>
        /// Flags saying whether the optional fields they name are given; all start false.
        /// </summary>
        public bool FinishedQuantitySpecified;
        public bool ValidLSpecified;
        public bool JobNameSpecified;
        public bool ChordHeightSpecified;
        public bool WebWidthSpecified;

        public Part()
        {
            this.Operations = new List<Operation>();

            FinishedQuantitySpecified = false;
            ValidLSpecified = false;
            JobNameSpecified = false;
            ChordHeightSpecified = false;
            WebWidthSpecified = false;
        }

        /// <summary>
        /// Turns on the three flags for FinishedQuantity, ValidL and JobName together; there is no
        /// method to turn them off again.
        /// </summary>
        public void EnableConditionalFields()
        {
            FinishedQuantitySpecified = true;
            ValidLSpecified = true;
            JobNameSpecified = true;
        }

        /// <summary>
        /// Turns on the ChordHeight and WebWidth flags as a pair; like EnableConditionalFields it
        /// only ever sets true.
        /// </summary>
        public void EnableIBeamFields()
        {
            ChordHeightSpecified = true;
            WebWidthSpecified = true;
        }

        public string Name
        {
            get;
            set;
        }

        public int PartId
        {
            get;
            set;
        }

        public string Width
        {
            get;
            set;
        }

        public string Height
        {
            get;
            set;
        }

        public string Length
        {
            get;
            set;
        }

        public int ReqQuantity
        {
            get;
            set;
        }

        public EnumDimensionProfile Dimension
        {
            get;
            set;
        }

        public string Unit
        {
            get;
            set;
        }

        public string Grade
        {
            get;
            set;
        }

        public string Profile
        {
            get;
            set;
        }

        public string ChordHeight
        {
            get;
            set;
        }

        public string WebWidth
        {
            get;
            set;
        }

        public string Truss
        {
            get;
            set;
        }

        public string Comments
        {
            get;
            set;
        }

        public string User_Attribut_1
        {
            get;
            set;
        }

        public string User_Attribut_2
        {
            get;
            set;
        }

        public string User_Attribut_3
        {
            get;
            set;
        }

        public string User_Attribut_4
        {
            get;
            set;
        }

        public string User_Attribut_5
        {
            get;
            set;
        }

        public string LevelName
        {
            get;
            set;
        }

        public string ParentCassette
        {
            get;
            set;
        }

        public bool GetsComments
        {
            get;
            set;
        }

        public int FinishedQuantity
        {
            get;
            set;
        }

        public bool ValidL
        {
            get;
            set;
        }

        public string JobName
        {
            get;
            set;
        }

        /// <summary>
        /// Created empty by the constructor; the setter allows null, in which case SortOperations
        /// throws.
        /// </summary>
        public List<Operation> Operations
        {
            get;
            set;
        }

        /// <summary>
        /// Sorts in place with List.Sort, which is not stable, so operations the comparison calls
        /// equal may end in any order.
        /// </summary>
        public void SortOperations()
        {
            if (this.Operations.Count > 0)
            {
                this.Operations.Sort(delegate(Operation o1, Operation o2)
                {
                    Type o1Type = o1.GetType();
                    Type o2Type = o2.GetType();

                    // Primary key is the offset along the part, ascending; for example LengthMeas
                    // 250 sorts before 1200, and types GetOperationOffset does not know sit at 0.
                    float o1LengthMeas = GetOperationOffset(o1);
                    float o2LengthMeas = GetOperationOffset(o2);
                    int offsetComparison = o1LengthMeas.CompareTo(o2LengthMeas);

                    // Tie-breaks apply only between two saw cuts at the same offset; other pairs
                    // of the same type with equal offsets compare as equal.
                    if (o1Type.Equals(o2Type))
                    {
                        if (o1 is SawCut && offsetComparison == 0)
                        {
                            SawCut o1SawCut = o1 as SawCut;
                            SawCut o2SawCut = o2 as SawCut;
                            // The negation makes orientation descending, so the cut whose enum
                            // value is higher comes first; then Bevel ascending, then Angle
                            // ascending, each parsed as float.
                            offsetComparison = -(o1SawCut.Orientation.CompareTo(o2SawCut.Orientation));
                            if (offsetComparison == 0)
                            {
                                o1LengthMeas = float.Parse(o1SawCut.Bevel);
                                o2LengthMeas = float.Parse(o2SawCut.Bevel);
                                offsetComparison = o1LengthMeas.CompareTo(o2LengthMeas);
                                if (offsetComparison == 0)
                                {
                                    o1LengthMeas = float.Parse(o1SawCut.Angle);
                                    o2LengthMeas = float.Parse(o2SawCut.Angle);
                                    offsetComparison = o1LengthMeas.CompareTo(o2LengthMeas);
                                }
                            }
                        }
                    }
                    else if (offsetComparison == 0)
                    {
                        // Different types at the same offset are ordered by class name with
                        // string.CompareTo, which is culture-sensitive; a Drilling and a SawCut
                        // both at 100 put Drilling first.
                        offsetComparison = o1Type.Name.CompareTo(o2Type.Name);
                    }

                    return offsetComparison;
                });
            }
        }

        /// <summary>
        /// Returns the LengthMeas of the operation types listed here, parsed with float.Parse in
        /// the current culture, and 0 for any other type, such as Housing, Marking or RidgeLap; a
        /// null or non-numeric LengthMeas throws and aborts the sort.
        /// </summary>
        private float GetOperationOffset(Operation o)
        {
            if (o is SawCut)
            {
                return float.Parse(((SawCut)o).LengthMeas);
            }
            if (o is Drilling)
            {
                return float.Parse(((Drilling)o).LengthMeas);
            }
            if (o is Lap)
            {
                return float.Parse(((Lap)o).LengthMeas);
            }
            if (o is Contour)
            {
                return float.Parse(((Contour)o).LengthMeas);
            }
            if (o is TextOutput)
            {
                return float.Parse(((TextOutput)o).LengthMeas);
            }
            if (o is ValleyRafterBirdsMouth)
            {
                return float.Parse(((ValleyRafterBirdsMouth)o).LengthMeas);
            }
            if (o is SlopingBirdsMouth)
            {
                return float.Parse(((SlopingBirdsMouth)o).LengthMeas);
            }
            if (o is BirdsMouth)
            {
                return float.Parse(((BirdsMouth)o).LengthMeas);
            }
            if (o is HipRafterBirdsMouth)
            {
                return float.Parse(((HipRafterBirdsMouth)o).LengthMeas);
            }
            return 0;
        }
    }
}
