/*
 * Holds fixed PDF table column widths in centimetres, grouped first by a language-and-region key
 * and then by table name, in one lazily created shared instance. The private constructor fills all
 * four locale maps at once. Each map is built from the general widths, then the region-specific
 * widths, then the language-specific widths, and for English a final HeaderProjectInfo entry.
 * Callers obtain the instance through getInstance, may switch language and region with
 * InitSettings, and then read single column widths with Get. Get returns a zero width whenever the
 * locale, table or column is not present.
 */
using MigraDocCore.DocumentObjectModel;
using System.Collections.Generic;


namespace LanvaNor
{
    //If there is a table created in the PDF Report Engine with a specific cell width,
    //this table will be used to store that width along with a key for retrieval
    public class ColumnWidths
    {
        /// <summary>
        /// Single shared instance. getInstance creates it on first use, and every caller afterwards
        /// sees the same maps and the same language and region flags.
        /// </summary>
        static ColumnWidths _instance;

        //Outer Dictionary is of the form <locale, widths>
        //Where locale is: <en | fr>_<us | ca>
        //Inner Dictionary is of the form <table_name, widths>
        //Where widths is an array of Unit that represents the width of each column in the table
        private Dictionary<string, Dictionary<string, Unit[]>> WidthsByLocale;

        /// <summary>
        /// Together with IsUS, this selects which of the four locale maps Get reads. The
        /// constructor sets both so that reads default to en_us.
        /// </summary>
        private bool IsFrench { get; set; }
        private bool IsUS { get; set; }

        /// <summary>
        /// Lock object that getInstance uses so that only one thread can construct the instance.
        /// </summary>
        static readonly object instanceLock = new object();

        /// <summary>
        /// Overwrites the flags on the shared instance, so the last call applies to every later Get
        /// from any caller. No lock guards these writes. Any pairing of the two flags maps to one
        /// of the four keys built by the constructor, so lookups never miss at the locale level.
        /// </summary>
        public void InitSettings(bool bIsUS, bool bIsFrench)
        {
            IsUS = bIsUS;
            IsFrench = bIsFrench;
        }

