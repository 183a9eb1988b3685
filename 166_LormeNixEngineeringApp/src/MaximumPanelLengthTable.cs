/*
 * Maps a member's manufactured cross-section dimension, in inches, to a maximum panel length for
 * each of three panel types. The table is a sorted list keyed by dimension limits, each row
 * holding three lengths; Initialize fills the standard rows and clears IsInitialized.
 * MaximumPanelLength picks a row by dimension and a column by panel type, while Clone and Copy
 * duplicate every row array so copies can be edited independently.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;

namespace LormeNix.EngineeringApp
{
    public sealed class MaximumPanelLengthTable
    {
        #region Variables

        private bool isInitialized;
        private SortedList<float, float[]> maximumPanelLengthTable;

        #endregion

        #region Properties

        public bool IsInitialized
        {
            get { return isInitialized; }
            set { isInitialized = value; }
        }

        public SortedList<float, float[]> Table
        {
            get { return maximumPanelLengthTable; }
            set { maximumPanelLengthTable = value; }
        }
        #endregion

        #region Constructor
        public MaximumPanelLengthTable()
        {
            Initialize();
        }
        #endregion

        #region Methods

        public object Clone()
        {
            var newTable = (MaximumPanelLengthTable) MemberwiseClone();
            newTable.Table = new SortedList<float, float[]>();

            foreach (var dimensionSet in Table)
            {
                // ToArray gives each row its own array; MemberwiseClone alone would leave the
                // clone sharing the source's SortedList and arrays.
                newTable.Table.Add(dimensionSet.Key, dimensionSet.Value.ToArray());
            }
            return newTable;
        }

        public void Copy(MaximumPanelLengthTable from)
        {
            if (from == null || ReferenceEquals(this, from)) { return; }

            IsInitialized =         from.IsInitialized;

            // Builds new row arrays instead of adopting from.Table, so later edits on either side
            // stay separate.
            maximumPanelLengthTable = new SortedList<float, float[]>();

            foreach (var dimensionSet in from.Table)
            {
                maximumPanelLengthTable.Add(dimensionSet.Key, dimensionSet.Value.ToArray());
            }
        }

        /// <summary>
        /// Populate the table in Inches.
        /// </summary>
        public void Initialize()
        {
            isInitialized = false;
            maximumPanelLengthTable = new SortedList<float, float[]>();
            // SortedList keeps the keys ascending and rejects duplicates; each row needs at least
            // three entries because lookups index up to column 2, and the 999 row catches every
            // larger dimension.
            maximumPanelLengthTable.Add(1.24f, new[] { 32.0f,  36.0f,  48.0f });
            maximumPanelLengthTable.Add(1.49f, new[] { 36.0f,  48.0f,  60.0f });
            maximumPanelLengthTable.Add(2.49f, new[] { 48.0f,  65.0f,  72.0f });
            maximumPanelLengthTable.Add(3.49f, new[] { 72.0f,  96.0f, 120.0f });
            maximumPanelLengthTable.Add(4.49f, new[] {108.0f, 144.0f, 168.0f });
            maximumPanelLengthTable.Add(5.49f, new[] {126.0f, 156.0f, 192.0f });
            maximumPanelLengthTable.Add(7.24f, new[] {144.0f, 180.0f, 216.0f });
            maximumPanelLengthTable.Add(9.24f, new[] {168.0f, 216.0f, 240.0f });
            maximumPanelLengthTable.Add(11.24f, new[] { 192.0f, 244.0f, 244.0f });
            maximumPanelLengthTable.Add(999f, new[] { 244.0f, 244.0f, 244.0f });
        }

        /// <summary>
        /// Return the maximum panel length based on the maximumPanelLengthTable and the member's depth.
        /// </summary>
        public float MaximumPanelLength(Member member, int panelType)
        {
            float matchingDimension = 999f;
            float panelLength = 244.0f;

            // Column 0 serves panel type 1 and any value other than 2 or 3.
            int panelLengthTableIndex = 0;
            
            if (panelType == 3)
            {
                panelLengthTableIndex = 2;
            }
            else if (panelType == 2)
            {
                panelLengthTableIndex = 1;
            }

            var material = (IMemberMaterial) member.Material;
            if (material != null)
            {
                // On-flat members are measured by width, others by depth; a material that is not
                // IHasManufactureDimensions makes the cast throw InvalidCastException.
                float materialDimension = member.IsOnFlat ? ((IHasManufactureDimensions) material).ManufactureWidth : ((IHasManufactureDimensions) material).ManufactureDepth;

                if (maximumPanelLengthTable != null)
                {
                    var lengths = maximumPanelLengthTable.Keys;

                    if (lengths.Count > 0)
                    {
                        // The first key strictly greater than the dimension wins, or the last key
                        // if none is. For depth 3.5 with panelType 2, keys up to 3.49 are passed,
                        // 4.49 matches and the result is 144; a depth of exactly 3.49 also moves
                        // on to 4.49.
                        foreach (float length in lengths)
                        {
                            matchingDimension = length;
                            if (matchingDimension > materialDimension)
                            {
                                break;
                            }
                        }

                        panelLength = maximumPanelLengthTable[matchingDimension][panelLengthTableIndex];
                    }
                }
            }
            // A null material, null table or empty table falls back to 244.
            return panelLength;
        }
        #endregion
    }
}
