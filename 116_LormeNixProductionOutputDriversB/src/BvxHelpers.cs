/*
 * Turns rectangular-prism members from a DataSet into machine parts carrying saw cuts, hole
 * contours, notches, connection marks and a label, then writes those parts to an indented XML job
 * file. GenerateBvxPartListForItemObjectCollection reads the dtConsolidatedItemObject table and
 * sends each RectPrismObject through ProcessRectPrismObjectToBvxPart. That method passes each
 * feature to a matching Process method, which returns one operation with distances in millimeters.
 * WriteBvxToFile works through BvxToXml, BvxPartsToXml, a part writer and BvxPartOperationsToXml,
 * and a FileVersion of "2.1" changes both the operation geometry and the XML layout. The class
 * keeps no state, but part generation writes back into its inputs: the member's Length and some
 * notch feature values are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.PlugIn.Settings;
using LormeNix.Production.Output.ProductionItemObjects;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;

namespace LormeNix.Production.Output.Drivers.BVX
{
    /// <summary>
    /// Static helpers only; the fields are formatting constants shared by every conversion, so
    /// changing one changes every part that is generated.
    /// </summary>
    public static class BvxHelpers
    {

        /// <summary>
        /// Format string for distances in millimeters. It is always passed to
        /// OutputFormat.RoundAndTruncate together with TRUNCATE, so the two values go in pairs.
        /// </summary>
        private const String PRECISION = "N2";

        private const Int32 TRUNCATE = 2;

        /// <summary>
        /// Format string for angles in degrees, always passed together with ANGLETRUNCATE, so
        /// angles carry one decimal digit where distances carry two.
        /// </summary>
        private const String ANGLEPRECISION = "N1";

        private const Int32 ANGLETRUNCATE = 1;

        /// <summary>
        /// Threshold in degrees. A birdsmouth RoofSlopeAngle, or a sloping or valley birdsmouth
        /// Bevel, above this value makes the converters set the purlin widths to zero, e.g. 6
        /// zeroes them and 3 keeps them.
        /// </summary>
        private const Single EmpiricalBevelCutOff = 4;

        /// <summary>
        /// Writes a Bvx object to a specified file
        /// </summary>
        /// <param name="bvx">Bvx to be serialized</param>
        /// <param name="filePath">Path of the files to be written.</param>
        public static void WriteBvxToFile(Bvx bvx, String filePath, SchemeDef settings)
        {
            // The document receives a single root, the Job element from BvxToXml, so the Bvx must
            // already hold its finished parts and operations when this is called.
            XDocument doc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"), null);
            doc.Add(BvxToXml(bvx, settings));

            // The writer indents its output. XmlWriter.Create with a path creates the file, and
            // replaces any existing file of that name.
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.OmitXmlDeclaration = true;
            xmlSettings.Indent = true;

            // Disposing the writer flushes and closes the file; if BvxToXml throws first, no file
            // is created.
            using (XmlWriter writer = XmlWriter.Create(filePath, xmlSettings))
            {
                doc.WriteTo(writer);
            }
        }

        /// <summary>
        /// Returns the row's MatchKey text unchanged and computes no count. For rows that
        /// ModifyItemObjectMatchkey has touched, the text includes its "-index" suffix.
        /// </summary>
        public static String GroupedCollectionQuantity(DataRow dr)
        {
            return dr["MatchKey"].ToString();
        }

        /// <summary>
        /// Method loops through each object in input dataset and generates output structure information
        /// </summary>
        /// <param name="dataset">Dataset with item object information</param>
        /// <returns>returns generated Bvx parts list</returns>
        public static List<Part> GenerateBvxPartListForItemObjectCollection(DataSet dataset, SchemeDef options, String jobName)
        {
            // Pre-incremented before each use, so PartIds start at 1. Only RectPrismObject rows
            // take an id, which keeps the ids consecutive across the parts returned.
            Int32 counter = 0;

            List<Part> partList = new List<Part>();
            // Rows are visited in table order, and the Select is an identity projection. A missing
            // dtConsolidatedItemObject table makes the indexer return null and the call fail.
            foreach (DataRow dr in dataset.Tables["dtConsolidatedItemObject"].AsEnumerable().
                Select(item => item))
            {
                // Compares the exact runtime type name, so a subclass of RectPrismObject with a
                // different name is skipped rather than converted.
                if (dr["Item"].GetType().Name.Equals("RectPrismObject"))
                {
                    RectPrismObject vl1 = (RectPrismObject)dr["Item"];

                    partList.Add(ProcessRectPrismObjectToBvxPart(vl1, false, ++counter, options, jobName));
                }
            }
            return partList;
        }

        /// <summary>
        /// Method appends row number to the match key in order to prevent
        /// grouping of the part objects on the machine
        /// </summary>
        /// <param name="dataset"></param>
        public static void ModifyItemObjectMatchkey(DataSet dataset)
        {
            // Works on dtItemObject, not on the consolidated table that part generation reads. The
            // row index i becomes part of the new key.
            for (Int32 i = 0; i < dataset.Tables["dtItemObject"].Rows.Count; i++)
            {
                if (dataset.Tables["dtItemObject"].Rows[i]["Item"].GetType().Name.Equals("RectPrismObject"))
                {
                    RectPrismObject rpo = (RectPrismObject)dataset.Tables["dtItemObject"].Rows[i]["Item"];
                    foreach (var feature in rpo.Features)
                    {
                        Boolean checkForKey = false;
                        // The rectangular, circular and elliptical hole features and the five
                        // notch features mark the row. Rounded rectangular holes, cut planes, text
                        // and connection points leave its key alone.
                        switch (feature.GetType().Name)
                        {
                            case "RectangularHoleFeature":
                                checkForKey = true;
                                break;
                            case "CircularHoleFeature":
                                checkForKey = true;
                                break;
                            case "EllipticalHoleFeature":
                                checkForKey = true;
                                break;
                            case "BirdsmouthFeature":
                                checkForKey = true;
                                break;
                            case "LapFeature":
                                checkForKey = true;
                                break;
                            case "ValleyRafterBirdsmouthFeature":
                                checkForKey = true;
                                break;
                            case "SlopingBirdsMouthFeature":
                                checkForKey = true;
                                break;
                            case "HousingFeature":
                                checkForKey = true;
                                break;
                            default:
                                checkForKey = false;
                                break;
                        }
                        if (checkForKey)
                        {
                            DataRow dr = dataset.Tables["dtItemObject"].Rows[i];
                            // Example: row 3 with MatchKey "A12" becomes "A12-3". Because i is
                            // unique per row, no two marked rows share a key afterwards. A second
                            // call appends again, giving "A12-3-3".
                            dr["MatchKey"] = dr["MatchKey"].ToString() + "-" + i;
                            // Stops after the first qualifying feature, so a row with several
                            // holes or notches still gets only one suffix.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method processes a RecitPrism object and generates the appropriate sawcut operations
        /// </summary>
        /// <param name="wmio"></param>
        /// <param name="Miter"></param>
        /// <param name="Bevel"></param>
        /// <param name="Offset"></param>
        /// <param name="flipped"></param>
        /// <returns></returns>
        private static SawCut ProcessRectPrismObjectStartSawCut(RectPrismObject wmio,
            Single Miter, Single Bevel, Single Offset, Boolean flipped, String fileVersion)
        {
            // Builds the start-end cut. ProcessRectPrismObjectToBvxPart supplies the angles and
            // offset, and passes hasStandardNotches as flipped.
            SawCut ssc = new SawCut();

            // Only exact "2.1" enters this branch. Miter is shifted by -90, so a square 90 becomes
            // 0. The caller's Offset is discarded and replaced by the trim offset of the bevel's
            // complement over the member thickness, or by 0 when the bevel is outside 0–90 within
            // angle tolerance.
            if (fileVersion.Equals("2.1"))
            {
                Miter = Miter - 90;
                Offset = Bevel.IsBetween(0, 90, Units.ToleranceAngle) ? (90 - Bevel).AngleTrimOffset(wmio.ActualThickness, true) : 0;
            }

            // Flipping mirrors both angles about 180. In 2.1 a square cut comes out as 0, or 180
            // when flipped; in other versions 90 stays 90. A bevel of 60 becomes 120 when flipped.
            ssc.Angle = OutputFormat.RoundAndTruncate(flipped ? 180 - Miter : Miter, ANGLEPRECISION, ANGLETRUNCATE);
            ssc.Bevel = OutputFormat.RoundAndTruncate(flipped ? 180 - Bevel : Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            // Start cuts use reference side 3 and Right orientation, while end cuts use Left,
            // which keeps the two ends apart in the output.
            ssc.ReferenceSide = 3;
            ssc.Orientation = EnumOrientation.Right;
            ssc.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(Offset), PRECISION, TRUNCATE);
            // When flipped, the cross measures are the member's width and thickness in
            // millimeters; otherwise both are 0.
            if (flipped)
            {
                ssc.CrossMeas1 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualWidth), PRECISION, TRUNCATE);
                ssc.CrossMeas2 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualThickness), PRECISION, TRUNCATE);
            }
            else
            {
                ssc.CrossMeas1 = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                ssc.CrossMeas2 = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            }
            return ssc;
        }

        /// <summary>
        /// Method processes a RecitPrism object and generates the appropriate sawcut operations
        /// </summary>
        /// <param name="wmio"></param>
        /// <returns></returns>
        private static SawCut ProcessRectPrismObjectEndSawCut(RectPrismObject wmio,
            Single Miter, Single Bevel, Single Offset, Boolean flipped, String fileVersion)
        {
            // Builds the end cut in the same way as the start cut. In 2.1, however, it keeps the
            // caller's Offset as a base instead of replacing it.
            SawCut esc = new SawCut();

            if (fileVersion.Equals("2.1"))
            {
                // In 2.1 the miter becomes 270 - Miter, so a square 90 becomes 180, and 0 when
                // flipped. The trim offset is subtracted for bevels within 0–90 and added
                // otherwise.
                Miter = 270 - Miter;
                Offset = (Bevel.IsBetween(0, 90, Units.ToleranceAngle)) ? Offset - (90 - Bevel).AngleTrimOffset(wmio.ActualThickness, true) : Offset + (90 - Bevel).AngleTrimOffset(wmio.ActualThickness, true);
            }

            esc.Angle = OutputFormat.RoundAndTruncate(flipped ? 180 - Miter : Miter, ANGLEPRECISION, ANGLETRUNCATE);
            esc.Bevel = OutputFormat.RoundAndTruncate(flipped ? 180 - Bevel : Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            esc.ReferenceSide = 3;
            esc.Orientation = EnumOrientation.Left;
            esc.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(Offset), PRECISION, TRUNCATE);
            if (flipped)
            {
                esc.CrossMeas1 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualWidth), PRECISION, TRUNCATE);
                esc.CrossMeas2 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualThickness), PRECISION, TRUNCATE);
            }
            else
            {
                esc.CrossMeas1 = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                esc.CrossMeas2 = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            }

            return esc;
        }

        /// <summary>
        /// Method processes a RectPrism passed into it and generates a bvx object
        /// </summary>
        /// <param name="wmio"> Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a bvx object</returns>
        private static Part ProcessRectPrismObjectToBvxPart(RectPrismObject wmio, Boolean flag, Int32 counter, SchemeDef options, String jobName)
        {
            // Builds one part from a member. The flag argument is not read here.
            Part pt = new Part();
            pt.PartId = counter;
            // The part's Width comes from the member's ActualThickness and its Height from
            // ActualWidth. The 2.1 writers later emit these as DimensionZ and DimensionY.
            pt.Width = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualThickness), PRECISION, TRUNCATE);
            pt.Height = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.ActualWidth), PRECISION, TRUNCATE);

            // creationLength becomes the trimmed length. memberLength keeps the untrimmed length
            // so that option 2 can find the cut sitting at the original end.
            var creationLength = wmio.Length;
            var memberLength = wmio.Length;

            switch (options.TrimEndOption)
            {
                case 1: //round up
                    // Both settings are converted from suite distance before use. Example in
                    // internal units: length 100, extra 2, step 25 gives 102 / 25 = 4.08, which
                    // rounds up to 5 × 25 = 125.
                    var roundTo = UnitsFactory.DefaultInstance.DistanceFromSuite(options.TrimEndRoundIngUp);
                    var EWPRoundUpvalueExtra = UnitsFactory.DefaultInstance.DistanceFromSuite(options.TrimEndRoundIngUpExtra);
                    creationLength = floatRoundUp(memberLength + EWPRoundUpvalueExtra, roundTo);
                    break;

                case 2: // undersize by
                    // Subtracts TrimEndUndersizeBy as stored, e.g. 3000 with an undersize of 5
                    // gives 2995.
                    creationLength = creationLength - options.TrimEndUndersizeBy;
                    break;

                case 3: // round to index
                    creationLength = wmio.RoundedLength;
                    break;
                case 0: //no trim
                default:
                    break;
            }
            // Writes the trimmed length back into the input member. The default end cut, the
            // options 1 and 3 end offsets and any later reader of wmio all see the new value.
            wmio.Length = creationLength;

            pt.Length = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(creationLength), PRECISION, TRUNCATE);
            // Only the exact profile text "Rectangular" gives a rectangular part; every other
            // profile value is treated as an I-beam.
            pt.Dimension = wmio.Profile.Equals("Rectangular") ? EnumDimensionProfile.Rectangular : EnumDimensionProfile.IBeam;
            if (pt.Dimension == EnumDimensionProfile.IBeam)
            {
                // Only I-beam parts set ChordHeight and WebWidth. The writers test
                // ChordHeightSpecified and WebWidthSpecified to decide whether to emit them and
                // which 2.1 element to use.
                pt.EnableIBeamFields();
                pt.ChordHeight = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.FlangeDepth), PRECISION, TRUNCATE);
                pt.WebWidth = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(wmio.WebThickness), PRECISION, TRUNCATE);
            }
            pt.ReqQuantity = wmio.Plies;

            // Prefixes are added from the inside outwards: level, then job, then cassette. With
            // every option on, label J1, level L2, job JOB and cassette C5 give "C5-JOB-L2-J1".
            pt.Name = wmio.PartLabel;

            // Members whose EntityType is exactly "IWoodWallMember" get no level or job prefix.
            // The Roof test is a case-sensitive substring match.
            if (!wmio.EntityType.Equals("IWoodWallMember"))
            {
                if (options.FloorIncludeLevelName && !wmio.EntityType.Contains("Roof"))
                {
                    pt.Name = String.Format("{0}-{1}", wmio.LevelName, pt.Name);
                }

                if (options.EwpIncludeJobName)
                {
                    pt.Name = String.Format("{0}-{1}", jobName, pt.Name);
                }
            }

            
            if (options.IncludeFloorPanels && wmio.ParentCassette != null)
            {
                pt.Name = String.Format("{0}-{1}", wmio.ParentCassette.ToString(), pt.Name);
            }

            pt.Unit = wmio.PanelId;
            pt.Grade = wmio.MaterialCode;
            // Applies to 2.1 without material aliases. MaterialID must parse as a GUID, otherwise
            // the Guid constructor throws. When the lookup finds nothing, Grade keeps the
            // MaterialCode.
            if (options.FileVersion == "2.1" && !options.UseMaterialAlias)
            {
                var material = Daldaren.SuiteHelpers.Materials.GetMaterialByID(new Guid(wmio.MaterialID));
                if ((material != null)) { pt.Grade = ((IMaterialProduct)material).OriginalName; }
            }

            // These copies are what GenerateComments reads when the part is written out.
            pt.JobName = jobName;
            pt.LevelName = wmio.LevelName;
            pt.ParentCassette = wmio.ParentCassette;
            pt.GetsComments = wmio.GetsComments;

            // Record whether cut-plane features supplied each end. A missing end gets a square
            // default cut after the loop.
            Boolean startFound = false;
            Boolean endFound = false;
            // hasStandardNotches is passed as flipped to every saw cut and notch converter, which
            // switches the cut cross measures and the notch reference side from 4 to 2.
            Boolean hasStandardNotches = false;

            // The scan stops at the first Birdsmouth, Lap, Housing, SlopingBirdsMouth or
            // ValleyRafterBirdsmouth feature. Hole features do not count here, unlike in
            // ModifyItemObjectMatchkey. With the option off, the flag stays false.
            if (options.IncludeStandardNotches)
            {
                foreach (var feature in wmio.Features)
                {
                    switch (feature.GetType().Name)
                    {
                        default:
                            break;
                        case "BirdsmouthFeature":
                        case "LapFeature":
                        case "HousingFeature":
                        case "SlopingBirdsMouthFeature":
                        case "ValleyRafterBirdsmouthFeature":
                            {
                                hasStandardNotches = true;
                            }
                            break;
                    }
                    if (hasStandardNotches) { break; }
                }
            }

            // Largest raw Offset among Start cut planes, starting from 0. It is read before any
            // trim override and only positions the label text.
            Single cutLength = 0;
            // Each case ends with continue, so each feature adds at most one operation, in feature
            // order, until SortOperations runs.
            foreach (var feature in wmio.Features)
            {
                switch (feature.GetType().Name)
                {
                    case "ConnectionPointFeature":
                        ConnectionPointFeature connectFeature = feature as ConnectionPointFeature;
                        // The member thickness is passed as the connection point's width, which
                        // becomes its marking height in millimeters.
                        pt.Operations.Add(ProcessConnectionPointsFeature(connectFeature, options, wmio.ActualThickness));
                        continue;
                    case "EllipticalHoleFeature":
                        EllipticalHoleFeature elliptFeature = feature as EllipticalHoleFeature;
                        // Holes use the member thickness as depth. ActualWidth lets
                        // CreateContourOperation measure Y from the opposite edge.
                        pt.Operations.Add(ProcessEllipticalContourFeature(elliptFeature, options, wmio.ActualThickness, hasStandardNotches, options.BvxToolSpeed, wmio.ActualWidth));
                        continue;
                    case "CircularHoleFeature":
                        CircularHoleFeature circleFeature = feature as CircularHoleFeature;
                        pt.Operations.Add(ProcessCircularContourFeature(circleFeature, options, wmio.ActualThickness, hasStandardNotches, options.BvxToolSpeed, wmio.ActualWidth));
                        continue;
                    case "RectangularHoleFeature":
                        RectangularHoleFeature rectHoleFeature = feature as RectangularHoleFeature;
                        pt.Operations.Add(ProcessRectangularHoleFeature(rectHoleFeature, options, wmio.ActualThickness, hasStandardNotches, options.BvxToolSpeed, wmio.ActualWidth));
                        continue;
                    case "RoundedRectangularHoleFeature":
                        RoundedRectangularHoleFeature roundedRectFeature = feature as RoundedRectangularHoleFeature;
                        pt.Operations.Add(ProcessRoundedRectangularHoleFeature(roundedRectFeature, options, wmio.ActualThickness, hasStandardNotches, options.BvxToolSpeed, wmio.ActualWidth));
                        continue;
                    case "TextOutputFeature":
                        TextOutputFeature toFeature = feature as TextOutputFeature;
                        pt.Operations.Add(ProcessTextOutputFeature(toFeature));
                        continue;
                    case "CutPlaneFeature":
                        CutPlaneFeature sawcutFeature = feature as CutPlaneFeature;

                        // Local copies let the trim option replace the angles and offset without
                        // changing the feature.
                        var bevelValue = sawcutFeature.Bevel;
                        var miterValue = sawcutFeature.Miter;
                        var offset = sawcutFeature.Offset;

                        // Only the exact description "Start" counts as a start cut; any other
                        // description, including a missing one, is handled as an end cut.
                        if (sawcutFeature.Description == "Start")
                        {
                            cutLength = cutLength < sawcutFeature.Offset ? sawcutFeature.Offset : cutLength;
                            startFound = true;
                        }
                        else
                        {
                            endFound = true;
                        }

                        // Options 1 and 3 replace the cut with a square 90/90 cut at 0 or at the
                        // trimmed wmio.Length, dropping the modeled angles. Option 2 moves only
                        // the cut at the original length: 3000 undersized by 5 moves an end cut
                        // from 3000 to 2995 and leaves a start cut at 0 alone.
                        switch (options.TrimEndOption)
                        {
                            case 0: //no trim
                                break;
                            case 1: //round up
                                miterValue = 90;
                                bevelValue = 90;
                                offset = sawcutFeature.Description == "Start" ? 0 : wmio.Length;
                                break;
                            case 2: // undersize by
                                if (sawcutFeature.Offset.IsEqual(memberLength, Units.ToleranceDistance)) { offset = creationLength; }
                                break;
                            case 3: // round to index
                                miterValue = 90;
                                bevelValue = 90;
                                offset = sawcutFeature.Description == "Start" ? 0 : wmio.Length;
                                break;
                            default:
                                break;
                        }

                        if (sawcutFeature.Description == "Start")
                        {
                            pt.Operations.Add(ProcessRectPrismObjectStartSawCut(wmio, miterValue, bevelValue, offset, hasStandardNotches, options.FileVersion));
                        }
                        else
                        {
                            pt.Operations.Add(ProcessRectPrismObjectEndSawCut(wmio, miterValue, bevelValue, offset, hasStandardNotches, options.FileVersion));
                        }

                        continue;
                    case "BirdsmouthFeature":
                        // Reaching this point with the option on means the pre-scan found this
                        // feature, so hasStandardNotches is true and the notch gets reference side
                        // 2. With the option off, the feature adds nothing.
                        if (options.IncludeStandardNotches)
                        {
                            BirdsmouthFeature birdsmouthFeature = feature as BirdsmouthFeature;
                            pt.Operations.Add(ProcessBirdsmouthObjectToBirdsMouthFeature(birdsmouthFeature, hasStandardNotches));
                        }
                        continue;
                    case "LapFeature":
                        if (options.IncludeStandardNotches)
                        {
                            LapFeature lapFeature = feature as LapFeature;
                            pt.Operations.Add(ProcessBirdsmouthObjectToLapFeature(lapFeature, hasStandardNotches));
                        }
                        continue;
                    case "HousingFeature":
                        if (options.IncludeStandardNotches)
                        {
                            HousingFeature housingFeature = feature as HousingFeature;
                            pt.Operations.Add(ProcessBirdsmouthObjectToHousingFeature(housingFeature, hasStandardNotches));
                        }
                        continue;
                    case "SlopingBirdsMouthFeature":
                        if (options.IncludeStandardNotches)
                        {
                            SlopingBirdsMouthFeature sbsmFeature = feature as SlopingBirdsMouthFeature;
                            pt.Operations.Add(ProcessBirdsmouthObjectToSlopingBirdsMouthFeature(sbsmFeature, hasStandardNotches));
                        }
                        continue;
                    case "ValleyRafterBirdsmouthFeature":
                        if (options.IncludeStandardNotches)
                        {
                            ValleyRafterBirdsmouthFeature vrsmFeature = feature as ValleyRafterBirdsmouthFeature;
                            pt.Operations.Add(ProcessBirdsmouthObjectToValleyRafterBirdsMouthFeature(vrsmFeature, hasStandardNotches));
                        }
                        continue;
                    // Feature types not listed above add no operation.
                    default:
                        continue;
                }
            }

            // Default square cuts at 0 and at the trimmed length. They still go through the 2.1
            // conversion, so the start cut's 90 miter becomes 0 there.
            if (!startFound)
            {
                pt.Operations.Add(ProcessRectPrismObjectStartSawCut(wmio, 90, 90, 0, hasStandardNotches, options.FileVersion));
            }
            if (!endFound)
            {
                pt.Operations.Add(ProcessRectPrismObjectEndSawCut(wmio, 90, 90, wmio.Length, hasStandardNotches, options.FileVersion));
            }

            // Label operation for every part, on the Top side. X sits one member width past the
            // deepest start cut and Y at half the width, e.g. start offset 0 and width 240 give X
            // 240 and Y 120 in internal units.
            TextOutputFeature partTextFeature = new TextOutputFeature();
            partTextFeature.Side = enumFeatureSide.Top;
            // The text prefixes stack as cassette, then level, then job, giving "JOB-L2-C5-J1".
            // The part Name puts the cassette outermost instead.
            if (options.IncludeFloorPanels && wmio.ParentCassette != null)
            {
                partTextFeature.Text = wmio.ParentCassette.ToString() + "-";
            }
            partTextFeature.Text += wmio.PartLabel;
            partTextFeature.XLocation = cutLength + wmio.ActualWidth;
            partTextFeature.YLocation = (wmio.ActualWidth/2f);
            if (!wmio.EntityType.Equals("IWoodWallMember"))
            {
                if (options.FloorIncludeLevelName && !wmio.EntityType.Contains("Roof"))
                {
                    partTextFeature.Text = String.Format("{0}-{1}", wmio.LevelName, partTextFeature.Text);
                }

                if (options.EwpIncludeJobName)
                {
                    partTextFeature.Text = String.Format("{0}-{1}", jobName, partTextFeature.Text);
                }
            }
            pt.Operations.Add(ProcessTextOutputFeature(partTextFeature));

            // Sorting runs after every operation, including the label, has been added. The XML
            // writer still emits all saw cuts before the other operations.
            pt.SortOperations();

            return pt;
        }

        /// <summary>
        /// Method processes a Circulary Contour feature passed into it and generates a Contour object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a contour object</returns>
        private static Contour ProcessCircularContourFeature(CircularHoleFeature feature, SchemeDef options, Single holeDepth, Boolean flipped, Int32 toolSpeed, Single memberWidth)
        {
            // Both branches describe the circle starting from the contour's start point, which
            // CreateContourOperation places at relative (0,0) on the circle.
            Contour Contour = CreateContourOperation(feature, options, holeDepth, toolSpeed, memberWidth);

            // Versions other than 2.1 use one midpoint arc centered half a diameter up, with an
            // arc angle just under a full turn.
            if (!options.FileVersion.Equals("2.1"))
            {
                ContourArcMidPoint cc1 = new ContourArcMidPoint();
                cc1.CenterX = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                cc1.CenterY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width / 2), PRECISION, TRUNCATE);
                cc1.ArcAngle = OutputFormat.RoundAndTruncate(359.90f, ANGLEPRECISION, ANGLETRUNCATE);
                Contour.Parameters.Add(cc1);
            }
            else
            {
                // In 2.1 the circle is two clockwise half arcs of radius Width/2: for a 50 mm
                // hole, the first goes up to (0,50) and the second comes back down to (0,0).
                ContourArcEndPoint cc1 = new ContourArcEndPoint();
                cc1.XValue = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                cc1.YValue = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width), PRECISION, TRUNCATE);
                cc1.ZValue = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                cc1.Radius = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width/2), PRECISION, TRUNCATE);
                cc1.Direction = "CW";
                cc1.LargeArc = "False";
                Contour.Parameters.Add(cc1);

                ContourArcEndPoint cc2 = new ContourArcEndPoint();
                cc2.XValue = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                cc2.YValue = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(0), PRECISION, TRUNCATE);
                cc2.ZValue = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                cc2.Radius = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width/2), PRECISION, TRUNCATE);
                cc2.Direction = "CW";
                cc2.LargeArc = "False";
                Contour.Parameters.Add(cc2);
            }
            return Contour;
        }

        /// <summary>
        /// Shared header for the four hole contours. Y is measured from the opposite long edge as
        /// memberWidth - YLocation, and the start point is the hole's center less half its size: X
        /// 500, Y 100, size 200 by 80 on width 240 gives 400 and 100 before conversion.
        /// </summary>
        private static Contour CreateContourOperation(ItemFeature feature, SchemeDef options, Single holeDepth, Int32 toolSpeed, Single memberWidth)
        {
            Contour Contour = new Contour();
            Single xLoc = 0;
            Single yLoc = 0;
            Single width = 0;
            Single height = 0;
            Single xLocMark = 0;
            Single yLocMark = 0;

            if (feature is EllipticalHoleFeature)
            {
                EllipticalHoleFeature ehf = feature as EllipticalHoleFeature;
                width = ehf.Width;
                height = ehf.Height;
                xLoc = ehf.XLocation;
                yLoc = memberWidth - ehf.YLocation;
                // The mark is the rightmost point of the ellipse relative to its bounding-box
                // corner, which is also where the first generated line point lands. The other
                // shapes keep a (0,0) mark.
                xLocMark = width;
                yLocMark = height/2;
            }
            else if (feature is CircularHoleFeature)
            {
                CircularHoleFeature chf = feature as CircularHoleFeature;
                width = chf.Width;
                height = chf.Height;
                // Adding half the width cancels the subtraction below, so a circle's LengthMeas
                // works out to XLocation itself.
                xLoc = chf.XLocation + (width / 2); // starting point for this pattern is in the proper corner
                yLoc = (memberWidth - chf.YLocation);
            }
            else if (feature is RectangularHoleFeature)
            {
                RectangularHoleFeature rhf = feature as RectangularHoleFeature;
                width = rhf.Width;
                height = rhf.Height;
                xLoc = rhf.XLocation;
                yLoc = (memberWidth - rhf.YLocation);
            }
            else if (feature is RoundedRectangularHoleFeature)
            {
                RoundedRectangularHoleFeature rrhf = feature as RoundedRectangularHoleFeature;
                width = rrhf.Width;
                height = rrhf.Height;
                xLoc = rrhf.XLocation;
                yLoc = (memberWidth - (rrhf.YLocation));
            }

            Contour.ReferenceSide = 3;
            Contour.Angle = OutputFormat.RoundAndTruncate(0, ANGLEPRECISION, ANGLETRUNCATE);
            Contour.Bevel = OutputFormat.RoundAndTruncate(0, ANGLEPRECISION, ANGLETRUNCATE);
            Contour.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(xLoc - width/2), PRECISION, TRUNCATE);
            Contour.CrossMeas1 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(yLoc - height/2), PRECISION, TRUNCATE);
            Contour.CrossMeas2 = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.DisplayWorkingPlane = false;
            Contour.ToolId = options.MillingToolId;

            // In 2.1, depth and alignment go on the contour itself. Other versions add work-plane,
            // speed, radius-correction and depth parameters, in that order, and only those
            // versions use toolSpeed.
            if (options.FileVersion.Equals("2.1"))
            {
                Contour.Depth = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(holeDepth), PRECISION, TRUNCATE);
                Contour.Align = "Left";

            }
            else
            {
                ParameterWorkPlane pwp = new ParameterWorkPlane();
                pwp.PointX = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pwp.PointY = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pwp.PointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pwp.Angle = OutputFormat.RoundAndTruncate(0, ANGLEPRECISION, ANGLETRUNCATE);
                pwp.Bevel = OutputFormat.RoundAndTruncate(0, ANGLEPRECISION, ANGLETRUNCATE);
                Contour.Parameters.Add(pwp);

                ParameterSpeed ps = new ParameterSpeed();
                ps.PointX = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                ps.PointY = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                ps.PointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                ps.Speed = toolSpeed.ToString();
                Contour.Parameters.Add(ps);

                ParameterRadiusCorrection prc = new ParameterRadiusCorrection();
                prc.PointX = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                prc.PointY = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                prc.PointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                prc.RadiusOffset = EnumOrientation.Left;
                prc.Offset = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                Contour.Parameters.Add(prc);

                ParameterDepth pd = new ParameterDepth();
                pd.PointX = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pd.PointY = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pd.PointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                pd.Depth = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(holeDepth), PRECISION, TRUNCATE);
                Contour.Parameters.Add(pd);
            }

            // Added after the header parameters and before any shape segments appended by the
            // caller, so the segments continue from this point.
            ContourPoint cp = new ContourPoint();
            cp.PointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(xLocMark), PRECISION, TRUNCATE);
            cp.PointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(yLocMark), PRECISION, TRUNCATE);
            cp.PointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.Parameters.Add(cp);

            return Contour;
        }

        /// <summary>
        /// Method processes a Elliptical Contour feature passed into it and generates a Contour object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a contour object</returns>
        private static Contour ProcessEllipticalContourFeature(EllipticalHoleFeature feature, SchemeDef options, Single holeDepth, Boolean flipped, Int32 toolSpeed, Single memberWidth)
        {
            // Traces the ellipse as 21 straight segments relative to its bounding-box corner; i =
            // 20 reaches 2π and lands on the same point as i = 0, closing the loop.
            Contour Contour = CreateContourOperation(feature, options, holeDepth, toolSpeed, memberWidth);
            Single width = feature.Width / 2;
            Single height = feature.Height / 2;
            for (Int32 i = 0; i <= 20; i++)
            {
                // Example: a 100 by 60 hole has half axes 50 and 30; i = 5 gives slice π/2 and the
                // point (50, 60).
                Single slice = ((float)i / 20) * (float)(Math.PI * 2);
                Single xPt = width + width * (float)Math.Cos(slice);
                Single yPt = height + height * (float)Math.Sin(slice);

                ContourLine cp = new ContourLine();
                cp.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(xPt), PRECISION, TRUNCATE);
                cp.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(yPt), PRECISION, TRUNCATE);
                cp.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                Contour.Parameters.Add(cp);
            }
            return Contour;
        }

        /// <summary>
        /// Method processes a Rectangular Contour feature passed into it and generates a Contour object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a contour object</returns>
        private static Contour ProcessRectangularHoleFeature(RectangularHoleFeature feature, SchemeDef options, Single holeDepth, Boolean flipped, Int32 toolSpeed, Single memberWidth)
        {
            // Four lines from the (0,0) start trace the outline through (W,0), (W,H) and (0,H),
            // then back to (0,0) to close it.
            Contour Contour = CreateContourOperation(feature, options, holeDepth, toolSpeed, memberWidth);
            ContourLine cp1 = new ContourLine();
            cp1.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width), PRECISION, TRUNCATE);
            cp1.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(0), PRECISION, TRUNCATE);
            cp1.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.Parameters.Add(cp1);

            ContourLine cp2 = new ContourLine();
            cp2.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width), PRECISION, TRUNCATE);
            cp2.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Height), PRECISION, TRUNCATE);
            cp2.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.Parameters.Add(cp2);

            ContourLine cp3 = new ContourLine();
            cp3.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(0), PRECISION, TRUNCATE);
            cp3.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Height), PRECISION, TRUNCATE);
            cp3.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.Parameters.Add(cp3);

            ContourLine cp4 = new ContourLine();
            cp4.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(0), PRECISION, TRUNCATE);
            cp4.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(0), PRECISION, TRUNCATE);
            cp4.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
            Contour.Parameters.Add(cp4);
            return Contour;
        }

        /// <summary>
        /// Method processes a Rounded Contour feature passed into it and generates a Contour object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a contour object</returns>
        private static Contour ProcessRoundedRectangularHoleFeature(RoundedRectangularHoleFeature feature, SchemeDef options, Single holeDepth, Boolean flipped, Int32 toolSpeed, Single memberWidth)
        {
            Contour Contour = CreateContourOperation(feature, options, holeDepth, toolSpeed, memberWidth);
            // x and y are the inner rectangle's half sizes. For 100 by 60 with radius 10 they are
            // 40 and 20, and the first point at theta 0 is (100, 50), on the right edge.
            Single radius = feature.Radius;
            Single x = feature.Width / 2 - radius; //xLoc for start of circle, a key point to trace the shape 
            Single y = feature.Height / 2 - radius; //yLoc for start of circle, a key point to trace the shape
            Single theta = 0;
            Single increment = (float)Math.PI / 10; //on a 0-6.28 scale this yields 20 points
            Int32 breakPointOne = 16 / 4 + 1;
            Int32 breakPointFour = 17;
            Int32 breakPointTwo = 11;
            Int32 breakPointThree = 23;
            // The -1 starting values make the first point differ from the "previous" one, so it is
            // written unless it lies within 0.001 of (-1,-1).
            Single checkLastXPoint = -1; //outside value for comparison
            Single checkLastYPoint = -1; //outside value for comparison

            // The outline is traced as four quarter arcs of radius "radius", centred on the
            // corners of the inner rectangle (±x, ±y). Theta advances by pi/10, so five steps make
            // a quarter turn. At i = 5 and i = 17 the x offset flips sign, and at i = 11 and i = 23
            // the y offset flips; on those passes theta does not advance. Each flip moves the next point
            // to the opposite corner centre at the same angle, which draws the straight edge
            // between two arcs. Over 25 passes theta advances 21 times.
            for (Int32 i = 0; i < 25; i++)
            {
                Single xPt = feature.Width / 2 + (radius * (float)Math.Cos(theta) + x);
                Single yPt = feature.Height / 2 + (radius * (float)Math.Sin(theta) + y);

                float xDiffForCheckLast = Math.Abs(xPt - checkLastXPoint);
                float yDiffForCheckLast = Math.Abs(yPt - checkLastYPoint);
                float checkDiff = 0.001f; //a Single Precision Value issue was creating cuts that were near 0, but not 0
                // A point within 0.001 of the previous one on both axes is skipped. This happens,
                // for example, when the width equals twice the radius, so x is 0 and flipping it
                // moves nothing.
                if ((xDiffForCheckLast > checkDiff) || (yDiffForCheckLast > checkDiff))
                {
                    ContourLine cp = new ContourLine();

                    cp.EndPointX = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(xPt), PRECISION, TRUNCATE);
                    cp.EndPointY = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(yPt), PRECISION, TRUNCATE);
                    cp.EndPointZ = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);
                    Contour.Parameters.Add(cp);
                }
                // The previous point is updated even when the current one was skipped, so a run of
                // equal points writes only one line.
                checkLastXPoint = xPt;
                checkLastYPoint = yPt;
                if ((i == breakPointOne) || (i == breakPointFour))
                {
                    x = x * -1; //negate x to go in opposite direction
                }
                else if ((i == breakPointTwo) || (i == breakPointThree))
                {
                    y = y * -1; //negate Y to go in opposite direction
                }
                else
                {
                    theta = theta + increment;
                }
            }
            return Contour;
        }

        /// <summary>
        /// Method processes a TextOutput feature passed into it and generates a TextOutput object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a TextOutput object</returns>
        private static TextOutput ProcessTextOutputFeature(TextOutputFeature feature)
        {
            // Text is always written on reference side 3 with normal direction and left alignment.
            // The feature location gives the length and cross measures in millimeters.
            TextOutput TextOutput = new TextOutput();
            TextOutput.Text = feature.Text;
            TextOutput.ReferenceSide = 3;
            TextOutput.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.XLocation), PRECISION, TRUNCATE);
            TextOutput.CrossMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.YLocation), PRECISION, TRUNCATE);
            TextOutput.TextDirection = EnumTextDirection.Normal;
            TextOutput.TextAlignment = EnumOrientation.Left;
            return TextOutput;
        }

        /// <summary>
        /// Joins the parts of the comment with "-": the cassette only when IncludeFloorPanels is
        /// off, then the name, the job and the level. Example: cassette C5, name J1, job JOB and
        /// level L2 give "C5-J1-JOB-L2". A null job or level adds nothing but leaves its divider.
        /// </summary>
        private static String GenerateComments(Part part, SchemeDef settings)
        {
            String divider = "-";
            String output = "";
            if(!settings.IncludeFloorPanels && part.ParentCassette != null)
            {
                output = output + part.ParentCassette + divider;
            }
            output = output + part.Name + divider;
            output = output + part.JobName + divider;
            output = output + part.LevelName;
            return output;
        }

        /// <summary>
        /// Method processes a LapFeature passed into it and generates a Lap object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a bvx Lap object</returns>
        private static Lap ProcessBirdsmouthObjectToLapFeature(LapFeature feature, Boolean flipped)
        {
            // Reference side 2 is used when the part carries standard notches and 4 otherwise.
            // Angles use the one-decimal format and distances are converted to millimeters.
            Lap Lap = new Lap();
            Lap.ReferenceSide = flipped ? 2 : 4;
            Lap.Angle = OutputFormat.RoundAndTruncate(feature.Angle, ANGLEPRECISION, ANGLETRUNCATE);
            Lap.Bevel = OutputFormat.RoundAndTruncate(feature.Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            Lap.Rotation = OutputFormat.RoundAndTruncate(feature.Rotation, ANGLEPRECISION, ANGLETRUNCATE);
            Lap.SplinterFree = false;
            Lap.LengthOrientation = feature.LengthOrientation;
            Lap.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.LengthMeas), PRECISION, TRUNCATE);
            Lap.CrossMeas2 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas2), PRECISION, TRUNCATE);
            Lap.CrossMeas1 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas1), PRECISION, TRUNCATE);
            Lap.Length = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Length), PRECISION, TRUNCATE);
            return Lap;
        }

        /// <summary>
        /// Method processes a BirdsmouthObject passed into it and generates a BirdsMouth object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a bvx BirdsMouth object</returns>
        private static BirdsMouth ProcessBirdsmouthObjectToBirdsMouthFeature(BirdsmouthFeature feature, Boolean flipped)
        {
            // Ridge orientation is Left only for the exact text "Left"; anything else becomes
            // Right.
            BirdsMouth BirdsMouth = new BirdsMouth();
            BirdsMouth.ReferenceSide = flipped ? 2 : 4;
            BirdsMouth.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.LengthMeas), PRECISION, TRUNCATE);
            BirdsMouth.RidgeOrientation = feature.RidgeOrientation.Equals("Left") ? EnumOrientation.Left : EnumOrientation.Right;
            BirdsMouth.Depth = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Depth), PRECISION, TRUNCATE);

            // The zeroed purlin width is written into the input feature, so it stays zero for any
            // later use of that feature.
            if (feature.RoofSlopeAngle > EmpiricalBevelCutOff)
            {
                feature.PurlinWidth = 0;
            }

            BirdsMouth.PurlinWidth = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.PurlinWidth), PRECISION, TRUNCATE);
            BirdsMouth.RafterSpikeDrilling = false;
            BirdsMouth.RoofSlopeAngle = OutputFormat.RoundAndTruncate(feature.RoofSlopeAngle, ANGLEPRECISION, ANGLETRUNCATE);
            BirdsMouth.SplinterFree = false;
            return BirdsMouth;
        }

        /// <summary>
        /// Method processes a BirdsmouthObject passed into it and generates a sloping BirdsMouth object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a bvx sloping BirdsMouth object</returns>
        private static SlopingBirdsMouth ProcessBirdsmouthObjectToSlopingBirdsMouthFeature(SlopingBirdsMouthFeature feature, Boolean flipped)
        {
            // The same conversion as the valley version plus ReliefCut set to false. HipHeight
            // comes from the feature's RidgeHeight, and the plumb depth is always 0.
            SlopingBirdsMouth HRBirdsMouth = new SlopingBirdsMouth();
            HRBirdsMouth.ReferenceSide = flipped ? 2 : 4;
            HRBirdsMouth.RidgeOrientation = feature.RidgeOrientation;
            HRBirdsMouth.Bevel = OutputFormat.RoundAndTruncate(feature.Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            // The clamped angles are stored back into the feature before being formatted, e.g. 90
            // becomes 89.8 in both places.
            feature.AngleLeft = AdjustValleyAngleBoundary(feature.AngleLeft);
            feature.AngleRight = AdjustValleyAngleBoundary(feature.AngleRight);
            HRBirdsMouth.AngleLeft = OutputFormat.RoundAndTruncate(feature.AngleLeft, ANGLEPRECISION, ANGLETRUNCATE);
            HRBirdsMouth.AngleRight = OutputFormat.RoundAndTruncate(feature.AngleRight, ANGLEPRECISION, ANGLETRUNCATE);
            HRBirdsMouth.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.LengthMeas), PRECISION, TRUNCATE);
            HRBirdsMouth.CrossMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas), PRECISION, TRUNCATE);
            HRBirdsMouth.HipHeight = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.RidgeHeight), PRECISION, TRUNCATE);
            HRBirdsMouth.BirdsmouthDepthPlumb = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);

            if (feature.Bevel > EmpiricalBevelCutOff)
            {
                feature.PurlinWidthLeft = 0;
                feature.PurlinWidthRight = 0;
            }

            HRBirdsMouth.PurlinWidthLeft = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.PurlinWidthLeft), PRECISION, TRUNCATE);
            HRBirdsMouth.PurlinWidthRight = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.PurlinWidthRight), PRECISION, TRUNCATE);
            HRBirdsMouth.ReliefCut = false;
            return HRBirdsMouth;
        }

        /// <summary>
        /// Method processes a BirdsmouthObject passed into it and generates a Valley-Rafter Birdsmouth object
        /// </summary>
        /// <param name="feature">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a bvx Valley-Rafter Birdsmouth object</returns>
        private static ValleyRafterBirdsMouth ProcessBirdsmouthObjectToValleyRafterBirdsMouthFeature(ValleyRafterBirdsmouthFeature feature, Boolean flipped)
        {
            // The clamped angles and any zeroed purlin widths are written back into the input
            // feature, as in the sloping version.
            ValleyRafterBirdsMouth VRBirdsMouth = new ValleyRafterBirdsMouth();
            VRBirdsMouth.ReferenceSide = flipped ? 2 : 4;
            VRBirdsMouth.RidgeOrientation = feature.RidgeOrientation;
            VRBirdsMouth.Bevel = OutputFormat.RoundAndTruncate(feature.Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            feature.AngleLeft = AdjustValleyAngleBoundary(feature.AngleLeft);
            feature.AngleRight = AdjustValleyAngleBoundary(feature.AngleRight);
            VRBirdsMouth.AngleLeft = OutputFormat.RoundAndTruncate(feature.AngleLeft, ANGLEPRECISION, ANGLETRUNCATE);
            VRBirdsMouth.AngleRight = OutputFormat.RoundAndTruncate(feature.AngleRight, ANGLEPRECISION, ANGLETRUNCATE);
            VRBirdsMouth.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.LengthMeas), PRECISION, TRUNCATE);
            VRBirdsMouth.CrossMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas), PRECISION, TRUNCATE);
            VRBirdsMouth.HipHeight = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.RidgeHeight), PRECISION, TRUNCATE);
            VRBirdsMouth.BirdsmouthDepthPlumb = OutputFormat.RoundAndTruncate(0, PRECISION, TRUNCATE);

            if (feature.Bevel > EmpiricalBevelCutOff)
            {
                feature.PurlinWidthLeft = 0;
                feature.PurlinWidthRight = 0;
            }

            VRBirdsMouth.PurlinWidthLeft = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.PurlinWidthLeft), PRECISION, TRUNCATE);
            VRBirdsMouth.PurlinWidthRight = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.PurlinWidthRight), PRECISION, TRUNCATE);
            return VRBirdsMouth;
        }

        /// <summary>
        /// Same layout as the lap conversion, plus the housing's width orientation and width in
        /// millimeters. Reference side 2 is used when the part carries standard notches.
        /// </summary>
        private static Housing ProcessBirdsmouthObjectToHousingFeature(HousingFeature feature, Boolean flipped)
        {
            Housing Housing = new Housing();
            Housing.ReferenceSide = flipped ? 2 : 4;
            Housing.Angle = OutputFormat.RoundAndTruncate(feature.Angle, ANGLEPRECISION, ANGLETRUNCATE);
            Housing.Bevel = OutputFormat.RoundAndTruncate(feature.Bevel, ANGLEPRECISION, ANGLETRUNCATE);
            Housing.Rotation = OutputFormat.RoundAndTruncate(feature.Rotation, ANGLEPRECISION, ANGLETRUNCATE);
            Housing.SplinterFree = false;
            Housing.LengthOrientation = feature.LengthOrientation;
            Housing.LengthMeas = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.LengthMeas), PRECISION, TRUNCATE);
            Housing.CrossMeas2 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas2), PRECISION, TRUNCATE);
            Housing.CrossMeas1 = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.CrossMeas1), PRECISION, TRUNCATE);
            Housing.Length = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Length), PRECISION, TRUNCATE);
            Housing.WidthOrientation = feature.WidthOrientation;
            Housing.Width = OutputFormat.RoundAndTruncate(ConvertFromUnitToMillimeters(feature.Width), PRECISION, TRUNCATE);
            return Housing;
        }

        /// <summary>
        /// Method processes a ConnectionPointsObject passed into it and generates an array connection point object
        /// </summary>
        /// <param name="connection">Structural data passed in from ODF, API or Simulation</param>
        /// <returns>Returns a a bvx hip connection point object</returns>
        private static ConnectionPoint ProcessConnectionPointsFeature(ConnectionPointFeature connection, SchemeDef options, Single width)
        {
            // Marking start, span and height are converted to millimeters, and the height is
            // capped at 23.81. The span is EndPoint minus StartPoint, so it is negative when the
            // ends are reversed.
            ConnectionPoint BvxConnection = new ConnectionPoint();
            var val = connection.EndPoint - connection.StartPoint;

            var xValue = ConvertFromUnitToMillimeters(connection.StartPoint);
            var widthValue = ConvertFromUnitToMillimeters(val);
            var height = ConvertFromUnitToMillimeters(width);

            if (height > 23.81f)
            {
                height = 23.81f;
            }

            // A positive direction gives "^", and zero or negative gives "v".
            String text = connection.Direction > 0 ? "^" : "v";

            // Rounds with Math.Round to two digits, which by default rounds midpoints to even, and
            // keeps numbers rather than formatted text. 2.1 fills the frame and translation
            // fields; other versions fill the reference-side and layout fields.
            if (options.FileVersion.Equals("2.1"))
            {
                BvxConnection.FrameId = connection.FrameId;
                BvxConnection.TranslationX = Math.Round(xValue, TRUNCATE);
                BvxConnection.TranslationY = connection.TranslationY;
                BvxConnection.Height = Math.Round(height, TRUNCATE);
                BvxConnection.DoubleMarkingDistance = Math.Round(widthValue, TRUNCATE);
                BvxConnection.LayoutTypeV2 = connection.LayoutTypeV2;
                BvxConnection.Text = text;
            }
            else
            {
                BvxConnection.ReferenceSide = connection.ReferenceSide;
                BvxConnection.Underscore = connection.Underscore;
                BvxConnection.LengthMeas = Math.Round(xValue, TRUNCATE);
                BvxConnection.DoubleMarkingDist = Math.Round(widthValue, TRUNCATE);
                BvxConnection.ReferenceEdge = connection.ReferenceEdge;
                BvxConnection.Layout = text;
                BvxConnection.LayoutTypeV1 = connection.LayoutTypeV1;
            }
            return BvxConnection;
        }

        /// <summary>
        /// Caps an angle at 89.8; values at or below it, including negatives, pass unchanged.
        /// </summary>
        private static Single AdjustValleyAngleBoundary(Single angle)
        {
            if (angle > 89.8f)
            {
                angle = 89.8f;
            }
            return angle;
        }

        /// <summary>
        /// Rounds up to the next multiple of the step. A zero length returns one step, and a zero
        /// step returns the length. A fraction within tolerance counts as exact, so 100 with step
        /// 25 stays 100 while 102 gives 125.
        /// </summary>
        private static Single floatRoundUp(Single numToRound, Single trimLength)
        {
            if (numToRound.IsZero(Units.ToleranceDistance)) { return trimLength; }
            if (trimLength.IsZero(Units.ToleranceDistance)) { return numToRound; }
            var multiplier = numToRound / trimLength;
            var intValue = (Int32)Math.Floor(multiplier);
            if ((multiplier - intValue).IsGreaterThan(0, Units.ToleranceDistance))
                return (intValue + 1) * trimLength;
            return intValue * trimLength;
        }

        /// <summary>
        /// Builds the root Job element with operator, delivery date, BVX version and program
        /// version attributes. XAttribute throws on a null value, so these four must be set.
        /// </summary>
        public static XElement BvxToXml(Bvx bvx, SchemeDef settings)
        {
            XElement partsElement = new XElement("Job");
            partsElement.Add(new XAttribute("Operator", bvx.Operator));
            partsElement.Add(new XAttribute("DeliveryDate", bvx.DeliveryDate));
            partsElement.Add(new XAttribute("BvxVersion", bvx.BvxVersion));
            partsElement.Add(new XAttribute("ProgVersion", bvx.ProgVersion));



            partsElement.Add(BvxPartsToXml(bvx, settings));

            return partsElement;
        }

        /// <summary>
        /// In 2.1, a part with either I-beam field goes to IBeamPart and every other part to
        /// RectangularPart; other versions use the single generic Part element.
        /// </summary>
        private static XElement BvxPartsToXml(Bvx bvx, SchemeDef settings)
        {
            XElement partsElement = new XElement("Parts");

            foreach (Part part in bvx.Parts)
            {
                if (settings.FileVersion.Equals("2.1"))
                {
                    if (part.ChordHeightSpecified || part.WebWidthSpecified)
                    {
                        partsElement.Add(BvxIBeamPartToXml(part, settings));
                    }
                    else
                    {
                        partsElement.Add(BvxRectangularPartToXml(part, settings));
                    }
                }
                else
                {
                    partsElement.Add(BvxPartToXml(part, settings));
                }
            }
            return partsElement;
        }

        /// <summary>
        /// Generic part element for versions other than 2.1. The I-beam attributes appear only when
        /// the matching specified flag is set, and comments only when GetsComments is true.
        /// </summary>
        private static XElement BvxPartToXml(Part part, SchemeDef settings)
        {
            XElement partElement = new XElement("Part");
            partElement.Add(new XAttribute("Name", part.Name));
            partElement.Add(new XAttribute("PartId", part.PartId.ToString()));
            partElement.Add(new XAttribute("Width", part.Width));
            partElement.Add(new XAttribute("Height", part.Height));
            partElement.Add(new XAttribute("Length", part.Length));
            partElement.Add(new XAttribute("ReqQuantity", part.ReqQuantity.ToString()));
            partElement.Add(new XAttribute("Dimension", part.Dimension.ToString()));
            partElement.Add(new XAttribute("Unit", part.Unit));
            partElement.Add(new XAttribute("Grade", part.Grade));
            if (part.ChordHeightSpecified)
            {
                partElement.Add(new XAttribute("ChordHeight", part.ChordHeight));
            }
            if (part.WebWidthSpecified)
            {
                partElement.Add(new XAttribute("WebWidth", part.WebWidth));
            }
            if (part.GetsComments)
            {
                String comment = GenerateComments(part, settings);
                partElement.Add(new XAttribute("Comments", comment));
            }


            partElement.Add(BvxPartOperationsToXml(part, settings));

            return partElement;
        }

        /// <summary>
        /// DimensionX is the length, DimensionY the member width and DimensionZ the member
        /// thickness, matching how the part fields were filled.
        /// </summary>
        private static XElement BvxIBeamPartToXml(Part part, SchemeDef settings)
        {
            XElement partElement = new XElement("IBeamPart");
            partElement.Add(new XAttribute("Version", "2.1"));
            partElement.Add(new XAttribute("UseDefinitionTable", "False"));
            partElement.Add(new XAttribute("ChordHeight", part.ChordHeight));
            partElement.Add(new XAttribute("WebWidth", part.WebWidth));

            partElement.Add(new XAttribute("Name", part.Name));
            partElement.Add(new XAttribute("PartId", part.PartId.ToString()));
            partElement.Add(new XAttribute("DimensionX", part.Length));
            partElement.Add(new XAttribute("DimensionY", part.Height));
            partElement.Add(new XAttribute("DimensionZ", part.Width));
            partElement.Add(new XAttribute("ReqQuantity", part.ReqQuantity.ToString()));
            partElement.Add(new XAttribute("FinishedQuantity", "0"));
            partElement.Add(new XAttribute("Unit", part.Unit));
            partElement.Add(new XAttribute("Grade", part.Grade));
            partElement.Add(new XAttribute("GrainDirection", "DirectionX"));
            partElement.Add(new XAttribute("ForceGrainDirection", "False"));
            partElement.Add(new XAttribute("VisibleFaceFrameId", "1"));
            partElement.Add(new XAttribute("ForceVisibleFaceOnTop", "False"));

            if (part.GetsComments)
            {
                String comment = GenerateComments(part, settings);
                partElement.Add(new XAttribute("Comments", comment));
            }

            partElement.Add(BvxPartOperationsToXml(part, settings));

            return partElement;
        }

        private static XElement BvxRectangularPartToXml(Part part, SchemeDef settings)
        {
            XElement partElement = new XElement("RectangularPart");
            partElement.Add(new XAttribute("Version", "2.1"));
            // A new GUID is created on each call, so writing the same Bvx twice gives different
            // keys.
            partElement.Add(new XAttribute("Key", "{" + Guid.NewGuid().ToString() + "}"));
            partElement.Add(new XAttribute("Name", part.Name));
            partElement.Add(new XAttribute("PartId", part.PartId.ToString()));
            partElement.Add(new XAttribute("PartNo", ""));
            partElement.Add(new XAttribute("DimensionX", part.Length));
            partElement.Add(new XAttribute("DimensionY", part.Height));
            partElement.Add(new XAttribute("DimensionZ", part.Width));
            partElement.Add(new XAttribute("ReqQuantity", part.ReqQuantity.ToString()));
            partElement.Add(new XAttribute("FinishedQuantity", "0"));
            partElement.Add(new XAttribute("Unit", part.Unit));
            partElement.Add(new XAttribute("Grade", part.Grade));
            partElement.Add(new XAttribute("ForceGrainDirection", "False"));
            partElement.Add(new XAttribute("GrainDirection", "DirectionX"));
            partElement.Add(new XAttribute("ForceVisibleFaceOnTop", "False"));
            partElement.Add(new XAttribute("VisibleFaceFrameId", "1"));
            partElement.Add(new XAttribute("Infinite", "True"));


            if (part.GetsComments)
            {
                String comment = GenerateComments(part, settings);
                partElement.Add(new XAttribute("Comments", comment));
            }

            partElement.Add(BvxPartOperationsToXml(part, settings));

            return partElement;
        }

        /// <summary>
        /// Saw cuts are numbered 1..n in list order and written first. Other operations continue
        /// the count and the OperationNumber is stored on the part. Example in 2.1: two cuts, a Lap
        /// and a text give 1 and 2, then 3 for the Lap, which is not written, and 4 for the text.
        /// </summary>
        private static XElement BvxPartOperationsToXml(Part part, SchemeDef settings)
        {
            XElement operationsElement = new XElement("Operations");

            IEnumerable<Operation> sawcuts = part.Operations.Where(o => o is SawCut);

            Int32 ctr = 1;
            foreach (Operation op in sawcuts)
            {
                op.OperationNumber = ctr++;
                operationsElement.Add((op as SawCut).ToXml(settings.FileVersion));
            }

            foreach (Operation op in part.Operations)
            {
                if (op is SawCut)
                {
                    //skip this type of operation because we already processed it
                    continue;
                }
                else
                {
                    op.OperationNumber = ctr++;
                    // In 2.1 these notch types are numbered but produce no element. Any operation
                    // type not listed below is likewise numbered without an element.
                    if (settings.FileVersion.Equals("2.1") &&
                        (op is Lap || op is ValleyRafterBirdsMouth || op is SlopingBirdsMouth || op is BirdsMouth || op is HipRafterBirdsMouth))
                    {
                        //do nothing
                    }
                    else if (op is Drilling)
                    {
                        operationsElement.Add((op as Drilling).ToXml(settings.FileVersion));
                    }
                    else if (op is Lap)
                    {
                        operationsElement.Add((op as Lap).ToXml(settings.FileVersion));
                    }
                    else if (op is Contour)
                    {
                        operationsElement.Add((op as Contour).ToXml(settings.FileVersion));
                    }
                    else if (op is TextOutput)
                    {
                        operationsElement.Add((op as TextOutput).ToXml(settings.FileVersion));
                    }
                    else if (op is ValleyRafterBirdsMouth)
                    {
                        operationsElement.Add((op as ValleyRafterBirdsMouth).ToXml(settings.FileVersion));
                    }
                    else if (op is SlopingBirdsMouth)
                    {
                        operationsElement.Add((op as SlopingBirdsMouth).ToXml(settings.FileVersion));
                    }
                    else if (op is BirdsMouth)
                    {
                        operationsElement.Add((op as BirdsMouth).ToXml(settings.FileVersion));
                    }
                    else if (op is HipRafterBirdsMouth)
                    {
                        operationsElement.Add((op as HipRafterBirdsMouth).ToXml(settings.FileVersion));
                    }
                    else if (op is ConnectionPoint)
                    {
                        operationsElement.Add((op as ConnectionPoint).ToXml(settings.FileVersion));
                    }
                }
            }

            return operationsElement;
        }

        /// <summary>
        /// Converts a distance from internal units to millimeters using the default units factory;
        /// every value in the output passes through here.
        /// </summary>
        private static Single ConvertFromUnitToMillimeters(Single unitDist)
        {
            return UnitsFactory.DefaultInstance.InternalToDistance(unitDist, Foundation.Units.LengthMeasurementUnit.Millimeters);
        }
    }
}
