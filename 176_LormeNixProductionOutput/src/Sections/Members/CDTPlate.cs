/*
 * Builds the plate lines of a wall panel for CDT output and writes each plate as one
 * colon-separated line followed by its splice lines. GenerateTopPlates and GenerateBottomPlates
 * group plate members into rows by their lowest Y. They turn the lowest top row or the highest
 * bottom row into the main plate through GenerateTouchStudPlate. When the scheme includes all
 * attached plates, they also build the other rows through GenerateOtherPlates and align the main
 * plate's end cuts with the outermost plates. Records are merged into one plate only when
 * CanPlatesMerge finds no other non-sheathing member inside their bounding box, and a plate has no
 * panel cuts until GetPanelCuts is called on it. A second constructor joins plates that are
 * already built, and the dummy generators build fixed-size plates from a floor panel's span and
 * height.
 */
namespace LormeNix.Production.Output.Sections.Members
{
    using System.Collections.Generic;
    using System.Linq;

    using CDT.Enums;
    using CDT.Helpers;
    using CDT.Sections;

    using Helpers;

    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.CommonUtilities;
    using LormeNix.ProductionShared.DriverControlInterfaces;
    using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;

    using ReportEntities;
    using static CDT.Helpers.CDTHelper;

    using CDT.Utilities;

    /// <summary>
    /// Represents Plate output section records.
    /// </summary>    
    public class CDTPlate : CDTWoodMember
	{
        #region Private fields
        /// <summary>
        /// Marker and type fill the first and eighth fields of a plate line: top plates get TS with
        /// TP or VTP, and bottom plates get BS with BP.
        /// </summary>
        private const string TOP_PLATE_MARKER = "TS";
        private const string BOTTOM_PLATE_MARKER = "BS";
        private const string TOP_PLATE_TYPE = "TP";
        private const string VERY_TOP_PLATE_TYPE = "VTP";
        private const string BOTTOM_PLATE_TYPE = "BP";
        private const string DUMMY = "DUMMY";
		private const string UNIT_INCH_TO_MM = "Metric1_Output";

		/// <summary>
		/// Width and thickness of a dummy plate; the top dummy is also placed this far below the
		/// floor panel height.
		/// </summary>
		private const double DummyValue = 1;

		/// <summary>
		/// True for plates made by GenerateTouchStudPlate and for plates made by the joining
		/// constructor; plates from GenerateOtherPlates keep false.
		/// </summary>
		private bool _touchStud;
        /// <summary>
        /// Filled by GetPanelCuts or by the joining constructor; the default constructor and the
        /// record constructor leave both lists empty.
        /// </summary>
        private List<CDTPanelCut> _panelCutList = new List<CDTPanelCut>();
        private List<CDTSplice> _plateSpliceList = new List<CDTSplice>();
		/// <summary>
		/// Stays null for dummy plates, because they are built through the parameterless
		/// constructor.
		/// </summary>
		private CDTMemberReportData _reportData;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDTPlate"/> class.
        /// </summary>
        public CDTPlate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDTPlate"/> class.
        /// </summary>
        /// <param name="plateList">Individual plate.</param>
        /// <param name="isTopPlate">Attached to top plate.</param>
        /// <param name="isVeryPlate">Very top plate.</param>
        /// <param name="panelRecord">Output panel record.</param>
        /// <param name="spacingValue">Plate spacing length.</param>
        /// <param name="validator">The Validator.</param>
        /// <param name="scheme">Water mark scheme.</param>
        /// <param name="touchStud">Plate touch stud.</param>
        public CDTPlate(IEnumerable<IOutputMemberRecord> plateList, bool isTopPlate, bool isVeryPlate, IOutputWallPanelRecord panelRecord, CDTValue spacingValue , CDTValidator validator, CDTScheme scheme, bool touchStud = false)
        {
            // The new list holds the records in the given order; GetPanelCuts and
            // GeneratePlateSplices read this list later.
            BaseMemberRecords = new List<IOutputMemberRecord>(plateList);
            _touchStud = touchStud;

            // The bounds cover every record, so a row of spliced pieces becomes one plate reaching
            // from the smallest X to the largest X over all pieces.
            var minX = GetMinX(plateList, true);
            var maxX = GetMaxX(plateList, true);
            var minY = GetMinY(plateList, true);
            var maxY = GetMaxY(plateList, true);
            var minZ = GetMinZ(plateList, true);
            var maxZ = GetMaxZ(plateList, true);

            // Only the two X values get spacingValue added; Y and Z are used as measured.
            MinXValue = CreateValue(minX, scheme) + spacingValue;
            MinYValue = CreateValue(minY, scheme);
            MinZValue = CreateValue(minZ, scheme);

            var maxXValue = CreateValue(maxX, scheme) + spacingValue;
            var maxYValue = CreateValue(maxY, scheme);
            var maxZValue = CreateValue(maxZ, scheme);

            // Length, width and thickness are the extents of the bounding box along X, Y and Z.
            LengthValue = maxXValue - MinXValue;
            WidthValue = maxYValue - MinYValue;
            ThicknessValue = maxZValue - MinZValue;
           
            
            if (isTopPlate)
            {
                _marker = TOP_PLATE_MARKER;
                _type = isVeryPlate ? VERY_TOP_PLATE_TYPE : TOP_PLATE_TYPE;
            }
            else
            {
                _marker = BOTTOM_PLATE_MARKER;
                _type = BOTTOM_PLATE_TYPE;
            }

            _displayLength = OutputUnits.GetFormattedDisplayString(Length, scheme.DisplayUnits, CustomUnitFormats);

            // Only the first record's nominal sizes and grade are read; the values on the other
            // records are ignored.
            var firstPlate = plateList.First();            
            if (scheme.IsRegionAsiaPacific)
            {
                // Sizes are converted to millimeters and then rounded, so nominal values of 38.1
                // and 88.9 mm give the text "38X89", with thickness written first.
                var nominalWidth = OutputUnits.GetExternalValue(firstPlate.NominalWidth, LengthMeasurementUnit.Millimeter);
                var nominalThickness = OutputUnits.GetExternalValue(firstPlate.NominalThickness, LengthMeasurementUnit.Millimeter);

                var roundedNominalWidth = System.Math.Round(nominalWidth);
                var roundedNominalThickness = System.Math.Round(nominalThickness);

                _measurement = string.Format("{0}X{1}", roundedNominalThickness, roundedNominalWidth);
            }
            else
            {
                // Sizes are rounded without conversion, so 1.5 and 3.5 give "2X4"; Math.Round
                // rounds halves to even, so 2.5 would give 2.
                var nominalWidth = System.Math.Round(firstPlate.NominalWidth);
                var nominalThickness = System.Math.Round(firstPlate.NominalThickness);

                _measurement = string.Format("{0}X{1}", nominalThickness, nominalWidth);
            }

            _quality = firstPlate.Grade;

            // Drill holes are collected from every record, so the holes of all pieces end up on
            // the merged plate.
            foreach (var individualPlate in plateList)
                {
                this._circleDrillingHoleList.AddRange(CDTHelper.GetCircleDrillings(individualPlate, panelRecord, scheme.DisplayUnits, spacingValue, validator, scheme));
            }

            _reportData = new CDTMemberReportData(plateList.ToList(), scheme);
        }

