/*
 * Collects conversion problems as Exception objects in one list and keeps an overall
 * ConvertResult. The result starts as Success, and each failing check or NotifyError call
 * overwrites it. ValidateInputAndParseConfiguration runs three checks in order: parsing the
 * configuration, checking the transfer data, and mapping the output format. It stops at the first
 * failure. Wall panel validation goes from panel to tier assemblies to members, and each level
 * stops at its first invalid child. The Notify methods add tagged, de-duplicated entries, and
 * GetOutputResult or GetOutputMultiResult package the accumulated state for the caller.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Enums;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.PluginCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.Helpers
{
    public class CDTValidator
    {
        #region Constants

        /// <summary>
        /// These public messages become the Message of the exceptions added to the list; several
        /// different failures share one text.
        /// </summary>
        public const string INCORRECT_DATA_PROFILE = "Missing input configuration data.";
        public const string INCORRECT_MANUFACTURED_HEIGHT = "Manufactured heights are empty.";
        public const string INPUT_DATA_NULL = "Input Data Null Or Empty.";
        public const string INPUT_WALL_DATA_NULL = "Input Wall Null Or Empty.";
        public const string INPUT_ASSEMBLY_DATA_NULL = "Input Assembly Null Or Empty.";
        public const string INPUT_MEMBER_DATA_NULL = "Input Member Null Or Empty.";
        public const string INPUT_NAILING_DATA_NULL = "The nailing information is null or empty.";
        public const string INPUT_PLATE_CUT_DATA_NULL = "Plate cut features are missing or empty.";
        public const string PROCESS_FRAMINNG_STATION_FAILED = "The framing station generate failed.";
        public const string INPUT_OPENING_HOLE_DATA_NULL = "Opening hole information is missing.";
        public const string INPUT_OBSTRUCTION_DATA_NULL = "Obstruction record polygon information is missing.";
        public const string INPUT_FLOOR_DATA_NULL = "Input Floor Null Or Empty.";
        public const string OUTPUT_NOT_SUPPORTED = "Output format is not supported.";
        public const string MULTIWALL_PLATE_MATERIAL = "Walls could not be combined because Top and/or Bottoms Plate touching studs must be the same material and size";
        public const string MULTIWALL_STUD_HEIGHT = "Walls could not be combined into a multi-wall because the top and bottom plate could not be aligned due to interior member heights";
        public const string MULTIWALL_MIN_LENGTH = "Wall could not be combined in multi-wall because it is too short to be the first wall in a multi-wall";
        public const string MULTIWALL_COST_LENGTH_LIMIT = "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.";
        public const string SHEATHING_COMBINE_ERROR = "Sheathing perimeter cutting for wall panel <insert wall panel label> could not be calculated and will not be included in the file output.";
        public const string JOB_CONTAINS_NO_MEMBER_WARNING = "Some panels in this job contain no members. No output files will be generated for these panels.";
        public const string SAVE_FILE_WARNING = "Save File Warning";
        /// <summary>
        /// These marks are stored in Data["Type"] by the Notify methods so errors and warnings can
        /// be told apart in one list.
        /// </summary>
        private const string ERROR_MARK = "ERR: ";
        private const string WARNING_MARK = "WAR: ";
        private const string STRUCTURE_MARK = "STRUCTURE";
        /// <summary>
        /// Each of these strings is both a configuration dictionary key holding the scheme XML and
        /// an accepted requested-format name in TryGetProductType.
        /// </summary>
        private const string OUTPUT_FORMAT_BELVIFEN_WALL = "CDT_WallPanel";
        private const string OUTPUT_FORMAT_BELVIFEN_FLOOR = "CDT_FloorPanel";
        private const string PANEL_HEIGHTS_KEY = "PanelHeights";
        private const string SHEATHING_LENGTH_KEY = "SheathingLengths";
        private const string SHEATHING_WIDTH_KEY = "SheathingWidths";
        /// <summary>
        /// These optional keys, read by ParseConfigurationValues, each hold an XML document that
        /// overrides one property of the parsed scheme.
        /// </summary>
        private const string BUNDLE_DATA_KEY = "BundleData";
        private const string MANUFACTURED_HEIGHT_KEY = "ManufacturedHeight";
        private const string MATERIAL_LENGTH_KEY = "MaterialLength";
        private const string INPUT_UNITS_KEY = "InputUnits";
        private const string FALSE_PANEL_KEY = "FalsePanels";

        #endregion

        #region Instance Properties

        /// <summary>
        /// Nothing in this class clears the list, so entries build up over the validator's
        /// lifetime.
        /// </summary>
        private List<Exception> _exceptionList = new List<Exception>();
        /// <summary>
        /// Once a check sets an error value, a later successful check does not restore Success.
        /// </summary>
        private ConvertResult _convertResult = ConvertResult.Success;

        public ConvertResult ConvertResult
        {
            get
            {
                return _convertResult;
            }
            set
            {
                _convertResult = value;
            }
        }
        public List<Exception> ExceptionList
        {
            get
            {
                return _exceptionList;
            }
            set
            {
                _exceptionList = value;
            }
        }

        #endregion

        /// <summary>
        /// Fails with a validation error when the configuration is null, empty, or holds neither
        /// the wall nor the floor format key, or when a value cannot be read as its XML type;
        /// scheme is null in that case.
        /// </summary>
        public bool TryParseConfigurationValues(Dictionary<string, string> configurationValues, out CDTScheme scheme)
        {
            scheme = null;
            // && binds tighter than ||, so this fails on null, on an empty dictionary, or when
            // neither format key is present.
            if (configurationValues == null || configurationValues.Count == 0 || !configurationValues.ContainsKey(OUTPUT_FORMAT_BELVIFEN_WALL) && !configurationValues.ContainsKey(OUTPUT_FORMAT_BELVIFEN_FLOOR))
            {
                _exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
                _convertResult = ConvertResult.ValidationError;
                return false;
            }
            // XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
            // which becomes a validation error here; other exception types reach the caller.
            try
            {
                scheme = ParseConfigurationValues(configurationValues);
            }
            catch (InvalidOperationException)
            {
                scheme = null;
                _exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
                _convertResult = ConvertResult.ValidationError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The wall format key wins when both format keys are present. The optional entries replace
        /// the scheme's JobBundleData, StockLengths and FalsePanelList only when their key exists;
        /// otherwise the deserialized values stay.
        /// </summary>
        private CDTScheme ParseConfigurationValues(Dictionary<string, string> configurationValues)
        {
            CDTScheme scheme;
            if (configurationValues.ContainsKey(OUTPUT_FORMAT_BELVIFEN_WALL))
            {
                scheme = Deserialize<CDTScheme>(configurationValues[OUTPUT_FORMAT_BELVIFEN_WALL]);
            }
            else
            {
                scheme = Deserialize<CDTScheme>(configurationValues[OUTPUT_FORMAT_BELVIFEN_FLOOR]);
            }
            if (configurationValues.ContainsKey(BUNDLE_DATA_KEY))
            {
                scheme.JobBundleData = Deserialize<JobObj>(configurationValues[BUNDLE_DATA_KEY]);
            }

            if (configurationValues.ContainsKey(MATERIAL_LENGTH_KEY))
            {
                scheme.StockLengths = Deserialize<List<MaterialLength>>(configurationValues[MATERIAL_LENGTH_KEY]);
            }

            if (configurationValues.ContainsKey(FALSE_PANEL_KEY))
            {
                scheme.FalsePanelList = Deserialize<List<FalsePanelData>>(configurationValues[FALSE_PANEL_KEY]);
            }


            return scheme;
        }

        /// <summary>
        /// DTD processing is prohibited and there is no resolver, so a document containing a
        /// DOCTYPE fails to read instead of loading external content. The result is cast with as,
        /// so an object of another type comes back as null.
        /// </summary>
        private T Deserialize<T>(string value) where T : class
        {
            using (TextReader tr = new StringReader(value))
            using (XmlReader xmlReader = XmlReader.Create(tr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                return xmlSerializer.Deserialize(xmlReader) as T;
            }
        }

        /// <summary>
        /// Passes only for a non-null record set that has at least one wall or floor panel record
        /// and a non-blank output file. For example, zero walls with three floors passes.
        /// </summary>
        public bool IsIOutputAssemblyTransferDataValid(IOutputAssemblyTransferData assemblyTransferData)
        {
            if (assemblyTransferData == null ||
                assemblyTransferData.GetWallPanelRecords().Count() == 0 && assemblyTransferData.GetFloorPanelRecords().Count() == 0 ||
                string.IsNullOrWhiteSpace(assemblyTransferData.OutputFile))
            {
                _exceptionList.Add(new Exception(INPUT_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The panel must have tier components and members. Then each tier assembly is validated,
        /// and Any stops at the first invalid one, so later assemblies add no messages.
        /// </summary>
        public bool IsIOutputWallPanelRecordValid(IOutputWallPanelRecord panelRecord)
        {
            if (panelRecord == null || panelRecord.GetWallAllTiersComponentList().Count() == 0 ||
                panelRecord.GetAssemblyAllMemberList().Count() == 0)
            {
                _exceptionList.Add(new Exception(INPUT_WALL_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            if (panelRecord.GetWallAllTiersComponentList().Any(a => !IsIOutputAssemblyRecordValid(a)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A non-null assembly passes only if every member passes; member checking also stops at
        /// the first failure.
        /// </summary>
        public bool IsIOutputAssemblyRecordValid(IOutputAssemblyRecord assemblyRecord)
        {
            if (assemblyRecord == null)
            {
                _exceptionList.Add(new Exception(INPUT_ASSEMBLY_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            if (assemblyRecord.GetAssemblyAllMemberList().Any(m => !IsIOutputMemberRecordValid(m)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A member needs points and at least two side views, each with points. Sheathing skips the
        /// cut check. Every failure records the same INPUT_MEMBER_DATA_NULL message, so the reason
        /// is not told apart in the list.
        /// </summary>
        private bool IsIOutputMemberRecordValid(IOutputMemberRecord memberRecord)
        {
            if (memberRecord == null)
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            if (memberRecord.Points == null || memberRecord.Points.Count() == 0)
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            if (memberRecord.SideViews == null || memberRecord.SideViews.Count() < 2 || memberRecord.SideViews.Any(s => s.PointList == null || s.PointList.Count() == 0))
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }

            if (CDTHelper.IsSheathing(memberRecord))
            {
                return true;
            }

            // Studs and common members only need non-null PieceFeatures. Any other type needs at
            // least one cut on the Start face and one on the End face; for example, a plate with
            // only a Start cut fails.
            var checkList = new List<OutputMemberType> { OutputMemberType.Stud, OutputMemberType.Common };
            if (memberRecord.PieceFeatures == null
                || (!memberRecord.MemberIsOfType(checkList) &&
                    (!memberRecord.PieceFeatures.OfType<IOutputCut>().Any(p => p.Face == PieceFace.Start)
                    || !memberRecord.PieceFeatures.OfType<IOutputCut>().Any(p => p.Face == PieceFace.End))))
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shifts the panel by the negated origin from GetPanelOrigin, narrowed from double to
        /// float, so that origin lands at (0, 0) in the converted record.
        /// </summary>
        public bool TryConvertWallPanel(IOutputWallPanelRecord panelRecord, out IOutputWallPanelRecord convertedPanelRecord, CDTScheme scheme)
        {
            CDTValidator cDTValidator = new CDTValidator();
            Point2 panelOriginPoint = CDTHelper.GetPanelOrigin(panelRecord, scheme);
            WallTransform wallTransform = new WallTransform(panelRecord);
            wallTransform.Translate((float)-panelOriginPoint.X, (float)-panelOriginPoint.Y, 0);
            convertedPanelRecord = wallTransform.Transform();

            _exceptionList.AddRange(cDTValidator.ExceptionList);
            if (cDTValidator.ConvertResult == ConvertResult.Success)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches exactly the two format constants (case-sensitive); anything else, including
        /// null, gives None and a ValidationError.
        /// </summary>
        public bool TryGetProductType(string requestedOutputFormat, out CDTProductType productType)
        {
            if (requestedOutputFormat == OUTPUT_FORMAT_BELVIFEN_WALL)
            {
                productType = CDTProductType.Wall;
            }
            else if (requestedOutputFormat == OUTPUT_FORMAT_BELVIFEN_FLOOR)
            {
                productType = CDTProductType.Floor;
            }
            else
            {
                _exceptionList.Add(new Exception(OUTPUT_NOT_SUPPORTED));
                _convertResult = ConvertResult.ValidationError;
                productType = CDTProductType.None;
                return false;
            }
            return true;
        }

        /// <summary>
        /// If parsing fails, scheme stays null. If a later step fails, scheme is already filled in
        /// even though false is returned, so callers should rely on the return value.
        /// </summary>
        public bool ValidateInputAndParseConfiguration(Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData, string requestedOutputFormat, out CDTScheme scheme, out CDTProductType productType)
        {
            scheme = null;
            productType = CDTProductType.None;
            if (!TryParseConfigurationValues(configurationValues, out scheme))
            {
                return false;
            }
            if (!IsIOutputAssemblyTransferDataValid(assemblyTransferData))
            {
                return false;
            }
            if (!TryGetProductType(requestedOutputFormat, out productType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks the entry internal. Duplicates are found by message alone, and the result is
        /// overwritten even when a duplicate entry is dropped.
        /// </summary>
        public void NotifyError(ConvertResult convertResult, string message)
        {
            _convertResult = convertResult;
            var exception = new Exception(message);
            exception.Data["IsInternal"] = true;
            exception.Data["Type"] = ERROR_MARK;
            if (!_exceptionList.Any(e => e.Message == exception.Message))
            {
                _exceptionList.Add(exception);
            }
        }

        /// <summary>
        /// Carries title, member type and note for display. Duplicates are found by message only,
        /// so the same message under another title is dropped.
        /// </summary>
        public void NotifyError(ConvertResult convertResult, string title, string memberType, string note, string message)
        {
            _convertResult = convertResult;
            var exception = new Exception(message);
            exception.Data["IsInternal"] = false;
            exception.Data["Type"] = ERROR_MARK;
            exception.Data["Title"] = title;
            exception.Data["MemberType"] = memberType;
            exception.Data["Note"] = note;
            if (!_exceptionList.Any(e => e.Message == exception.Message))
            {
                _exceptionList.Add(exception);
            }
        }

        /// <summary>
        /// Warnings never change the ConvertResult.
        /// </summary>
        public void NotifyWarning(string message)
        {
            var exception = new Exception(message);
            exception.Data["IsInternal"] = true;
            exception.Data["Type"] = WARNING_MARK;
            if (!_exceptionList.Any(e => e.Message == exception.Message))
            {
                _exceptionList.Add(exception);
            }
        }

        /// <summary>
        /// Here a duplicate must match both message and title. Entries with no Title key, such as
        /// internal warnings or plain validation exceptions, never match, so a titled warning with
        /// the same text is still added.
        /// </summary>
        public void NotifyWarning(string title, string memberType, string note, string message)
        {
            var exception = new Exception(message);
            exception.Data["IsInternal"] = false;
            exception.Data["Type"] = WARNING_MARK;
            exception.Data["Title"] = title;
            exception.Data["MemberType"] = memberType;
            exception.Data["Note"] = note;
            if (!_exceptionList.Any(e => e.Message == exception.Message && e.Data.Contains("Title") && e.Data["Title"].ToString() == title))
            {
                _exceptionList.Add(exception);
            }
        }

        /// <summary>
        /// Wraps the current result and the accumulated exception list for a single-output
        /// conversion.
        /// </summary>
        public OutputResult GetOutputResult()
        {
            return new OutputResult(_convertResult, _exceptionList);
        }

        public OutputMultiResult GetOutputMultiResult() {
            return new OutputMultiResult(_convertResult, _exceptionList);
        }

        /// <summary>
        /// Only checks that the floor panel exists and has members; unlike walls, the members are
        /// not validated one by one.
        /// </summary>
        public bool IsIOutputFloorPanelRecordValid(IOutputFloorPanelRecord floorPanelRecord)
        {
            if (floorPanelRecord == null || floorPanelRecord.MemberList.Count() == 0)
            {
                _exceptionList.Add(new Exception(INPUT_FLOOR_DATA_NULL));
                _convertResult = ConvertResult.Error;
                return false;
            }
            return true;
        }

    }
}
