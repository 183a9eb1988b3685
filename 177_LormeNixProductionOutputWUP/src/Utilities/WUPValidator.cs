/*
 * Collects errors and warnings while a WUP wall or floor panel export is checked, keeping them as
 * Exception objects in one shared list next to one overall ConvertResult.
 * TryParseConfigurationValues builds the WUPScheme from XML configuration entries and sets whether
 * warnings are ignored, so warnings recorded before it succeeds are never suppressed. The
 * Is...Valid methods check input records top-down, from transfer data through panels and
 * assemblies to each member, while ValidateMemberRecord filters out shapes the output cannot
 * describe. Errors overwrite ConvertResult, so the last one reported decides it, and
 * GetOutputResult or GetOutputMultiResult hands the accumulated state to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
namespace LormeNix.Production.Output.WUP.Utilities
{
	public class WUPValidator
	{
		private const string ERROR_MARK = "ERR: ";

		private const string WARNING_MARK = "WAR: ";

		private const string STRUCTURE_MARK = "STRUCTURE";

		private const string OUTPUT_FORMAT_WALL_WUP = "WUP_WallPanel";

		private const string OUTPUT_FORMAT_FLOOR_WUP = "WUP_FloorPanel";

		private const string STOCK_LENGTH_KEY = "StockLengths";

		private const string FALSE_PANEL_KEY = "FalsePanels";

		public const string INCORRECT_DATA_PROFILE = "Missing input configuration data.";

		public const string INCORRECT_MANUFACTURED_HEIGHT = "Manufactured heights are empty.";

		public const string SET_INTERNAL_UNITS_FAILED = "Failed to set internal units.";

		public const string GET_PRODUCT_TYPE = "Output format is not supported.";

		public const string INPUT_DATA_NULL = "Input Data Null Or Empty.";

		public const string INPUT_WALL_DATA_NULL = "Input Wall Null Or Empty.";

		public const string INPUT_FLOOR_DATA_NULL = "Input Floor Null Or Empty.";

		public const string INPUT_ASSEMBLY_DATA_NULL = "Input Assembly Null Or Empty.";

		public const string INPUT_MEMBER_DATA_NULL = "Input Member Null Or Empty.";

		public const string INPUT_NAILING_DATA_NULL = "The nailing information is null or empty.";

		public const string INPUT_PLATE_DATA_NULL = "Plates are missing or empty.";

		public const string INPUT_PLATE_CUT_DATA_NULL = "Plate cut features are missing or empty.";

		public const string PROCESS_FRAMINNG_STATION_FAILED = "The framing station generate failed.";

		public const string INPUT_OPENING_HOLE_DATA_NULL = "Opening hole information is missing.";

		public const string INPUT_OBSTRUCTION_DATA_NULL = "Obstruction record polygon information is missing.";

		public const string INPUT_SHEETZONE_DATA_NULL = "Sheetzone or sheathing data is missing.";

		public const string DIAGONAL_LINE_SHIFTED_WARNING = "Couldn't shift diagonal sheathing edges, rout lines instead will follow design.";

		public const string MULTIWALL_COST_LENGTH_LIMIT = "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.";

		public const string SHEATHING_COMBINE_ERROR = "Sheathing perimeter cutting for wall panel <insert wall panel label> could not be calculated and will not be included in the file output.";

		/// <summary>
		/// Holds both errors and warnings. The Notify methods tag entries through Exception.Data,
		/// while the record checks below add plain exceptions carrying only a message and without
		/// deduplication, so one bad panel can add the same message several times.
		/// </summary>
		private List<Exception> _exceptionList = new List<Exception>();

		private ConvertResult _convertResult = ConvertResult.Success;

		/// <summary>
		/// Set only by TryParseConfigurationValues; until then it is false and every warning is
		/// recorded.
		/// </summary>
		private bool _ignoreWarning;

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

		/// <summary>
		/// Returns false with a null scheme, reporting INCORRECT_DATA_PROFILE as InputError, when
		/// the dictionary is null, empty or has neither format key, and also when parsing throws,
		/// for example on malformed XML.
		/// </summary>
		public bool TryParseConfigurationValues(Dictionary<string, string> configurationValues, out WUPScheme scheme)
		{
			scheme = null;
			if (configurationValues == null || configurationValues.Count == 0 || (!configurationValues.ContainsKey(OUTPUT_FORMAT_WALL_WUP) && !configurationValues.ContainsKey(OUTPUT_FORMAT_FLOOR_WUP)))
			{
				_exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
				_convertResult = ConvertResult.InputError;
				return false;
			}
			try
			{
				scheme = ParseConfigurationValues(configurationValues);
			}
			catch (Exception)
			{
				scheme = null;
				_exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
				_convertResult = ConvertResult.InputError;
				return false;
			}
			_ignoreWarning = scheme.IgnoreWarning;
			return true;
		}

		/// <summary>
		/// The wall key wins when both format keys are present. Missing StockLengths or FalsePanels
		/// entries get empty lists instead of being left unset.
		/// </summary>
		private WUPScheme ParseConfigurationValues(Dictionary<string, string> configurationValues)
		{
			WUPScheme scheme = new WUPScheme();
			string value;
			if (configurationValues.TryGetValue("WUP_WallPanel", out value))
			{
				scheme = Deserialize<WUPScheme>(value);
			}
			else
			{
				string value2;
				if (configurationValues.TryGetValue("WUP_FloorPanel", out value2))
				{
					scheme = Deserialize<WUPScheme>(value2);
				}
			}
			string value3;
			if (configurationValues.TryGetValue("StockLengths", out value3))
			{
				scheme.StockLengths = Deserialize<List<MaterialLength>>(value3);
			}
			else
			{
				scheme.StockLengths = new List<MaterialLength>();
			}
			string value4;
			if (configurationValues.TryGetValue("FalsePanels", out value4))
			{
				scheme.FalsePanelList = Deserialize<List<FalsePanelData>>(value4);
			}
			else
			{
				scheme.FalsePanelList = new List<FalsePanelData>();
			}
			return scheme;
		}

		/// <summary>
		/// Each value is an XML document for type T. The reader prohibits DTDs and has no
		/// XmlResolver, so a document with a DOCTYPE throws instead of being expanded; any throw
		/// here reaches TryParseConfigurationValues, which reports it as a configuration error.
		/// </summary>
		private static T Deserialize<T>(string value) where T : class
		{
			using (System.IO.TextReader reader = new System.IO.StringReader(value))
			using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
			{
				System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
				return xmlSerializer.Deserialize(xmlReader) as T;
			}
		}

		/// <summary>
		/// Design units are matched to an internal unit by enum name; if no name matches, nothing
		/// is initialized and true is still returned. Lengths are always initialized in
		/// millimetres, and a throw from initialization is reported as a DataError.
		/// </summary>
		public bool TrySetInteralUnits(LormeNix.ProductionShared.DriverControlInterfaces.Common.DesignUnits designUnits)
		{
			if (System.Enum.TryParse<LormeNix.Foundation.Units.InternalUnits>(designUnits.ToString(), out var result))
			{
				try
				{
					Tolerance.InitializeUnits(result, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeters);
				}
				catch
				{
					NotifyError(ConvertResult.DataError, "Failed to set internal units.");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A null input fails at once; otherwise every check runs and they share one message and
		/// DataError. The data needs an output file, design software, a design file or job name,
		/// and at least one wall or floor record matching outputFormat; any other format string
		/// skips the record check.
		/// </summary>
		public bool IsIOutputAssemblyTransferDataValid(IOutputAssemblyTransferData assemblyTransferData, string outputFormat)
		{
			if (assemblyTransferData == null)
			{
				_exceptionList.Add(new Exception("Input Data Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			bool result = true;
			if (assemblyTransferData == null || string.IsNullOrWhiteSpace(assemblyTransferData.OutputFile) || string.IsNullOrWhiteSpace(assemblyTransferData.DesignSoftware))
			{
				result = false;
			}
			// With neither a design file nor a job name the input data is reported as invalid.
			if (string.IsNullOrEmpty(assemblyTransferData.DesignFile) && string.IsNullOrEmpty(assemblyTransferData.JobName))
			{
				result = false;
			}
			if (outputFormat == "WUP_WallPanel" && !assemblyTransferData.GetWallPanelRecords().Any())
			{
				result = false;
			}
			else if (outputFormat == "WUP_FloorPanel" && !assemblyTransferData.GetFloorPanelRecords().Any())
			{
				result = false;
			}
			if (!result)
			{
				_exceptionList.Add(new Exception("Input Data Null Or Empty."));
				_convertResult = ConvertResult.DataError;
			}
			return result;
		}

		public bool IsIOutputWallPanelRecordValid(IOutputWallPanelRecord panelRecord)
		{
			// The member list is the panel's own, read through the assembly interface, and is
			// checked apart from its component list.
			if (panelRecord == null || !panelRecord.GetWallAllTiersComponentList().Any() || !((IOutputAssemblyRecord)panelRecord).GetAssemblyAllMemberList().Any())
			{
				_exceptionList.Add(new Exception("Input Wall Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			// Each component is validated down to its members; Any stops at the first invalid one,
			// whose check has already recorded the error.
			if (panelRecord.GetWallAllTiersComponentList().Any((IOutputAssemblyRecord a) => !IsIOutputAssemblyRecordValid(a)))
			{
				return false;
			}
			return true;
		}

		public bool IsIOutputFloorPanelRecordValid(IOutputFloorPanelRecord floorPanelRecord)
		{
			// Floor records are only checked for a non-empty member list; their members are not
			// validated here.
			if (floorPanelRecord == null || !((IOutputAssemblyRecord)floorPanelRecord).MemberList.Any())
			{
				_exceptionList.Add(new Exception("Input Floor Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			return true;
		}

		public bool IsIOutputAssemblyRecordValid(IOutputAssemblyRecord assemblyRecord)
		{
			if (assemblyRecord == null)
			{
				_exceptionList.Add(new Exception("Input Assembly Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			// Any stops at the first invalid member, so only that member's error is recorded.
			if (assemblyRecord.GetAssemblyAllMemberList().Any((IOutputMemberRecord m) => !IsIOutputMemberRecordValid(m)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every member needs points and at least two side views, each with points, before its type
		/// is considered.
		/// </summary>
		private bool IsIOutputMemberRecordValid(IOutputMemberRecord memberRecord)
		{
			if (memberRecord == null)
			{
				_exceptionList.Add(new Exception("Input Member Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			if (memberRecord.Points == null || !memberRecord.Points.Any())
			{
				_exceptionList.Add(new Exception("Input Member Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			if (memberRecord.SideViews == null || memberRecord.SideViews.Count() < 2 || memberRecord.SideViews.Any((ISideView s) => s.PointList == null || !s.PointList.Any()))
			{
				_exceptionList.Add(new Exception("Input Member Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			// Sheathing, structural and structural header members skip the cut checks.
			if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing) || memberRecord.MemberType == OutputMemberType.Structural || memberRecord.MemberType == OutputMemberType.StructuralHeader)
			{
				return true;
			}
			List<OutputMemberType> memberTypes = new List<OutputMemberType>
			{
				OutputMemberType.Plate,
				OutputMemberType.TrackPlate
			};
			// Plates and track plates pass with any non-null PieceFeatures; every other member
			// needs at least one top-face and one bottom-face cut, so a member with only a top cut
			// is rejected.
			if (memberRecord.PieceFeatures == null || (!memberRecord.MemberIsOfType(memberTypes) && (!memberRecord.PieceFeatures.OfType<IOutputCut>().Any((IOutputCut p) => p.Face == PieceFace.Top) || !memberRecord.PieceFeatures.OfType<IOutputCut>().Any((IOutputCut p) => p.Face == PieceFace.Bottom))))
			{
				_exceptionList.Add(new Exception("Input Member Null Or Empty."));
				_convertResult = ConvertResult.DataError;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a new list of the members that pass, in input order; each filtered member leaves
		/// a warning and the input sequence is not changed.
		/// </summary>
		public IEnumerable<IOutputMemberRecord> ValidateMemberRecordList(IEnumerable<IOutputMemberRecord> memberRecords, string panelName)
		{
			List<IOutputMemberRecord> list = new List<IOutputMemberRecord>();
			foreach (IOutputMemberRecord memberRecord in memberRecords)
			{
				if (ValidateMemberRecord(memberRecord, panelName))
				{
					list.Add(memberRecord);
				}
			}
			return list;
		}

		/// <summary>
		/// Concave sheathing or decking is dropped. Other members are dropped when GetMaximumCut
		/// returns 1 or more and the first side view has exactly five points. The panel name is the
		/// warning title, so repeats are merged per panel and message.
		/// </summary>
		public bool ValidateMemberRecord(IOutputMemberRecord memberRecord, string panelName)
		{
			bool result = true;
			if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing))
			{
				if (WUPGeometryHelper.IsConcaveSheathing(memberRecord))
				{
					result = false;
					NotifyWarning(panelName, string.Empty, string.Empty, "Panel " + panelName + " has sheathing that could not be described and so was not included in the file.");
				}
			}
			else if (memberRecord.MemberIsOfType(WUPTypeSpecification.Decking))
			{
				if (WUPGeometryHelper.IsConcaveSheathing(memberRecord))
				{
					result = false;
					NotifyWarning(panelName, string.Empty, string.Empty, "Floor " + panelName + " has decking that could not be described and so was not included in the file.");
				}
			}
			else
			{
				int maximumCut = WUPCommonHelper.GetMaximumCut(memberRecord);
				int num = memberRecord.SideViews.FirstOrDefault().PointList.Count();
				if (maximumCut >= 1 && num == 5)
				{
					result = false;
					NotifyWarning(panelName, string.Empty, string.Empty, "The shape of the " + memberRecord.MemberTypeDisplayName + " " + memberRecord.NameExternal + " cannot be handled so it was filtered out from the output. ");
				}
			}
			return result;
		}

		/// <summary>
		/// Same rules as the instance overload, but nothing is recorded and _ignoreWarning plays no
		/// part; a rule change has to be made in both.
		/// </summary>
		public static bool ValidateMemberRecord(IOutputMemberRecord memberRecord)
		{
			bool result = true;
			if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing))
			{
				if (WUPGeometryHelper.IsConcaveSheathing(memberRecord))
				{
					result = false;
				}
			}
			else if (memberRecord.MemberIsOfType(WUPTypeSpecification.Decking))
			{
				if (WUPGeometryHelper.IsConcaveSheathing(memberRecord))
				{
					result = false;
				}
			}
			else
			{
				int maximumCut = WUPCommonHelper.GetMaximumCut(memberRecord);
				int num = memberRecord.SideViews.FirstOrDefault().PointList.Count();
				if (maximumCut >= 1 && num == 5)
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Duplicates are found by message alone, but ConvertResult is overwritten even when the
		/// message is already listed.
		/// </summary>
		public void NotifyError(ConvertResult convertResult, string message)
		{
			_convertResult = convertResult;
			Exception ex = new Exception(message);
			ex.Data["IsInternal"] = true;
			ex.Data["Type"] = "ERR: ";
			if (!_exceptionList.Any((Exception e) => e.Message == ex.Message))
			{
				_exceptionList.Add(ex);
			}
		}

		/// <summary>
		/// Title, MemberType and Note travel in Exception.Data for the caller, yet duplicates are
		/// still found by message alone, so the same message under another title is not added.
		/// </summary>
		public void NotifyError(ConvertResult convertResult, string title, string memberType, string note, string message)
		{
			_convertResult = convertResult;
			Exception ex = new Exception(message);
			ex.Data["IsInternal"] = false;
			ex.Data["Type"] = "ERR: ";
			ex.Data["Title"] = title;
			ex.Data["MemberType"] = memberType;
			ex.Data["Note"] = note;
			if (!_exceptionList.Any((Exception e) => e.Message == ex.Message))
			{
				_exceptionList.Add(ex);
			}
		}

		/// <summary>
		/// Warnings never change ConvertResult and are discarded entirely when the scheme asks to
		/// ignore them.
		/// </summary>
		public void NotifyWarning(string message)
		{
			if (!_ignoreWarning)
			{
				Exception ex = new Exception(message);
				ex.Data["IsInternal"] = true;
				ex.Data["Type"] = "WAR: ";
				if (!_exceptionList.Any((Exception e) => e.Message == ex.Message))
				{
					_exceptionList.Add(ex);
				}
			}
		}

		/// <summary>
		/// Here a repeat needs both the same message and the same title, so one warning text can
		/// appear once per title.
		/// </summary>
		public void NotifyWarning(string title, string memberType, string note, string message)
		{
			if (!_ignoreWarning)
			{
				Exception ex = new Exception(message);
				ex.Data["IsInternal"] = false;
				ex.Data["Type"] = "WAR: ";
				ex.Data["Title"] = title;
				ex.Data["MemberType"] = memberType;
				ex.Data["Note"] = note;
				if (!_exceptionList.Any((Exception e) => e.Message == ex.Message && e.Data.Contains("Title") && e.Data["Title"].ToString() == title))
				{
					_exceptionList.Add(ex);
				}
			}
		}

		/// <summary>
		/// Nothing is cleared, so a later call includes everything recorded by earlier calls.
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