        public CDTPlate(IEnumerable<CDTPlate> plates, CDTScheme scheme, CDTValue allPlatesMinXValue)
        {
            // The position, width, thickness, type, measurement and grade come from the first
            // plate, and only the right end comes from the last one. Plates must therefore be
            // given left to right: plates at 0 to 2400 and 2400 to 4800 give a length of 4800.
            var firstPlate = plates.First();
            var lastPlate = plates.Last();

            _marker = firstPlate.Marker;

            MinXValue = firstPlate.MinXValue;
            MinYValue = firstPlate.MinYValue;
            MinZValue = firstPlate.MinZValue;

            LengthValue = lastPlate.MaxXValue - firstPlate.MinXValue;
            WidthValue = firstPlate.WidthValue;
            ThicknessValue = firstPlate.ThicknessValue;
           
            _type = firstPlate.Type;

            _displayLength = OutputUnits.GetFormattedDisplayString(Length, scheme.DisplayUnits, CustomUnitFormats);

            _measurement = firstPlate.Measurement;

            _quality = firstPlate.Quality;

            // With all attached plates included, a cut counts as a left end only when it sits at
            // the leftmost X of every plate.
            var minX = scheme.IsIncludeAllAttachedPlates ? allPlatesMinXValue : MinXValue;

            foreach (var cut in plates.SelectMany(p => p.PanelCutList))
            {
                // Cuts at that left end are added as they are, without any duplicate check.
                if (NumericComparisonHelper.IsEqual(cut.XPosition.Value, minX.Value, Tolerance.Distance))
                {
                    this._panelCutList.Add(cut);
                }
                else
                {
                    // Left-side cuts are moved left by one saw kerf before the duplicate test, so
                    // cuts on either side of a joint line up.
                    if (cut.CutPosition == CDTPanelCutPosition.TopLeft || cut.CutPosition == CDTPanelCutPosition.BottomLeft)
                    {
                        cut.ShiftX(-scheme.MultiWallSawKerf, scheme);
                    }

                    // A cut that IsSameCut already matches, within the kerf, is dropped.
                    var isExisted = this._panelCutList.Any(c => c.IsSameCut(cut, scheme.MultiWallSawKerf));
                    if (!isExisted)
                    {
                        // Looks for a kept cut at the same X but at a different Y; only one of the
                        // two may stay.
                        var existedCut = this._panelCutList.Where(p => NumericComparisonHelper.IsEqual(p.XPosition.Value, cut.XPosition.Value, Tolerance.Distance) && NumericComparisonHelper.IsNotEqual(p.YPosition.Value, cut.YPosition.Value, Tolerance.Distance)).FirstOrDefault();                        
                        if (existedCut != null)
                        {
                            // For a top cut the higher Y wins: a kept cut at Y 2400 is replaced by
                            // a new one at Y 2438, and a new one at 2390 is dropped.
                            if (cut.CutPosition == CDTPanelCutPosition.TopLeft || cut.CutPosition == CDTPanelCutPosition.TopRight)
                            {
                                if (NumericComparisonHelper.IsLessThan(existedCut.YPosition.Value, cut.YPosition.Value, Tolerance.Distance))
                                {
                                    this._panelCutList.Remove(existedCut);
                                    this._panelCutList.Add(cut);
                                }
                            }
                            else if (cut.CutPosition == CDTPanelCutPosition.BottomLeft || cut.CutPosition == CDTPanelCutPosition.BottomRight)
                            {
                                // For a bottom cut the lower Y wins, which mirrors the top case.
                                if (NumericComparisonHelper.IsGreaterThan(existedCut.YPosition.Value, cut.YPosition.Value, Tolerance.Distance))
                                {
                                    this._panelCutList.Remove(existedCut);
                                    this._panelCutList.Add(cut);
                                }
                            }
                        }
                        else
                        {
                            _panelCutList.Add(cut);
                        }
                    }
                }
            }

            // Every joined plate counts as a touch-stud plate, whatever its parts were.
            _touchStud = true;
            // Splices are taken over from the parts in plate order and are not computed again.
            _plateSpliceList.AddRange(plates.SelectMany(p => p.PlateSpliceList));

            _reportData = new CDTMemberReportData(plates.ToList(), scheme);
        }