        //get width of a column
        public Unit Get(string name, int colIndex = 0)
        {
            // Starts from a zero width, which Unit accepts from the int literal through its
            // implicit conversion. The value stays zero if any of the three lookups below fails,
            // so a caller cannot tell a missing table or column from a column that is stored as 0
            // cm. Several tables, such as VerticalLateralReactionSummary, store such zeros on
            // purpose.
            Unit width = 0;
            // Builds keys such as "fr_us". For example, IsFrench false and IsUS false gives
            // "en_ca". The key format must match the strings used in the AddColumnWidths methods.
            var locale = (IsFrench ? "fr" : "en") + "_" + (IsUS ? "us" : "ca");

            if (WidthsByLocale.TryGetValue(locale, out var widths))
            {
                if (widths.TryGetValue(name, out var colWidths))
                {
                    // Requests past the last column fall through to zero. For example,
                    // Get("HeaderLine2", 1) finds one entry, and 1 > 1 is false, so it returns 0.
                    // colIndex must not be negative, because a negative value passes this check
                    // and the array access then throws IndexOutOfRangeException.
                    if (colWidths.Length > colIndex)
                    {
                        width = colWidths[colIndex];
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Double-checked locking. The outer null test avoids taking the lock after creation. The
        /// inner test stops a second thread that waited on the lock from building another instance
        /// and replacing the first.
        /// </summary>
        public static ColumnWidths getInstance()
        {
            if (_instance == null)
            {
                lock (instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ColumnWidths();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Sets the flags before building the maps, so an instance read before any InitSettings
        /// call resolves to en_us. Each AddColumnWidths call uses Dictionary.Add, so running one of
        /// them twice would throw on the duplicate locale key.
        /// </summary>
        private ColumnWidths()
        {
            IsUS = true;
            IsFrench = false;
            WidthsByLocale = new Dictionary<string, Dictionary<string, Unit[]>>();

            AddColumnWidths_EN_US();
            AddColumnWidths_FR_US();
            AddColumnWidths_EN_CA();
            AddColumnWidths_FR_CA();
        }

        /// <summary>
        /// Fills the widths shared by every locale. It is called once per locale map, so each map
        /// gets its own arrays. Keys added here must not be added again by the region or language
        /// methods or by the locale methods, because Dictionary.Add throws ArgumentException on a
        /// duplicate table name.
        /// </summary>
        private void AddGeneralColumnWidths(Dictionary<string, Unit[]> widthsByTable)
        {
            //Portrait tables
            widthsByTable.Add("HeaderLine1", new Unit[] { Unit.FromCentimeter(20.1), Unit.FromCentimeter(15.9), Unit.FromCentimeter(11.7), Unit.FromCentimeter(4.2) });
            // Single-column table. Get(name, 1) and beyond return 0.
            widthsByTable.Add("HeaderLine2", new Unit[] { Unit.FromCentimeter(20.1) });
            widthsByTable.Add("HeaderLine3", new Unit[] { Unit.FromCentimeter(4.8), Unit.FromCentimeter(10.5), Unit.FromCentimeter(4.8) });
            // Separate English variant of HeaderLine3. Both entries are stored in every locale,
            // and the caller chooses which name to ask for.
            widthsByTable.Add("HeaderLine3Eng", new Unit[] { Unit.FromCentimeter(5), Unit.FromCentimeter(10.2), Unit.FromCentimeter(4.9) });
            // Landscape reflections of above tables
            widthsByTable.Add("HeaderLine1Landscape", new Unit[] { Unit.FromCentimeter(26.4) });
            widthsByTable.Add("HeaderLine2Landscape", new Unit[] { Unit.FromCentimeter(26.4) });
            widthsByTable.Add("HeaderLine3Landscape", new Unit[] { Unit.FromCentimeter(6.3), Unit.FromCentimeter(13.85), Unit.FromCentimeter(6.25) });
            widthsByTable.Add("HeaderProjectInfoLandscape", new Unit[] { Unit.FromCentimeter(4.5), Unit.FromCentimeter(8.55), Unit.FromCentimeter(3.25), Unit.FromCentimeter(10.2), Unit.FromCentimeter(22.15) });
            widthsByTable.Add("Disclosure", new Unit[] { Unit.FromCentimeter(14.75) });
            widthsByTable.Add("CoverPageDisclosure", new Unit[] { Unit.FromCentimeter(20.1) });
            widthsByTable.Add("BearingSupports", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(3.25), Unit.FromCentimeter(2.3), Unit.FromCentimeter(2.95) });
            widthsByTable.Add("ColumnBearingSupports", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(1.5), Unit.FromCentimeter(3.25), Unit.FromCentimeter(2.3), Unit.FromCentimeter(2.95) });
            widthsByTable.Add("HorizontalBearingSupports", new Unit[] { Unit.FromCentimeter(1.5), Unit.FromCentimeter(2.2), Unit.FromCentimeter(2.8), Unit.FromCentimeter(1.85), Unit.FromCentimeter(1.7), Unit.FromCentimeter(1.7), Unit.FromCentimeter(3) });
            widthsByTable.Add("HorizontalControlsSummary", new Unit[] { Unit.FromCentimeter(4), Unit.FromCentimeter(3), Unit.FromCentimeter(2.6), Unit.FromCentimeter(2), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.65), Unit.FromCentimeter(0.3) });
            widthsByTable.Add("ControlsDisclosureTable", new Unit[] { Unit.FromCentimeter(15), Unit.FromCentimeter(5.1), Unit.FromCentimeter(0.7) });
            widthsByTable.Add("HolesSummary", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(3.75), Unit.FromCentimeter(1.7), Unit.FromCentimeter(0.7), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.3), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5), Unit.FromCentimeter(3.5), Unit.FromCentimeter(1.65) });
            widthsByTable.Add("NotchSummary", new Unit[] { Unit.FromCentimeter(3.3), Unit.FromCentimeter(2.0), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5), Unit.FromCentimeter(3.45) });
            widthsByTable.Add("SlopeCutSummary", new Unit[] { Unit.FromCentimeter(6), Unit.FromCentimeter(1.5), Unit.FromCentimeter(2), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.75) });
            widthsByTable.Add("NotchBevelSummary", new Unit[] { Unit.FromCentimeter(1.6), Unit.FromCentimeter(2.4), Unit.FromCentimeter(8.55), Unit.FromCentimeter(2.2) });
            widthsByTable.Add("Openings", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.3), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.3), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.3), Unit.FromCentimeter(2.1), Unit.FromCentimeter(1.3), Unit.FromCentimeter(2.2) });
            widthsByTable.Add("BeamPockets", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.3), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.3), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.3), Unit.FromCentimeter(2.1), Unit.FromCentimeter(1.3), Unit.FromCentimeter(2.2) });
            // The zero entries are real stored widths. Get returns 0 cm for those columns just as
            // it would for a missing index.
            widthsByTable.Add("VerticalLateralReactionSummary", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(0), Unit.FromCentimeter(0), Unit.FromCentimeter(0), Unit.FromCentimeter(1.5), Unit.FromCentimeter(0), Unit.FromCentimeter(9.75) });
            widthsByTable.Add("HorizontalLateralReactionSummary", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(0), Unit.FromCentimeter(0), Unit.FromCentimeter(0), Unit.FromCentimeter(1.5), Unit.FromCentimeter(0), Unit.FromCentimeter(15.1) });
            widthsByTable.Add("VibrationSummary", new Unit[] { Unit.FromCentimeter(2.8), Unit.FromCentimeter(4.2), Unit.FromCentimeter(7.75) });
            widthsByTable.Add("ConstructionDetails", new Unit[] { Unit.FromCentimeter(7.375), Unit.FromCentimeter(10.05), Unit.FromCentimeter(6.3) });
            widthsByTable.Add("MemberReportSummary", new Unit[] { Unit.FromCentimeter(2), Unit.FromCentimeter(2.85), Unit.FromCentimeter(1.4), Unit.FromCentimeter(8.6), Unit.FromCentimeter(0.75), Unit.FromCentimeter(4.5) });
            widthsByTable.Add("WallMemberSummary", new Unit[] { Unit.FromCentimeter(1.1), Unit.FromCentimeter(9.0), Unit.FromCentimeter(1.1), Unit.FromCentimeter(1.4), Unit.FromCentimeter(7.5) });
            widthsByTable.Add("WallProductList", new Unit[] { Unit.FromCentimeter(4.65), Unit.FromCentimeter(0.75), Unit.FromCentimeter(8.6), Unit.FromCentimeter(0.75), Unit.FromCentimeter(1.6), Unit.FromCentimeter(3.75) });
            widthsByTable.Add("WallConnectorList", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.2), Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.2), Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.2), Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.2), Unit.FromCentimeter(0.75), Unit.FromCentimeter(2.2) });
            widthsByTable.Add("SideLoadConnection", new Unit[] { Unit.FromCentimeter(8), Unit.FromCentimeter(6.75) });
            widthsByTable.Add("FlangeRepairDetails", new Unit[] { Unit.FromCentimeter(10), Unit.FromCentimeter(4.75) });

            // The final 26.7 cm entry also ends SummaryReportHorizontal and SummaryReportVertical,
            // so all three summary tables share that last column width.
            widthsByTable.Add("SummaryReportHeader", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(5.9), Unit.FromCentimeter(3), Unit.FromCentimeter(5.9), Unit.FromCentimeter(3), Unit.FromCentimeter(5.9), Unit.FromCentimeter(26.7) });

            // Used for eight of the 22 entries in SummaryReportHorizontal, so changing it resizes
            // all eight columns together.
            var smallDoubleCellWidth = 0.935;
            widthsByTable.Add("SummaryReportHorizontal", new Unit[] { Unit.FromCentimeter(2.065), Unit.FromCentimeter(0.8), Unit.FromCentimeter(0.9), Unit.FromCentimeter(4.4), Unit.FromCentimeter(0.4), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.0), Unit.FromCentimeter(smallDoubleCellWidth), Unit.FromCentimeter(1.0), Unit.FromCentimeter(2.0), Unit.FromCentimeter(2.0), Unit.FromCentimeter(2.1), Unit.FromCentimeter(0.95), Unit.FromCentimeter(0.75), Unit.FromCentimeter(26.7) });
            widthsByTable.Add("SummaryReportVertical", new Unit[] { Unit.FromCentimeter(2.9), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5), Unit.FromCentimeter(5.6), Unit.FromCentimeter(1.5), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(2), Unit.FromCentimeter(1.9), Unit.FromCentimeter(1.9), Unit.FromCentimeter(1.9), Unit.FromCentimeter(26.7) });

            widthsByTable.Add("ModificationFactors", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(2.8), Unit.FromCentimeter(2.8), Unit.FromCentimeter(2.8), Unit.FromCentimeter(2.8), Unit.FromCentimeter(2.8), Unit.FromCentimeter(3.1) });
            widthsByTable.Add("VerticalModificationFactors", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(2.85), Unit.FromCentimeter(2.85), Unit.FromCentimeter(2.85), Unit.FromCentimeter(2.85), Unit.FromCentimeter(2.85), Unit.FromCentimeter(2.85) });
            widthsByTable.Add("ProductData_Joist", new Unit[] { Unit.FromCentimeter(6.7), Unit.FromCentimeter(2.1), Unit.FromCentimeter(2.3), Unit.FromCentimeter(2.3), Unit.FromCentimeter(2.1), Unit.FromCentimeter(2.3), Unit.FromCentimeter(2.3) });
            widthsByTable.Add("ProductData_Beam", new Unit[] { Unit.FromCentimeter(6.7), Unit.FromCentimeter(3.7), Unit.FromCentimeter(9.7) });
            widthsByTable.Add("ProductData_Vertical", new Unit[] { Unit.FromCentimeter(4.02), Unit.FromCentimeter(4.02), Unit.FromCentimeter(4.02), Unit.FromCentimeter(4.52), Unit.FromCentimeter(3.5) });
            widthsByTable.Add("GeneralData_Vertical", new Unit[] { Unit.FromCentimeter(4), Unit.FromCentimeter(4), Unit.FromCentimeter(4), Unit.FromCentimeter(4.6), Unit.FromCentimeter(3.5) });
            widthsByTable.Add("MaximumValues", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(0.78), Unit.FromCentimeter(0.78) });

            widthsByTable.Add("LoadCaseComponentsTable", new Unit[] { Unit.FromCentimeter(5.1), Unit.FromCentimeter(5), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.5) });
            widthsByTable.Add("VerticalLoadCaseComponentsTable", new Unit[] { Unit.FromCentimeter(5.025), Unit.FromCentimeter(5.025), Unit.FromCentimeter(5.025), Unit.FromCentimeter(5.025)});

            widthsByTable.Add("LocationAnalysesTable", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(3.65), Unit.FromCentimeter(1.6), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.75), Unit.FromCentimeter(1.75) });
            widthsByTable.Add("HipOrValleyInputTable", new Unit[] { Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.5), Unit.FromCentimeter(2.5) });
        }

        /// <summary>
        /// US widths. They use the same table names as AddCASpecificColumnWidths, so exactly one of
        /// the two must run for a given locale map. Running both would throw on the duplicate keys.
        /// </summary>
        private void AddUSSpecificColumnWidths(Dictionary<string, Unit[]> widthsByTable)
        {
            //Portrait tables
            widthsByTable.Add("HorizontalLoadsSummaryTag", new Unit[] { Unit.FromCentimeter(0.75) });
            widthsByTable.Add("HorizontalLoadsSummaryDescription", new Unit[] { Unit.FromCentimeter(4.0) });
            widthsByTable.Add("HorizontalLoadsSummaryDescriptionSimpleHip", new Unit[] { Unit.FromCentimeter(5.25) });
            widthsByTable.Add("HorizontalLoadsSummaryLoadType", new Unit[] { Unit.FromCentimeter(2.75) });
            widthsByTable.Add("HorizontalLoadsSummaryPosition", new Unit[] { Unit.FromCentimeter(1.6), Unit.FromCentimeter(1.6) });
            widthsByTable.Add("HorizontalLoadsSummaryLocation", new Unit[] { Unit.FromCentimeter(1.3) });
            widthsByTable.Add("HorizontalLoadsSummary", new Unit[] { Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(0.85), Unit.FromCentimeter(2.3), Unit.FromCentimeter(1.6) });
            // The first five columns repeat the Tag, DescriptionSimpleHip, LoadType and two
            // Position widths above: 0.75, 5.25, 2.75, 1.6 and 1.6. The remaining eight repeat
            // HorizontalLoadsSummary, so edits to one set have to be matched in the other to keep
            // the tables aligned.
            widthsByTable.Add("VerticalLoadsSummary", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(5.25), Unit.FromCentimeter(2.75), Unit.FromCentimeter(1.6), Unit.FromCentimeter(1.6), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.15), Unit.FromCentimeter(0.85), Unit.FromCentimeter(2.3), Unit.FromCentimeter(1.6) });
            widthsByTable.Add("HorizontalReactionSummary", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(1.6) });
        }

        /// <summary>
        /// Canadian counterpart of the US widths, with the same keys and different values. The zero
        /// entries in HorizontalLoadsSummary, VerticalLoadsSummary and HorizontalReactionSummary
        /// are returned by Get as 0 cm.
        /// </summary>
        private void AddCASpecificColumnWidths(Dictionary<string, Unit[]> widthsByTable)
        {
            //Portrait tables
            widthsByTable.Add("HorizontalLoadsSummaryTag", new Unit[] { Unit.FromCentimeter(0.75) });
            widthsByTable.Add("HorizontalLoadsSummaryDescription", new Unit[] { Unit.FromCentimeter(3.9) });
            widthsByTable.Add("HorizontalLoadsSummaryDescriptionSimpleHip", new Unit[] { Unit.FromCentimeter(5.9) });
            widthsByTable.Add("HorizontalLoadsSummaryLoadType", new Unit[] { Unit.FromCentimeter(3.25) });
            widthsByTable.Add("HorizontalLoadsSummaryPosition", new Unit[] { Unit.FromCentimeter(1.625), Unit.FromCentimeter(1.625) });
            widthsByTable.Add("HorizontalLoadsSummaryLocation", new Unit[] { Unit.FromCentimeter(2.0) });
            widthsByTable.Add("HorizontalLoadsSummary", new Unit[] { Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(0), Unit.FromCentimeter(0.85), Unit.FromCentimeter(3), Unit.FromCentimeter(1.6) });
            // As in the US map, this is the five per-field widths (0.75, 5.9, 3.25, 1.625, 1.625)
            // followed by the eight HorizontalLoadsSummary widths, including its zero column.
            widthsByTable.Add("VerticalLoadsSummary", new Unit[] { Unit.FromCentimeter(0.75), Unit.FromCentimeter(5.9), Unit.FromCentimeter(3.25), Unit.FromCentimeter(1.625), Unit.FromCentimeter(1.625), Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(1.125), Unit.FromCentimeter(0), Unit.FromCentimeter(0.85), Unit.FromCentimeter(3), Unit.FromCentimeter(1.6) });
            widthsByTable.Add("HorizontalReactionSummary", new Unit[] { Unit.FromCentimeter(3.5), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(3), Unit.FromCentimeter(0), Unit.FromCentimeter(4.6) });
        }

        /// <summary>
        /// English-only widths. English locales add their HeaderProjectInfo entry in their own
        /// locale method rather than here, because that entry differs between en_us and en_ca.
        /// </summary>
        private void AddEnglishSpecificColumnWidths(Dictionary<string, Unit[]> widthsByTable)
        {
            //Portrait tables
            widthsByTable.Add("VerticalControlsSummary", new Unit[] { Unit.FromCentimeter(7), Unit.FromCentimeter(2.75), Unit.FromCentimeter(2), Unit.FromCentimeter(1.5), Unit.FromCentimeter(1.5) });
        }

        /// <summary>
        /// French-only widths, shared by fr_us and fr_ca. HeaderProjectInfo is added here, so the
        /// French locale methods must not add it again. Its first four columns sum to 20.1 cm (4.5
        /// + 5.55 + 3.25 + 6.8), the same total as the first four columns of the English variants.
        /// </summary>
        private void AddFrenchSpecificColumnWidths(Dictionary<string, Unit[]> widthsByTable)
        {
            //Portrait tables
            widthsByTable.Add("HeaderProjectInfo", new Unit[] { Unit.FromCentimeter(4.5), Unit.FromCentimeter(5.55), Unit.FromCentimeter(3.25), Unit.FromCentimeter(6.8), Unit.FromCentimeter(15.75) });
            widthsByTable.Add("VerticalControlsSummary", new Unit[] { Unit.FromCentimeter(7.1), Unit.FromCentimeter(2.75), Unit.FromCentimeter(2.25), Unit.FromCentimeter(1.15), Unit.FromCentimeter(1.5) });
        }

        /// <summary>
        /// Builds en_us from general, US and English widths, then adds the locale's own
        /// HeaderProjectInfo entry.
        /// </summary>
        private void AddColumnWidths_EN_US()
        {
            WidthsByLocale.Add("en_us", new Dictionary<string, Unit[]>());
            // Fetches the map that was just added so the helper methods can fill it. The lookup
            // cannot fail, because the key was added on the previous line.
            WidthsByLocale.TryGetValue("en_us", out var map);

            // The order of these calls does not change the result, since the key sets do not
            // overlap. Any overlap would make the later Add throw.
            AddGeneralColumnWidths(map);
            AddUSSpecificColumnWidths(map);
            AddEnglishSpecificColumnWidths(map);

            //Portrait tables
            map.Add("HeaderProjectInfo", new Unit[] { Unit.FromCentimeter(3), Unit.FromCentimeter(7.05), Unit.FromCentimeter(2.25), Unit.FromCentimeter(7.8), Unit.FromCentimeter(17.25) });
        }

        /// <summary>
        /// Builds fr_us. HeaderProjectInfo comes from AddFrenchSpecificColumnWidths, so no
        /// locale-specific entry follows.
        /// </summary>
        private void AddColumnWidths_FR_US()
        {
            WidthsByLocale.Add("fr_us", new Dictionary<string, Unit[]>());
            WidthsByLocale.TryGetValue("fr_us", out var map);

            AddGeneralColumnWidths(map);
            AddUSSpecificColumnWidths(map);
            AddFrenchSpecificColumnWidths(map);
        }

        /// <summary>
        /// Builds en_ca from general, Canadian and English widths, then adds an en_ca
        /// HeaderProjectInfo entry whose first four columns also sum to 20.1 cm (4.25 + 5.8 + 2 +
        /// 8.05).
        /// </summary>
        private void AddColumnWidths_EN_CA()
        {
            WidthsByLocale.Add("en_ca", new Dictionary<string, Unit[]>());
            WidthsByLocale.TryGetValue("en_ca", out var map);

            AddGeneralColumnWidths(map);
            AddCASpecificColumnWidths(map);
            AddEnglishSpecificColumnWidths(map);

            //Portrait tables
            map.Add("HeaderProjectInfo", new Unit[] { Unit.FromCentimeter(4.25), Unit.FromCentimeter(5.8), Unit.FromCentimeter(2), Unit.FromCentimeter(8.05), Unit.FromCentimeter(16) });
        }

        /// <summary>
        /// Builds fr_ca from general, Canadian and French widths. Its HeaderProjectInfo values are
        /// the same as those in fr_us.
        /// </summary>
        private void AddColumnWidths_FR_CA()
        {
            WidthsByLocale.Add("fr_ca", new Dictionary<string, Unit[]>());
            WidthsByLocale.TryGetValue("fr_ca", out var map);

            AddGeneralColumnWidths(map);
            AddCASpecificColumnWidths(map);
            AddFrenchSpecificColumnWidths(map);
        }
    }
}
