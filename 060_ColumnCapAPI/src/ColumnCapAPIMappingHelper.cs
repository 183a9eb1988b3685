/*
 * Rewrites the width and depth of every member in a cloned ColumnCapInputModel into the sizes
 * found in per-material lookup tables, and returns the clone. Members hold meters, while the
 * tables are written in inches and stored in meters through the 0.0254 factor; matching compares
 * in inches to the nearest sixteenth. The eight tables are static, so all instances share them.
 * The constructor fills them under MapLock, and each Init method returns early once its group
 * exists. Values with no table entry pass through unchanged, masonry columns get a fixed size and
 * solid-sawn members follow hand-written rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ColumnCapAPI
{
    /// <summary>
    /// One table row: an input size and the size it maps to, both given in inches and both stored
    /// in meters.
    /// </summary>
    public class ColumnCapAPIMap
    {
        /// <summary>
        /// Meters per inch; multiplying converts inches to meters and dividing converts back.
        /// </summary>
        const double TD_INCHES = 0.0254;

        public double ActualValue { get; private set; }
        public double MappedValue { get; private set; }

        public ColumnCapAPIMap(double actualValue, double mappedImperialValue)
        {
            // Both arguments are scaled, so a row built as (3.5, 3.625) stores 0.0889 and
            // 0.092075.
            ActualValue = actualValue * TD_INCHES;
            MappedValue = mappedImperialValue * TD_INCHES;
        }
    }

    public class ColumnCapAPIMappingHelper
    {
        const double TD_INCHES = 0.0254;

        /// <summary>
        /// Lookup tables keyed by material and by column width, column depth or beam width; they
        /// are static and stay null until the first instance is constructed.
        /// </summary>
        private static List<ColumnCapAPIMap> ColumnWidthGlulamMap { get; set; }
        private static List<ColumnCapAPIMap> ColumnDepthGlulamMap { get; set; }

        private static List<ColumnCapAPIMap> ColumnWidthLVLMap { get; set; }
        private static List<ColumnCapAPIMap> ColumnDepthLVLMap { get; set; }

        private static List<ColumnCapAPIMap> ColumnWidthSteelMap { get; set; }
        private static List<ColumnCapAPIMap> ColumnDepthSteelMap { get; set; }

        private static List<ColumnCapAPIMap> BeamWidthGlulamMap { get; set; }
        private static List<ColumnCapAPIMap> BeamWidthLVLMap { get; set; }

        /// <summary>
        /// Guards table building so two constructors running at once do not both fill the same
        /// lists.
        /// </summary>
        private static readonly object MapLock = new object();

        public ColumnCapAPIMappingHelper()
        {
            // Each Init checks one list of its group for null, which stands for the whole group
            // because the method fills all its lists in one pass.
            lock (MapLock)
            {
                InitGlulamMap();
                InitLVLMap();
                InitSteelMap();
            }
        }

        /// <summary>
        /// Works on filters.Clone() and returns it, mapping each member in place; the lookups rely
        /// on the tables the constructor has already built.
        /// </summary>
        public ColumnCapInputModel MapFilters(ColumnCapInputModel filters)
        {
            var filtersMapped = filters.Clone();

            filtersMapped.Members
                .ForEach(x =>
                {
                    SetMappedDimensions(x);
                });


            return filtersMapped;
        }

        private void SetMappedDimensions(ColumnCapInputModel.ConnectingMember member)
        {
            // For table-mapped materials the plies are folded into the width, e.g. two 1.75 in
            // plies give 3.5 in, so the tables see the total; if no row matches, that total
            // becomes the new width.
            double width = member.width * member.plies;  //total width
            double depth = member.depth;                  //total height

            switch (member.productClass)
            {
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Column_LVL:
                    member.width = GetMappedValue(ColumnWidthLVLMap, width);
                    member.depth = GetMappedValue(ColumnDepthLVLMap, depth);
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Beam_VersaLam:
                    // Beam cases map only the width; the depth keeps its input value.
                    member.width = GetMappedValue(BeamWidthLVLMap, width);
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Column_Glulam:
                    member.width = GetMappedValue(ColumnWidthGlulamMap, width);
                    member.depth = GetMappedValue(ColumnDepthGlulamMap, depth);
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Beam_Glulam:
                    member.width = GetMappedValue(BeamWidthGlulamMap, width);
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Column_StructuralSteel:
                    member.width = GetMappedValue(ColumnWidthSteelMap, width);
                    member.depth = GetMappedValue(ColumnDepthSteelMap, depth);
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Column_Masonry:
                    // Masonry columns ignore the input and become 0.4064 m square, which is 16 in.
                    member.width = 0.4064;
                    member.depth = 0.4064;
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Column_SolidSawn:
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Beam_SolidSawn:
                    // Solid sawn gets the single-ply width and the ply count, because its rules
                    // combine them itself.
                    var dims = GetSolidSawnMappedValues(member.width, member.depth, member.plies);
                    member.width = dims.Item1;
                    member.depth = dims.Item2;
                    break;
                case ColumnCapInputModel.ConnectingMember.MemberMaterial.Beam_IJoist:
                    //no special mapping needed
                    break;
            }
        }

        /// <summary>
        /// Returns the mapped size of the first row whose input matches value to within 1/32 in,
        /// else value itself. Example with ColumnWidthLVLMap: 0.0889 m is 3.5 in, matches the first
        /// row and returns 0.092075 m (3.625 in); 0.1 m matches nothing and comes back as 0.1.
        /// </summary>
        private double GetMappedValue(List<ColumnCapAPIMap> list, double value)
        {
            // Rows that map to themselves still matter: an input of 5.52 in is within tolerance of
            // 5.5 and comes back as exactly 5.5 in.
            var valueMap = list.FirstOrDefault(x => AreEqual(x.ActualValue / TD_INCHES, value / TD_INCHES));

            if (valueMap == null)
            {
                return value;
            }

            return valueMap.MappedValue;
        }

        /// <summary>
        /// Takes meters, converts to inches, and returns (width, depth) in meters. The depth rule
        /// tests the single-ply width against 5.5 in, and the width rule tests the input depth, not
        /// the mapped one. Example: two plies of 1.5 in on a 9.25 in depth give depth 9.25, since
        /// 1.5 is not over 5.5, and width 3.25 from the 3.0 in total, so 0.08255 m by 0.23495 m.
        /// </summary>
        private Tuple<double, double> GetSolidSawnMappedValues(double width, double height, int ply)
        {
            width = width / TD_INCHES;
            height = height / TD_INCHES;
            double inchesWidth = 0;
            double inchesHeight = 0;

            if (AreEqual(height, 11.25))
            {
                // Strictly greater: a 5.5 in width keeps 11.25, while any width above 5.5 moves it
                // to 11.5.
                inchesHeight = width > 5.5 ? 11.5 : 11.25;
            }
            else if (AreEqual(height, 9.25))
            {
                inchesHeight = width > 5.5 ? 9.5 : 9.25;
            }
            else if (AreEqual(height, 7.25))
            {
                inchesHeight = width > 5.5 ? 7.5 : 7.25;
            }
            else if (AreEqual(height, 3.5))
            {
                // A 3.5 in depth maps to 3.625 whatever the width.
                inchesHeight = 3.625;
            }
            else
            {
                inchesHeight = height;
            }

            // These four width rules compare the single-ply width and their results do not
            // multiply by ply; only the later branches use ply * width.
            if (AreEqual(width, 11.25))
            {
                inchesWidth = height > 5.5 ? 11.5 : 11.25;
            }
            else if (AreEqual(width, 9.25))
            {
                inchesWidth = height > 5.5 ? 9.5 : 9.25;
            }
            else if (AreEqual(width, 7.25))
            {
                inchesWidth = height > 5.5 ? 7.5 : 7.25;
            }
            else if (AreEqual(width, 3.5))
            {
                inchesWidth = 3.625;
            }
            else if (AreEqual(ply * width, 4.5))
            {
                inchesWidth = 4.625;
            }
            else if (AreEqual(ply * width, 3.0))
            {
                inchesWidth = 3.25;
            }
            else
            {
                // Other widths become the plain total, e.g. four 1.5 in plies give 6.0 in.
                inchesWidth = ply * width;
            }

            return new Tuple<double, double>(
                inchesWidth * TD_INCHES,
                inchesHeight * TD_INCHES
                );
        }

        /// <summary>
        /// Input sizes within each list are at least 1/4 in apart, wider than the 1/32 in match
        /// tolerance, so no input can match two rows.
        /// </summary>
        private void InitGlulamMap()
        {
            if (ColumnDepthGlulamMap != null)
            {
                return;
            }

            ColumnDepthGlulamMap = new List<ColumnCapAPIMap>();
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(5.5, 5.5));
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(6.75, 6.875));
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(7.0, 7.125));
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(7.5, 7.5));
            ColumnDepthGlulamMap.Add(new ColumnCapAPIMap(8.75, 8.75));

            ColumnWidthGlulamMap = new List<ColumnCapAPIMap>();
            ColumnWidthGlulamMap.Add(new ColumnCapAPIMap(5.5, 5.5));
            ColumnWidthGlulamMap.Add(new ColumnCapAPIMap(6.0, 6.0));
            ColumnWidthGlulamMap.Add(new ColumnCapAPIMap(7.5, 7.5));

            BeamWidthGlulamMap = new List<ColumnCapAPIMap>();
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(3.125, 3.25));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(5.125, 5.25));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(5.5, 5.5));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(6.75, 6.875));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(7.0, 7.125));
            BeamWidthGlulamMap.Add(new ColumnCapAPIMap(8.75, 8.875));
        }

        private void InitLVLMap()
        {
            if(ColumnDepthLVLMap != null)
            {
                return;
            }

            ColumnDepthLVLMap = new List<ColumnCapAPIMap>();
            ColumnDepthLVLMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            ColumnDepthLVLMap.Add(new ColumnCapAPIMap(5.25, 5.5));
            ColumnDepthLVLMap.Add(new ColumnCapAPIMap(7, 7.125));

            ColumnWidthLVLMap = new List<ColumnCapAPIMap>();
            ColumnWidthLVLMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            ColumnWidthLVLMap.Add(new ColumnCapAPIMap(5.25, 5.5));
            ColumnWidthLVLMap.Add(new ColumnCapAPIMap(7, 7.125));

            BeamWidthLVLMap = new List<ColumnCapAPIMap>();
            BeamWidthLVLMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            BeamWidthLVLMap.Add(new ColumnCapAPIMap(5.25, 5.5));
            BeamWidthLVLMap.Add(new ColumnCapAPIMap(7, 7.125));
        }

        private void InitSteelMap()
        {
            if (ColumnDepthSteelMap != null)
            {
                return;
            }

            ColumnDepthSteelMap = new List<ColumnCapAPIMap>();
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(3, 3));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(4, 4));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(4.5, 4.5));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(5, 5));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(6, 6));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(7, 7));
            ColumnDepthSteelMap.Add(new ColumnCapAPIMap(8, 8));

            ColumnWidthSteelMap = new List<ColumnCapAPIMap>();
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(3, 3.125));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(3.5, 3.625));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(4, 4));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(4.5, 4.625));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(5, 5));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(6, 6));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(7, 7));
            ColumnWidthSteelMap.Add(new ColumnCapAPIMap(8, 8));
        }

        /// <summary>
        /// Snaps to the nearest 1/16 in with halves rounded away from zero: 0.03 gives 0.48
        /// sixteenths and rounds to 0, while 0.03125 gives 0.5 and rounds up to 0.0625.
        /// </summary>
        private double RoundToSixteenth(double value)
        {
            return Math.Round(value * 16, MidpointRounding.AwayFromZero) / 16;
        }

        /// <summary>
        /// Both arguments must be in inches; the difference rounds to zero only when its size is
        /// under 1/32 in, so an exact 1/32 in gap counts as unequal.
        /// </summary>
        private bool AreEqual(double left, double right)
        {
            return RoundToSixteenth(left - right) == 0;
        }
    }
}
