/*
 * Builds the dimension lines and fastening notes for two kinds of multi-ply member connection:
 * full-length patterns and concentrated patterns. For full-length patterns, GetDimensions works
 * out edge, end, row and stagger distances from the fastener type, its diameter, the row and ply
 * counts and the member depth, using the private helpers below. The concentrated overloads instead
 * read dimensions already stored on the pattern in metric or imperial form. The note methods turn
 * these into "label = value" strings and add side-load, installation and connector lines. Lengths
 * are in metres (0.0254 per inch), and every method is static with no shared state.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using AlveRen;
using BCUnits;
using Resources;
using QualaRio.Resources;
using Web = QualaRio.Resources.Web;
using System;
using System.Collections.Generic;
using System.Text;

namespace QualaRio.Connections.Utils
{
    public class ConnectionNotesUtil
    {
        /// <summary>
        /// One labelled length for the full-length dimension notes, carrying the unit format and
        /// precision that GetDimensionNotes passes to BCUnitTool.GetString.
        /// </summary>
        public class ConnectionDimension
        {
            public ConnectionDimension(string variable, double val, BCUnitTool.UnitsType unit, int precision)
            {
                Variable = variable;
                Value = val;
                Unit = unit;
                Precision = precision;
            }

            public string Variable { get; internal set; }
            public double Value { get; internal set; }
            public BCUnitTool.UnitsType Unit { get; internal set; }
            public int Precision { get; internal set; }
        }

        /// <summary>
        /// Returns the lettered dimensions in display order a, b, c, d, then optional e, f and h.
        /// Callers must pass a FullLengthConnectionPattern, because the result of the cast is used
        /// without a null check.
        /// </summary>
        public static List<ConnectionDimension> GetDimensions(IFullLengthConnection connection, AlveRen.ConnectionResults.LoadingTypeEnum loadingType, double memberDepth, bool isMetric)
        {
            List<ConnectionDimension> list = new List<ConnectionDimension>();
            FullLengthConnectionPattern full = connection as FullLengthConnectionPattern;
            // Any loading type other than TOP counts as side loading, which affects row spacing,
            // the bottom edge and the screw notes.
            bool sideLoaded = loadingType != AlveRen.ConnectionResults.LoadingTypeEnum.TOP;
            BCUnitTool.UnitsType unit = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFractionFmt;
            int precision = 3;

            double a = TopEdgeDistance(full, memberDepth);
            double b = EndDistance(full);
            double c = RowSpacing(full, memberDepth, sideLoaded);
            double d = full.OCS();
            // BottomEdgeDistance is 0 unless the fastener is a nail fastened from both sides, so a
            // positive value marks an unequal top and bottom edge.
            double dim_e_min = BottomEdgeDistance(full, memberDepth, sideLoaded);
            double f = StaggerDistance(full);

            // Column bolt patterns replace the general row spacing and top edge with the
            // quarter-inch-rounded spacing. The top edge is then derived from that spacing, so c
            // must be computed before a.
            if (full.typeMember == ConnectionHelperBase.TypeOfMember.Column &&
                (full.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Bolt ||
                full.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.THROUGHBOLT))
            {
                c = RowSpacingColumnBolt(full, memberDepth);
                a = TopEdgeDistanceColumnBolt(full, memberDepth, c);

                list.Add(new ConnectionDimension("a", a, unit, isMetric ? precision : 4)); // always display imperial rounding to avoid 1.99" to be 2"
            }
            else
            {
                // Everywhere else, a is shown as a minimum because TopEdgeDistance gives a lower
                // bound.
                list.Add(new ConnectionDimension("a " + Language.MINIMUM, a, unit, precision));
            }

            list.Add(new ConnectionDimension("b " + Language.MINIMUM, b, unit, precision));
            list.Add(new ConnectionDimension("c", c, unit, precision));
            list.Add(new ConnectionDimension("d", d, unit, precision));

            // The 0.0001 m tolerance treats tiny values as zero. When both a bottom edge and a
            // stagger exist, the bottom edge wins. For example, a nail bottom edge of 0.1054 with
            // a stagger of 0 gives "e = 0.1054", while a screw pattern with no bottom edge gives e
            // = 0.0254.
            if (dim_e_min > 0.0001 || f > 0.0001)
            {
                double dim_e = dim_e_min > 0.0001 ? dim_e_min : f;
                list.Add(new ConnectionDimension("e " + Language.MINIMUM, dim_e, unit, precision));
            }

            // f and h are added only for nailed columns of three or more plies, and they are
            // always a fixed 1 inch.
            if (full.typeMember == ConnectionHelperBase.TypeOfMember.Column && full.plies >= 3 && full.IsPreferredConnection("nails"))
            {
                // Always 1" so no need to check for Imperial/Metric Units (Important Notes has hardcoded 25.4 mm)
                list.Add(new ConnectionDimension("f", 0.0254, unit, precision));
                list.Add(new ConnectionDimension("h", 0.0254, unit, precision));
            }

            return list;
        }

        /// <summary>
        /// Formats each dimension from GetDimensions with its own unit and precision, so the
        /// imperial column-bolt "a" keeps four digits while the others use three.
        /// </summary>
        public static List<string> GetDimensionNotes(IFullLengthConnection connection, AlveRen.ConnectionResults.LoadingTypeEnum loadingType, double memberDepth, bool isMetric)
        {
            List<string> list = new List<string>();
            List<ConnectionDimension> dims = GetDimensions(connection, loadingType, memberDepth, isMetric);
            string template = "{0} = {1}";

            foreach (ConnectionDimension dim in dims)
            {
                string valString = BCUnitTool.GetString(dim.Value, dim.Unit, dim.Precision, true, true);
                list.Add(string.Format(template, dim.Variable, valString));
            }

            return list;
        }

        /// <summary>
        /// Builds the fastening notes for a full-length pattern. The order is: the calculated side
        /// load (when it is finite), then a fastener-type installation note, then the connector
        /// description, which is always the last line.
        /// </summary>
        public static List<string> GetFasteningNote(IFullLengthConnection connection, AlveRen.ConnectionResults.LoadingTypeEnum loadingType, double sideLoading, bool isMetric)
        {
            FullLengthConnectionPattern full = connection as FullLengthConnectionPattern;
            List<string> list = new List<string>();

            // A NaN or infinite side load is left out instead of being printed.
            if (!double.IsNaN(sideLoading) && !double.IsInfinity(sideLoading))
            {
                list.Add(string.Format(Web.CALCULATEDSIDELOADEQUALS, GetLinearLoad(sideLoading, isMetric, 1, true)));
            }

            switch (full.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.Bolt:
                case AlveRen.ConnectionTypeEnum.THROUGHBOLT:
                    list.Add(Web.BoltsAreAssumedToBeGradeA307OrGrade2OrHigher);
                    break;
                case AlveRen.ConnectionTypeEnum.Nail_500Series:
                case AlveRen.ConnectionTypeEnum.Nail_2200Series:
                case AlveRen.ConnectionTypeEnum.Nail_WireNail:
                case AlveRen.ConnectionTypeEnum.Nail_WSWH:
                    // The both-sides nailing note applies only when there are at least three
                    // plies.
                    if (full.plies >= 3)
                    {
                        list.Add(string.Format(Web.NAILINGAPPLIESTOBOTHSIDESOFTHEMEMBER));
                    }
                    break;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    // Screws fastened from both sides, or on the side-load setting under side
                    // loading, get the staggered note. One-sided screws under side loading get the
                    // loaded-ply note. Top-loaded one-sided screws get neither note.
                    bool sideLoaded = loadingType != AlveRen.ConnectionResults.LoadingTypeEnum.TOP;
                    if (full.fastenerSides == BasicConnectionPattern.Plies.BothSides ||
                        (full.fastenerSides == BasicConnectionPattern.Plies.SideLoad && sideLoaded))
                    {
                        list.Add(Web.InstallScrewsFromBothSidesStaggeringScrewsByHalfOfTheSpacingToAvoidSplitting);
                    }
                    else if (sideLoaded)
                    {
                        list.Add(Web.InstallScrewsWithScrewHeadsInTheLoadedPly);
                    }
                    break;
            }

            // The connector line is the fastener description, followed by the vendor suffix when
            // the vendor is one of the recognised ones.
            string fastener = string.Format(Language.CONNECTORSARE + "{0}", full.FastenerDescription());
            fastener += AddConnectorVendor(full);
            list.Add(fastener);

            return list;
        }

        /// <summary>
        /// Concentrated patterns store each dimension in both unit systems, so this method only
        /// selects one set and attaches a label. Callers must pass a ConcentratedConnectionPattern.
        /// </summary>
        public static List<Tuple<double, string>> GetDimensions(IConcentratedConnection connection, bool isMetric)
        {
            List<Tuple<double, string>> list = new List<Tuple<double, string>>();
            ConcentratedConnectionPattern loaded = connection as ConcentratedConnectionPattern;

            double valDimA = isMetric ? loaded.a_dim_metric : loaded.a_dim_imperial;
            double valDimB = isMetric ? loaded.b_dim_metric : loaded.b_dim_imperial;
            double valDimC = isMetric ? loaded.c_dim_metric : loaded.c_dim_imperial;
            double valDimD = isMetric ? loaded.d_dim_metric : loaded.d_dim_imperial;
            double valDimE = isMetric ? loaded.e_dim_metric : loaded.e_dim_imperial;
            double valDimF = isMetric ? loaded.f_dim_metric : loaded.f_dim_imperial;

            list.Add(new Tuple<double, string>(valDimA, "a " + Language.MINIMUM));
            list.Add(new Tuple<double, string>(valDimB, "b " + Language.MINIMUM));
            list.Add(new Tuple<double, string>(valDimC, "c " + Language.MINIMUM));
            // d is the only dimension labelled as a maximum. The optional e and f are listed only
            // when they are strictly positive.
            list.Add(new Tuple<double, string>(valDimD, "d " + Language.MAXIMUM));

            if (valDimE > 0)
            {
                list.Add(new Tuple<double, string>(valDimE, "e " + Language.MINIMUM));
            }

            if (valDimF > 0)
            {
                list.Add(new Tuple<double, string>(valDimF, "f " + Language.MINIMUM));
            }

            return list;
        }

        /// <summary>
        /// Unlike the full-length overload, every line here uses the same unit format and a
        /// precision of 3.
        /// </summary>
        public static List<string> GetDimensionNotes(IConcentratedConnection connection, bool isMetric)
        {
            List<string> list = new List<string>();
            BCUnitTool.UnitsType unit = isMetric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFractionFmt;
            int precision = 3;

            string template = "{0} = {1}";

            List<Tuple<double, string>> dims = GetDimensions(connection, isMetric);

            foreach (Tuple<double, string> dim in dims)
            {
                string fract = BCUnitTool.GetString(dim.Item1, unit, precision, true, true);
                list.Add(string.Format(template, dim.Item2, fract));
            }

            return list;
        }

        /// <summary>
        /// Any connection type outside the switch leaves name empty, so only the connector line is
        /// produced.
        /// </summary>
        public static List<string> GetFasteningNotes(IConcentratedConnection sideLoad)
        {
            List<string> list = new List<string>();
            ConcentratedConnectionPattern full = sideLoad as ConcentratedConnectionPattern;
            string name = "";

            switch (full.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.Bolt:
                case AlveRen.ConnectionTypeEnum.THROUGHBOLT:
                    name = "Bolts";
                    break;
                case AlveRen.ConnectionTypeEnum.Nail_500Series:
                case AlveRen.ConnectionTypeEnum.Nail_2200Series:
                case AlveRen.ConnectionTypeEnum.Nail_WireNail:
                case AlveRen.ConnectionTypeEnum.Nail_WSWH:
                    name = "Nails";
                    break;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    name = "Screws";
                    break;
            }

            // Both-sides notes are considered only when the fastener is not on one side only, and
            // each one also needs at least three plies.
            if (full.fastenerSides != BasicConnectionPattern.Plies.OneSide)
            {
                if (full.plies >= 3 && name.Contains("Nails"))
                {
                    list.Add(string.Format(Web.NAILINGAPPLIESTOBOTHSIDESOFTHEMEMBER));
                }
                if (full.plies >= 3 && name.Contains("Screws"))
                {
                    list.Add(string.Format(Web.SCREWPATTERNPPLIESTOBOTHSIDESOFTHEMEMBER));
                }
            }

            // Here the connector line includes the connector count, for example "<CONNECTORSARE>6
            // x <description>".
            string fastener = string.Format(Language.CONNECTORSARE + full.GetConnectors().ToString() + " x {0}", full.FastenerDescription());
            fastener += AddConnectorVendor(full);
            list.Add(fastener);

            return list;
        }

        /// <summary>
        /// Minimum top edge distance. Bolts return 4 diameters, and screws return 1.75 or 1.5
        /// inches depending on vendor and description. The other types (the nails) fall through to
        /// the depth-based check, unless the member is a floor beam, which gets 2 inches.
        /// </summary>
        private static double TopEdgeDistance(FullLengthConnectionPattern con, double memberDepth)
        {
            switch (con.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.Bolt:
                case AlveRen.ConnectionTypeEnum.THROUGHBOLT:
                    return 4 * con.fastener.Diameter;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    if (con.fastener.Vendor == AlveRen.ConnectorVendorEnum.kFastenerTrussLok)
                    {
                        return 0.04445d;
                    }
                    if(con.FastenerDescription().ToUpper().Contains("WSWH"))
                    {
                        return 0.04445d;
                    }
                    else if(con.FastenerDescription().ToUpper().Contains("MIFLK"))
                    {
                        return 0.04445d;
                    }
                    else
                    {
                        return 0.03810d;
                    }
            }

            if (con.typeMember == ConnectionHelperBase.TypeOfMember.FloorBeam)
            {
                return 2.0 * 0.0254;
            }

            // Metric values for the check as well
            double dia = con.fastener.Diameter;
            // Members with more than two plies reserve an extra 1 inch in the depth check.
            double stitch = con.plies > 2 ? 0.0254 : 0;

            // Both of the first branches return 20 diameters. The second branch accepts the depth
            // when rows fit at 10 diameters instead of 20. For example, with dia 0.004, 3 rows, 3
            // plies and a depth of 0.3, the first test needs 0.3454 and fails, the second needs
            // 0.2654 and passes, so the method returns 0.08.
            if (20 * dia + 20 * dia + stitch + 20 * dia * (con.Rows() - 1) < memberDepth)
            {
                return 20 * dia;
            }
            else if (20 * dia + 20 * dia + stitch + 10 * dia * (con.Rows() - 1) < memberDepth)
            {
                return 20 * dia;
            }
            else
            {
                // If even 10-diameter rows do not leave 20 diameters of edge, the remaining depth
                // is split evenly between top and bottom, floored at 5 diameters.
                double calc = (memberDepth - (10 * dia * (con.Rows() - 1)) - stitch) / 2.0;
                if (calc > 5 * dia)
                {
                    return calc;
                }
            }
            return 5 * dia;
        }

        /// <summary>
        /// Centres the bolt group vertically, allowing for a half-spacing offset. For example, with
        /// depth 0.3, 2 rows and c 0.127, this gives (0.3 − 0.127 − 0.0635) / 2 = 0.05475.
        /// </summary>
        private static double TopEdgeDistanceColumnBolt(FullLengthConnectionPattern con, double memberDepth, double c)
        {
            return (memberDepth - ((con.rows - 1) * c) - (c / 2.0)) / 2.0;
        }

        /// <summary>
        /// Only nails fastened from both sides, or on the side-load setting under side loading, get
        /// a bottom edge, which is 1 inch more than the top edge. Every other case returns 0, which
        /// GetDimensions reads as "none".
        /// </summary>
        private static double BottomEdgeDistance(FullLengthConnectionPattern con, double memberDepth, bool sideLoaded)
        {
            if (con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Nail_500Series ||
                    con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Nail_2200Series ||
                    con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Nail_WireNail ||
                    con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Nail_WSWH)
            {
                if (con.fastenerSides == BasicConnectionPattern.Plies.BothSides ||
                    (con.fastenerSides == BasicConnectionPattern.Plies.SideLoad && sideLoaded))
                {
                    return TopEdgeDistance(con, memberDepth) + 0.0254;
                }
            }

            return 0;
        }

        /// <summary>
        /// Minimum end distance. Bolts use 5 diameters. For screws, particular description markers
        /// or the vendor select 6, 3.75 or 4 inches. All other fastener types use 3 inches.
        /// </summary>
        private static double EndDistance(FullLengthConnectionPattern con)
        {
            switch (con.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.Bolt:
                case AlveRen.ConnectionTypeEnum.THROUGHBOLT:
                    return 5 * con.fastener.Diameter;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    // For SDW screws, set the end distance to 6" (0.1524m).
                    if (con.FastenerDescription().ToUpper().Contains("SDW"))
                    {
                        return 0.1524; // 6 inches
                    }

                    if (con.fastener.Vendor == AlveRen.ConnectorVendorEnum.kFastenerTrussLok)
                    {
                        return 0.1524;
                    }
                    else
                    {
                        if(con.FastenerDescription().ToUpper().Contains("WSWH"))
                        {
                            return 0.09525;
                        }
                        else if (con.FastenerDescription().ToUpper().Contains("MIFLK"))
                        {
                            return 0.1524;
                        }
                        else
                        {
                            return 0.1016;
                        }
                    }
            }
            return 3 * 0.0254;
        }

        private static double RowSpacing(FullLengthConnectionPattern con, double memberDepth, bool sideLoaded)
        {
            // Rows() - 1 is the divisor, so a single row has no spacing and returns 0.
            if (con.Rows() < 2)
            {
                return 0;
            }
            // This is the first estimate: depth minus both top edges, shared between the row gaps.
            double c = (memberDepth - (2 * TopEdgeDistance(con, memberDepth))) / (con.Rows() - 1);

            // modifications for bolts
            if (con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.Bolt ||
                con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.THROUGHBOLT)
            {
                // For bolts, the minimum depends on the ratio of ply thickness to diameter. For
                // example, a ply of 0.045 with a diameter of 0.0127 gives a ratio of about 3.54,
                // so the spacing is (0.225 + 0.127) / 8 = 0.044. That value only raises c, never
                // lowers it.
                double comp = con.plyThickness / con.fastener.Diameter;
                double spacing = 0;
                if (comp <= 2)
                {
                    spacing = 2.5 * con.fastener.Diameter;
                }
                else if (comp > 2 && comp < 6)
                {
                    spacing = ((5 * con.plyThickness) + (10 * con.fastener.Diameter)) / 8;
                }
                else
                {
                    spacing = 5 * con.fastener.Diameter;
                }
                c = Math.Max(c, spacing);
            }

            // The final spacing is capped so the rows fit between the top edge and the bottom edge
            // (or a second top edge). For example, with depth 0.3, top 0.08 and bottom 0.1054 over
            // 3 rows, c2 = 0.0573, which is below the first estimate of 0.07.
            double c2 = 0;
            double endDist = TopEdgeDistance(con, memberDepth);
            double bottomEdge = BottomEdgeDistance(con, memberDepth, sideLoaded);
            if (bottomEdge > 0.0001)
            {
                c2 = (memberDepth - (endDist + bottomEdge)) / (con.Rows() - 1);
            }
            else
            {
                c2 = (memberDepth - (2 * endDist)) / (con.Rows() - 1);
            }
            c = Math.Min(c, c2);

            return c;
        }

        /// <summary>
        /// Spreads 2·rows − 1 half-gaps over the depth minus four 2-inch end distances. The result
        /// is then rounded and clamped as below.
        /// </summary>
        private static double RowSpacingColumnBolt(FullLengthConnectionPattern con, double memberDepth)
        {
            // 2" min end distances...
            double endDist = 0.0508;

            // Converts to quarter inches, adds 1/64 of a quarter inch so values just under a
            // quarter-inch step are not dropped, floors, and divides by 157.48 (quarter inches per
            // metre). The result is then capped at 10 diameters and floored at 1 inch. For
            // example, depth 0.3 with 2 rows gives 0.1323, which becomes 20.8 quarter inches, then
            // 20, then 0.127.
            return Math.Max(Math.Min(Math.Floor(((2 * memberDepth) - (4 * endDist)) / ((2 * con.rows) - 1) * 4 / 0.0254 + 0.015625) / 157.48031496062993, 10 * con.fastener.Diameter), 0.0254);
        }

        /// <summary>
        /// Screws get a 1-inch stagger, which GetDimensions shows as e when there is no bottom
        /// edge.
        /// </summary>
        private static double StaggerDistance(FullLengthConnectionPattern con)
        {
            if (con.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.SCREWS)
            {
                return 0.0254;
            }

            return 0;
        }

        /// <summary>
        /// Decodes the bytes with Windows code page 1252. A null array gives an empty string.
        /// </summary>
        private static string GetAPIEncodedString(byte[] encodedString)
        {
            return encodedString == null ? "" : Encoding.GetEncoding(1252).GetString(encodedString);
        }

        /// <summary>
        /// Chooses the metric or imperial linear-load unit format and forwards the precision and
        /// the units flag to BCUnitTool.
        /// </summary>
        private static string GetLinearLoad(double load, bool isMetric, int precision, bool showUnits)
        {
            BCUnitTool.UnitsType units = isMetric ? BCUnitTool.UnitsType.kkNpermFmt : BCUnitTool.UnitsType.kPLFWSuffixFmt;
            return BCUnitTool.GetString(load, units, precision, showUnits);
        }

        /// <summary>
        /// Returns an empty string when the pattern, its fastener or a recognised vendor is
        /// missing. Otherwise it returns a space-prefixed "by vendor" phrase that callers append
        /// directly to the connector line.
        /// </summary>
        private static string AddConnectorVendor(BasicConnectionPattern pattern)
        {
            if (pattern == null || pattern.fastener == null)
                return "";

            string vendor = string.Empty;

            switch (pattern.fastener.Vendor)
            {
                case ConnectorVendorEnum.kFastenerSimpson:
                    vendor = Language.SIMPSONSTRONGTIEINC;
                    break;

                case ConnectorVendorEnum.kFastenerUSP:
                    vendor = Language.USPSTRUCTURALCONNECTORS;
                    break;

                case ConnectorVendorEnum.kFastenerTrussLok:
                    vendor = Language.TRUSSLOCKTK;
                    break;
            }

            if (vendor == string.Empty)
                return "";

            return " " + Language.CONNECTORSBY + " " + vendor;
        }
    }
}
