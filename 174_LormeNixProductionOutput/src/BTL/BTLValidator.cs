/*
 * Checks BTL conversion input and records the outcome. Each failed check appends an Exception to a
 * shared list and assigns the shared ConvertResult, and the two Get methods wrap that state into
 * an OutputResult or OutputMultiResult. TrySetInternalUnits sets up tolerance units, and
 * TryParseConfigurationValues turns XML strings from a configuration dictionary into a BTLScheme.
 * IsIOutputAssemblyTransferDataValid walks the transfer data down through cutting groups, cutting
 * members and member records. No method here clears the state, so one instance gathers everything
 * reported during a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.d2mBTL.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;

namespace LormeNix.Production.Output.BTL
{
    public class BTLValidator
    {
        public const string INCORRECT_DATA_PROFILE = "Missing input configuration data.";
        public const string INCORRECT_PART_DEFINITION = "Part definition are empty.";
        public const string INPUT_DATA_NULL = "Input Data Null Or Empty.";
        public const string INPUT_CUTTING_GROUP_DATA_NULL = "Input Cutting Group Null Or Empty.";
        public const string INPUT_ASSEMBLY_DATA_NULL = "Input Assembly Null Or Empty.";
        public const string INPUT_MEMBER_DATA_NULL = "Input Member Null Or Empty.";
        public const string SET_INTERNAL_UNITS_FAILED = "Failed to set internal units.";

        private const string ERROR_MARK = "ERR: ";
        private const string WARNING_MARK = "WAR: ";
        private const string OUTPUT_FORMAT_WALL_BTL = "BTL_WallPanel";
        private const string OUTPUT_FORMAT_FLOOR_BTL = "BTL_FloorPanel";
        private const string OUTPUT_FORMAT_TRUSS_BTL = "BTL_Truss";
        private const string UNIT_KEY = "Units";
        private const string METRIC_INPUT_UNIT = "mm";
        private const string MATERIAL_COSTS_KEY = "MaterialCosts";

        /// <summary>
        /// Shared by every check, and callers can replace it through ExceptionList.
        /// </summary>
        private List<Exception> _exceptionList = new List<Exception>();
        /// <summary>
        /// Starts at Passed. Each failure overwrites it, so it holds the result of the latest
        /// failure, not the most severe one.
        /// </summary>
        private ConvertResult _convertResult = ConvertResult.Passed;
        public ConvertResult ConvertResult { get { return _convertResult; } set { _convertResult = value; } }
        public List<Exception> ExceptionList { get { return _exceptionList; } set { _exceptionList = value; } }

        /// <summary>
        /// Design units are matched to InternalUnits by enum name. If no name matches, the method
        /// returns true without initializing anything, and only an exception from
        /// Tolerance.InitializeUnits counts as failure.
        /// </summary>
        public bool TrySetInternalUnits(DesignUnits designUnits)
        {
            if (Enum.TryParse(designUnits.ToString(), out InternalUnits internalUnits))
            {
                try
                {
                    Tolerance.InitializeUnits(internalUnits, LengthMeasurementUnit.Inch);
                }
                catch
                {
                    // NotifyError adds the "ERR: " prefix, while the data checks below add their
                    // messages without one.
                    NotifyError(ConvertResult.FatalError, SET_INTERNAL_UNITS_FAILED);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fails with DataError when the dictionary is null, is empty or has none of the three BTL
        /// format keys, or when deserialization throws InvalidOperationException. On those paths
        /// scheme stays null.
        /// </summary>
        public bool TryParseConfigurationValues(Dictionary<string, string> configurationValues, out BTLScheme scheme)
        {
            scheme = null;
            if (configurationValues == null || configurationValues.Count == 0 ||
                (!configurationValues.ContainsKey(OUTPUT_FORMAT_WALL_BTL) && !configurationValues.ContainsKey(OUTPUT_FORMAT_FLOOR_BTL) && !configurationValues.ContainsKey(OUTPUT_FORMAT_TRUSS_BTL)))
            {
                _exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
                _convertResult = ConvertResult.DataError;
                return false;
            }
            try
            {
                scheme = ParseConfigurationValues(configurationValues);
            }
            catch (InvalidOperationException ex)
            {
                _exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE, ex));
                _convertResult = ConvertResult.DataError;
                return false;
            }
            scheme.FillData();
            if (scheme.PartDefinitionList == null)
            {
                _exceptionList.Add(new Exception(INCORRECT_PART_DEFINITION));
                _convertResult = ConvertResult.DataError;
                return false;
            }
            return true;
        }

        private BTLScheme ParseConfigurationValues(Dictionary<string, string> configurationValues)
        {
            BTLScheme scheme;
            // When several format keys are present, wall wins over truss and truss wins over
            // floor, and only one scheme is read.
            if (configurationValues.ContainsKey(OUTPUT_FORMAT_WALL_BTL))
            {
                scheme = Deserialize<BTLScheme>(configurationValues[OUTPUT_FORMAT_WALL_BTL]);
            }
            else if (configurationValues.ContainsKey(OUTPUT_FORMAT_TRUSS_BTL))
            {
                scheme = Deserialize<BTLScheme>(configurationValues[OUTPUT_FORMAT_TRUSS_BTL]);
            }
            else
            {
                scheme = Deserialize<BTLScheme>(configurationValues[OUTPUT_FORMAT_FLOOR_BTL]);
            }

            // Without a Units entry, the input units default to "mm".
            if (configurationValues.ContainsKey(UNIT_KEY))
            {
                scheme.InputUnits = configurationValues[UNIT_KEY];
            }
            else
            {
                scheme.InputUnits = METRIC_INPUT_UNIT;
            }

            if (configurationValues.ContainsKey(MATERIAL_COSTS_KEY))
            {
                // Material costs arrive as a separate XML document under their own key, and a
                // missing key yields an empty list.
                scheme.MaterialCosts = Deserialize<List<MaterialCosting>>(configurationValues[MATERIAL_COSTS_KEY]);
            }
            else
            {
                scheme.MaterialCosts = new List<MaterialCosting>();
            }

            return scheme;
        }

        /// <summary>
        /// Builds a new XmlSerializer on each call. The result is null when the root does not
        /// deserialize to T, and malformed XML surfaces as InvalidOperationException, which
        /// TryParseConfigurationValues catches.
        /// </summary>
        private T Deserialize<T>(string value) where T : class
        {
            TextReader reader = null;
            T result;
            try
            {
                reader = new StringReader(value);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                result = xmlSerializer.Deserialize(reader) as T;
            }
            finally
            {
                reader?.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Fails fatally when the data is null, has a blank output file or no task member groups,
        /// or has no wall panel, floor panel or truss records; one kind of record is enough. Each
        /// group and then each assembly is checked, and Any stops at the first invalid one, so only
        /// that failure is recorded.
        /// </summary>
        public bool IsIOutputAssemblyTransferDataValid(IOutputAssemblyTransferData assemblyTransferData)
        {
            if (assemblyTransferData == null || string.IsNullOrWhiteSpace(assemblyTransferData.OutputFile) || BTLHelpers.IsNullOrEmpty(assemblyTransferData.TaskMemberGroupsList) || (BTLHelpers.IsNullOrEmpty(assemblyTransferData.GetWallPanelRecords()) && BTLHelpers.IsNullOrEmpty(assemblyTransferData.GetFloorPanelRecords()) && BTLHelpers.IsNullOrEmpty(assemblyTransferData.GetTrussRecords())))
            {
                _exceptionList.Add(new Exception(INPUT_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            if (assemblyTransferData.TaskMemberGroupsList.Any(group => !IsIOutputCuttingMembersGroupValid(group)))
            {
                return false;
            }

            if (assemblyTransferData.AssemblyList.Any(assembly => !IsIOutputPanelRecordValid(assembly)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null group, or one without task members, fails. Otherwise members are checked in turn
        /// until one fails.
        /// </summary>
        private bool IsIOutputCuttingMembersGroupValid(IOutputCuttingMembersGroup membersGroup)
        {
            if (membersGroup == null || BTLHelpers.IsNullOrEmpty(membersGroup.TaskMembersList))
            {
                _exceptionList.Add(new Exception(INPUT_CUTTING_GROUP_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            if (membersGroup.TaskMembersList.Any(member => !IsIOutputCuttingMemberValid(member)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null member is reported with the cutting group message, not the member message.
        /// </summary>
        private bool IsIOutputCuttingMemberValid(IOutputCuttingMember cuttingMember)
        {
            if (cuttingMember == null)
            {
                _exceptionList.Add(new Exception(INPUT_CUTTING_GROUP_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            if (!IsIOutputMemberRecordValid(cuttingMember.MemberRecord))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An assembly needs an order record and at least one member from GetAssemblyAllMemberList.
        /// </summary>
        private bool IsIOutputPanelRecordValid(IOutputAssemblyRecord assemblyRecord)
        {
            if (assemblyRecord == null||assemblyRecord.OrderRecord == null ||BTLHelpers.IsNullOrEmpty(assemblyRecord.GetAssemblyAllMemberList()))
            {
                _exceptionList.Add(new Exception(INPUT_ASSEMBLY_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A record needs points and at least one side view, and no side view may have an empty
        /// point list.
        /// </summary>
        private bool IsIOutputMemberRecordValid(IOutputMemberRecord memberRecord)
        {
            if (memberRecord == null)
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            if (BTLHelpers.IsNullOrEmpty(memberRecord.Points))
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            if (memberRecord.SideViews == null || memberRecord.SideViews.Count() < 1 || memberRecord.SideViews.Any(s => BTLHelpers.IsNullOrEmpty(s.PointList)))
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            // Sheathing members are accepted here without the cut check below.
            if (BTLHelpers.IsSheathing(memberRecord))
            {
                return true;
            }

            // Other members need piece features that include an IOutputCut on both the Bottom and
            // the Top face. For example, a member with only a top cut fails.
            if (BTLHelpers.IsNullOrEmpty(memberRecord.PieceFeatures) || (!memberRecord.PieceFeatures.OfType<IOutputCut>().Any(p => p.Face == PieceFace.Bottom) || !memberRecord.PieceFeatures.OfType<IOutputCut>().Any(p => p.Face == PieceFace.Top)))
            {
                _exceptionList.Add(new Exception(INPUT_MEMBER_DATA_NULL));
                _convertResult = ConvertResult.FatalError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only errors change the result. Warnings are added to the list with the "WAR: " prefix
        /// and leave ConvertResult as it is.
        /// </summary>
        public void NotifyError(ConvertResult convertResult, string errorMessage)
        {
            _convertResult = convertResult;
            _exceptionList.Add(new Exception(string.Concat(ERROR_MARK, errorMessage)));
        }

        public void NotifyWarning(string warningMessage)
        {
            _exceptionList.Add(new Exception(string.Concat(WARNING_MARK, warningMessage)));
        }

        /// <summary>
        /// Call after the checks so the result carries every recorded message and the latest
        /// ConvertResult.
        /// </summary>
        public OutputResult GetOutputResult()
        {
            return new OutputResult(_convertResult, _exceptionList);
        }

        public OutputMultiResult GetOutputMultiResult()
        {
            return new OutputMultiResult(_convertResult, _exceptionList);
        }
    }
}