        #region Public properties
        /// <summary>
        /// Gets or sets the collection of plate panel cuts.
        /// </summary>
        public List<CDTPanelCut> PanelCutList
        {
            get
            {
                return this._panelCutList;
            }

            set
            {
                this._panelCutList = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of plate splices.
        /// </summary>
        public List<CDTSplice> PlateSpliceList
        {
            get
            {
                return this._plateSpliceList;
            }

            set
            {
                this._plateSpliceList = value;
            }
        }

		/// <summary>
        /// Gets plate touch stud.
        /// </summary>
		public bool TouchStud
		{
			get
			{
				return _touchStud;
			}
		}

        /// <summary>
        /// Gets or sets the report data.
        /// </summary>
        public CDTMemberReportData ReportData
        {
            get
            {
                return this._reportData;
            }

            set
            {
                this._reportData = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes all plate lines in the CDT output.
        /// </summary>
        /// <param name="writer">Output writer.</param>
        public override void Write(CDTWriter writer)
        {
            // Numeric fields are right-aligned in fixed widths (9 for length, 8 for the others),
            // and measurement and grade are padded to 20. The line ends with ";" and a line break.
            writer.Write(this.Marker + ":");
            writer.WriteWithoutConvert(this.LengthValue.ConvertedValue, "{0,9}:");
            writer.WriteWithoutConvert(this.WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.MinYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.MinZValue.ConvertedValue, "{0,8}:");
            writer.Write(string.Format("{0,8}:", this.Type));
            writer.Write(string.Format("{0,8}:", this.DisplayLength));
            writer.Write(this.Measurement.PadLeft(20) + ":");
            writer.Write(this.Quality.PadLeft(20) + ";");
            writer.WriteLine("");

            // write plate splice lines
            foreach (var plateSplice in this.PlateSpliceList)
            {
                plateSplice.Write(writer);
            }
        }
        #endregion

		/// <summary>
		/// Returns the main top plate first, then the other rows if the scheme asks for them.
		/// mainPlate receives the same object that the list starts with, or null when the list is
		/// empty.
		/// </summary>
		public static List<CDTPlate> GenerateTopPlates(IEnumerable<IOutputMemberRecord> memberRecords, IOutputWallPanelRecord wallPanelRecord, bool isMultiWall, CDTValue spacingValue, CDTValidator validator, CDTScheme scheme, out CDTPlate mainPlate)
		{
			var lst = new List<CDTPlate>();
			mainPlate = null;

			// Keys are 0-based row indices in ascending order of lowest Y, so key 0 is the lowest
			// row.
			var topPlates = GroupPlatesByRow(memberRecords.Where(m => IsTopPlate(m)));
			var veryTopPlates = GroupPlatesByRow(memberRecords.Where(m => IsVeryTopPlateOrOtherAbovePlate(m)));

			// With no top plates the method returns an empty list and mainPlate stays null.
			if (!topPlates.Any())
			{
				return lst;
			}

			// Despite its name, maxKey is the smallest key, so the main top plate is built from
			// the lowest top row.
			var maxKey = topPlates.Keys.Min();
			mainPlate = GenerateTouchStudPlate(topPlates[maxKey], memberRecords, wallPanelRecord, isMultiWall, spacingValue, true, validator, scheme);
			lst.Add(mainPlate);

			// Without this flag, only the main plate is returned and its cuts keep the Y and X
			// that GetPanelCuts gave them.
			if (scheme.IsIncludeAllAttachedPlates)
			{
				// The main row is removed first so that GenerateOtherPlates does not output it a
				// second time.
				topPlates.Remove(maxKey);
				lst.AddRange(GenerateOtherPlates(topPlates, memberRecords, wallPanelRecord, spacingValue, true, false, validator, scheme));
				lst.AddRange(GenerateOtherPlates(veryTopPlates, memberRecords, wallPanelRecord, spacingValue, true, true, validator, scheme));

				// The top edge is taken from plates whose first record is not loose, sorted by
				// converted value, so loose plates cannot raise the cut line.
				var maxY = lst.Where(p => !p.BaseMemberRecords.First().IsLoose).Select(p => p.MaxYValue).OrderByDescending(value => value.ConvertedValue).First();

				// Each cut of the main plate moves to the top edge. The end cuts also take their X
				// and inclination from a temporary plate built on the outermost plate; that plate
				// is not added to the list, and building it may repeat validator warnings.
				foreach (var panelCut in mainPlate.PanelCutList)
				{
					panelCut.YPosition = maxY;

					if (panelCut.CutPosition == CDTPanelCutPosition.TopRight)
					{
						var touchStudPlates = GenerateTouchStudPlate(GetPlateHaveMaxX(memberRecords, true, isMultiWall), memberRecords, wallPanelRecord, isMultiWall, spacingValue, true, validator, scheme);
						var panelCut1 = touchStudPlates.PanelCutList.Where(p => p.CutPosition == CDTPanelCutPosition.TopRight).FirstOrDefault();
						// The outer plate is expected to have a matching TopRight cut. If its cut
						// features were missing, panelCut1 is null and the cut is left as it is.
						if (panelCut1 != null)
						{
							panelCut.XPosition = panelCut1.XPosition;
							panelCut.Inclination = panelCut1.Inclination;
						}
					}
					else if (panelCut.CutPosition == CDTPanelCutPosition.TopLeft)
					{
						var touchStudPlates = GenerateTouchStudPlate(GetPlateHaveMinX(memberRecords, true, isMultiWall), memberRecords, wallPanelRecord, isMultiWall, spacingValue, true, validator, scheme);
						var panelCut1 = touchStudPlates.PanelCutList.Where(p => p.CutPosition == CDTPanelCutPosition.TopLeft).FirstOrDefault();
						if (panelCut1 != null)
						{
							panelCut.XPosition = panelCut1.XPosition;
							panelCut.Inclination = panelCut1.Inclination;
						}
					}
				}
			}

			return lst;
		}

		/// <summary>
		/// Mirrors GenerateTopPlates for the bottom; here topPlates and veryTopPlates hold the
		/// bottom and very-bottom rows.
		/// </summary>
		public static List<CDTPlate> GenerateBottomPlates(IEnumerable<IOutputMemberRecord> allMembers, IOutputWallPanelRecord wallPanelRecord, bool isMultiWall, CDTValue spacingValue, CDTValidator validator, CDTScheme scheme, out CDTPlate mainPlate)
		{
			var lst = new List<CDTPlate>();
			mainPlate = null;

			var topPlates = GroupPlatesByRow(allMembers.Where(m => IsBottomPlate(m)));
			var veryTopPlates = GroupPlatesByRow(allMembers.Where(m => IsVeryBottomPlate(m)));

			if (!topPlates.Any())
			{
				return lst;
			}

			// The largest key is the highest bottom row, so the main bottom plate is the one
			// closest to the top plates.
			var maxKey = topPlates.Keys.Max();
			mainPlate = GenerateTouchStudPlate(topPlates[maxKey], allMembers, wallPanelRecord, isMultiWall, spacingValue, false, validator, scheme);
			lst.Add(mainPlate);

			if (scheme.IsIncludeAllAttachedPlates)
			{
				topPlates.Remove(maxKey);
				lst.AddRange(GenerateOtherPlates(topPlates, allMembers, wallPanelRecord, spacingValue, false, false, validator, scheme));
				lst.AddRange(GenerateOtherPlates(veryTopPlates, allMembers, wallPanelRecord, spacingValue, false, true, validator, scheme));

				// The lowest Y among non-loose plates becomes the Y of every bottom cut on the
				// main plate.
				var minY = lst.Where(p => !p.BaseMemberRecords.First().IsLoose).Select(p => p.MinYValue).OrderBy(value => value.ConvertedValue).First();

				foreach (var panelCut in mainPlate.PanelCutList)
				{
					panelCut.YPosition = minY;

					if (panelCut.CutPosition == CDTPanelCutPosition.BottomRight)
					{
						var touchStudPlates = GenerateTouchStudPlate(GetPlateHaveMaxX(allMembers, false, isMultiWall), allMembers, wallPanelRecord, isMultiWall, spacingValue, false, validator, scheme);
						var panelCut1 = touchStudPlates.PanelCutList.Where(p => p.CutPosition == CDTPanelCutPosition.BottomRight).FirstOrDefault();
						if (panelCut1 != null)
						{
							panelCut.XPosition = panelCut1.XPosition;
							panelCut.Inclination = panelCut1.Inclination;
						}
					}
					else if (panelCut.CutPosition == CDTPanelCutPosition.BottomLeft)
					{
						var touchStudPlates = GenerateTouchStudPlate(GetPlateHaveMinX(allMembers, false, isMultiWall), allMembers, wallPanelRecord, isMultiWall, spacingValue, false, validator, scheme);
						var panelCut1 = touchStudPlates.PanelCutList.Where(p => p.CutPosition == CDTPanelCutPosition.BottomLeft).FirstOrDefault();
						if (panelCut1 != null)
						{
							panelCut.XPosition = panelCut1.XPosition;
							panelCut.Inclination = panelCut1.Inclination;
						}
					}
				}
			}

			return lst;
		}

		/// <summary>
		/// Finds the plates at the left end of the top or bottom group and returns those with the
		/// highest top (for top plates) or the lowest bottom (for bottom plates); there can be
		/// several when several plates tie.
		/// </summary>
		public static List<IOutputMemberRecord> GetPlateHaveMinX(IEnumerable<IOutputMemberRecord> memberRecords, bool isTopPlate, bool isMultiWall)
		{
			var lstTopPlates = new List<IOutputMemberRecord>();
			
			if (isTopPlate)
			{
				// Only non-loose plates join the row grouping, while the leftmost-plate lookup
				// below also counts loose top plates.
				var lst = GroupPlatesByRow(memberRecords.Where(m => (IsVeryTopPlateOrOtherAbovePlate(m) || IsTopPlate(m)) && !m.IsLoose));
				var lstAllTopPlates = memberRecords.Where(m => IsTopPlate(m)).OrderBy(tp => tp.Points.Min(p => p.X)).ToList();

				// For a single wall, the main row is removed and only its leftmost plate is kept.
				// For a multi-wall, every plate of that row stays a candidate. At least one row
				// must exist, because Min on empty keys throws.
				if (!isMultiWall)
				{
					var maxKey = lst.Keys.Min();
					lst.Remove(maxKey);
					lstTopPlates.Add(lstAllTopPlates.First());
				}

				lstTopPlates.AddRange(lst.SelectMany(g => g.Value));
			}
			else
			{
				var lst = GroupPlatesByRow(memberRecords.Where(m => (IsBottomPlate(m) || IsVeryBottomPlate(m)) && !m.IsLoose));
				var lstAllTopPlates = memberRecords.Where(m => IsBottomPlate(m)).OrderBy(bp => bp.Points.Min(p => p.X)).ToList();

				if (!isMultiWall)
				{
					var maxKey = lst.Keys.Max();
					lst.Remove(maxKey);
					lstTopPlates.Add(lstAllTopPlates.First());
				}

				lstTopPlates.AddRange(lst.SelectMany(g => g.Value));
			}

			// Plates are matched on exact equality with the smallest X, without the tolerance used
			// elsewhere.
			var minX = lstTopPlates.Min(m => m.Points.Min(p => p.X));
			var minXPlates = lstTopPlates.Where(m => m.Points.Min(p => p.X) == minX).ToList();

			List<IOutputMemberRecord> plateHaveMaxYList;
			// Among plates tied on X, top plates keep those reaching highest and bottom plates
			// keep those reaching lowest.
			if (isTopPlate)
			{
				var maxYPlate = minXPlates.Max(m => m.Points.Max(p => p.Y));
				plateHaveMaxYList = minXPlates.Where(m => m.Points.Max(p => p.Y) == maxYPlate).ToList();
			}
			else
			{
				var minYPlate = minXPlates.Min(m => m.Points.Min(p => p.Y));
				plateHaveMaxYList = minXPlates.Where(m => m.Points.Min(p => p.Y) == minYPlate).ToList();
			}

			return plateHaveMaxYList;
		}

		/// <summary>
		/// Same selection as GetPlateHaveMinX, but for the rightmost end. For a single wall the
		/// main row is represented by its rightmost plate.
		/// </summary>
		public static List<IOutputMemberRecord> GetPlateHaveMaxX(IEnumerable<IOutputMemberRecord> memberRecords, bool isTopPlate, bool isMultiWall)
		{
			var lstTopPlates = new List<IOutputMemberRecord>();

			if (isTopPlate)
			{
				var lst = GroupPlatesByRow(memberRecords.Where(m => (IsVeryTopPlateOrOtherAbovePlate(m) || IsTopPlate(m)) && !m.IsLoose));
				var lstAllTopPlates = memberRecords.Where(m => IsTopPlate(m)).OrderBy(tp => tp.Points.Min(p => p.X)).ToList();

				if (!isMultiWall)
				{
					var maxKey = lst.Keys.Min();
					lst.Remove(maxKey);
					// OrderBy is stable, so after sorting by min X and then by max X, Last picks
					// among plates with the largest right end the one that starts furthest right.
					lstTopPlates.Add(lstAllTopPlates.OrderBy(tp => tp.Points.Max(p => p.X)).Last());
				}

				lstTopPlates.AddRange(lst.SelectMany(g => g.Value));
			}
			else
			{
				var lst = GroupPlatesByRow(memberRecords.Where(m => (IsBottomPlate(m) || IsVeryBottomPlate(m)) && !m.IsLoose));
				var lstAllTopPlates = memberRecords.Where(m => IsBottomPlate(m)).OrderBy(bp => bp.Points.Min(p => p.X)).ToList();

				if (!isMultiWall)
				{
					var maxKey = lst.Keys.Max();
					lst.Remove(maxKey);
					lstTopPlates.Add(lstAllTopPlates.OrderBy(bp => bp.Points.Max(p => p.X)).Last());
				}

				lstTopPlates.AddRange(lst.SelectMany(g => g.Value));
			}

			// Same exact-equality match and Y tie-break as in GetPlateHaveMinX, applied to the
			// largest X.
			var maxX = lstTopPlates.Max(m => m.Points.Max(p => p.X));
			var maxXPlates = lstTopPlates.Where(m => m.Points.Max(p => p.X) == maxX).ToList();

			List<IOutputMemberRecord> plateHaveMaxYList;
			if (isTopPlate)
			{
				var maxYPlate = maxXPlates.Max(m => m.Points.Max(p => p.Y));
				plateHaveMaxYList = maxXPlates.Where(m => m.Points.Max(p => p.Y) == maxYPlate).ToList();
			}
			else
			{
				var minYPlate = maxXPlates.Min(m => m.Points.Min(p => p.Y));
				plateHaveMaxYList = maxXPlates.Where(m => m.Points.Min(p => p.Y) == minYPlate).ToList();
			}

			return plateHaveMaxYList;
		}

		/// <summary>
		/// Builds a plate from the first record of a row as a fallback, then replaces it with a
		/// plate covering the whole row when merging is allowed and possible. The result always has
		/// panel cuts and counts as a touch-stud plate.
		/// </summary>
		public static CDTPlate GenerateTouchStudPlate(IEnumerable<IOutputMemberRecord> plates, IEnumerable<IOutputMemberRecord> allMembers, IOutputWallPanelRecord wallPanelRecord, bool isMultiWall, CDTValue spacingValue, bool isTopPlate, CDTValidator validator, CDTScheme scheme)
		{
			var cdtPlate = new CDTPlate(plates.Take(1), isTopPlate, false, wallPanelRecord, spacingValue, validator, scheme, true);
			cdtPlate.GetPanelCuts(isTopPlate, validator, scheme);

			// Either flag allows the merge; a multi-wall tries to merge even when the scheme does
			// not ask for combining.
			if (scheme.IsCombineSplicedPlates | isMultiWall)
			{
				if (CanPlatesMerge(plates, allMembers))
				{
					cdtPlate = new CDTPlate(plates, isTopPlate, false, wallPanelRecord, spacingValue, validator, scheme, true);
					cdtPlate.GetPanelCuts(isTopPlate, validator, scheme);
					// Splice lines are generated only for output versions V4 and V5; other
					// versions keep an empty splice list.
					if (scheme.Version == CDTVersion.V5 || scheme.Version == CDTVersion.V4) 
						cdtPlate.PlateSpliceList = GeneratePlateSplices(cdtPlate, spacingValue, scheme);					
					return cdtPlate;
				}
				else
				{
					// After the warning the single-record plate is returned, so the other records
					// of the row are not part of the main plate.
					validator.NotifyWarning(wallPanelRecord.NameExternal, string.Empty, string.Empty, "Unable to combine plates");
				}
			}

			return cdtPlate;
		}

		/// <summary>
		/// Builds the non-main rows without panel cuts. With combining, each row becomes one plate;
		/// otherwise each record becomes its own plate.
		/// </summary>
		private static List<CDTPlate> GenerateOtherPlates(Dictionary<int, List<IOutputMemberRecord>> otherTopPlates, IEnumerable<IOutputMemberRecord> allMembers, IOutputWallPanelRecord wallPanelRecord, CDTValue spacingValue, bool isTopPlate, bool isVeryPlate, CDTValidator validator, CDTScheme scheme)
		{
			var lst = new List<CDTPlate>();

			if (scheme.IsCombineSplicedPlates)
			{
				foreach (var plateGroup in otherTopPlates)
				{
					// A row that fails CanPlatesMerge produces no plate here, and no warning is
					// given.
					if (CanPlatesMerge(plateGroup.Value, allMembers))
					{
						var cdtPlate = new CDTPlate(plateGroup.Value, isTopPlate, isVeryPlate, wallPanelRecord, spacingValue, validator, scheme);
						// Splices are added only when no record in the row is typed TopPlate or
						// VeryTopPlate.
						if (!plateGroup.Value.Any(plate => plate.MemberIsOfType(new List<OutputMemberType>() { OutputMemberType.TopPlate, OutputMemberType.VeryTopPlate })))
						{
							if (scheme.Version == CDTVersion.V5 || scheme.Version == CDTVersion.V4)
								cdtPlate.PlateSpliceList = GeneratePlateSplices(cdtPlate, spacingValue, scheme);							
						}

						lst.Add(cdtPlate);
					}
				}
			}
			else
			{
				foreach (var plateGroup in otherTopPlates)
				{
					foreach (var plate in plateGroup.Value)
					{
						lst.Add(new CDTPlate(new List<IOutputMemberRecord>() { plate }, isTopPlate, isVeryPlate, wallPanelRecord, spacingValue, validator, scheme));
					}
				}
			}

			return lst;
		}

		/// <summary>
		/// Places a splice at each joint, using the right end of each record except the last,
		/// shifted by spacingValue and set at the plate's lowest Y. The last argument is always 0.
		/// </summary>
		private static List<CDTSplice> GeneratePlateSplices(CDTPlate plate, CDTValue spacingValue, CDTScheme scheme)
        {
            List<CDTSplice> list = new List<CDTSplice>();
            // Three records in order 0 to 2400, 2400 to 4800 and 4800 to 6000 give two splices, at
            // 2400 and 4800 plus spacing; the records are taken in list order, not sorted.
            for (var i = 0; i < plate.BaseMemberRecords.Count() - 1; i++)
            {
				var x = CreateValue(plate.BaseMemberRecords.ElementAt(i).Points.Max(p => p.X), scheme) + spacingValue;
                list.Add(new CDTSplice(x, plate.MinYValue, scheme.SpliceWidth, 0));
			}

			return list;
		}

		/// <summary>
		/// Adds at most one cut for each end of the plate: the left end from the piece that starts
		/// at the smallest X, and the right end from the piece that ends at the largest X.
		/// </summary>
		public void GetPanelCuts(bool isTopPlate, CDTValidator validator, CDTScheme scheme)
		{
			var panelCutList = new List<CDTPanelCut>();
			var minX = GetMinX(this.BaseMemberRecords, true);
			var maxX = GetMaxX(this.BaseMemberRecords, true);
			// Top plates cut at their top edge and bottom plates at their bottom edge.
			var yPosition = isTopPlate ? MaxYValue : MinYValue;
			var pieceBeginCut = this.BaseMemberRecords.First(p => NumericComparisonHelper.IsEqual(p.Points.Min(point => point.X), minX, Tolerance.Distance));
			// The left end uses the piece's first cut feature on its Right face; when there is
			// none, a warning is given and that end gets no cut.
			var pieceBeginCut2 = pieceBeginCut.PieceFeatures.OfType<IOutputCut>().FirstOrDefault(c => c.Face == PieceFace.Right);
			if (pieceBeginCut2 == null)
			{
				validator.NotifyWarning("Plate cut features are missing or empty.");
			}
			else
			{
				if (isTopPlate)
				{
					panelCutList.Add(CutPanel(pieceBeginCut2, MinXValue, MaxXValue, yPosition, pieceBeginCut.Width, CDTPanelCutPosition.TopLeft, scheme));
				}
				else
				{
					panelCutList.Add(CutPanel(pieceBeginCut2, MinXValue, MaxXValue, yPosition, pieceBeginCut.Width, CDTPanelCutPosition.BottomLeft, scheme));
				}
			}

			// The right end uses the piece reaching the largest X, read from its Left-face cut
			// feature.
			var pieceEndCut = this.BaseMemberRecords.First(p => NumericComparisonHelper.IsEqual(p.Points.Max(point => point.X), maxX, Tolerance.Distance));
			var pieceEndCut2 = pieceEndCut.PieceFeatures.OfType<IOutputCut>().FirstOrDefault(c => c.Face == PieceFace.Left);

			if (pieceEndCut2 == null)
			{
				validator.NotifyWarning("Plate cut features are missing or empty.");
			}
			else
			{
				if (isTopPlate)
				{
					// Both ends use the width of the left-end piece, even when the right end is on
					// another piece.
					panelCutList.Add(CutPanel(pieceEndCut2, MinXValue, MaxXValue, yPosition, pieceBeginCut.Width, CDTPanelCutPosition.TopRight, scheme));
				}
				else
				{
					panelCutList.Add(CutPanel(pieceEndCut2, MinXValue, MaxXValue, yPosition, pieceBeginCut.Width, CDTPanelCutPosition.BottomRight, scheme));
				}
			}

			// Cuts are appended to the existing list, so calling this twice on one plate adds each
			// cut twice.
			this.PanelCutList.AddRange(panelCutList);
		}

		/// <summary>
		/// Rows are formed by lowest Y within Tolerance.Distance. The first value seen stands for
		/// its row, the rows are sorted, and each plate keeps its input order within its row.
		/// </summary>
		private static Dictionary<int, List<IOutputMemberRecord>> GroupPlatesByRow(IEnumerable<IOutputMemberRecord> plates)
		{
			List<double> unorderedYPosition = new List<double>();

			foreach (var plate in plates)
			{
				var minY = plate.Points.Min(p => p.Y);
				if (!unorderedYPosition.Any(p => NumericComparisonHelper.IsEqual(minY, p, Tolerance.Distance)))
				{
					unorderedYPosition.Add(minY);
				}
			}

			unorderedYPosition = unorderedYPosition.OrderBy(p => p).ToList();

			Dictionary<int, List<IOutputMemberRecord>> permanentDict = new Dictionary<int, List<IOutputMemberRecord>>();
			foreach (var plate in plates)
			{
				var minY = plate.Points.Min(p => p.Y);
				// With a tolerance above 0.0005, minimum Y values of 2400, 0, 2400.0005 and 2438
				// give rows {0: second plate, 1: first and third, 2: fourth}.
				var currentUnorderedYPointIndex = unorderedYPosition.Select((v, i) => new { Index = i, Value = v }).First(o => NumericComparisonHelper.IsEqual(minY, o.Value, Tolerance.Distance)).Index;

				if (permanentDict.ContainsKey(currentUnorderedYPointIndex))
				{
					permanentDict[currentUnorderedYPointIndex].Add(plate);
				}
				else
				{
					permanentDict.Add(currentUnorderedYPointIndex, new List<IOutputMemberRecord>() { plate });
				}
			}

			return permanentDict;
		}

		/// <summary>
		/// Returns false as soon as any member that is neither a plate nor sheathing intersects the
		/// rectangle spanning all given plates. An empty member list gives true.
		/// </summary>
		public static bool CanPlatesMerge(IEnumerable<IOutputMemberRecord> plateList, IEnumerable<IOutputMemberRecord> allMemberRecordList)
		{
			var minX = GetMinX(plateList, true);
			var maxX = GetMaxX(plateList, true);
			var minY = GetMinY(plateList, true);
			var maxY = GetMaxY(plateList, true);
			// The rectangle corners are cast to float before the intersection test.
			var singlePlatePolygon = new PolygonN(new List<FPoint>() { new FPoint((float)minX, (float)minY), new FPoint((float)minX, (float)maxY), new FPoint((float)maxX, (float)maxY), new FPoint((float)maxX, (float)minY) }.ToArray());

			foreach (var member in allMemberRecordList)
			{
				if (!IsPlate(member) && !IsSheathing(member))
				{
					var currentMemberPolygon = CommonUtils.GetMemberPolygon(member, true);
					if (singlePlatePolygon.Intersect(currentMemberPolygon))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Builds a fixed top plate for a floor panel: the panel span long, DummyValue wide and
		/// thick, and set so that its top reaches the panel height. It has no records, cuts or
		/// report data.
		/// </summary>
		public static CDTPlate GenerateDummyTopPlate(IOutputFloorPanelRecord floorPanelRecord, CDTScheme scheme)
		{
			CDTPlate cdtPlate = new CDTPlate
			{
				LengthValue = CreateValue(floorPanelRecord.Span, scheme),
				WidthValue = CreateValue(DummyValue, scheme),
				ThicknessValue = CreateValue(DummyValue, scheme),
				MinXValue = CreateDummyValue(0),
				MinYValue = CreateValue(floorPanelRecord.Height - DummyValue, scheme),
				MinZValue = CreateDummyValue(0),
				Type = TOP_PLATE_TYPE,
				Marker = TOP_PLATE_MARKER,
				Measurement = DUMMY,
				Quality = string.Empty,
				DisplayLength = OutputUnits.GetFormattedDisplayString(floorPanelRecord.Span, scheme.DisplayUnits, CustomUnitFormats)
			};

			return cdtPlate;
		}

		/// <summary>
		/// Same as the top dummy, but the plate sits at Y 0 and carries the bottom marker and type.
		/// </summary>
		public static CDTPlate GenerateDummyBottomPlate(IOutputFloorPanelRecord floorPanelRecord, CDTScheme scheme)
		{
			CDTPlate cdtPlate = new CDTPlate
			{
				LengthValue = CreateValue(floorPanelRecord.Span, scheme),
				WidthValue = CreateValue(DummyValue, scheme),
				ThicknessValue = CreateValue(DummyValue, scheme),
				MinXValue = CreateDummyValue(0),
				MinYValue = CreateDummyValue(0),
				MinZValue = CreateDummyValue(0),
				Type = BOTTOM_PLATE_TYPE,
				Marker = BOTTOM_PLATE_MARKER,
				Measurement = DUMMY,
				Quality = string.Empty,
				DisplayLength = OutputUnits.GetFormattedDisplayString(floorPanelRecord.Span, scheme.DisplayUnits, CustomUnitFormats)
			};

			return cdtPlate;
		}
	}
}
