/*
 * Loads connection patterns from the workbook held in Properties.Resources.Connections and caches
 * them in one process-wide instance. getFullLengthPatterns reads the Beam_FullLength and
 * Column_FullLength sheets into a single list, and getConcentratedPatterns reads the Concentrated
 * sheet. Each cache is filled once, under its own lock, and afterwards the same list is returned
 * by reference. Every data row is joined into a tab-separated string and parsed by column
 * position. Inches become metres and pounds become newtons, and each row expands into one pattern
 * per enabled ply option. Full-length rows with a row count of 0 have their depth ranges
 * regenerated from the fastener diameter.
 */
using QualaRio.Connections.Models;
using QualaRio.Connections.Utils;
using QualaRio.Properties;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace QualaRio.Connections
{
    /// <summary>
    /// Singleton holding the two pattern caches; callers reach it only through Instance because the
    /// constructor is private.
    /// </summary>
    [Serializable]
    internal class ConnectionDataReader
    {
        /// <summary>
        /// Guards creation of the singleton. The two locks below are separate so that loading one
        /// cache never waits on the other.
        /// </summary>
        private static readonly object padlock = new object();
        private static readonly object padlockfullLength = new object();
        private static readonly object padlockConcentrated = new object();
        /// <summary>
        /// Pounds-force to newtons factor; every capacity value read from the sheets is multiplied
        /// by it.
        /// </summary>
        private const float TD_POUNDS = 4.448217f;
        private const float TD_INCHES = .0254f;
        private static ConnectionDataReader instance = null;
        /// <summary>
        /// An empty list means "not loaded yet". If a sheet yields no rows, the cache stays empty
        /// and every call reads the workbook again.
        /// </summary>
        private List<FullLengthConnectionPattern> FullLengthPatterns = new List<FullLengthConnectionPattern>();
        private List<ConcentratedConnectionPattern> ConcentratedPatterns = new List<ConcentratedConnectionPattern>();

        private ConnectionDataReader() { }

        public static ConnectionDataReader Instance
        {
            get
            {
                lock (padlock)
                {
                    // Creation happens inside the lock, so concurrent first calls still produce a
                    // single instance.
                    return instance ?? (instance = new ConnectionDataReader());
                }
            }
        }

        #region FULL LENGTH
        internal List<FullLengthConnectionPattern> getFullLengthPatterns()
        {
            // The fast path skips the lock once the cache has been filled.
            if (FullLengthPatterns.Any()) { return FullLengthPatterns; }

            lock (padlockfullLength)
            {
                // This second check inside the lock stops a thread that waited on the lock from
                // loading the data a second time.
                if (FullLengthPatterns.Any()) { return FullLengthPatterns; }
                var file = Properties.Resources.Connections;
                var list = new List<FullLengthConnectionPattern>();
                // Beam rows are read first and column rows are appended to the same list, so
                // findNextID keeps numbering across both sheets.
                ReadFullLengthConnections(list, file, ConnectionHelperBase.TypeOfMember.FloorBeam);
                ReadFullLengthConnections(list, file, ConnectionHelperBase.TypeOfMember.Column);

                // The list is assigned only after both sheets are parsed, so the unlocked check at
                // the top never sees a half-filled cache.
                return FullLengthPatterns = list;
            }
        }

        private static void ReadFullLengthConnections(List<FullLengthConnectionPattern> list, byte[] file, ConnectionHelperBase.TypeOfMember typeMember)
        {
            // Any member type other than FloorBeam reads the Column sheet.
            var sheetName = (typeMember == ConnectionHelperBase.TypeOfMember.FloorBeam ? "Beam" : "Column") + "_FullLength";

            // The workbook is opened afresh from the byte array on every call, so a full-length
            // load parses it twice.
            using (ExcelPackage excelPackage = new ExcelPackage(new MemoryStream(file)))
            {
                ExcelWorksheet excelWorksheet = excelPackage.Workbook.Worksheets[sheetName];

                var colCount = excelWorksheet.Dimension.End.Column;
                var rowsCount = excelWorksheet.Dimension.End.Row;
                // Row 1 is skipped as the header row. Every cell up to the used range's last
                // column is trimmed and tab-terminated, so the split string ends with one extra
                // empty element.
                for (int i = 2; i <= rowsCount; i++)
                {
                    var rdata = "";
                    for (int j = 1; j <= colCount; j++)
                    {
                        rdata += excelWorksheet.Cells[i, j].Value.ToString().Trim() + "\t";
                    }
                    // The first row whose leading cell is empty ends the sheet, and any rows below
                    // it are ignored.
                    if (!ParseFullLength(rdata, list, typeMember)) { break; }
                }
            }
        }
        private static bool ParseFullLength(String rowData, List<FullLengthConnectionPattern> list, ConnectionHelperBase.TypeOfMember typeMember)
        {
            // Columns are addressed by fixed index; 0 only marks a live row, while 1–4, 6, 7 and
            // 9–20 feed the pattern.
            var values = rowData.Split('\t');
            if (values[0] == "") { return false; }
            var source = values[1];
            var guid = values[2];
            var vendor = values[3];
            var description = values[4];
            var diameter = double.Parse(values[6], CultureInfo.InvariantCulture) * .0254f;
            // If the status text does not match an enum name, the result is ignored and status
            // keeps its default, Available.
            _ = Enum.TryParse(values[7], out ConnectionFastenerModel.FastenerStatus status);
            // The fastener cache is keyed on the source column, so later rows with the same source
            // reuse the first row's fastener, and their own diameter and status are ignored.
            var fastener = ConnectionFastenerCollection.GetFastener(source, Guid.Parse(guid), ConnectionProtoUtil.ConnectionType(description), ConnectionProtoUtil.Vendor(vendor), diameter, status);

            // Inches are converted to metres and pounds to newtons, e.g. a 3.5 in length becomes
            // 0.0889 m and 100 lb becomes 444.82 N.
            var maxLength = double.Parse(values[9], CultureInfo.InvariantCulture) * .0254f;
            var withoutTCF = double.Parse(values[10], CultureInfo.InvariantCulture) * TD_POUNDS;
            var withTCF = double.Parse(values[11], CultureInfo.InvariantCulture) * TD_POUNDS;
            var attemptsStaggered = ParsePlies(values[12]);
            var attemptsTwoPlies = ParsePlies(values[13]);
            var attemptsSideLoad = ParsePlies(values[14]);

            // A comma-separated list of values, possibly quoted. Each one becomes the edge
            // distance of a separate set of patterns.
            var depths = values[19].Split(',');

            var geometries = new List<FullLengthGeometry>
            {
                new FullLengthGeometry() {
                    // The sheet supplies a single geometry. It is kept as is unless its row count
                    // is 0, in which case the NDS helpers replace it with generated ones.
                    minMemberDepth = double.Parse(values[15], CultureInfo.InvariantCulture) * .0254f,
                    maxMemberDepth = double.Parse(values[16], CultureInfo.InvariantCulture) * .0254f,
                    rows = int.Parse(values[17]),
                    staggered = values[18] == "yes",
                    gid = values[20]
                }
            };

            // NDS2024 compliance - 3.6.4 - 3.6.5
            if (geometries.First().rows == 0)
            {
                // Through-bolts use the staggered bolt rules; every other connection type goes
                // through the nail rules.
                if (fastener.ConnectionType == AlveRen.ConnectionTypeEnum.THROUGHBOLT)
                {
                    SetNDSBoltGeometries(geometries, fastener);
                } else
                {
                    SetNDSNailGeometries(geometries, fastener);
                }
            }

            // The numbers 2, 3 and 4 select the three ply columns 12–14 and are also passed to the
            // pattern as its ply count.
            for (int i = 2; i <= 4; i++)
            {
                var plies = i switch {
                    2 => attemptsStaggered,
                    3 => attemptsTwoPlies,
                    _ => attemptsSideLoad,
                };
                // A "no" column adds nothing. Each enabled column produces one pattern per edge
                // distance and geometry, e.g. 2 enabled columns × 3 distances × 2 geometries gives
                // 12 patterns.
                if (plies == BasicConnectionPattern.Plies.No) { continue; }
                foreach (var end in depths)
                {
                    // Surrounding double quotes are stripped before the inch value is parsed.
                    var edgeDistance = double.Parse(end.Trim('"'), CultureInfo.InvariantCulture) * .0254f;
                    foreach (var geo in geometries)
                    {
                        list.Add(new FullLengthConnectionPattern(findNextID(list), geo.gid, typeMember, fastener, maxLength, withoutTCF, withTCF, i, geo.minMemberDepth, geo.maxMemberDepth, edgeDistance, geo.rows, geo.staggered, plies));
                    }
                }
            }
            // Returning true lets the sheet loop continue to the next row.
            return true;
        }
        #endregion

        #region CONCENTRATED

        internal List<ConcentratedConnectionPattern> getConcentratedPatterns()
        {
            // Same double-checked pattern as getFullLengthPatterns, guarded by its own lock.
            if (ConcentratedPatterns.Any()) { return ConcentratedPatterns; }

            lock (padlockConcentrated)
            {
                if (ConcentratedPatterns.Any()) { return ConcentratedPatterns; }
                var file = Properties.Resources.Connections;
                return ConcentratedPatterns = GetConcentratedConnections(file);
            }
        }

        private static List<ConcentratedConnectionPattern> GetConcentratedConnections(byte[] file)
        {
            List<ConcentratedConnectionPattern> list = new List<ConcentratedConnectionPattern>();

            using (ExcelPackage excelPackage = new ExcelPackage(new MemoryStream(file)))
            {
                ExcelWorksheet excelWorksheet = excelPackage.Workbook.Worksheets["Concentrated"];

                var colCount = excelWorksheet.Dimension.End.Column;
                var rowsCount = excelWorksheet.Dimension.End.Row;
                // Row reading matches ReadFullLengthConnections: the header is skipped, cells are
                // tab-joined, and reading stops at the first row with an empty leading cell.
                for (int i = 2; i <= rowsCount; i++)
                {
                    var rdata = "";
                    for (int j = 1; j <= colCount; j++)
                    {
                        rdata += excelWorksheet.Cells[i, j].Value.ToString().Trim() + "\t";
                    }
                    if (!ParseConcentrated(rdata, list)) { break; }
                }
            }
            return list;
        }

        private static bool ParseConcentrated(String rowData, List<ConcentratedConnectionPattern> list)
        {
            var values = rowData.Split('\t');
            if (values[0] == "") { return false; }
            var source = values[1];
            var guid = values[2];
            var vendor = values[3];
            var description = values[4];
            // Columns 1–14 are read exactly as in ParseFullLength.
            var diameter = double.Parse(values[6], CultureInfo.InvariantCulture) * .0254f;
            _ = Enum.TryParse(values[7], out ConnectionFastenerModel.FastenerStatus status);
            var fastener = ConnectionFastenerCollection.GetFastener(source, Guid.Parse(guid), ConnectionProtoUtil.ConnectionType(description), ConnectionProtoUtil.Vendor(vendor), diameter, status);

            var maxLength = double.Parse(values[9], CultureInfo.InvariantCulture) * .0254f;
            var withoutTCF = double.Parse(values[10], CultureInfo.InvariantCulture) * TD_POUNDS;
            var withTCF = double.Parse(values[11], CultureInfo.InvariantCulture) * TD_POUNDS;

            var attemptsStaggered = ParsePlies(values[12]);
            var attemptsTwoPlies = ParsePlies(values[13]);
            var attemptsSideLoad = ParsePlies(values[14]);

            var minMemberDepth = double.Parse(values[15], CultureInfo.InvariantCulture) * .0254f;
            var maxMemberDepth = double.Parse(values[16], CultureInfo.InvariantCulture) * .0254f;
            var row = int.Parse(values[17]);
            // Edge distances and minimum spacings in columns 18–23 are inch values converted to
            // metres.
            var minEdgeDistance = double.Parse(values[18], CultureInfo.InvariantCulture) * .0254f;
            var minEdgeDistanceFrame = double.Parse(values[19], CultureInfo.InvariantCulture) * .0254f;
            double minSpacingOrtho = double.Parse(values[20], CultureInfo.InvariantCulture) * .0254f;
            double minSpacingParallel = double.Parse(values[21], CultureInfo.InvariantCulture) * .0254f;
            var minSpacingOrthoFrame = double.Parse(values[22], CultureInfo.InvariantCulture) * .0254f;
            var minSpacingParallelFrame = double.Parse(values[23], CultureInfo.InvariantCulture) * .0254f;
            // Columns 24–29 are divided by 1000 rather than converted from inches.
            var maxSpacingOrtho = double.Parse(values[24], CultureInfo.InvariantCulture) / 1000;
            var maxSpacingParallel = double.Parse(values[25], CultureInfo.InvariantCulture) / 1000;
            var maxSpacingOrthoFrame = double.Parse(values[26], CultureInfo.InvariantCulture) / 1000;
            double maxSpacingParallelFrame = double.Parse(values[27], CultureInfo.InvariantCulture) / 1000;
            var maxMemberThick = double.Parse(values[28], CultureInfo.InvariantCulture) / 1000;
            double memberMaxThickFrame = double.Parse(values[29], CultureInfo.InvariantCulture) / 1000;
            var gid = values[30];


            // Unlike full-length rows, each enabled ply column yields exactly one pattern here,
            // with no edge-distance or geometry expansion.
            for (int i = 2; i <= 4; i++)
            {
                var plies = i switch
                {
                    2 => attemptsStaggered,
                    3 => attemptsTwoPlies,
                    _ => attemptsSideLoad,
                };
                if (plies == BasicConnectionPattern.Plies.No) { continue; }
                list.Add(new ConcentratedConnectionPattern(findNextID(list), gid, fastener, maxLength, withoutTCF, withTCF, i, minMemberDepth, maxMemberDepth, row, plies, minEdgeDistance, minEdgeDistanceFrame, minSpacingOrtho, minSpacingParallel, minSpacingOrthoFrame, minSpacingParallelFrame, maxSpacingOrtho, maxSpacingParallel, maxSpacingOrthoFrame, maxSpacingParallelFrame, maxMemberThick, memberMaxThickFrame));
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Matching is case-sensitive and checked in order. An exact "no" gives No; any text
        /// containing "one" gives OneSide, even if it also contains "load"; text containing "load"
        /// gives SideLoad; anything else, including an empty cell, gives BothSides.
        /// </summary>
        private static BasicConnectionPattern.Plies ParsePlies(string excel)
        {
            if (excel == "no") { return BasicConnectionPattern.Plies.No; }
            if (excel.Contains("one")) { return BasicConnectionPattern.Plies.OneSide; }
            if (excel.Contains("load")) { return BasicConnectionPattern.Plies.SideLoad; }
            return BasicConnectionPattern.Plies.BothSides;
        }

        /// <summary>
        /// Returns 1 for an empty list and otherwise the highest id plus one. Ids therefore stay
        /// unique within each list, and each list numbers independently from 1.
        /// </summary>
        private static int findNextID(IEnumerable<BasicConnectionPattern> cd)
        {
            if (!cd.Any()) { return 1; }
            return cd.Max(c => c.id) + 1;
        }

        /// <summary>
        /// Mutable holder for one depth range of a full-length pattern, used while expanding a
        /// sheet row.
        /// </summary>
        internal class FullLengthGeometry
        {
            internal double minMemberDepth;
            internal double maxMemberDepth;
            internal int rows;
            internal bool staggered;
            internal string gid;
        }

        // NDS2024 3.6.4
        private static void SetNDSBoltGeometries(List<FullLengthGeometry> geometries, ConnectionFastenerModel fastener)
        {
            // We could use the data coming from excel, however, the dynamic check may not be easy to set with optimal geometry
            // Here we strictly follow the new rules and generate the data
            double D = fastener.Diameter;
            // The limits are multiples of the diameter in metres; minEdge is then replaced by a
            // fixed 2 inches.
            double minEdge = 1.5 * D;
            double maxEdge = 10 * D;
            double minRow = 1.5 * D;
            double maxRow = 10 * D;

            minEdge = 2 * .0254;

            // Bolt geometries start at 2 rows and are always staggered.
            SetNDSStaggeredGeometries(geometries, 2, minEdge, maxEdge, minRow, maxRow);
        }

        // NDS2024 3.6.5
        private static void SetNDSNailGeometries(List<FullLengthGeometry> geometries, ConnectionFastenerModel fastener)
        {
            // We could use the data coming from excel, however, the dynamic check may not be easy to set with optimal geometry
            // Here we strictly follow the new rules and generate the data
            double D = fastener.Diameter;
            // Nail limits: edge 5–20 diameters and row spacing 10–20 diameters, e.g. D = 0.15 in
            // gives 0.75–3 in edges and 1.5–3 in rows.
            double minEdge = 5 * D;
            double maxEdge = 20 * D;
            double minRow = 10 * D;
            double maxRow = 20 * D;

            SetNDSGeometries(geometries, minEdge, maxEdge, minRow, maxRow);
        }

        private static void SetNDSGeometries(List<FullLengthGeometry> geometries, double minEdge, double maxEdge, double minRow, double maxRow)
        {
            var firstGeometry = geometries.First();
            // The sheet's gid must contain "_0_", otherwise IndexOf returns -1 and Substring
            // throws. Only the part before "_0_" is kept, e.g. A_0_x becomes A, which later yields
            // A_2_aligned.
            var gid = firstGeometry.gid.Substring(0, firstGeometry.gid.IndexOf("_0_"));
            // The sheet row's max member depth becomes the stopping point for generation.
            var highestMinDepth = firstGeometry.maxMemberDepth;
            geometries.Clear();
            int rows = 2;
            do
            {
                // The depth span is two edges plus (rows − 1) row spacings, in inches. For D =
                // 0.15 in and 2 rows this gives a minimum of 3.0 in and a maximum of 9.0 in.
                double mine = 2 * minEdge / .0254 + (((double)rows - 1) * minRow / .0254);
                double maxe = 2 * maxEdge / .0254 + (((double)rows - 1) * maxRow / .0254);
                // Depths snap to eighths of an inch, and the ±0.1 moves exact eighths one step
                // inward. For example, 3.0 in gives ceil(24.1) = 25, so 3.125 in, and 9.0 in gives
                // floor(71.9) = 71, so 8.875 in.
                mine = Math.Ceiling(mine * 8 + .1);
                maxe = Math.Floor(maxe * 8 - .1);
                mine /= 8;
                maxe /= 8;

                var item = new FullLengthGeometry()
                {
                    minMemberDepth = mine * .0254,
                    maxMemberDepth = maxe * .0254,
                    rows = rows,
                    staggered = rows != 2
                };
                item.gid = gid + "_" + rows + "_" + (item.staggered ? "staggered" : "aligned");
                geometries.Add(item);
                rows++;
            } while (geometries.Last().maxMemberDepth < highestMinDepth);
        }

        private static void SetNDSStaggeredGeometries(List<FullLengthGeometry> geometries, int minRows, double minEdge, double maxEdge, double minRow, double maxRow)
        {
            var firstGeometry = geometries.First();
            var gid = firstGeometry.gid.Substring(0, firstGeometry.gid.IndexOf("_0_"));
            var highestMinDepth = firstGeometry.maxMemberDepth;
            geometries.Clear();
            int rows = minRows;
            // apply formulas
            do
            {
                // Staggered span in inches: the minimum uses (2·rows − 1) half row spacings and
                // the maximum uses (2·rows − 3). For example, with a 2 in edge, D = 0.5 in and 3
                // rows, the minimum is 4 + 5·0.375 = 5.875 in and the maximum is 10 + 3·2.5 = 17.5
                // in.
                double mine = 2 * minEdge / .0254 + (((double)(2 * rows - 1)) * minRow / 2 / .0254);
                double maxe = 2 * maxEdge / .0254 + (((double)(((double)2 * rows - 3))) * maxRow / 2 / .0254);
                mine = Math.Ceiling(mine * 8 + .1);
                maxe = Math.Floor(maxe * 8 - .1);
                mine /= 8;
                maxe /= 8;

                var item = new FullLengthGeometry()
                {
                    // again arbitrary rule - we set absolut min Depth for 3x4 Bolts
                    minMemberDepth = (rows == 2 ? 3.375d : mine) * .0254d,
                    maxMemberDepth = maxe * .0254,
                    rows = rows,
                    staggered = true
                };
                item.gid = gid + "_" + rows + "_" + (item.staggered ? "staggered" : "aligned");
                geometries.Add(item);
                rows++;
            } while (geometries.Last().maxMemberDepth < highestMinDepth);
        }
    }
}
