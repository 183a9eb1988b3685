/*
 * Turns panel and truss cutting data into BTL machining text, producing one output stream per file
 * key. The scheme-based CreateOutput checks the licence and the transfer data, splits each task
 * group by parent assembly and drops members of excluded subcomponents. It then regroups the
 * result by panel, floor cassette, bundle, bundle row or level, and builds one BTLJob per key.
 * BTLExportAPI serialises each job to UTF-8 bytes. Each part collects cut, rip, birdsmouth, taper,
 * butterfly, marking, label and hole processings, and the label and mark placement steps share a
 * dictionary of free spans along the member. The file-based CreateOutput reads .mcf and .mps
 * files, converts their millimetre records to inch-based records, runs the same pipeline and
 * writes the files to disk.
 */
namespace LormeNix.Production.Output.BTL
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using LormeNix.Foundation.Units;
    using Production.Output.d2mBTL;
    using Production.Output.d2mBTL.ConvertS4;
    using Production.Output.d2mBTL.DataObjects;
    using Production.Output.d2mBTL.Enums;
    using Production.Output.BTL.Enums;
    using ProductionShared.CommonUtilities;
    using ProductionShared.Driver.ConstructionData.Assemblies;
    using ProductionShared.Driver.ConstructionData.MPSRecordFile;
    using ProductionShared.Driver.CuttingData.Member;
    using ProductionShared.Driver.CuttingData.MCFRecordFile;
    using ProductionShared.Driver.Utilities.DimensionMaths;
    using ProductionShared.Geometry;
    using ProductionShared.DriverControlImplementations;
    using ProductionShared.DriverControlInterfaces;
    using ProductionShared.DriverControlInterfaces.AssemblyData;
    using ProductionShared.DriverControlInterfaces.Common;
    using ProductionShared.DriverControlInterfaces.DataStore;
    using ProductionShared.DriverControlInterfaces.TransferData;
    using ProductionShared.CommonUtilities.Extensions;
    using ProductionShared.Driver.Utilities.GeneralUtilities;
    using ProductionShared.PluginCommon;
    using ProductionShared.Driver.Convert.ConversionData;
    using Point2 = ProductionShared.DriverControlInterfaces.Common.Point2;
    using ProductionShared.OutputSecurity;
    using ProductionShared.OutputSecurity.Enums;
    
    using GeneralUtilities = ProductionShared.Driver.Utilities.GeneralUtilities;

    /// <summary>
    /// The BTL Output Generator plugin's generator class.
    /// </summary>
    public class OutputGenerator : ConversionDataControl, IOutputWriter, IPluginCommon
    {
        /// <summary>
        /// Part "P01" parameter default value string
        /// </summary>
        public const string P01 = "P01";
        
        /// <summary>
        /// Part "P02" parameter default value string
        /// </summary>
        public const string P02 = "P02";

        /// <summary>
        /// Part "P03" parameter default value string
        /// </summary>
        public const string P03 = "P03";

        /// <summary>
        /// Part "P04" parameter default value string
        /// </summary>
        public const string P04 = "P04";

        /// <summary>
        /// Part "P05" parameter default value string
        /// </summary>
        public const string P05 = "P05";

        /// <summary>
        /// Part "P06" parameter default value string
        /// </summary>
        public const string P06 = "P06";

        /// <summary>
        /// Part "P07" parameter default value string
        /// </summary>
        public const string P07 = "P07";

        /// <summary>
        /// Part "P08" parameter default value string
        /// </summary>
        public const string P08 = "P08";

        /// <summary>
        /// Part "P09" parameter default value string
        /// </summary>
        public const string P09 = "P09";

        /// <summary>
        /// Part "P10" parameter default value string
        /// </summary>
        public const string P10 = "P10";

        /// <summary>
        /// Part "P11" parameter default value string
        /// </summary>
        public const string P11 = "P11";

        /// <summary>
        /// Part "P12" parameter default value string
        /// </summary>
        public const string P12 = "P12";

        /// <summary>
        /// Part "P13" parameter default value string
        /// </summary>
        public const string P13 = "P13";
        
        /// <summary>
        /// Part "P14" parameter default value string
        /// </summary>
        public const string P14 = "P14";

        /// <summary>
        /// Part "P15" parameter default value string
        /// </summary>
        public const string P15 = "P15";

        /// <summary>
        /// Part "P16" parameter default value string
        /// </summary>
        public const string P16 = "P16";

        /// <summary>
        /// Part "P17" parameter default value string
        /// </summary>
        public const string P17 = "P17";

        /// <summary>
        /// Part "P18" parameter default value string
        /// </summary>
        public const string P18 = "P18";

        /// <summary>
        /// Part "P19" parameter default value string
        /// </summary>
        public const string P19 = "P19";

        /// <summary>
        /// Part "P20" parameter default value string
        /// </summary>
        public const string P20 = "P20";

        /// <summary>
        /// Part "P21" parameter default value string
        /// </summary>
        public const string P21 = "P21";

        /// <summary>
        /// Part "P22" parameter default value string
        /// </summary>
        public const string P22 = "P22";

        /// <summary>
        /// Job Data group designation constant
        /// </summary>
        public const string UID = "UID";

        /// <summary>
        /// KEYGROUP_0 designation constant, which is for Hole (and Laser) objects
        /// </summary>
        public const byte KEYGROUP_0 = 0;

        /// <summary>
        /// KEYGROUP_1 designation constant, which is for side-down cut objects
        /// </summary>
        public const byte KEYGROUP_1 = 1;

        /// <summary>
        /// KEYGROUP_2 designation constant, which is for side-up cut objects
        /// </summary>
        public const byte KEYGROUP_2 = 2;

        /// <summary>
        /// KEYGROUP_3 designation constant, which is for end-up or end-down cut objects
        /// </summary>
        public const byte KEYGROUP_3 = 3;

        /// <summary>
        /// KEYGROUP_4 designation constant, which is for Overlap (and Laser) objects
        /// </summary>
        public const byte KEYGROUP_4 = 4;

        /// <summary>
        /// The angle tolerance in radians.
        /// </summary>
        private const double ToleranceAngleInRadians = 0.0001;

        /// <summary>
        /// the member label character width
        /// </summary>
        private float MEMBER_LABEL_CHAR_WIDTH; // 15 mm (0.59055118110236 inch)

        /// <summary>
        /// the marking label character width
        /// </summary>
        private float MARKING_LABEL_CHAR_WIDTH; // 20.5 mm (0.807086614173228 inch)

        /// <summary>
        /// the member label spacing for marking
        /// </summary>
        private float MEMBER_LABEL_SPACING; // 25.4 mm (1 inch)

        /// <summary>
        /// The FileExtension constant.
        /// </summary>
        private const string FileExtension = ".btl";

        /// <summary>
        /// The missingFileName constant.
        /// </summary>
        private const string missingFileName = "NoFilename";

        /// <summary>
        /// The UNBUNDLED constant.
        /// </summary>
        private const string UNBUNDLED = "unbundled";

        /// <summary>
        /// The LOOSE constant.
        /// </summary>
        private const string LOOSE = "loose";

        /// <summary>
        /// The BEAMS constant.
        /// </summary>
        private const string BEAMS = "beams";

        /// <summary>
        /// The helper.
        /// </summary>
        private BTLHelpers _helper;

        /// <summary>
        /// The design unit for this current job.
        /// </summary>
        private DesignUnits _designUnits;

        /// <summary>
        /// The default angle in degrees.
        /// </summary>
        public const int DefaultDegreeAngle = 90;

        /// <summary>
        /// The CONSOLIDATE_NONE constant.
        /// </summary>
        private const string CONSOLIDATE_NONE = "None";

        /// <summary>
        /// the type beamTEQ
        /// </summary>
        public const string BEAMTEQ = "BeamTEQ";

        /// <summary>
        /// Hundegger designation constant
        /// </summary>
        public const string HUNDEGGER = "Hundegger";

        /// <summary>
        /// Zero format
        /// </summary>
        public const string ZERO_FORMAT = "00000000";

        /// <summary>
        /// The keyword to export a wall panel to BTL
        /// </summary>
        public const string WALL_FORMAT = "BTL_WallPanel";

        /// <summary>
        /// The BTL scheme.
        /// </summary>
        private BTLScheme _btlScheme = new BTLScheme();

        #region IOutputWriter Members

        /// <summary>
        /// The output generator name property
        /// </summary>
        public string Name
        {
            // This same string is copied into every BTLJob as its Version by CreateBTLJob, so
            // changing it changes the header of every generated file.
            get { return "BTL V10.6"; }
        }

        /// <summary>
        /// Gets the plugin category.
        /// </summary>
        public PluginCategory Category => PluginCategory.StandardMemberProduction;

        /// <summary>
        /// Property defining Major version
        /// </summary>
        public string MajorVersion
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The description of the plugin.
        /// </summary>
        public string Description
        {
            get { return "LormeNix Production Output BTL"; }
        }

        /// <summary>
        /// Property defining Type. This identifies if the plugin is for Standard member production, SSMP, or a super plugin
        /// </summary>
        public string Type
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property defining File Name
        /// </summary>
        public string FileName
        {
            get { return "LormeNix.Production.Output.d2mBTL.dll"; }
        }

        /// <summary>
        /// Property defining Icon
        /// </summary>
        public string Icon
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a list of the supported formats.
        /// </summary>
        public IEnumerable<string> SupportedFormats
        {
            get
            {
                // Each yielded name is also what GetAvailableFormats reports. The file-based
                // CreateOutput passes this first value as a literal when it calls the scheme-based
                // overload.
                yield return WALL_FORMAT;
                yield return "BTL_FloorPanel";
                yield return "BTL_Truss";
            }
        }

        /// <summary>
        /// Sets the DesignUnits
        /// </summary>
        public DesignUnits DesignUnits
        {
            // There is no getter: the value is kept in _designUnits and handed to BTLHelpers and
            // BTLExportAPI on each CreateOutput call. Set it before calling CreateOutput, or those
            // objects receive whatever _designUnits held before.
            set
            {
                // The global output units and the tolerances are initialised before the value is
                // stored. CreateOutput converts its fixed metric label widths through OutputUnits,
                // so those widths depend on this setter having run.
                OutputUnits.Instance.SetUnits(value);
                Tolerance.InitializeUnits(value);
                _designUnits = value;
            }
        }

        /// <summary>
        /// The licence is checked again on every read, and both CreateOutput overloads read it
        /// first, so a licence that lapses between calls is caught on the next call.
        /// </summary>
        public bool IsLicensed
        {
            get { return SecurityChecker.ValidateApplicationLicense(OutputLicense.None); }
        }

        /// <summary>
        /// Configuration-dictionary entry point: it parses the values into a BTLScheme, validates
        /// the transfer data, then delegates to the scheme overload, which checks the licence and
        /// validates the transfer data a second time.
        /// </summary>
        public OutputResult CreateOutput(string requestedOutputFormat, Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData)
        {
            var errors = new List<Exception>();

            // A licence failure returns before any parsing, with an empty error list.
            if (!IsLicensed)
            {
                return new OutputResult(ConvertResult.LicenseFailure, errors);
            }

            var settings = new BTLScheme();
            var validator = new BTLValidator();
            // The out parameter replaces the BTLScheme created above. On a parse failure the
            // result built by this validator instance is returned and nothing is generated.
            if (!validator.TryParseConfigurationValues(configurationValues, out settings))
            {
                return validator.GetOutputResult();
            }

            if (!validator.IsIOutputAssemblyTransferDataValid(assemblyTransferData))
            {
                return validator.GetOutputResult();
            }

            return CreateOutput(requestedOutputFormat, settings, assemblyTransferData);
        }

        /// <summary>
        /// Main pipeline: it fixes the scheme and helper for this call, splits and regroups the
        /// cutting groups into file keys, and then turns each key into a BTLJob whose parts are
        /// serialised. It returns the validator's multi-result carrying every generated stream. No
        /// file is written here; writing is left to the caller.
        /// </summary>
        public OutputResult CreateOutput(string requestedOutputFormat, BTLScheme btlScheme, IOutputAssemblyTransferData assemblyTransferData)
        {
            var errors = new List<Exception>();

            if (!IsLicensed)
            {
                return new OutputResult(ConvertResult.LicenseFailure, errors);
            }

            var validator = new BTLValidator();
            // The scheme is stored on the instance before validation, so even a call that fails
            // validation replaces the scheme that later helper calls see.
            _btlScheme = btlScheme;
            if (!validator.IsIOutputAssemblyTransferDataValid(assemblyTransferData))
            {
                return validator.GetOutputResult();
            }

            // The label sizes are fixed metric lengths: 15 mm per member-label character, 20.5 mm
            // per marking character and 25.4 mm of spacing. They are converted to internal units
            // on every call because the conversion depends on the current OutputUnits setting.
            // GetDistanceForMemberLabelMarking, PopulateOpeningMarks and PopulateLadderMarks all
            // read these fields.
            MEMBER_LABEL_CHAR_WIDTH = OutputUnits.GetInternalValue(15.0f, LengthMeasurementUnit.Metric);
            MARKING_LABEL_CHAR_WIDTH = OutputUnits.GetInternalValue(20.5f, LengthMeasurementUnit.Metric);
            MEMBER_LABEL_SPACING = OutputUnits.GetInternalValue(25.4f, LengthMeasurementUnit.Metric);

            // Helper initialization
            _helper = new BTLHelpers(_designUnits, _btlScheme);

            // The directory comes straight from OutputFile, before the fallback name below is
            // applied. The "NoFilename" fallback therefore only affects the single group key and
            // never the folder.
            var assemblyDirectory = Path.GetDirectoryName(assemblyTransferData.OutputFile);
            // When OutputFile is null or empty the key becomes "NoFilename". This key is used only
            // when no grouping option is set.
            var fileName = string.IsNullOrEmpty(assemblyTransferData.OutputFile) ? missingFileName
                       : assemblyTransferData.OutputFile;
            var prefixFileName = fileName ?? string.Empty;
            // With FilePostfix "A" the extension becomes "-A.btl". With no postfix every file ends
            // in ".btl".
            var outFileExtension = FileExtension;
            if (!string.IsNullOrEmpty(_btlScheme.FilePostfix))
            {
                outFileExtension = "-" + _btlScheme.FilePostfix + FileExtension;
            }

            // Produces one group per parent assembly per incoming task group, each named after
            // that assembly's NameExternal and with excluded subcomponent members removed.
            var cuttingGroupMemberListAssembly = this.GetCuttingMembersGroups(
                assemblyTransferData,
                _btlScheme);

            // First throws on an empty AssemblyList. The project reference of this first assembly
            // goes into the header of every job, whichever group the job holds.
            var parentAssembly = assemblyTransferData.AssemblyList.First();
            var cuttingGroupMemberListAssemblyCreator = new Dictionary<string, List<IOutputCuttingMembersGroup>>();
            // The grouping flags are tested in a fixed priority: panel, cassette, bundle, bundle
            // row, then level. Only the first flag that is set takes effect.
            if (_btlScheme.IsOutputByPanel)
            {
                cuttingGroupMemberListAssemblyCreator = GroupCuttingMembersByNameExternal(
                    assemblyTransferData,
                    cuttingGroupMemberListAssembly);
            }
            else if (_btlScheme.IsOutputByCassette)
            {
                cuttingGroupMemberListAssemblyCreator = GroupCuttingMembersByFloorCassette(
                    assemblyTransferData,
                    cuttingGroupMemberListAssembly,
                    _btlScheme.IsCreateFloorSubfolder);
            }
            else if (_btlScheme.IsOutputByBundle)
            {
                cuttingGroupMemberListAssemblyCreator = GroupCuttingMembersByBundle(
                    assemblyTransferData,
                    cuttingGroupMemberListAssembly);
            }
            else if (_btlScheme.IsOutputByBundleRow)
            {
                cuttingGroupMemberListAssemblyCreator = GroupCuttingMembersByBundleRow(
                    assemblyTransferData,
                    cuttingGroupMemberListAssembly,
                    _btlScheme.SortOption);
            }
            else if (_btlScheme.IsOutputByLevel)
            {
                cuttingGroupMemberListAssemblyCreator = GroupCuttingMembersByLevel(
                    assemblyTransferData,
                    cuttingGroupMemberListAssembly);
            }
            else
            {
                // Without grouping, everything goes under one key equal to the full OutputFile
                // path. When that path is rooted, Path.Combine later returns it unchanged, so the
                // single file lands at OutputFile plus the extension.
                cuttingGroupMemberListAssemblyCreator.Add(prefixFileName, cuttingGroupMemberListAssembly.ToList());
            }

            // Check if the output is with job name before extension
            var outputFileName = Path.GetFileName(assemblyTransferData.OutputFile);

            var results = new List<OutputResultStream>();

            // Each key gets a fresh BTLJob, so every file has its own GUID and export time.
            foreach (var cuttingMembersGroup in cuttingGroupMemberListAssemblyCreator)
            {
                // Get BTL job information and part members
                var workOrder = this.CreateBTLJob(
                    assemblyTransferData,
                    parentAssembly);
                // Fills workOrder.Parts from this key's groups. Filtering there can leave the list
                // empty, which suppresses the file below.
                this.GetBTLParts(
                    workOrder,
                    cuttingMembersGroup.Value,
                    assemblyTransferData);

                // Sheathing modules are only produced for the Assembly file format. They are built
                // after GetBTLParts so the job already holds its parts when CreateSheathingModules
                // receives it.
                if (_helper.Scheme.FileFormatType == BTLFormatType.Assembly)
                {
                    workOrder.Modules.AddRange(BTLModule.CreateSheathingModules(workOrder, assemblyTransferData, _helper));
                }

                // Export file
                if (workOrder.Parts.Count != 0)
                {
                    var exportFilepath = string.Empty;
                    // Panel output with bundle subfolders: the folder is the BundleName of the
                    // assembly whose NameExternal equals the key. "Unbundled" is used when no
                    // assembly matches or the assembly carries no bundle data.
                    if (_btlScheme.IsOutputByPanel && _btlScheme.IsCreateBundleSubfolder)
                    {
                        var assembly = assemblyTransferData.AssemblyList.FirstOrDefault(a => a.NameExternal == cuttingMembersGroup.Key);
                        var folderName = "Unbundled";

                        if (assembly != null)
                        {
                            if (assembly is IOutputWallPanelRecord wallPanelRecord)
                            {
                                if (wallPanelRecord is IOutputWallPanelBundleDataRecord)
                                {
                                    folderName = (wallPanelRecord as IOutputWallPanelBundleDataRecord).BundleName;
                                }
                            }
                        }

                        exportFilepath = Path.Combine(
                            assemblyDirectory,
                            folderName,
                            cuttingMembersGroup.Key + outFileExtension);
                    }
                    else if (_btlScheme.IsOutputByCassette && _btlScheme.IsCreateFloorSubfolder)
                    {
                        // Keys containing "loose" come from GroupCuttingMembersByFloorCassette as
                        // "<panel>-loose". The text before the first '-' becomes the folder, so
                        // key "F3-loose" is written to F3 as loose.btl.
                        if (cuttingMembersGroup.Key.Contains(LOOSE))
                        {
                            var splitArray = cuttingMembersGroup.Key.Split(new char[] { '-' });
                            exportFilepath = Path.Combine(
                            assemblyDirectory,
                            splitArray[0],
                            LOOSE + outFileExtension);
                        }
                        else if (cuttingMembersGroup.Key == BEAMS)
                        {
                            // The beams group is written at the top of the output directory, not
                            // inside a floor container folder.
                            exportFilepath = Path.Combine(
                            assemblyDirectory,
                            BEAMS + outFileExtension);
                        }
                        else
                        {
                            // Any other cassette key is a floor panel name. Its file goes into a
                            // folder named after that panel's FloorContainer.
                            var assemblyRecord = assemblyTransferData.AssemblyList.FirstOrDefault(a => a.NameExternal == cuttingMembersGroup.Key) as IOutputFloorPanelRecord;
                            exportFilepath = Path.Combine(
                            assemblyDirectory,
                            assemblyRecord.FloorContainer,
                            cuttingMembersGroup.Key + outFileExtension);
                        }
                    }
                    else
                    {
                        exportFilepath = Path.Combine(
                            assemblyDirectory,
                            cuttingMembersGroup.Key + outFileExtension);
                    }

                    // The path is rebuilt directly under assemblyDirectory, so any bundle or floor
                    // subfolder chosen above is dropped. For example, Bundle1\P1.btl with job file
                    // name "Job" becomes Job_P1.btl.
                    if (_btlScheme.IsPrependJobName)
                    {
                        exportFilepath = Path.Combine(
                            assemblyDirectory,
                            outputFileName + "_" + Path.GetFileName(exportFilepath));
                    }

                    // This replaces the OutputFile-based Exportfile that CreateBTLJob set, so the
                    // header names the real per-key file.
                    workOrder.Exportfile = exportFilepath;

                    var api = new BTLExportAPI(
                        workOrder,
                        _designUnits,
                        _btlScheme);

                    // The job is serialised with the same design units and scheme this call
                    // prepared, then stored as UTF-8 bytes with the file path for the caller to
                    // write.
                    var btlString = api.WriteBTLFileOutput();

                    var outputResultStream = new OutputResultStream
                    {
                        FileName = exportFilepath,
                        SerializationType = ResultSerializationType.Flat,
                        GeneratedOutput = Encoding.UTF8.GetBytes(btlString)
                    };

                    results.Add(outputResultStream);
                }
            }

            // The returned result comes from the validator, so any status it recorded during
            // validation travels with the generated streams.
            var outputMultiResult = validator.GetOutputMultiResult();
            outputMultiResult.GeneratedOutputs = results;

            return outputMultiResult;
        }

        /// <summary>
        /// Creates the BTL content
        /// </summary>
        /// <param name="conversionData">the conversion data</param>
        /// <param name="inputFileName">the input file path</param>
        /// <param name="outputFileName">the result file path</param>
        /// <param name="outputPath">the output file path</param>
        /// <param name="logPath">the log file path</param>
        /// <returns>the result of plugin operation</returns>
        public override ConvertResult CreateOutput(object conversionData, string inputFileName, string outputFileName, string outputPath, string logPath)
        {
            // Legacy file-based entry point: the conversion data must be a BTLScheme, otherwise
            // the failure is logged and ConversionFailure is returned before any file is read.
            BTLScheme conversionDataSchema = conversionData as BTLScheme;

            if (conversionDataSchema == null)
            {
                var convertError = new StringBuilder();
                convertError.AppendFormat(CultureInfo.CurrentCulture, "{0}", GetString("ConversionProfileNotSet"));
                GeneralUtilities.LormeNixUtilities.WriteLogText(LogFileName, convertError.ToString(), true);
                return ConvertResult.ConversionFailure;
            }

            // An empty output path is logged and reported as NoOutputDirectory, because every
            // output path below is built from it.
            if (string.IsNullOrEmpty(outputPath))
            {
                var convertError = new StringBuilder();
                convertError.AppendFormat(CultureInfo.CurrentCulture, "{0}", GetString("OutputPathNotSpecified"));
                GeneralUtilities.LormeNixUtilities.WriteLogText(LogFileName, convertError.ToString(), true);
                return ConvertResult.NoOutputDirectory;       
            }

            // Read in the Cutting Data Info
            // 1 Read in the material data  (depending on the APMP or the SG proeject system )
            // 2 Read in the member data
            // 3 Call output to BTL to export to the file
            Dictionary<string, string> configurationValues = new Dictionary<string, string>();

            // need to translate to OutputAssemblyTransferData
            var ioutputAssemblyTransferData = new OutputAssemblyTransferData();

            // The input file name without its extension becomes JobId, which CreateBTLJob writes
            // as the project name.
            ioutputAssemblyTransferData.JobId = Path.GetFileNameWithoutExtension(inputFileName);

            // All cutting members go into one group here. GetCuttingMembersGroups later splits
            // them by ParentItemId.
            var TaskMemberGroupsList = ioutputAssemblyTransferData.TaskMemberGroupsList as List<IOutputCuttingMembersGroup>;
            var outputCuttingMembersGroup0 = new OutputCuttingMembersGroup();
            var taskMemberList = new List<OutputCuttingMember>();
            outputCuttingMembersGroup0.TaskMembersList = taskMemberList;
            TaskMemberGroupsList.Add(outputCuttingMembersGroup0);
            outputCuttingMembersGroup0.GroupName = "TestGroup";

            // Read in Cutting Store data
            var cuttingStore = this.GetCuttingStore(inputFileName);
            // Null only comes from a failed member load. A missing or unreadable .mcf file yields
            // an empty store, and conversion continues with no members.
            if (cuttingStore == null)
            {
                return ConvertResult.ConversionFailure;
            }

            // GetAssemblyStore never returns null. When the .mps file is missing or unreadable the
            // store is empty and no assemblies are added.
            var assemblystore = this.GetAssemblyStore(inputFileName);
            var assemblyList = ioutputAssemblyTransferData.AssemblyList as List<IOutputAssemblyRecord>;

            // for each of the panels use the trusspanel to extract the panel details
            foreach (var panelAssembly in assemblystore.TrussPanelAssemblies)
            {
                // Each truss or panel assembly becomes an output record. FromAPACAssembly picks
                // the record type from the assembly's TrussPanelType.
                assemblyList.Add(this.FromAPACAssembly(panelAssembly));
            }

            // for each the cuttingstore members add it to the OutputCuttingMember list
            foreach (var cutMember in cuttingStore.CuttingMembers)
            {
                // Each member is converted to inches, and its elevation polygon and angle are
                // looked up by name in assemblystore.
                taskMemberList.Add(this.FromAPACMember(cutMember, assemblystore));
            }

            // not necessary but just incase it is used.
            ioutputAssemblyTransferData.OutputFile = outputPath + "\\" + Path.GetFileNameWithoutExtension(inputFileName);

            // The in-memory transfer data runs through the same pipeline as the dictionary-based
            // entry point, using this call's scheme.
            var result = this.CreateOutput("BTL_WallPanel", conversionDataSchema, ioutputAssemblyTransferData);

            var multiOutput = result as OutputMultiResult;
            if (multiOutput != null)
            {
                // Each stream is written with File.WriteAllBytes, which overwrites existing files
                // but does not create directories. Any bundle or floor subfolder named in a
                // stream's path must already exist.
                foreach (var resultStream in multiOutput.GeneratedOutputs)
                {
                    var outFileName = resultStream.FileName;
                    var serializedOutput = resultStream.GeneratedOutput;
                    File.WriteAllBytes(outFileName, serializedOutput);
                }
            }
            else
            {
                var outFileName = result.FileName;
                var serializedOutput = result.GeneratedOutput;
                // A single result with no file name or no bytes writes nothing and passes its own
                // status back.
                if (string.IsNullOrEmpty(outFileName) || serializedOutput == null)
                {
                    return result.Result;
                }

                File.WriteAllBytes(outFileName, serializedOutput);
            }

            // Success is returned once the writes finish, even when the multi-result carried no
            // streams at all.
            return ConvertResult.Success;
        }

        #endregion

        #region IPluginCommon Members

        /// <summary>
        /// whether the profile opened for edit (mandatory)
        /// </summary>
        /// <returns>true if edit was successful, otherwise false</returns>
        public override bool EditProfile()
        {
            return true;
        }

        /// <summary>
        /// Check the profile name exists or not in the profile directory
        /// </summary>
        /// <param name="profileName">the profile name</param>
        /// <returns>true if file exists, otherwise false</returns>
        public override bool CheckProfiles(string profileName)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Read the XML data
        /// </summary>
        /// <param name="dataFileFullPath">the data file full path</param>
        /// <param name="dataFileSchemaFullPath">the data schema file</param>
        /// <returns>true if successful, otherwise false</returns>
        protected override bool ReadXmlData(string dataFileFullPath, string dataFileSchemaFullPath)
        {
            return true;
        }

        /// <summary>
        /// Write the XML data
        /// </summary>
        /// <param name="fileConfigurationFullName">the configuration file name</param>
        /// <returns>true if successful, otherwise false</returns>
        protected override bool WriteXmlData(string fileConfigurationFullName)
        {
            return true;
        }

        /// <summary>
        /// Reports the same three format names as SupportedFormats.
        /// </summary>
        protected override IEnumerable<string> GetAvailableFormats() => SupportedFormats;

        /// <summary>
        /// Splits each incoming task group by parent assembly. For every distinct ParentItemId that
        /// matches an assembly, a new group named after that assembly holds only its own members,
        /// minus the members of excluded subcomponents. Parents that are not found are dropped with
        /// their members. For example, a group with members from panels A, A and B becomes groups
        /// "A" and "B", in first-seen order.
        /// </summary>
        private IEnumerable<IOutputCuttingMembersGroup> GetCuttingMembersGroups(
            IOutputAssemblyTransferData assemblyTransferData,
            BTLScheme scheme)
        {
            var cutMembersGroups = new List<IOutputCuttingMembersGroup>();

            foreach (var cuttingMembersGroup in assemblyTransferData.TaskMemberGroupsList)
            {
                // Distinct keeps first-occurrence order, so output groups follow the order in
                // which parents first appear among the members.
                var membersId = cuttingMembersGroup.TaskMembersList.Select(t => t.ParentItemId).Distinct();
                foreach (var groupId in membersId)
                {
                    // Find the parent assembly record
                    var parentAssembly = assemblyTransferData.AssemblyList
                        .FirstOrDefault(a => a.AssemblyId == groupId);

                    if (parentAssembly != null)
                    {
                        var excludedIds = new List<IOutputAssemblyRecord>();
                        var parentWallPanel = parentAssembly as IOutputWallPanelRecord;

                        if (parentWallPanel != null)
                        {
                            // Exclusion applies to wall panels only, and only when one of the two
                            // exclusion options is set.
                            if (scheme.IsExcludeSubcomponents
                                || scheme.IsExcludeMultiPlyStuds)
                            {
                                // When only multi-ply stud exclusion is on, the helper's
                                // subcomponent type list is cleared. The cleared list stays empty
                                // on the shared helper for every later group in this call.
                                if (!scheme.IsExcludeSubcomponents)
                                {
                                    _helper.ExcludeSubcomponentTypes.Clear();
                                }

                                // Collects every component on all tiers of the panel that the
                                // helper reports as excludable under the scheme.
                                excludedIds.AddRange(
                                    parentWallPanel.GetWallAllTiersComponentList()
                                    .Where(a => _helper.CanSubcomponentBeExcluded(a, scheme)));
                            }
                        }

                        // This query is lazy and is re-evaluated for each cutting member tested
                        // below. PlateOverlap members are never excluded, even when their
                        // subcomponent is.
                        var excludedMemberIds = excludedIds.SelectMany(a => a.GetAssemblyAllMemberList())
                            .Where(m => m.MemberType != OutputMemberType.PlateOverlap)
                            .Select(m => m.MemberRecordId);

                        var newMemberCuttingGroups = new List<IOutputCuttingMember>();

                        foreach (var cuttingMember in cuttingMembersGroup.TaskMembersList)
                        {
                            // The ParentItemId test keeps a member only in its own parent's group,
                            // because one incoming group can hold members of several parents.
                            if (!excludedMemberIds.Any(id => cuttingMember.MemberRecord.MemberRecordId == id) && cuttingMember.ParentItemId == groupId)
                            {
                                newMemberCuttingGroups.Add(cuttingMember);
                            }
                        }

                        var newCuttingMemberGroup = new OutputCuttingMembersGroup();
                        // The batch id and sequence are copied so later grouping and ordering keep
                        // the batch identity of the source group.
                        newCuttingMemberGroup.BatchGroupId = cuttingMembersGroup.BatchGroupId;
                        newCuttingMemberGroup.BatchGroupSequence = cuttingMembersGroup.BatchGroupSequence;
                        newCuttingMemberGroup.GroupName = parentAssembly.NameExternal;
                        newCuttingMemberGroup.TaskMembersList = newMemberCuttingGroups;
                        cutMembersGroups.Add(newCuttingMemberGroup);
                    }
                }
            }

            return cutMembersGroups;
        }

        private BTLJob CreateBTLJob(
            IOutputAssemblyTransferData assemblyTransferData,
            IOutputAssemblyRecord firstAssembly)
        {
            // Header values for one output file. Text fields taken from the transfer data have
            // trademark symbols removed. The GUID and the export date and time come from the
            // moment of the call, so two runs on identical input still produce different headers.
            var workOrder = new BTLJob
            {
                Version = this.Name,
                Build = "10601",
                ProjectNumber = firstAssembly.OrderRecord.ProjectReference,
                ProjectName = _helper.RemoveTrademarkSymbol(assemblyTransferData.JobId),
                ProjectPart = "",
                // The initial design of the class required this to be a string for export
                // Keeping this as a Guid so that the coding for the file format sheets are
                // consistent.
                ProjectGuid = Guid.NewGuid(),
                ListName = "",
                Customer = _helper.RemoveTrademarkSymbol(assemblyTransferData.Customer),
                Architect = "",
                Editor = "",
                DeliveryDate = "",
                ExportDate = DateTime.Now.ToShortDateString(),
                ExportTime = DateTime.Now.ToShortTimeString(),
                ExportRelease = _helper.RemoveTrademarkSymbol(assemblyTransferData.DesignSoftware),
                Language = "EN",
                StandardOrExtendedRange = true,
                ScaleUnit = (int)BtlScaleUnits.Millimetre,
                ProcessingQuality = BtlProcessingQuality.Automatic,
                ComputerName = "",
                User = "",
                Sourcefile = _helper.RemoveTrademarkSymbol(assemblyTransferData.DesignFile),
                Exportfile = _helper.RemoveTrademarkSymbol(assemblyTransferData.OutputFile),
                AutomaticRecess = false,
                UserAttributes = new List<BtlUserAttribute>(),
                Comments = new List<string>(),
                RawParts = new List<BtlRawPart>(),
                Parts = new List<BTLPart>(),
                Modules = new List<BTLModule>(),
                Layers = new List<BTLLayer>(),
            };

            // Specifying version
            workOrder.Comments.Add("Interface version: " + _btlScheme.InterfaceVersion);

            // The plugin version comes from the running assembly's metadata, so the file records
            // which build produced it.
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            workOrder.Comments.Add("Plugin version: " + version);
            return workOrder;
        }

        /// <summary>
        /// Appends BTL parts to the job for each non-empty group. Members are ordered, filtered by
        /// the include list, rip type, sheet material and cost category, converted to parts, and
        /// optionally consolidated. The assembly starts as the parent of the group's first member
        /// and is looked up again whenever a member's parent differs.
        /// </summary>
        private void GetBTLParts(
            BTLJob workOrder,
            IEnumerable<IOutputCuttingMembersGroup> cutMembersGroups,
            IOutputAssemblyTransferData assemblyTransferData)
        {
            foreach (var cuttingGroup in cutMembersGroups)
            {
                if (cuttingGroup.TaskMembersList.Any())
                {
                    var firstMember = cuttingGroup.TaskMembersList.First();
                    var assembly = assemblyTransferData.AssemblyList.FirstOrDefault(
                        assmbly => assmbly.AssemblyId == firstMember.ParentItemId);

                    var parts = new List<BTLPart>();
                    // This flag looks at the whole transfer data, not just the group. Any floor
                    // panel or truss anywhere disables scheme ordering for every group.
                    var isAssemblyHasSheathingMaterial = assemblyTransferData.GetFloorPanelRecords().Any() ||
                                                         assemblyTransferData.GetTrussRecords().Any();

                    foreach (var member in OrderMembersByScheme(cuttingGroup, isAssemblyHasSheathingMaterial))
                    {
                        // A member must have its type in the included list. Rip members are
                        // skipped even when their type is listed.
                        var isMemberInIncludedMemberList = _btlScheme.IncludedMemberList.Any(m => m == member.MemberRecord.MemberType);
                        var isMemberRipping = member.MemberRecord.MemberType == OutputMemberType.Rip;
                        var isMemberSheathingType = member.MemberRecord.MemberType == OutputMemberType.Sheet
                            || member.MemberRecord.MemberType == OutputMemberType.Sheathing;
                        // MemberRecord must implement IHasPieceMaterial; the direct cast throws
                        // otherwise. The category string is compared exactly, so its case matters.
                        var isMemberSheetMaterial = ((IHasPieceMaterial)member.MemberRecord).MaterialCategory == "SheetMaterial";

                        if (!isMemberInIncludedMemberList || isMemberRipping)
                        {
                            continue;
                        }

                        // Check Include Sheathing Material Members
                        if (!isMemberSheathingType && isMemberSheetMaterial && !_btlScheme.IncludeSheathingMaterialMembers)
                        {
                            continue;
                        }

                        // Every other solid member must also pass the helper's cost category rule
                        // for the scheme.
                        if (!isMemberSheathingType && !isMemberSheetMaterial && !_helper.IsMemberIncludedByCostCategory(member, _btlScheme))
                        {
                            continue;
                        }

                        // If the member coming in has a different Parent ID then find the new assembly according to the
                        // member's parent assembly id and use it for the rest of the member.
                        if (member.ParentItemId != assembly.AssemblyId)
                        {
                            // Each member is converted against its own parent assembly, because a
                            // merged group may hold members of several panels.
                            assembly = assemblyTransferData.AssemblyList.FirstOrDefault(
                                assmbly => assmbly.AssemblyId == member.ParentItemId);
                        }

                        // The relief value depends on the member type. It shortens the part length
                        // and shifts End2 cut offsets in ConvertBTLCutFeature.
                        float reliefValue = _btlScheme.GetReliefValue(member.MemberRecord.MemberType, isMemberRipping);

                        // Get parts with their unique info
                        BTLPart newPart = ConvertIOutputCuttingMemberToPart(
                            member,
                            assembly,
                            workOrder,
                            reliefValue);

                        // Get markings
                        if (_btlScheme.ConsolidateOption == CONSOLIDATE_NONE)
                        {
                            // With consolidation set to "None", every member becomes its own part,
                            // even when identical parts already exist.
                            parts.Add(newPart);
                        }
                        else
                        {
                            var memberTopViewPolygon = MemberUtils.GetMemberPolygon(member.MemberRecord);
                            var memberLength = memberTopViewPolygon.Side(
                                memberTopViewPolygon.iIndexStartOfLongestSide()).Length();

                            // Consolidation candidates are the earlier parts in this group with
                            // the same MatchId. A match adds the new member's UIds to that part,
                            // so one part describes several identical pieces.
                            var partsWithSameMatchIds = parts.Where(p => p.MatchId == newPart.MatchId);
                            var matched = false;

                            foreach (var group in partsWithSameMatchIds)
                            {
                                if (ShouldAddNewBTLPartToExistingGroup(group, member, newPart))
                                {
                                    // IndexOf returns the same part object, so the new member's
                                    // UIds are appended to the part already in the list.
                                    parts[parts.IndexOf(group)].UIds.AddRange(newPart.UIds);
                                    matched = true;
                                    break;
                                }
                            }

                            if (matched == false)
                            {
                                // An unmatched part keeps OverallLength minus relief as its
                                // length, for example 2400 - 3 = 2397. Later candidates are
                                // compared against this stored value.
                                newPart.Length = member.MemberRecord.OverallLength - reliefValue;
                                parts.Add(newPart);
                            }
                        }
                    }

                    // Parts are added group by group, so the order within a file follows group
                    // order and then member order.
                    workOrder.Parts.AddRange(parts);
                }
            }
        }

        /// <summary>
        /// Two parts can be merged only if they have the same number of processings, every new
        /// processing is contained in the existing part's list, and the lengths agree within
        /// Tolerance.Distance. For the length test, the new member's length is taken as the longest
        /// side of its top-view polygon minus its relief value.
        /// </summary>
        private bool ShouldAddNewBTLPartToExistingGroup(BTLPart existingPartInGroup, IOutputCuttingMember newMember, BTLPart newPart)
        {
            // Containment uses each BTLProcessing's Equals, and the order of processings does not
            // matter.
            if (newPart.Processings.Count != existingPartInGroup.Processings.Count || !newPart.Processings.All(existingPartInGroup.Processings.Contains))
            {
                return false;
            }

            var memberTopViewPolygon = MemberUtils.GetMemberPolygon(newMember.MemberRecord);
            var memberLength = memberTopViewPolygon.Side(
                memberTopViewPolygon.iIndexStartOfLongestSide()).Length();

            var reliefValue = _btlScheme.GetReliefValue(newMember.MemberRecord.MemberType, newMember.MemberRecord.MemberType == OutputMemberType.Rip);
            // Example: an existing part of length 2397 matches a new member whose longest side is
            // 2400 with a relief of 3.
            if (!NumericComparisonHelper.IsEqual(existingPartInGroup.Length, memberLength - reliefValue, Tolerance.Distance))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Order members by it's descending order defined by the scheme.
        /// </summary>
        /// <param name="cuttingGroup">The cutMembersGroups ordering.</param>
        /// <param name="isIgnoreOrderMembersByScheme">True to keep the members in their original order.</param>
        /// <returns>The ordered cutMembersGroups.</returns>
        private IEnumerable<IOutputCuttingMember> OrderMembersByScheme(IOutputCuttingMembersGroup cuttingGroup, bool isIgnoreOrderMembersByScheme)
        {
            // When isIgnoreOrderMembersByScheme is true, the members come back in their original
            // order. "Left to Right" sorts non-sheathing before Sheet and ParallelSheet members,
            // then by minimum X, Y and Z. "Right to Left" uses maximum X descending for the second
            // key. Any other SortOption keeps the original order.
            var orderedMembers = cuttingGroup.TaskMembersList;

            if (isIgnoreOrderMembersByScheme)
            {
                return orderedMembers;
            }

            var sheathingTypes = new List<OutputMemberType>
            {
                OutputMemberType.Sheet,
                OutputMemberType.ParallelSheet
            };

            // Return a sequence of elements ordreBy the SortOption setting
            if (_btlScheme.SortOption == "Left to Right")
            {
                // OrderBy on a bool puts false first, so all non-sheathing members precede
                // sheathing. LINQ ordering is stable, so members with equal keys keep their input
                // order.
                return orderedMembers
                    .OrderBy(m => m.MemberRecord.MemberIsOfType(sheathingTypes))
                    .ThenBy(m => MemberUtils.GetMemberMinX(m.MemberRecord))
                    .ThenBy(m => MemberUtils.GetMemberMinY(m.MemberRecord))
                    .ThenBy(m => MemberUtils.GetMemberMinZ(m.MemberRecord));
            }
            else if (_btlScheme.SortOption == "Right to Left")
            {
                return orderedMembers.OrderBy(m => m.MemberRecord.MemberIsOfType(sheathingTypes)).ThenByDescending(m => MemberUtils.GetMemberMaxX(m.MemberRecord)).ThenBy(m => MemberUtils.GetMemberMinY(m.MemberRecord)).ThenBy(m => MemberUtils.GetMemberMinZ(m.MemberRecord));
            }

            return orderedMembers;
        }

        private IOutputAssemblyRecord GetParentAssemblyOfCuttingMembersGroup(
            IOutputAssemblyTransferData assemblyTransferData, IOutputCuttingMembersGroup cuttingMembersGroup)
        {
            // The group must hold at least one member, because its parent is taken from the first
            // member's ParentItemId alone.
            var parentIdOfMembersGroup = cuttingMembersGroup.TaskMembersList.FirstOrDefault().ParentItemId;
            return assemblyTransferData.AssemblyList
                .FirstOrDefault(a => a.AssemblyId == parentIdOfMembersGroup);
        }

        /// <summary>
        /// Keys groups by the parent's NameExternal. Groups for the same panel that came from
        /// different batches end up in one file.
        /// </summary>
        private Dictionary<string, List<IOutputCuttingMembersGroup>> GroupCuttingMembersByNameExternal(
            IOutputAssemblyTransferData assemblyTransferData,
            IEnumerable<IOutputCuttingMembersGroup> cuttingMembersGroups)
        {
            var groupCuttingMembersByNameExternal = new Dictionary<string, List<IOutputCuttingMembersGroup>>();

            foreach (var cuttingMembersGroup in cuttingMembersGroups)
            {
                var assemblyRecord = GetParentAssemblyOfCuttingMembersGroup(
                    assemblyTransferData,
                    cuttingMembersGroup);
                var key = assemblyRecord.NameExternal;
                if (!groupCuttingMembersByNameExternal.ContainsKey(key))
                {
                    groupCuttingMembersByNameExternal.Add(key, new List<IOutputCuttingMembersGroup> { cuttingMembersGroup });
                }
                else
                {
                    groupCuttingMembersByNameExternal[key].Add(cuttingMembersGroup);
                }
            }

            return groupCuttingMembersByNameExternal;
        }

        /// <summary>
        /// Keys floor panel groups by cassette; groups whose parent is not a floor panel are
        /// dropped. A panel named "beams" (in any case) gets key "beams" with subfolders or "loose"
        /// without. A panel with no FloorContainer gets "&lt;name&gt;-loose" with subfolders or
        /// "loose" without. Every other panel keeps its own name. Without subfolders, beams and
        /// container-less panels share the "loose" file.
        /// </summary>
        private Dictionary<string, List<IOutputCuttingMembersGroup>> GroupCuttingMembersByFloorCassette(
            IOutputAssemblyTransferData assemblyTransferData,
            IEnumerable<IOutputCuttingMembersGroup> cuttingMembersGroups,
            bool isCreateFloorContainerSubfolder)
        {
            var groupCuttingMembersByCassette = new Dictionary<string, List<IOutputCuttingMembersGroup>>();

            foreach (var cuttingMembersGroup in cuttingMembersGroups)
            {
                var assemblyRecord = GetParentAssemblyOfCuttingMembersGroup(assemblyTransferData, cuttingMembersGroup);
                if (assemblyRecord is IOutputFloorPanelRecord floorPanel)
                {
                    var key = assemblyRecord.NameExternal;
                    if (key.ToLower() == BEAMS)
                    {
                        if (isCreateFloorContainerSubfolder)
                        {
                            key = BEAMS;
                        }
                        else
                        {
                            key = LOOSE;
                        }
                    }
                    else if (string.IsNullOrEmpty(floorPanel.FloorContainer))
                    {
                        if (isCreateFloorContainerSubfolder)
                        {
                            // The suffix lets CreateOutput recover the panel name as a folder, for
                            // example "F3-loose" becomes folder F3 with file loose.btl.
                            key += "-loose";
                        }
                        else
                        {
                            key = LOOSE;
                        }
                    }

                    if (!groupCuttingMembersByCassette.ContainsKey(key))
                    {
                        groupCuttingMembersByCassette.Add(key, new List<IOutputCuttingMembersGroup> { cuttingMembersGroup });
                    }
                    else
                    {
                        groupCuttingMembersByCassette[key].Add(cuttingMembersGroup);
                    }
                }
            }

            return groupCuttingMembersByCassette;
        }

        private Dictionary<string, List<IOutputCuttingMembersGroup>> GroupCuttingMembersByLevel(
            IOutputAssemblyTransferData assemblyTransferData,
            IEnumerable<IOutputCuttingMembersGroup> cuttingMembersGroups)
        {
            var groupCuttingMembersByLevel = new Dictionary<string, List<IOutputCuttingMembersGroup>>();

            foreach (var cuttingMembersGroup in cuttingMembersGroups)
            {
                var assemblyRecord = GetParentAssemblyOfCuttingMembersGroup(
                    assemblyTransferData,
                    cuttingMembersGroup);
                // The Level string of the parent assembly is the key, so all panels on one level
                // share a file.
                var key = assemblyRecord.Level;
                if (!groupCuttingMembersByLevel.ContainsKey(key))
                {
                    groupCuttingMembersByLevel.Add(key, new List<IOutputCuttingMembersGroup> { cuttingMembersGroup });
                }
                else
                {
                    groupCuttingMembersByLevel[key].Add(cuttingMembersGroup);
                }
            }

            return groupCuttingMembersByLevel;
        }

        /// <summary>
        /// Parents that carry bundle data are grouped by BundleName. Every other group goes under
        /// "unbundled".
        /// </summary>
        private Dictionary<string, List<IOutputCuttingMembersGroup>> GroupCuttingMembersByBundle(
            IOutputAssemblyTransferData assemblyTransferData,
            IEnumerable<IOutputCuttingMembersGroup> cuttingMembersGroups)
        {
            var groupCuttingMembersByBundle = new Dictionary<string, List<IOutputCuttingMembersGroup>>();

            foreach (var cuttingMembersGroup in cuttingMembersGroups)
            {
                if (GetParentAssemblyOfCuttingMembersGroup(assemblyTransferData, cuttingMembersGroup) is IOutputWallPanelBundleDataRecord)
                {
                    var key = (GetParentAssemblyOfCuttingMembersGroup(assemblyTransferData, cuttingMembersGroup) as IOutputWallPanelBundleDataRecord).BundleName;
                    if (!groupCuttingMembersByBundle.ContainsKey(key))
                    {
                        groupCuttingMembersByBundle.Add(key, new List<IOutputCuttingMembersGroup> { cuttingMembersGroup });
                    }
                    else
                    {
                        groupCuttingMembersByBundle[key].Add(cuttingMembersGroup);
                    }
                }
                else
                {
                    if (!groupCuttingMembersByBundle.ContainsKey(UNBUNDLED))
                    {
                        groupCuttingMembersByBundle.Add(UNBUNDLED, new List<IOutputCuttingMembersGroup> { cuttingMembersGroup });
                    }
                    else
                    {
                        groupCuttingMembersByBundle[UNBUNDLED].Add(cuttingMembersGroup);
                    }
                }
            }

            return groupCuttingMembersByBundle;
        }

        /// <summary>
        /// Groups bundled parents into one file per bundle row. The key joins BundleName and
        /// BundleRow, so bundle "B1" row 2 gives "B1_2". Within a row, groups are ordered by
        /// BundlePosition, ascending for "Left to Right" and descending for "Right to Left". Any
        /// other sort option produces no bundle keys, leaving only "unbundled".
        /// </summary>
        private Dictionary<string, List<IOutputCuttingMembersGroup>> GroupCuttingMembersByBundleRow(
            IOutputAssemblyTransferData assemblyTransferData,
            IEnumerable<IOutputCuttingMembersGroup> cuttingMembersGroups,
            string sortOption)
        {
            var bundleGroups = new List<KeyValuePair<IOutputWallPanelBundleDataRecord, IOutputCuttingMembersGroup>>();
            var unBundledGroups = new List<IOutputCuttingMembersGroup>();

            foreach (var cuttingMembersGroup in cuttingMembersGroups)
            {
                var assembly = GetParentAssemblyOfCuttingMembersGroup(
                    assemblyTransferData,
                    cuttingMembersGroup) as IOutputWallPanelBundleDataRecord;
                if (assembly != null)
                {
                    // A bundle record may map to several groups.
                    bundleGroups.Add(new KeyValuePair<IOutputWallPanelBundleDataRecord, IOutputCuttingMembersGroup>(assembly, cuttingMembersGroup));
                }
                else
                {
                    unBundledGroups.Add(cuttingMembersGroup);
                }
            }

            var groupCuttingMembersByBundleRow = new Dictionary<string, List<IOutputCuttingMembersGroup>>();

            if (sortOption == "Left to Right")
            {
                // A bundle record can map to several groups, and they all go under the same row
                // key.
                groupCuttingMembersByBundleRow = bundleGroups
                    .GroupBy(p => string.Format(
                        "{0}_{1}",
                        p.Key.BundleName,
                        p.Key.BundleRow))
                    .ToDictionary(
                        g => g.Key,
                        g => g.OrderBy(p => p.Key.BundlePosition).Select(p => p.Value).ToList());
            }
            else if (sortOption == "Right to Left")
            {
                groupCuttingMembersByBundleRow = bundleGroups
                    .GroupBy(p => string.Format(
                        "{0}_{1}",
                        p.Key.BundleName,
                        p.Key.BundleRow))
                    .ToDictionary(
                        g => g.Key,
                        g => g.OrderByDescending(p => p.Key.BundlePosition).Select(p => p.Value).ToList());
            }

            // The "unbundled" key is always added. An empty list there gives a job with no parts,
            // so CreateOutput writes no file for it.
            groupCuttingMembersByBundleRow.Add(UNBUNDLED, unBundledGroups);
            return groupCuttingMembersByBundleRow;
        }

        /// <summary>
        /// Builds one BTL part and fills its processings in a fixed order. First come intersection
        /// and receptacle markings, then opening and ladder marks on wall plates, then the member
        /// label, then piece feature cuts, rip bevels and finally obstruction holes. Marks and the
        /// label compete for free spans held in a dictionary along the member, so the order of
        /// these steps decides which one gets a contested span.
        /// </summary>
        private BTLPart ConvertIOutputCuttingMemberToPart(
            IOutputCuttingMember member,
            IOutputAssemblyRecord assembly,
            BTLJob btlJob,
            float reliefValue)
        {

            // Wall members are converted from the scheme's bottom view standard to R1 first, so
            // every later geometry step, including UID positions, works in R1.
            if (assembly is IOutputWallPanelRecord)
            {
                // Fixing the member bottom view standard. Expecting r1 member bottom view standard (in 2D, view from top of the timber)  
                member = member.ConvertCuttingMemberBottomViewStandard(_btlScheme.BottomViewStandard, ProductionShared.CommonUtilities.BottomViewStandard.R1);
                //Note: The member from IOutputCuttingMembersGroup contains cut and machining features alowing to identify sheathing splices.
            }

            BTLPart newPart = new BTLPart(assembly, member, _helper, _btlScheme, reliefValue);
            // Each part starts with one UID. Consolidation in GetBTLParts may append more.
            newPart.UIds.Add(ConvertMemberToPartUid(member, assembly.AssemblyType, _helper, btlJob));

            // Sheathing outlines are only produced for the Assembly file format.
            if (BTLHelpers.IsSheathing(member.MemberRecord))
            {
                if (_btlScheme.FileFormatType == BTLFormatType.Assembly)
                {
                    newPart.Outlines = CreateOutlineForSheathing(member);
                }
            }

            var plateTypes = new List<OutputMemberType>
            {
                OutputMemberType.PlateConnector,OutputMemberType.GangNail, OutputMemberType.Nail,
                OutputMemberType.PlateRidge, OutputMemberType.PlateEave, OutputMemberType.PlateRidgeInline,
            };

            // Each key is the start of a free span along the member and its value is the span's
            // end. Label and mark placement reads from it, and opening and ladder marks consume
            // spans from it.
            var dictLeftRightProcessDistancesForLabels = new Dictionary<double, double>();

            // Get intersecting objects
            var intersectingObjects = new List<BTLIntersectingObject>();
            var panelRecord = assembly as IOutputWallPanelRecord;

            // Collect receptacles intersecting
            if (panelRecord != null && _btlScheme.IsMarkReceptacle)
            {
                // Only tier-one components are searched. An obstruction counts as a receptacle
                // when its label contains "Receptacle" and its function is PowerOutlet.
                foreach (var receptacle in panelRecord.GetWallTierOneComponentList()
                    .SelectMany(a => a.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()
                    .Where(o => o.Label.Contains("Receptacle") && o.Function == ObstructionFunction.PowerOutlet)))
                {
                    double distance, width;
                    bool isLeft;

                    // Check receptacle intersection
                    if (IsMemberIntersectReceptacle(member.MemberRecord, receptacle, out distance, out width, out isLeft))
                    {
                        char wallFace;
                        string material;
                        string stud;
                        // The label is expected in the form "Receptacle - face - material - stud".
                        // For example "Receptacle - A - GWB - S1" gives face 'A', material "GWB"
                        // and stud "S1".
                        GetReceptacleData(receptacle.Label, out wallFace, out material, out stud);
                        // "v" is used when the receptacle lies on the side that
                        // IsMemberIntersectReceptacle reports as left, and "^" otherwise.
                        var wrongWayArrow = isLeft ? "v" : "^";
                        // The stud text is preferred. The material is used only when the stud text
                        // is empty, so a label "A  GWB  ^" means no stud text was given.
                        var studMarkingString = string.IsNullOrEmpty(stud) ? material : stud;
                        var finalLabel = string.Format("{0}  {1}  {2}", wallFace, studMarkingString, wrongWayArrow);
                        intersectingObjects.Add(new BTLIntersectingObject(distance, width, finalLabel, 1));
                    }
                }
            }

            var assemblyParent = member.MemberRecord.GetSubassemblyParent(assembly);
            // The part definition is found from the member type and its subassembly parent, and it
            // supplies FlipMarkings, MarkMe and Label for the steps below.
            var partDefinition = PartDefinition.GetPartDefinition(member.MemberRecord.MemberType, assemblyParent, _btlScheme.PartDefinitionList);
            var isFlipMarkings = false;
            if (partDefinition != null)
            {
                isFlipMarkings = partDefinition.FlipMarkings;
            }

            // Members marked by their part definition get wall intersection marks, flipped end for
            // end when the definition asks for it. Plate, spacer and point-load plate members get
            // floor intersection marks instead, and only when IsMarkIntersectingMembers is set.
            if (partDefinition?.MarkMe == true)
            {
                var memberLabelMarkings = WallUtils.CreateIOutputMarkList(
                   member.MemberRecord, assembly as IOutputWallPanelRecord);

                if (isFlipMarkings)
                {
                    memberLabelMarkings = _helper.FlipOutputMarksHorizontally(
                        memberLabelMarkings, member.MemberRecord);
                }

                intersectingObjects.AddRange(_helper.GetWallMemberIntersectingToMark(
                    member.MemberRecord,
                    assembly,
                    memberLabelMarkings,
                    _btlScheme));
            }
            else if (member.MemberRecord.MemberIsOfType(plateTypes) ||
                member.MemberRecord.MemberType == OutputMemberType.PointLoadPlate ||
                member.MemberRecord.MemberType == OutputMemberType.PlateSpacer)
            {
                if (_btlScheme.IsMarkIntersectingMembers)
                {
                    var memberLabelMarkings = FloorUtils.CreateIOutputMarkList(
                        member.MemberRecord,
                        assembly as IOutputFloorPanelRecord);

                    intersectingObjects.AddRange(_helper.GetFloorMemberIntersectingToMark(
                        member.MemberRecord,
                        memberLabelMarkings));
                }
            }

            // This loop turns the intersecting objects into free spans. Each object occupies from
            // its distance to distance + width + label characters × member label character width.
            // For example, on a 3000-long member, one object at 1000 with width 50 and label "AB"
            // (15 per character) ends at 1080. That gives spans [0, 1000] and, after the loop,
            // [1080, 3000].
            double startProcessing = 0.0;
            foreach (var intersectingObject in intersectingObjects)
            {
                double endProcessing = 0.0;
                if (intersectingObject.IsWallMarkingType)
                {
                    newPart.Processings.Add(CreateProcessingMarking(
                        btlJob,
                        intersectingObject.FullLabel,
                        intersectingObject.Distance,
                        intersectingObject.Width,
                        newPart.LabelFaceWidth,
                        intersectingObject.TextHeight));
                    // The end uses MEMBER_LABEL_CHAR_WIDTH in both branches, whichever marking
                    // type was written.
                    endProcessing = intersectingObject.Distance + intersectingObject.Width + (intersectingObject.Label.Length * MEMBER_LABEL_CHAR_WIDTH);
                }
                else
                {
                    newPart.Processings.Add(CreateProcessingMarking(
                        btlJob,
                        intersectingObject.Distance,
                        intersectingObject.Width,
                        intersectingObject.FullLabel,
                        newPart.LabelFaceWidth,
                        intersectingObject.IsReverse));
                    endProcessing = intersectingObject.Distance + intersectingObject.Width + (intersectingObject.Label.Length * MEMBER_LABEL_CHAR_WIDTH);
                }

                // If the same start key comes up again, its end is only raised when the new end is
                // larger.
                if (dictLeftRightProcessDistancesForLabels.ContainsKey(startProcessing))
                {
                    if (NumericComparisonHelper.IsGreaterThan(
                        endProcessing,
                        dictLeftRightProcessDistancesForLabels[startProcessing],
                        Tolerance.Distance))
                    {
                        dictLeftRightProcessDistancesForLabels[startProcessing] = endProcessing;
                    }
                }
                else
                {
                    // A new key records the gap from the previous object's end to this object's
                    // start.
                    dictLeftRightProcessDistancesForLabels.Add(startProcessing, intersectingObject.Distance);
                }

                startProcessing = endProcessing;
            }

            // Closes the last span at the member's overall length. With no intersecting objects
            // this adds [0, OverallLength].
            if (!dictLeftRightProcessDistancesForLabels.ContainsKey(startProcessing))
            {
                dictLeftRightProcessDistancesForLabels.Add(startProcessing, member.MemberRecord.OverallLength);
            }

            if (!dictLeftRightProcessDistancesForLabels.Any())
            {
                dictLeftRightProcessDistancesForLabels.Add(0.0, member.MemberRecord.OverallLength);
            }

            var wallPanelRecord = assembly as IOutputWallPanelRecord;
            // Opening and ladder marks only go on wall top or bottom plates, and only when the
            // matching part definition asks for intersection marks.
            if (wallPanelRecord != null && member.MemberRecord.MemberIsOfType(_helper.WallTopOrBottomPlates))
            {
                var openingPartDefinition = PartDefinition.GetPartDefinitionByPartType("Opening", _btlScheme.PartDefinitionList);
                if (openingPartDefinition != null && openingPartDefinition.MarkIntersection)
                {
                    this.PopulateOpeningMarks(
                        member.MemberRecord,
                        wallPanelRecord,
                        openingPartDefinition,
                        dictLeftRightProcessDistancesForLabels,
                        newPart,
                        btlJob,
                        isFlipMarkings);
                }

                var assemblyPrintMarks = new List<BTLAssemblyPrintMark>();
                var ladderPartDefinition = PartDefinition.GetPartDefinitionByPartType("Ladder", _btlScheme.PartDefinitionList);
                if (ladderPartDefinition != null && ladderPartDefinition.MarkIntersection)
                {
                    // Ladder print marks are collected from all tiers of the panel before
                    // placement, so the opening marks placed just above have already taken their
                    // spans.
                    assemblyPrintMarks.AddRange(this.GetLadderLayoutAssemblyPrintMarks(ladderPartDefinition, wallPanelRecord));
                    this.PopulateLadderMarks(
                        member.MemberRecord,
                        wallPanelRecord,
                        openingPartDefinition,
                        dictLeftRightProcessDistancesForLabels,
                        newPart,
                        btlJob,
                        assemblyPrintMarks,
                        isFlipMarkings);
                }
            }

            // Get member label and mark it if it is possible
            var memberLabel = GetMemberLabel(assembly, member.MemberRecord, partDefinition);
            var memberCenter = member.MemberRecord.OverallLength / 2;
            // Returns a negative value when no free span can hold the label.
            var distanceForMemberLabelMarking = this.GetDistanceForMemberLabelMarking(
                memberCenter,
                dictLeftRightProcessDistancesForLabels,
                memberLabel);
            if (!distanceForMemberLabelMarking.IsGreaterThanOrEqualZero(Tolerance.Distance))
            {
                // If the full label does not fit, it is shortened at the first '-'. With the panel
                // id included, "W1-S3-2400" becomes "S3". Without it, "S3-2400" becomes "S3". A
                // label with no '-' is tried again unchanged.
                var splitMemberLabel = memberLabel.Split(new[] { '-' });
                if (splitMemberLabel.Length > 1)
                {
                    if (_btlScheme.IncludePanelIDInLabel)
                    {
                        memberLabel = splitMemberLabel[1];
                    }
                    else
                    {
                        memberLabel = splitMemberLabel[0];
                    }
                }

                distanceForMemberLabelMarking = GetDistanceForMemberLabelMarking(memberCenter, dictLeftRightProcessDistancesForLabels, memberLabel);
            }

            BTLProcessing markingProcess = null;
            // No label is written when even the shortened label finds no span. When it fits, the
            // scheme chooses between a marking and a text processing.
            if (distanceForMemberLabelMarking.IsGreaterThanOrEqualZero(Tolerance.Distance))
            {
                if (_btlScheme.MemberLabelAsMarking)
                {
                    markingProcess = CreateMemberLabelProcessingMarking(
                        btlJob,
                        memberLabel,
                        distanceForMemberLabelMarking,
                        partDefinition);
                }
                else
                {
                    markingProcess = CreateProcessingLabel(
                        btlJob,
                        memberLabel,
                        distanceForMemberLabelMarking);
                }
            }

            if (markingProcess != null)
            {
                newPart.Processings.Add(markingProcess);
            }

            // Assembly with no pieces to cut or machining features returns null.
            if (member.MemberRecord.PieceFeatures != null)
            {
                // Birdsmouth, taper and butterfly features each become one processing through
                // their own BTL class, scaled to the job's unit.
                foreach (IOutputBirdsmouth feature in member.MemberRecord.PieceFeatures.OfType<IOutputBirdsmouth>())
                {
                    var birds = new BTLBirdsmouth(feature, member.MemberRecord);
                    newPart.Processings.Add(birds.GetProcess(_helper, btlJob.ScaleUnit));
                }

                foreach (IOutputTaperCut taperCut in member.MemberRecord.PieceFeatures.OfType<IOutputTaperCut>())
                {
                    var birds = new BTLTaperCut(taperCut, member.MemberRecord);
                    newPart.Processings.Add(birds.GetProcess(_helper, btlJob.ScaleUnit));
                }

                foreach (IOutputButterflyCut butterfly in member.MemberRecord.PieceFeatures.OfType<IOutputButterflyCut>())
                {
                    var birds = new BTLButterflyCut(butterfly, member.MemberRecord);
                    newPart.Processings.Add(birds.GetProcess(_helper, btlJob.ScaleUnit));
                }

                // Only end-face cuts are turned into cut processings here. Side-face cuts are
                // handled later as rip bevels.
                var outputCuts = member.MemberRecord.PieceFeatures.OfType<OutputCutFeature>()
                    .Where(c => c.Face == PieceFace.End1 || c.Face == PieceFace.End2);

                if (partDefinition != null)
                {
                    // Cuts are mirrored end for end when the part definition flips markings, so
                    // cuts and marks share the same orientation.
                    if (partDefinition.FlipMarkings)
                    {
                        outputCuts = _helper.FlipHorizontallyCutFeatures(
                            member.MemberRecord,
                            outputCuts);
                    }
                }

                // Sheathing shouldn't reach this code due to back Cuts
                if (!BTLHelpers.IsSheathing(member.MemberRecord))
                {
                    // Add cutting objects
                    foreach (var cut in outputCuts)
                    {
                        // Features that are OutputCutFeature but not IOutputCut are skipped.
                        var outputCut = cut as IOutputCut;
                        if (outputCut != null)
                        {
                            var adjustedBTLCutFeature = default(BTLCutFeature);
                            byte keyGroup;

                            // Truss members take their geometry from BTLCutFeature itself. Other
                            // members have offsets and angles worked out in ConvertBTLCutFeature.
                            if (assembly is IOutputTrussRecord)
                            {
                                adjustedBTLCutFeature = ConvertBTLTrussCutFeature(
                                    outputCut,
                                    out keyGroup,
                                    member,
                                    reliefValue);
                            }
                            else
                            {
                                adjustedBTLCutFeature = ConvertBTLCutFeature(
                                    cut,
                                    out keyGroup,
                                    member,
                                    _helper,
                                    reliefValue,
                                    assembly is IOutputTrussRecord);
                            }

                            var processingCut = new BTLProcessing(
                                keyGroup,
                                BTLKey.Cut,
                                _btlScheme.CutsRefSide,
                                string.Empty);

                            // P01 holds the offset along the member and P06 and P07 hold the bevel
                            // and miter in degrees, each scaled to the job unit. P02 and P03 are
                            // zero.
                            processingCut.AddDoubleProcessParameter(
                                P01,
                                adjustedBTLCutFeature.Offset,
                                _helper.ScaleNumber(
                                    adjustedBTLCutFeature.Offset,
                                    btlJob.ScaleUnit));
                            processingCut.AddProcessParameter(P02, ZERO_FORMAT);
                            processingCut.AddProcessParameter(P03, ZERO_FORMAT);
                            processingCut.AddDoubleProcessParameter(
                                P06,
                                adjustedBTLCutFeature.Bevel,
                                _helper.ScaleAngle(
                                    adjustedBTLCutFeature.Bevel,
                                    btlJob.ScaleUnit));
                            processingCut.AddDoubleProcessParameter(
                                P07,
                                adjustedBTLCutFeature.Miter,
                                _helper.ScaleAngle(
                                    adjustedBTLCutFeature.Miter,
                                    btlJob.ScaleUnit));

                            newPart.Processings.Add(processingCut);
                        }
                    }
                }

                // Create rip bevels
                if (_btlScheme.DescribeRipCuts)
                {
                    // Wall rips come from IOutputRipCut features. Floor and truss rips come from
                    // side-face cut features.
                    if (assembly is IOutputWallPanelRecord)
                    {
                        foreach (var ripCut in member.MemberRecord.PieceFeatures.OfType<IOutputRipCut>())
                        {
                            // The rip angle is first limited to ±π/2. Rips at ±90° are square and
                            // get no bevel processing, while an angle of 0.3 rad produces one.
                            if (!NumericComparisonHelper.IsEqual(Math.Abs(_helper.LimitAngle(ripCut.Angle, -(float)Math.PI / 2f, (float)Math.PI / 2f)), RadianAngle.PiOverTwo.Value, Tolerance.Angle))
                            {
                                newPart.Processings.Add(CreateRipBevelProcessing(ripCut, member, btlJob, reliefValue));
                            }
                        }
                    }
                    else // Assuming to be floor panel or truss.
                    {
                        // Scans for cut features on the side faces of the member
                        foreach (var cut in member.MemberRecord.PieceFeatures.OfType<OutputCutFeature>().Where(c => c.Face == PieceFace.Side1 || c.Face == PieceFace.Side2))
                        {
                            var ripCut = this.CreateRipBevelProcessing(cut, member, btlJob, _helper, reliefValue);
                            newPart.Processings.Add(ripCut);
                        }
                    }
                }
            }

            // IO part
            var obstructionCreator = new BTLObstructionCreator(_btlScheme, _helper);
            // Obstructions come from the whole assembly and are tested against this member by the
            // hole builders.
            var ioList = assembly.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>();
            if (assembly is IOutputWallPanelRecord)
            {
                var holeList = new List<BTLHole>();

                foreach (var ioObs in ioList.Select(o => new BTLHole(o, OutputAssemblyType.WallPanel, member.MemberRecord)))
                {
                    // Angled obstructions are only drilled when DrillAngledObstructions is set.
                    if (_btlScheme.DrillAngledObstructions || !ioObs.IsAngled)
                    {
                        holeList.AddRange(
                            ioObs.BuildObstructionHole(
                                member.MemberRecord,
                                OutputAssemblyType.WallPanel,
                                _helper,
                                assembly.Thickness));
                    }
                }

                // Wall holes are only written when WallHoleCutting is not "None" and the member is
                // not a Sheet.
                if (_btlScheme.WallHoleCutting != CONSOLIDATE_NONE && member.MemberRecord.MemberType != OutputMemberType.Sheet)
                {
                    foreach (var obsHole in holeList)
                    {
                        // The current processing count is passed so the new hole processings
                        // continue the numbering after the existing ones.
                        var newOffsetId = newPart.Processings.Count();
                        newPart.Processings.AddRange(
                            obstructionCreator.CreateObstructionProcessings(
                                obsHole,
                                btlJob,
                                newOffsetId));
                    }
                }
            }
            else // Assuming floor panel or truss features.
            {
                // Floor and truss members always receive their obstruction processings, with no
                // WallHoleCutting check.
                var newOffsetId = newPart.Processings.Count();
                newPart.Processings.AddRange(obstructionCreator.CreateFloorObstructionProcessings(
                    member.MemberRecord,
                    ioList,
                    btlJob,
                    newOffsetId));
            }

            return newPart;
        }

        /// <summary>
        /// Turns a side-face cut into a cut processing. ConvertBTLCutFeature gives key group 3 for
        /// side faces, and it returns BevelOffset for Side1 or thickness minus BevelOffset for
        /// Side2. P13 and P14 are fixed at 90 degrees.
        /// </summary>
        private BTLProcessing CreateRipBevelProcessing(
            OutputCutFeature outputCut,
            IOutputCuttingMember member,
            BTLJob btlJob,
            BTLHelpers helper,
            float reliefValue)
        {
            byte keyGroup;
            var adjustedBTLCutFeature = ConvertBTLCutFeature(outputCut, out keyGroup, member, helper, reliefValue);
            // A Side2 cut is referenced from the side opposite the scheme's cut reference side,
            // matching the offset measured from the other face.
            var refSide = outputCut.Face == PieceFace.Side2 ? _helper.GetOppositeReferenceSide(_btlScheme.CutsRefSide) : _btlScheme.CutsRefSide;
            var processingRippedCut = new BTLProcessing(
                keyGroup,
                BTLKey.Cut,
                refSide,
                string.Empty);

            processingRippedCut.AddProcessParameter(P01, ZERO_FORMAT);
            processingRippedCut.AddDoubleProcessParameter(P02, adjustedBTLCutFeature.Offset, _helper.ScaleNumber(adjustedBTLCutFeature.Offset, btlJob.ScaleUnit));
            var p4Value = "00000070";
            processingRippedCut.AddProcessParameter(P04, p4Value);
            processingRippedCut.AddDoubleProcessParameter(P07, adjustedBTLCutFeature.Bevel, _helper.ScaleAngle(adjustedBTLCutFeature.Bevel, btlJob.ScaleUnit));
            processingRippedCut.AddProcessParameter(P11, ZERO_FORMAT);
            processingRippedCut.AddProcessParameter(P12, ZERO_FORMAT);
            processingRippedCut.AddProcessParameter(P13, _helper.ScaleAngle(90, btlJob.ScaleUnit));
            processingRippedCut.AddProcessParameter(P14, _helper.ScaleAngle(90, btlJob.ScaleUnit));
            return processingRippedCut;
        }

        private BTLProcessing CreateRipBevelProcessing(
            IOutputRipCut ripCut,
            IOutputCuttingMember member,
            BTLJob btlJob,
            float reliefValue)
        {
            // The rip angle is limited to ±π/2 and converted from radians to degrees, so 0.5236
            // rad gives about 30°.
            var P07AngleDouble = 57.29577951308232 * _helper.LimitAngle(ripCut.Angle, -(float)Math.PI / 2f, (float)Math.PI / 2f);

            var offsetDouble = ripCut.CutOffset;

            var refSide = BTLReferenceSide.RS1;
            // The reference side depends on whether the member is flat (or a packer) and on the
            // scheme's saw orientation. Flat members use RS2 or RS3, and all other members use RS4
            // or RS1.
            if (_helper.IsFlat(member.MemberRecord) || member.MemberRecord.MemberType == OutputMemberType.Packer)
            {
                refSide = _btlScheme.SawOrientation == BTLSawOrientation.Hundegger ? BTLReferenceSide.RS2 : BTLReferenceSide.RS3;
            }
            else
            {
                refSide = _btlScheme.SawOrientation == BTLSawOrientation.Hundegger ? BTLReferenceSide.RS4 : BTLReferenceSide.RS1;
            }

            var processingRippedCut = new BTLProcessing(
                KEYGROUP_3,
                BTLKey.RippedCut,
                refSide,
                string.Empty);

            processingRippedCut.AddProcessParameter(P01, ZERO_FORMAT);
            processingRippedCut.AddDoubleProcessParameter(
                P02,
                offsetDouble,
                _helper.ScaleNumber(offsetDouble, btlJob.ScaleUnit));
            processingRippedCut.AddProcessParameter(P04, ZERO_FORMAT);
            processingRippedCut.AddDoubleProcessParameter(
                P07,
                P07AngleDouble,
                _helper.ScaleAngle(P07AngleDouble, btlJob.ScaleUnit));
            processingRippedCut.AddProcessParameter(P11, ZERO_FORMAT);
            processingRippedCut.AddProcessParameter(P12, ZERO_FORMAT);
            processingRippedCut.AddProcessParameter(P13, _helper.ScaleAngle(DefaultDegreeAngle, btlJob.ScaleUnit));
            processingRippedCut.AddProcessParameter(P14, _helper.ScaleAngle(DefaultDegreeAngle, btlJob.ScaleUnit));
            return processingRippedCut;
        }

        /// <summary>
        /// Get the member label for the given member type and on the basis of the include panel ID setting.
        /// </summary>
        /// <param name="assemblyRecord"> Assembly for marking panel id</param>
        /// <param name="memberRecord">Member to get label</param>
        /// <param name="partDefinition">The part definition for the given member type</param>
        /// <returns>The label of the member</returns>
        private string GetMemberLabel(IOutputAssemblyRecord assemblyRecord, IOutputMemberRecord memberRecord, PartDefinition partDefinition)
        {
            // The part definition label wins over the member's NameExternal. With the panel id and
            // the length both enabled, panel "W1" and member "S2" give "W1-S2-<length>". The
            // shortening in ConvertIOutputCuttingMemberToPart depends on these '-' separators.
            var memberLabel = !string.IsNullOrEmpty(partDefinition?.Label) ? partDefinition?.Label : memberRecord.NameExternal;
            var sb = new StringBuilder();
            if (_btlScheme.IncludePanelIDInLabel)
            {
                sb.Append(assemblyRecord.NameExternal + "-" + memberLabel);
            }
            else
            {
                sb.Append(memberLabel);
            }

            if (_btlScheme.IncludeMemberLength)
            {
                // The length is formatted in the scheme's input units, so the label text depends
                // on that setting.
                var length = OutputUnits.GetFormattedDisplayString(memberRecord.OverallLength, _btlScheme.InputUnits);
                sb.Append("-" + length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the distance to place the member label in member label marking
        /// </summary>
        /// <param name="memberCenter"> member center (halh member overall length)</param>
        /// <param name="availableSpaceList"> the available space list (start, end to mark)</param>
        /// <param name="memberLabel">the memberLabel to mark</param>
        /// <returns>the distance to mark, if no space to node marking it returns -1</returns>
        private double GetDistanceForMemberLabelMarking(double memberCenter, Dictionary<double, double> availableSpaceList, string memberLabel)
        {
            // Finds where to centre the label. The label takes characters × character width plus
            // twice MEMBER_LABEL_SPACING. Each span's start is extended back by one character
            // width. The member centre is used when the whole label fits around it inside one
            // span. Otherwise the label goes in the middle of the first span, by start, that is
            // wide enough. If no span is wide enough, the result is -1.
            if (!availableSpaceList.Any())
            {
                return -1;
            }

            // Spans are sorted by start so the fallback below picks the lowest span that fits.
            availableSpaceList = availableSpaceList.OrderBy(space => space.Key).ToDictionary(s => s.Key, s => s.Value);
            var charWidth = _btlScheme.MemberLabelAsMarking ? MARKING_LABEL_CHAR_WIDTH : MEMBER_LABEL_CHAR_WIDTH;
            var memberLabelLength = memberLabel.Length * charWidth;
            var memberLabelLengthWithSpacing = memberLabelLength + (MEMBER_LABEL_SPACING * 2f);
            double memberLabelDistance;

            // Example with a 2400 member, 3 characters at 15 and spacing 25.4: the label needs
            // 95.8. With a span [1080, 2400] the centre 1200 is used, since 1152.1 ≥ 1065 and
            // 1247.9 ≤ 2400.
            if (availableSpaceList.Any(s =>
                    NumericComparisonHelper.IsBetweenOrEqual(
                        memberCenter,
                        s.Key - charWidth,
                        s.Value,
                        Tolerance.Distance) &&
                    NumericComparisonHelper.IsLessThanOrEqual(
                        memberCenter + (memberLabelLengthWithSpacing / 2),
                        s.Value,
                        Tolerance.Distance) &&
                    NumericComparisonHelper.IsGreaterThanOrEqual(
                        memberCenter - (memberLabelLengthWithSpacing / 2),
                        s.Key - charWidth,
                        Tolerance.Distance)))
            {
                memberLabelDistance = memberCenter;
            }
            else if (availableSpaceList.Any(s =>
                NumericComparisonHelper.IsLessThanOrEqual(
                    memberLabelLengthWithSpacing,
                    s.Value - (s.Key - charWidth),
                    Tolerance.Distance)))
            {
                // If the span is [1180, 2400] instead, 1152.1 < 1165 fails. The first span that
                // fits, [0, 1000], gives -15 + 1015 / 2 = 492.5.
                var spaceList = availableSpaceList.First(
                    s => NumericComparisonHelper.IsLessThanOrEqual(
                        memberLabelLengthWithSpacing,
                        s.Value - (s.Key - charWidth),
                        Tolerance.Distance));
                memberLabelDistance = (spaceList.Key - charWidth) + (((spaceList.Value - (spaceList.Key - charWidth)) / 2));
            }
            else
            {
                return -1;
            }

            return memberLabelDistance;
        }

        /// <summary>
        /// Create the processing for the member marking
        /// </summary>
        /// <param name="btlJob">the BTL Job</param>
        /// <param name="label">the member label</param>
        /// <param name="distance">the distance</param>
        /// <param name="inclusionInfo">the part definition of the member</param>
        /// <returns>the processing from this member</returns>
        private BTLProcessing CreateMemberLabelProcessingMarking(
            BTLJob btlJob,
            string label,
            double distance,
            PartDefinition inclusionInfo)
        {
            // When the part definition flips markings, the label is written on RS3 with its own
            // P04 and P12 values. Otherwise it goes on the scheme's marking reference side. The
            // label text is written quoted in P15.
            var processing = new BTLProcessing(KEYGROUP_4, BTLKey.Marking, _btlScheme.MarkingLabelsRefSide, string.Empty);
            string p04Zero;
            string p12Zero;
            if (inclusionInfo != null && inclusionInfo.FlipMarkings)
            {
                processing.Side = BTLReferenceSide.RS3;
                p04Zero = "00005360";
                p12Zero = ZERO_FORMAT;
            }
            else
            {
                processing.Side = _btlScheme.MarkingLabelsRefSide;
                p04Zero = "00001460";
                p12Zero = "00000008";
            }

            processing.Designation = BTLKey.Marking.Designation;
            processing.AddDoubleProcessParameter(P01, distance, _helper.ScaleNumber(distance, btlJob.ScaleUnit));
            processing.AddProcessParameter(P02, ZERO_FORMAT);
            processing.AddProcessParameter(P04, p04Zero); // "00001460"
            processing.AddProcessParameter(P06, "00000900");
            processing.AddProcessParameter(P07, "00000900");
            processing.AddProcessParameter(P11, ZERO_FORMAT);
            processing.AddProcessParameter(P12, p12Zero); // "00000008"
            processing.AddProcessParameter(P13, ZERO_FORMAT);
            processing.AddProcessParameter(
                P15,
                "\"" + label + "\"");
            return processing;
        }

        /// <summary>
        /// Get the processing marking information (method used when description P04 is used as side text)
        /// </summary>
        /// <param name="btlJob">the BTL job</param>
        /// <param name="label">the marking text</param>
        /// <param name="distance">the distance from the member's start point</param>
        /// <param name="width">the intersecting member width</param>
        /// <param name="memberWidth">the intersecting member width</param>
        /// <param name="textHeight">the text height</param>
        /// <returns>The BTL processing marking for the given memeber / mark / position.</returns>
        private BTLProcessing CreateProcessingMarking(BTLJob btlJob, string label, double distance, double width, double memberWidth, double textHeight = 0)
        {
            // Writes a marking at the given distance. P11 holds the intersecting width, P12 the
            // face width of the member, and P13 the text height or zero when the height is 0. P04
            // takes one value when a label is present and zero when it is empty.
            var refSide = _btlScheme.MarkingLabelsRefSide;
            var processing = new BTLProcessing(
                KEYGROUP_4,
                BTLKey.Marking,
                refSide,
                string.Empty);

            processing.AddDoubleProcessParameter(
                P01,
                distance,
                _helper.ScaleNumber(distance, btlJob.ScaleUnit));
            processing.AddProcessParameter(P02, ZERO_FORMAT);
            processing.AddProcessParameter(P06, "00000900");
            processing.AddProcessParameter(P07, ZERO_FORMAT);
            processing.AddDoubleProcessParameter(
                P11,
                width,
                _helper.ScaleNumber(width, btlJob.ScaleUnit));
            processing.AddProcessParameter(
                P12,
                _helper.ScaleNumber(memberWidth, btlJob.ScaleUnit));
            string p13Format = textHeight == 0 ? ZERO_FORMAT : _helper.ScaleNumber(textHeight, btlJob.ScaleUnit);
            processing.AddProcessParameter(P13, p13Format);
            if (!string.IsNullOrEmpty(label))
            {
                processing.AddProcessParameter(P15, "\"" + label + "\"");
                processing.AddProcessParameter(P04, "00001640");
            }
            else
            {
                processing.AddProcessParameter(P15, "\"\"");
                processing.AddProcessParameter(P04, ZERO_FORMAT);
            }

            // Runs last because P15 and P04 are appended after P13.
            processing.OrderParameters();
            return processing;
        }

        /// <summary>
        /// Get the processing marking information (method used when description P04 is used as hand direction)
        /// </summary>
        /// <param name="btlJob">the BTL job</param>
        /// <param name="distance">the distance from the member's start point</param>
        /// <param name="width">the intersecting member width</param>
        /// <param name="label">the marking text</param>
        /// <param name="memberWidth">the member width</param>
        /// <param name="isReverse">true if the hand direction is left in application will be reverse</param>
        /// <returns>the processing marking information</returns>
        private BTLProcessing CreateProcessingMarking(BTLJob btlJob, double distance, double width, string label, double memberWidth, bool isReverse = false)
        {
            // Same layout as the other marking overload, except P13 is always zero and P04 takes
            // one of two values depending on isReverse.
            var processing = new BTLProcessing(KEYGROUP_4, BTLKey.Marking, _btlScheme.MarkingLabelsRefSide, string.Empty);
            processing.AddDoubleProcessParameter(P01, distance, _helper.ScaleNumber(distance, btlJob.ScaleUnit));
            processing.AddProcessParameter(P02, ZERO_FORMAT);
            processing.AddProcessParameter(P06, "00000900");
            processing.AddProcessParameter(P07, ZERO_FORMAT);
            processing.AddDoubleProcessParameter(P11, width, _helper.ScaleNumber(width, btlJob.ScaleUnit));
            processing.AddProcessParameter(P12, _helper.ScaleNumber(memberWidth, btlJob.ScaleUnit));
            processing.AddProcessParameter(P13, ZERO_FORMAT);
            var textValue = "\"" + label + "\"";
            if (string.IsNullOrEmpty(textValue))
            {
                processing.AddProcessParameter(P15, "\"\"");
                processing.AddProcessParameter(P04, ZERO_FORMAT);
            }
            else
            {
               processing.AddProcessParameter(P15, textValue);
               if (isReverse)
               {
                    processing.AddProcessParameter(P04, "00001480");
               } else
               {
                   processing.AddProcessParameter(P04, "00001960");
               }
            }

            processing.OrderParameters();
            return processing;
        }

        /// <summary>
        /// Writes the member label as a Text processing at the chosen distance, with the label
        /// quoted in P15.
        /// </summary>
        private BTLProcessing CreateProcessingLabel(BTLJob btlJob, string memberLabel, double distance)
        {
            var processing = new BTLProcessing(
                KEYGROUP_4,
                BTLKey.Text,
                _btlScheme.MarkingLabelsRefSide,
                string.Empty);

            processing.AddDoubleProcessParameter(P01, distance, _helper.ScaleNumber(distance, btlJob.ScaleUnit));
            processing.AddProcessParameter(P02, ZERO_FORMAT);
            processing.AddProcessParameter(P06, ZERO_FORMAT);
            processing.AddProcessParameter(P09, ZERO_FORMAT);
            processing.AddProcessParameter(P10, "00000010");
            processing.AddProcessParameter(P11, ZERO_FORMAT);
            processing.AddProcessParameter(P12, ZERO_FORMAT);
            processing.AddProcessParameter(P13, ZERO_FORMAT);
            processing.AddProcessParameter(
                P15,
                "\"" + memberLabel + "\"");
            return processing;
        }

        /// <summary>
        /// Text processing for opening and ladder marks. P02 carries the offset across the plate
        /// that the caller computes from plate thickness, so the text sits inside the plate face.
        /// </summary>
        private BTLProcessing CreateProcessingMarkingLadderAndOpening(
            double distance,
            BTLJob btlJob,
            string memberLabel,
            double height)
        {
            var processing = new BTLProcessing(
                KEYGROUP_4,
                BTLKey.Text,
                _btlScheme.MarkingLabelsRefSide,
                string.Empty);
            processing.AddDoubleProcessParameter(P01, distance, _helper.ScaleNumber(distance, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter(P02, height, _helper.ScaleNumber(height, btlJob.ScaleUnit));
            processing.AddProcessParameter(P06, ZERO_FORMAT);
            processing.AddProcessParameter(P09, ZERO_FORMAT);
            processing.AddProcessParameter(P10, ZERO_FORMAT);
            processing.AddProcessParameter(P11, ZERO_FORMAT);
            processing.AddProcessParameter(P12, ZERO_FORMAT);
            processing.AddProcessParameter(P13, "00000200");

            var text = "\"" + memberLabel + "\"";
            processing.AddProcessParameter(
                P15,
                text);
            return processing;
        }

        /// <summary>
        /// Adjust the Miter offset for any rip cuts in A5 and A6 cut features.
        /// </summary>
        /// <param name="cutFeature">The specified cutFeature to adjust.</param>
        /// <param name="memberRecord">The member pertaining to the cut.</param>
        /// <param name="helper">The BTL helper.</param>
        /// <param name="hasOffset">True when this cut should have an offset.</param>
        /// <returns>The distance to adjust.</returns>
        private static double GetRipAdjustMiterOffset(
            OutputCutFeature cutFeature,
            IOutputMemberRecord memberRecord,
            BTLHelpers helper,
            bool hasOffset)
        {
            // Extends a miter's offset across rip cuts. A zero miter gives 0. For each non-zero
            // rip, a Side2 rip (when hasOffset) or a Side1 rip (when not) adds rip length ×
            // tan|miter|. For example, a Side2 rip with CutOffset 20, angle 1.0 rad and thickness
            // 38 has length 20 + 38 / 1.557 ≈ 44.4, and with a 0.5 rad miter that adds about 24.2.
            double deltaOffset = 0.0;
            if (cutFeature.Miter.IsZero(Tolerance.Angle))
            {
                return deltaOffset;
            }

            foreach (var ripCut in memberRecord.PieceFeatures.OfType<IOutputRipCut>())
            {
                if (!ripCut.Angle.IsZero(Tolerance.Angle))
                {
                    if (ripCut.Face == PieceFace.Side2 && hasOffset)
                    {
                        // The bevel extension only applies to positive Side2 rip angles. A
                        // negative angle adds nothing.
                        var ripBevelOffset = ripCut.Angle.IsGreaterThanZero(Tolerance.Angle) ?
                            memberRecord.Thickness / Math.Tan(Math.Abs(ripCut.Angle)) :
                            0;
                        var ripLength = ripCut.CutOffset + ripBevelOffset;
                        deltaOffset += (ripLength * Math.Tan(Math.Abs(cutFeature.Miter)));
                    }
                    else if (ripCut.Face == PieceFace.Side1 && !hasOffset)
                    {
                        var ripBevelOffset = ripCut.Angle.IsLessThanZero(Tolerance.Angle) ?
                            memberRecord.Thickness / Math.Tan(Math.Abs(ripCut.Angle)) :
                            0;
                        // Side1 rips are measured from the opposite edge, so the remaining width
                        // is used. The bevel extension only applies to negative angles here.
                        var ripLength = memberRecord.Width - (ripCut.CutOffset + ripBevelOffset);
                        deltaOffset += (ripLength * Math.Tan(Math.Abs(cutFeature.Miter)));
                    }
                }
            }

            return deltaOffset;
        }

        /// <summary>
        /// Get cut feature.
        /// </summary>
        /// <param name="feature">The feature we are converting to a cut.</param>
        /// <param name="keyGroup">The feature's key group to set.</param>
        /// <param name="member">The member for this feature.</param>
        /// <param name="helper">The BTL helper.</param>
        /// <param name="reliefValue">The relief value.</param>
        /// <param name="isTrussAssembly">True when the member is part of a truss assembly.</param>
        /// <returns>The cut for this feature.</returns>
        private static BTLCutFeature ConvertBTLCutFeature(
            IOutputPieceFeature feature,
            out byte keyGroup,
            IOutputCuttingMember member,
            BTLHelpers helper,
            float reliefValue,
            bool isTrussAssembly = false)
        {
            // The feature must be an OutputCutFeature. The sign flags decide which side of the
            // piece each angle trims toward.
            var initialFeature = feature as OutputCutFeature;

            var rotateFactorBevelflat1 = Math.Sign(initialFeature.Bevel) == -1;
            var rotateFactorMiterflat1 = Math.Sign(initialFeature.Miter) == -1;

            var factorRad2Deg = 57.29577951308232;

            var bevelAngle = 90d;
            var miterAngle = 90d;

            var outOffset = 0d;
            switch (initialFeature.Face)
            {
                // Cut applied to the top of the piece
                case PieceFace.End1:
                    // End1 uses key group 2. Bevel and miter become 90° plus or minus their
                    // absolute size in degrees.
                    keyGroup = 2;  // side-up

                    // For example, a bevel of -15° gives 90 + 15 = 105. A miter of +30° gives 90 -
                    // 30 = 60, and -30° gives 120.
                    bevelAngle += (rotateFactorBevelflat1 ? 1 : -1) * Math.Abs(factorRad2Deg * initialFeature.Bevel);
                    miterAngle += (rotateFactorMiterflat1 ? -1 : 1) * -Math.Abs(factorRad2Deg * initialFeature.Miter);

                    var ripAdjustMiterOffsetEnd1 = GetRipAdjustMiterOffset(
                        initialFeature,
                        member.MemberRecord,
                        helper,
                        rotateFactorMiterflat1);

                    // The miter is trimmed across the width only when it is negative. For example,
                    // a -30° miter on an 89-wide member gives 89 × tan 30° ≈ 51.4.
                    var angleTrimEldeViad1 = rotateFactorMiterflat1 ?
                        GetAngleTrimOffset(
                            initialFeature.Miter,
                            member.MemberRecord.Width,
                            true)
                        : GetAngleTrimOffset(
                            initialFeature.Miter,
                            member.MemberRecord.Width,
                            false);

                    // Rip cuts shorten the stretch that the miter trims across, so their
                    // contribution is taken off the trim.
                    angleTrimEldeViad1 -= ripAdjustMiterOffsetEnd1;

                    var angleTrimBevelEnd1 = rotateFactorBevelflat1 ?
                        GetAngleTrimOffset(
                            initialFeature.Bevel,
                            member.MemberRecord.Thickness,
                            true) :
                        GetAngleTrimOffset(
                            initialFeature.Bevel,
                            member.MemberRecord.Thickness,
                            false);

                    // Truss members keep the feature's own offset. Other members use the two
                    // trims, for example 51.4 + 0 = 51.4 from the End1 end.
                    outOffset = isTrussAssembly ? initialFeature.Offset : angleTrimEldeViad1 + angleTrimBevelEnd1;

                    break;

                // Cut applied to the bottom of the piece
                case PieceFace.End2:
                    // End2 uses key group 1, and both the sign rules and the hasOffset choices are
                    // the reverse of End1.
                    keyGroup = 1;  // side-down

                    bevelAngle += (rotateFactorBevelflat1 ? -1 : 1) * Math.Abs(factorRad2Deg * initialFeature.Bevel);
                    miterAngle += (rotateFactorMiterflat1 ? 1 : -1) * -Math.Abs(factorRad2Deg * initialFeature.Miter);
                    var ripAdjustMiterOffsetEnd2 = GetRipAdjustMiterOffset(
                        initialFeature,
                        member.MemberRecord,
                        helper,
                        !rotateFactorMiterflat1);

                    var angleTrimEldeViad2 = rotateFactorMiterflat1 ?
                        GetAngleTrimOffset(
                            initialFeature.Miter,
                            member.MemberRecord.Width,
                            false) :
                        GetAngleTrimOffset(
                            initialFeature.Miter,
                            member.MemberRecord.Width,
                            true);

                    angleTrimEldeViad2 -= ripAdjustMiterOffsetEnd2;

                    var angleTrimBevelEnd2 = rotateFactorBevelflat1 ?
                        GetAngleTrimOffset(
                            initialFeature.Bevel,
                            member.MemberRecord.Thickness,
                            false) :
                        GetAngleTrimOffset(
                            initialFeature.Bevel,
                            member.MemberRecord.Thickness,
                            true);

                    // End2 offsets are measured from the start of the part, so the trims come off
                    // the relieved length. For example, 2400 - 3 - 51.4 = 2345.6.
                    outOffset = isTrussAssembly ? initialFeature.Offset : member.MemberRecord.OverallLength - reliefValue - (angleTrimEldeViad2 + angleTrimBevelEnd2);

                    break;

                // Cut applied to the side of the piece that was oriented vertically to the floor
                case PieceFace.Side1:
                    // Side cuts use key group 3 and convert the angles straight to degrees. Side1
                    // keeps its BevelOffset.
                    keyGroup = 3;
                    bevelAngle = factorRad2Deg * initialFeature.Bevel;
                    miterAngle = factorRad2Deg * initialFeature.Miter;
                    outOffset = initialFeature.BevelOffset;

                    break;

                // Cut applied to the side of the piece that was oriented horizontal to the floor
                case PieceFace.Side2:
                    keyGroup = 3;
                    // Side2 flips the bevel's sign and measures its offset from the opposite face,
                    // so it becomes thickness minus BevelOffset.
                    bevelAngle = -factorRad2Deg * initialFeature.Bevel;
                    miterAngle = factorRad2Deg * initialFeature.Miter;
                    outOffset = member.MemberRecord.Thickness - initialFeature.BevelOffset;

                    break;

                default:
                    // Any other face uses key group 2 with 90° angles and a zero offset.
                    keyGroup = 2;
                    break;
            }

            return new BTLCutFeature(initialFeature.Face, outOffset, miterAngle, bevelAngle);
        }

        /// <summary>
        /// Get truss cut feature.
        /// </summary>
        /// <param name="feature">The feature we are converting to a cut.</param>
        /// <param name="keyGroup">The feature's key group to set.</param>
        /// <param name="member">The member for this feature.</param>
        /// <param name="reliefValue">The relief value.</param>
        /// <returns>The truss cut for this feature.</returns>
        private static BTLCutFeature ConvertBTLTrussCutFeature(
            IOutputCut feature,
            out byte keyGroup,
            IOutputCuttingMember member,
            float reliefValue)
        {
            // Key groups follow the same face mapping as ConvertBTLCutFeature, but the offset and
            // angles come from the BTLCutFeature constructor using the member and relief value.
            switch (feature.Face)
            {
                // Cut applied to the top of the piece
                case PieceFace.End1:
                    keyGroup = 2; // side-up
                    break;

                // Cut applied to the bottom of the piece
                case PieceFace.End2:
                    keyGroup = 1; // side-down
                    break;

                // Cut applied to the side of the piece that was oriented vertically to the floor
                case PieceFace.Side1:
                case PieceFace.Side2:
                    keyGroup = 3;
                    break;

                default:
                    keyGroup = 2;
                    break;
            }

            return new BTLCutFeature(feature, member.MemberRecord, reliefValue);
        }

        /// <summary>
        /// If an angle trimmed for the cut minus the meeting member width to get the section of the member being cut.
        /// </summary>
        /// <param name="angle">The trimmed angle of the member being cut.</param>
        /// <param name="adjacentSideLength">The member's width to trim up to.</param>
        /// <param name="hasOffset">When true, do the angle trim calculation.</param>
        /// <returns>The offset to use in the angle trim.</returns>
        private static double GetAngleTrimOffset(double angle, double adjacentSideLength, bool hasOffset)
        {
            // When trimmed to the other members width, then this calculation is in order, if no other trims, they need 0 offset
            float angleTrimOffset = 0;
            // Returns 0 unless hasOffset is set and the angle is neither about 0 nor about π/2,
            // within 0.0001 rad. Excluding π/2 keeps the tangent from producing a huge offset. The
            // result is truncated to float.
            if (hasOffset && !ProductionShared.DriverControlInterfaces.Utilities.IsZero(angle, ToleranceAngleInRadians) && !ProductionShared.DriverControlInterfaces.Utilities.IsEqual(angle, Math.PI / 2, ToleranceAngleInRadians))
            {
                angleTrimOffset = (float)(adjacentSideLength * Math.Tan(Math.Abs(angle)));
            }

            return angleTrimOffset;
        }

        /// <summary>
        /// Convert an IOutputCuttingMember to a BTLPartUID using the assembly type and
        /// position transformations.
        /// </summary>
        /// <param name="member">The IOutputCuttingMember.</param>
        /// <param name="assemblyType">The AssemblyType of the assembly the member came from.</param>
        /// <param name="helper">The BTL Helper.</param>
        /// <param name="btlJob">The BTL Job.</param>
        /// <returns>The BTLPartUID generated from the IOutputCuttingMember data.</returns>
        private BTLPartUID ConvertMemberToPartUid(IOutputCuttingMember member, OutputAssemblyType assemblyType, BTLHelpers helper, BTLJob btlJob)
        {
            // Truss and RaftonrIp members are transformed by the helper. Other members are cloned,
            // so computing positions never changes the record used for cuts.
            IOutputMemberRecord memberRecord;
            if (assemblyType == OutputAssemblyType.Truss || assemblyType == OutputAssemblyType.RaftonrIp)
            {
                // transform the truss member
                memberRecord = this._helper.GetTransformTrussRecord(member.MemberRecord);
            }
            else
            {
                memberRecord = member.MemberRecord.Clone() as IOutputMemberRecord;
            }

            // Id keeps the original record id. CuttingRecord is the member after any bottom view
            // conversion, and positions are computed with zero extra offsets.
            return new BTLPartUID
            {
                Id = member.MemberRecord.MemberRecordId,
                Transformations = BTLPosition.GetMemberPositions(
                    memberRecord,
                    assemblyType,
                    helper,
                    btlJob,
                    0.0,
                    0.0,
                    0.0),
                CuttingRecord = member
            };
        }

        /// <summary>
        /// Creates a BTLOutline object with coordinates in the R1 Bottom View Standard orientation.
        /// </summary>
        /// <param name="member">The sheathing member.</param>
        /// <returns>The created BTLOutline.</returns>
        private List<BTLOutline> CreateOutlineForSheathing(IOutputCuttingMember member)
        {
            // Create a base top member poly with no coarse adjustment.
            PolygonN memberTopViewPoly = new PolygonN();
            // The plain length × width rectangle only supplies the reference segment used for
            // mirroring.
            memberTopViewPoly.AddPoint(new FPoint(0, 0));
            memberTopViewPoly.AddPoint(new FPoint(0, (float)member.MemberRecord.Width));
            memberTopViewPoly.AddPoint(new FPoint((float)member.MemberRecord.OverallLength, (float)member.MemberRecord.Width));
            memberTopViewPoly.AddPoint(new FPoint((float)member.MemberRecord.OverallLength, 0));

            LineSeg refSegment = CommonUtils.GetRefSegment(memberTopViewPoly, 0);

            PolygonN outlinePoly = CommonUtils.GetMemberPolygon(member.MemberRecord);
            // Without transformations, a member at angle 0 or π is only mirrored, and any other
            // angle is rotated by -90°. With transformations, the outline is rotated back by its
            // assembly angle and then mirrored.
            if (_helper.Scheme.NoTransformations)
            {
                if ((member.MemberRecord.AssemblyPositionAngle % Math.PI).IsZero(Tolerance.Distance))
                {
                    outlinePoly = BTLHelpers.MirrorY(outlinePoly, refSegment);
                }
                else
                {
                    outlinePoly = CommonUtils.GetRotatedPolygon(outlinePoly, -(Math.PI / 2));
                }
            }
            else
            {
                outlinePoly = CommonUtils.GetRotatedPolygon(outlinePoly, -member.MemberRecord.AssemblyPositionAngle);
                outlinePoly = BTLHelpers.MirrorY(outlinePoly, refSegment);
            }

            var outlineLeft = outlinePoly.Left();
            var outlineBottom = outlinePoly.Bottom();
            // The outline is moved so its left and bottom edges sit on the origin, and then made
            // clockwise.
            outlinePoly = outlinePoly.Translation((float)-outlineLeft, (float)-outlineBottom);
            outlinePoly = CommonUtils.MakeClockwise(outlinePoly);

            return BTLOutline.CreatePolygonOutline(outlinePoly, 0.0, false);
        }

        /// <summary>
        /// Reports the first receptacle side that overlaps an edge of the member. Distance is
        /// measured along the member's longest side from its start. Width is the full length of
        /// that receptacle side. isLeft is true when the receptacle centre is not left of a line
        /// through the member centre parallel to the longest side.
        /// </summary>
        private bool IsMemberIntersectReceptacle(IOutputMemberRecord memberRecord, IOutputAssemblyObstructionRecord receptacle, out double distance, out double width, out bool isLeft)
        {
            distance = 0;
            width = 0;
            isLeft = false;

            var memberPolygon = memberRecord.GetMemberPolygon();
            var receptacleBound = this.GetReceptacleBound(receptacle);

            var intersectingLine = GetMembersIntersectionSegment(memberPolygon, receptacleBound);
            if (intersectingLine != null) // intersecting
            {
                distance = GetRelativeDistance(memberPolygon, intersectingLine);
                width = intersectingLine.Length();

                // Get side
                var memberCenter = memberPolygon.Centre();
                var lineSeg = memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide()).ParallelPoint(memberCenter);
                lineSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
                var receptacleCenter = receptacleBound.Centre();

                isLeft = !lineSeg.IsLeft(receptacleCenter);

                return true;
            }

            return false;
        }

        private PolygonN GetReceptacleBound(IOutputAssemblyObstructionRecord receptacle)
        {
            var bound = new PolygonN();

            // A circle stores its centre in the first point and its radius in the second point's
            // X. For example, centre (10, 20) with radius 2 gives the square with corners (8, 18),
            // (8, 22), (12, 22) and (12, 18).
            if (receptacle.Shape == ObstructionShape.Circle) // Radius
            {
                // First point is the Centre [0]
                // second point is the Radius [1]
                var centreInInches = receptacle.Polygon.ElementAt(0);
                var radius = receptacle.Polygon.ElementAt(1).X;

                bound.AddPoint(new FPoint((float)(centreInInches.X - radius), (float)(centreInInches.Y - radius)));
                bound.AddPoint(new FPoint((float)(centreInInches.X - radius), (float)(centreInInches.Y + radius)));
                bound.AddPoint(new FPoint((float)(centreInInches.X + radius), (float)(centreInInches.Y + radius)));
                bound.AddPoint(new FPoint((float)(centreInInches.X + radius), (float)(centreInInches.Y - radius)));
            }
            else // Points
            {
                // Any other shape uses its own points as the bound, in their stored order.
                foreach (var point in receptacle.Polygon)
                {
                    bound.AddPoint(new FPoint((float)point.X, (float)point.Y));
                }
            }

            return bound;
        }

        public static LineSeg GetMembersIntersectionSegment(PolygonN polygonToMark, PolygonN piecePolygon)
        {
            // The sides of the second polygon are tested against the edges of the first, and the
            // first overlapping side wins. It is oriented from lower left to upper right, so
            // distance and width are measured the same way for every receptacle.
            foreach (var ls in piecePolygon.Sides)
            {
                if (polygonToMark.IsLineSegmentOverlappingPolygonEdge(ls, Tolerance.Distance))
                {
                    ls.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
                    return ls;
                }
            }

            return null;
        }

        public static double GetRelativeDistance(PolygonN memberElevPoly, LineSeg intersectLine)
        {
            // Distance is measured along the longest side of the member. When that side does not
            // meet the line, the line's start point is projected perpendicularly onto the side
            // instead.
            var desiriedSeg = memberElevPoly.Side(memberElevPoly.iIndexStartOfLongestSide());
            desiriedSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);

            FPoint intersectionPoint;
            if (desiriedSeg.Intersect(intersectLine, out intersectionPoint, false))
            {
                return desiriedSeg.StartPoint.Distance(intersectionPoint);
            }

            var pointOnLine = desiriedSeg.PerpPoint(intersectLine.StartPoint);
            return desiriedSeg.StartPoint.Distance(pointOnLine);
        }

        /// <summary>
        /// Get receptacle data formatted
        /// </summary>
        /// <param name="receptacleLabel">The receptacle label format should be = Receptacle: Wall Face: Material: Stud Marking Text</param>
        /// <param name="wallFace">The receptcale wall face (wall face)</param>
        /// <param name="material">The receptcale material (wall material)</param>
        /// <param name="studMarkingText">The receptcale material (marking string if the member is a stud)</param>
        private void GetReceptacleData(string receptacleLabel, out char wallFace, out string material, out string studMarkingText)
        {
            // A label that splits into fewer than 4 pieces gives a blank face and empty strings.
            // The second piece must contain at least one non-blank character, because its first
            // character becomes the face.
            var data = receptacleLabel.Split(new char[] { '-' });
            if (data.Length < 4)
            {
                wallFace = ' ';
                material = string.Empty;
                studMarkingText = string.Empty;
                return;
            }

            wallFace = data[1].Trim().ElementAt(0);
            material = data[2].Trim();
            studMarkingText = data[3].Trim();
        }

        private string GetOpeningMarkText(
            IOutputWallOpeningRecord openingRecord,
            PartDefinition partDefinition)
        {
            // The marking symbol wins, then the part definition label, then the opening's own
            // name.
            if (!string.IsNullOrEmpty(partDefinition.MarkingSymbol))
            {
                return partDefinition.MarkingSymbol;
            }
            else if (!string.IsNullOrEmpty(partDefinition.Label))
            {
                return partDefinition.Label;
            }

            return openingRecord.NameExternal;
        }

        private void UpdateAvailableSpace(
            Dictionary<double, double> availableSpaces,
            double usedSpaceStart,
            double newSpaceStart,
            double newSpaceEnd)
        {
            // Removes the span that starts at usedSpaceStart. If the used length equals the span
            // length, nothing is added back. Otherwise the non-zero pieces before and after the
            // used region are added. For example, span [1080, 3000] with a mark at 1500 of width
            // 60 leaves [1080, 1500] and [1560, 3000].
            double previousSpaceEnd = availableSpaces[usedSpaceStart];
            availableSpaces.Remove(usedSpaceStart);
            if (NumericComparisonHelper.IsEqual(
                previousSpaceEnd - usedSpaceStart,
                newSpaceEnd - newSpaceStart,
                Tolerance.Distance))
            {
                return;
            }

            if (NumericComparisonHelper.IsNotZero(
                newSpaceStart - usedSpaceStart,
                Tolerance.Distance))
            {
                availableSpaces.Add(usedSpaceStart, newSpaceStart);
            }

            if (NumericComparisonHelper.IsNotZero(
                previousSpaceEnd - newSpaceEnd,
                Tolerance.Distance))
            {
                availableSpaces.Add(newSpaceEnd, previousSpaceEnd);
            }
        }

        private void PopulateOpeningMarks(
            IOutputMemberRecord plateMember,
            IOutputWallPanelRecord panelRecord,
            PartDefinition partDefinition,
            Dictionary<double, double> availabelSpaces,
            BTLPart newPart,
            BTLJob btlJob,
            bool isFlipMarkings = false)
        {
            // Places each tier-one opening's mark text in a free span of the plate. Marks are
            // placed in list order, and each one consumes space, so later openings may move or be
            // skipped.
            foreach (var openingRecord in panelRecord.GetWallTierOneComponentList().OfType<IOutputWallOpeningRecord>())
            {
                string markText = this.GetOpeningMarkText(openingRecord, partDefinition);
                var width = markText.Length * MARKING_LABEL_CHAR_WIDTH;
                // This offset centres one marking character band within the plate thickness. For
                // example, thickness 140 and character width 20.5 give 59.75.
                var height = (((IHasPieceMaterial)plateMember).Thickness - MARKING_LABEL_CHAR_WIDTH) / 2;
                var outputAssemblyRecordLocationLeft = openingRecord.LocationLeft;
                var outputAssemblyRecordLocationRight = openingRecord.LocationRight;
                // Flipping mirrors the opening along the plate. On a 3000 plate, an opening at
                // 500–1400 becomes 1600–2500.
                if (isFlipMarkings)
                {
                    outputAssemblyRecordLocationLeft = plateMember.OverallLength - openingRecord.LocationRight;
                    outputAssemblyRecordLocationRight = plateMember.OverallLength - openingRecord.LocationLeft;
                }

                var center = (outputAssemblyRecordLocationLeft + outputAssemblyRecordLocationRight) / 2;
                double distance;
                // The first span that strictly contains the opening centre and is at least as wide
                // as the text. default(KeyValuePair) is (0, 0), which can never be wide enough, so
                // it cannot be mistaken for a real match.
                var availableSpace = availabelSpaces.FirstOrDefault(
                    s => NumericComparisonHelper.IsBetween(
                        center,
                        s.Key,
                        s.Value,
                        Tolerance.Distance)
                    && NumericComparisonHelper.IsGreaterThanOrEqual(
                        s.Value - s.Key,
                        width,
                        Tolerance.Distance));
                if (!availableSpace.Equals(default(KeyValuePair<double, double>)))
                {
                    // The text starts at the centre when there is room to the span's end.
                    // Otherwise it is centred in the span.
                    if (NumericComparisonHelper.IsGreaterThanOrEqual(availableSpace.Value - center, width, Tolerance.Distance))
                    {
                        distance = center;
                    }
                    else
                    {
                        distance = ((availableSpace.Value + availableSpace.Key) / 2) - (width / 2);
                    }

                    this.UpdateAvailableSpace(availabelSpaces, availableSpace.Key, distance, distance + width);
                }
                else
                {
                    // The fallback picks the wide-enough span whose start is closest to the
                    // centre. If none exists, this opening gets no mark.
                    var nearestSpace = availabelSpaces.Where(s => NumericComparisonHelper.IsGreaterThanOrEqual(s.Value - s.Key, width, Tolerance.Distance))
                        .OrderBy(s => Math.Abs(s.Key - center))
                        .FirstOrDefault();

                    if (availableSpace.Equals(nearestSpace))
                    {
                        continue;
                    }

                    distance = ((nearestSpace.Value + nearestSpace.Key) / 2) - (width / 2);
                    this.UpdateAvailableSpace(availabelSpaces, nearestSpace.Key, distance, distance + width);
                }

                newPart.Processings.Add(this.CreateProcessingMarkingLadderAndOpening(distance, btlJob, markText, height));
            }
        }

        private void PopulateLadderMarks(
            IOutputMemberRecord plateMember,
            IOutputWallPanelRecord panelRecord,
            PartDefinition partDefinition,
            Dictionary<double, double> availabelSpaces,
            BTLPart newPart,
            BTLJob btlJob,
            List<BTLAssemblyPrintMark> assemblyPrintMarks,
            bool isFlipMarkings = false)
        {
            // Places the ladder print marks exactly as PopulateOpeningMarks places opening marks,
            // drawing on the same span dictionary, so openings placed earlier take priority.
            foreach (var ladder in assemblyPrintMarks)
            {
                var markText = ladder.MarkText;
                var width = markText.Length * MARKING_LABEL_CHAR_WIDTH;
                var height = (((IHasPieceMaterial)plateMember).Thickness - MARKING_LABEL_CHAR_WIDTH) / 2;
                var outputAssemblyRecordLocationLeft = ladder.LocationLeft;
                var outputAssemblyRecordLocationRight = ladder.LocationRight;
                if (isFlipMarkings)
                {
                    outputAssemblyRecordLocationLeft = plateMember.OverallLength - ladder.LocationRight;
                    outputAssemblyRecordLocationRight = plateMember.OverallLength - ladder.LocationLeft;
                }

                var center = (outputAssemblyRecordLocationLeft + outputAssemblyRecordLocationRight) / 2;
                double distance;
                var availableSpace = availabelSpaces.FirstOrDefault(
                    s => NumericComparisonHelper.IsBetween(
                        center,
                        s.Key,
                        s.Value,
                        Tolerance.Distance)
                    && NumericComparisonHelper.IsGreaterThanOrEqual(
                        s.Value - s.Key,
                        width,
                        Tolerance.Distance));
                if (!availableSpace.Equals(default(KeyValuePair<double, double>)))
                {
                    if (NumericComparisonHelper.IsGreaterThanOrEqual(availableSpace.Value - center, width, Tolerance.Distance))
                    {
                        distance = center;
                    }
                    else
                    {
                        distance = ((availableSpace.Value + availableSpace.Key) / 2) - (width / 2);
                    }

                    this.UpdateAvailableSpace(availabelSpaces, availableSpace.Key, distance, distance + width);
                }
                else
                {
                    var nearestSpace = availabelSpaces.Where(s => NumericComparisonHelper.IsGreaterThanOrEqual(s.Value - s.Key, width, Tolerance.Distance))
                        .OrderBy(s => Math.Abs(s.Key - center))
                        .FirstOrDefault();

                    if (availableSpace.Equals(nearestSpace))
                    {
                        continue;
                    }

                    distance = ((nearestSpace.Value + nearestSpace.Key) / 2) - (width / 2);
                    this.UpdateAvailableSpace(availabelSpaces, nearestSpace.Key, distance, distance + width);
                }

                newPart.Processings.Add(this.CreateProcessingMarkingLadderAndOpening(distance, btlJob, markText, height));
            }
        }

        private string GetLadderType(IOutputAssemblyRecord ladderRecord, IOutputWallPanelRecord panelRecord)
        {
            // Only LvlBase members define the ladder. A ladder with none gets an empty type.
            var ladderMemberList = ladderRecord.GetAssemblyAllMemberList().Where(m => m.MemberType == OutputMemberType.LvlBase);
            if (!ladderMemberList.Any())
            {
                return string.Empty;
            }

            var ladderMemberMinZ = ladderMemberList.Min(m => MemberUtils.GetMemberMinZ(m));
            var ladderMemberMaxZ = ladderMemberList.Max(m => MemberUtils.GetMemberMaxZ(m)) - ladderMemberMinZ;
            var ladderMemberFirst = ladderMemberList.First();
            // A ladder whose Z extent equals the panel thickness, for example 0–140 in a 140
            // panel, is "BTH" when its first member is flat and "EDG" otherwise.
            if (NumericComparisonHelper.IsEqual(ladderMemberMaxZ, panelRecord.Thickness, Tolerance.Distance))
            {
                return CommonUtils.IsFlat(ladderMemberFirst) ? "BTH" : "EDG"; // Flat or Edge
            }

            // Verifying if the ladder is in an UP location
            var plateMembers = panelRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(this._helper.WallTopOrBottomPlates));
            if (!plateMembers.Any())
            {
                return string.Empty;
            }

            var plateMemberMinZ = plateMembers.Min(p => MemberUtils.GetMemberMinZ(p));
            // Otherwise the ladder is "DN" when its lowest Z matches the plates' lowest Z and "UP"
            // when it does not. A panel with no plates gives an empty type.
            if (NumericComparisonHelper.IsEqual(ladderMemberMinZ, plateMemberMinZ, Tolerance.Distance))
            {
                return "DN"; // Down
            }
            else
            {
                return "UP"; // Up
            }
        }

        private string GetLadderMarkText(IOutputAssemblyRecord ladderRecord, PartDefinition partDefinition, IOutputWallPanelRecord panelRecord)
        {
            string ladderType = this.GetLadderType(ladderRecord, panelRecord);

            // The type is appended to the symbol, the label or "LD", in that priority, so an up
            // ladder with no symbol or label gives "LDUP".
            if (!string.IsNullOrEmpty(partDefinition.MarkingSymbol))
            {
                return partDefinition.MarkingSymbol + ladderType;
            }
            else if (!string.IsNullOrEmpty(partDefinition.Label))
            {
                return partDefinition.Label + ladderType;
            }

            return "LD" + ladderType;
        }

        private List<BTLAssemblyPrintMark> GetLadderLayoutAssemblyPrintMarks(PartDefinition partDefinition, IOutputWallPanelRecord panelRecord)
        {
            var ladderMarks = new List<BTLAssemblyPrintMark>();

            // LadderLayout components on all tiers become print marks with their left and right
            // locations along the panel.
            foreach (var ladderRecord in panelRecord.GetWallAllTiersComponentList().Where(a => a.AssemblyType == OutputAssemblyType.LadderLayout))
            {
                var markText = GetLadderMarkText(ladderRecord, partDefinition, panelRecord);
                ladderMarks.Add(new BTLAssemblyPrintMark(ladderRecord.NameExternal, markText, ladderRecord.LocationLeft, ladderRecord.LocationRight));
            }

            return ladderMarks;
        }

        private ProductionShared.Driver.ConstructionData.Assemblies.AssemblyStore GetAssemblyStore(string inputPath)
        {
            var assemblystore = new AssemblyStore();
            var mpsMachineFile = new MPSMachineFile();

            // Get the *.mps file, this is the destination assembly file
            var mpsFilePath = CreateFilepath(Path.GetDirectoryName(inputPath), inputPath, "mps", string.Empty);
            if (!File.Exists(mpsFilePath))
            {
                return assemblystore;
            }

            if (mpsMachineFile.Open(
                mpsFilePath,
                ProductionShared.Driver.ConstructionData.MPSRecordFile.FileOpenAction.OpenReadOnly,
                ProductionShared.Driver.ConstructionData.MPSRecordFile.LineType.Lormenix) != 0)
            {
                return assemblystore;
            }

            var mpsFile = new MPSFile();
            if (!mpsFile.ScanMPS(mpsMachineFile))
            {
                mpsMachineFile.Close();
                return assemblystore;
            }

            mpsMachineFile.Close();

            assemblystore.SetFromMPSRecord(mpsFile);
            return assemblystore;
        }

        private CuttingStore GetCuttingStore(string inputPath)
        {
            var cuttingStore = new CuttingStore();

            // Get the *.mcf file
            var mcfFilePath = CreateFilepath(Path.GetDirectoryName(inputPath), inputPath, "mcf", string.Empty);
            if (!File.Exists(mcfFilePath))
            {
                return cuttingStore;
            }

            var mcfMachineFile = new MCFMachineFile();

            if (mcfMachineFile.Open(
                mcfFilePath,
                ProductionShared.Driver.CuttingData.MCFRecordFile.FileOpenAction.OpenReadOnly,
                ProductionShared.Driver.CuttingData.MCFRecordFile.LineType.Lormenix) != 0)
            {
                return cuttingStore;
            }

            var mcfFile = new MCFFile();
            if (!mcfFile.ScanMCF(mcfMachineFile))
            {
                mcfMachineFile.Close();
                return cuttingStore;
            }

            mcfMachineFile.Close();

            if (!cuttingStore.SetFromMCFMemberFile(mcfFile))
            {
                return null;
            }

            return cuttingStore;
        }

        private OutputCuttingMember FromAPACMember(
            CuttingMember cuttingMember,
            ProductionShared.Driver.ConstructionData.Assemblies.AssemblyStore assemblystore)
        {
            // Copies a cutting member into an inch-based output record. Post, Storey and
            // CompoundMember keep their types, and every other type code becomes Plate.
            var outputCuttingMember = new OutputCuttingMember
            {
                OrderRecord = new OutputOrderRecord
                {
                    JobDisplayName = cuttingMember.JobDisplayName,
                },
                JobDisplayName = cuttingMember.JobDisplayName,
                AssemblyType = cuttingMember.AssemblyType.ToString(),
                AssemblyName = cuttingMember.AssemblyName,
                MemberRecord = new OutputMemberRecord
                {
                    MemberRecordId = cuttingMember.UniqueId,
                    NameExternal = cuttingMember.NameExternal,
                    NameInternal = cuttingMember.NameInternal,
                    MemberType = cuttingMember.TypeCode == GeneralUtilities.MemberType.Post ? OutputMemberType.Post :
                        cuttingMember.TypeCode == GeneralUtilities.MemberType.Storey ? OutputMemberType.Storey :
                        cuttingMember.TypeCode == GeneralUtilities.MemberType.CompoundMember ? OutputMemberType.CompoundMember :
                        OutputMemberType.Plate,
                },
                MemberId = cuttingMember.UniqueId,
            };
            var memberRecord = (OutputMemberRecord)outputCuttingMember.MemberRecord;
            memberRecord.MemberTypeDisplayName = memberRecord.MemberType.ToString();
            // The source Height becomes the record's Thickness. All lengths are converted from
            // millimetres to inches.
            memberRecord.Width = this.ToInches(cuttingMember.Width);
            memberRecord.Thickness = this.ToInches(cuttingMember.Height);
            memberRecord.StockLength = this.ToInches(cuttingMember.StockLength);
            memberRecord.Grade = cuttingMember.Grade;
            memberRecord.Species = cuttingMember.Species;
            memberRecord.MaterialName = cuttingMember.MaterialDescription;

            outputCuttingMember.NumberToBeCut = cuttingMember.NumberOfToCut;
            outputCuttingMember.NumberToCutTotal = cuttingMember.TotalNumberOfToCut;
            outputCuttingMember.NumberCutSoFar = cuttingMember.QuantityCut;
            outputCuttingMember.Bow = (int)cuttingMember.Bow;
            outputCuttingMember.PreassemblyName = cuttingMember.PreassemblyName;
            outputCuttingMember.DrawingFileName = cuttingMember.DrawingFileName;
            outputCuttingMember.AllowedFlip = (int)cuttingMember.OptimisationSettings.AllowedFlip;
            outputCuttingMember.OrientationOption = (int)cuttingMember.OrientationOption;

            // Set the jobrecord variables
            var jobRecord = (OutputOrderRecord)outputCuttingMember.OrderRecord;
            jobRecord.ProjectReference = cuttingMember.ProjectReference;
            jobRecord.ProjectName = cuttingMember.ProjectName;
            jobRecord.OrderTransactionReference = cuttingMember.OrderTransactionReference;
            jobRecord.OrderTransactionName = cuttingMember.OrderTransactionName;
            jobRecord.StructureReference = cuttingMember.StructureReference;
            jobRecord.StructureName = cuttingMember.StructureName;
            jobRecord.DeliveryGroup = cuttingMember.DeliveryGroup;
            jobRecord.ProductionGroup = cuttingMember.ProductionGroup;

            outputCuttingMember.Level = cuttingMember.Level;
            outputCuttingMember.Workstation = cuttingMember.Workstation;
            outputCuttingMember.Subtype = cuttingMember.Subtype;

            // Cuts
            var outputCuts = new List<IOutputPieceFeature>();
            memberRecord.PieceFeatures = outputCuts;

            // Calc the number of Cuts and the type of Cuts
            foreach (var mem in cuttingMember.Cuts)
            {
                // Miter is the complement of the cut angle, so a square 90° cut gives 0 and a 60°
                // cut gives 30° (0.5236 rad).
                var cut = new OutputCutFeature
                {
                    Miter = (Math.PI / 2) - mem.Angle.Radians,
                    MiterLength = this.ToInches(mem.Offset),
                    MiterOffset = this.ToInches(mem.Location),
                };

                // This is in imperial inches; the 90 degree is for numerical precision issues, as 90 degrees essentially has no bevel
                if (!NumericComparisonHelper.IsEqual(mem.Angle.Degrees, 90.0, 0.1))
                {
                    // A cut that is not square within 0.1° shifts its offset by the run across the
                    // remaining width. For example, width 89, offset 0 and 45° give 89 mm, or
                    // about 3.504 in.
                    cut.MiterOffset = cut.MiterOffset - this.ToInches((cuttingMember.Width - mem.Offset) / Math.Tan(mem.Angle.Radians));
                }

                cut.Offset = cut.MiterOffset;
                cut.MemberEnd = (int)mem.End;

                // This is in imperial inches; the 90 degree is for numerical precision issues, as 90 degrees essentially has no bevel
                if (!NumericComparisonHelper.IsEqual(mem.BevelAngle.Degrees, 90.0, 0.1))
                {
                    cut.Bevel = mem.BevelAngle.Radians;
                    cut.BevelLength = this.ToInches(mem.BevelOffset);
                    cut.BevelOffset = cut.MiterOffset;
                    if (!NumericComparisonHelper.IsEqual(mem.Angle.Degrees, 90.0, 0.1))
                    {
                        cut.BevelOffset = cut.BevelOffset + this.ToInches((cuttingMember.Width - mem.Offset) / Math.Tan(mem.Angle.Radians));
                    }

                    cut.BevelOffset = cut.BevelOffset - this.ToInches((cuttingMember.Height - mem.BevelOffset) / Math.Tan(mem.BevelAngle.Radians));
                }

                // Cut numbers are 1-based in the source and stored 0-based.
                cut.CutNumber = ((int)mem.CutNumber) - 1;

                // Any end other than End1 is treated as End2, and the per-end cut counts grow to
                // match.
                if (mem.End == MemberEnd.End1)
                {
                    cut.Face = PieceFace.End1;
                    memberRecord.NumberCutsEnd1++;
                }
                else // (mem.End == MemberEnd.End2)
                {
                    cut.Face = PieceFace.End2;
                    memberRecord.NumberCutsEnd2++;
                }

                // For example, member 12 and cut 3 give id 120003. Ids stay unique per member
                // while cut numbers stay below 10000.
                cut.Id = (cuttingMember.UniqueId * 10000) + (int)mem.CutNumber;

                outputCuts.Add(cut);
            }

            // Get the truss member, this is part of a member
            AssemblyMember assemblyMember = this.GetAssemblyMember(cuttingMember, assemblystore);
            var outputPolygon = cuttingMember.MemberRealPolygon;
            // When the assembly member is found, its polygon replaces the cutting polygon for the
            // side views and supplies the assembly angle.
            if (assemblyMember != null)
            {
                outputPolygon = assemblyMember.MemberPolygon;
                memberRecord.AssemblyPositionAngle = this.GetAngleInRasdians(assemblyMember);
            }

            // Birdsmouth
            foreach (var bird in cuttingMember.Birdsmouths)
            {
                // The birdsmouth depth is stretched by the cosine of its angle. At 30° with 39 mm
                // removed (1.535 in), b1 ≈ 1.773 and b3 ≈ 3.071, so the length is about 3.546.
                var p = new OutputBirdsmouth();
                p.Angle = bird.Angle.Radians;
                p.DepthRemaining = this.ToInches(cuttingMember.Width - ((cuttingMember.Width - bird.DepthRemaining) / Math.Cos(p.Angle)));
                var adjustedWidth = this.ToInches(cuttingMember.Width - bird.DepthRemaining);
                var b1 = adjustedWidth / Math.Cos(p.Angle);
                var b3 = adjustedWidth / Math.Cos((Math.PI / 2) - p.Angle);
                p.Length = Math.Sqrt((b3 * b3) + (b1 * b1));
                p.Depth = b1;
                // A positive assembly angle measures the location from the start plus the length.
                // Otherwise it is measured from the far end minus the length.
                if (memberRecord.AssemblyPositionAngle > 0)
                {
                    p.Location = this.ToInches(bird.Location);
                    p.Location += p.Length;
                }
                else
                {
                    p.Location = this.ToInches(cuttingMember.OverallLength - bird.Location);
                    p.Location -= p.Length;
                }

                p.Id = bird.Id;
                p.MatchingId = bird.Id;
                p.MemberEnd = (int)bird.End;
                p.Face = this.GetFace(bird.Face);

                outputCuts.Add(p);
            }

            // Taper Cuts
            foreach (var taper in cuttingMember.TaperCuts)
            {
                var p = new OutputTaperCut();

                p.Location = this.ToInches(taper.Location);
                // With a positive assembly angle the taper location is mirrored from the far end.
                if (memberRecord.AssemblyPositionAngle > 0)
                {
                    p.Location = this.ToInches(cuttingMember.OverallLength) - p.Location;
                }

                p.Angle = taper.Angle.Radians;
                p.Width = this.ToInches(cuttingMember.Width - taper.DepthRemaining);
                p.DepthRemaining = this.ToInches(cuttingMember.Width - ((cuttingMember.Width - taper.DepthRemaining) / Math.Cos(p.Angle)));
                p.Id = taper.Id;
                p.MatchingId = taper.Id;
                p.MemberEnd = (int)taper.End;
                p.Face = this.GetFace(taper.Face);
                // TaperCutDepth holds the depth of the last taper processed.
                memberRecord.TaperCutDepth = this.ToInches(cuttingMember.Width - taper.DepthRemaining);
                outputCuts.Add(p);
            }

            // Points
            var points = new List<Point2>();
            memberRecord.Points = points;

            // Show the outline of the pieces
            foreach (var line in cuttingMember.MemberRealPolygon)
            {
                // Points take the start of each edge of the member's own polygon, in inches.
                points.Add(new Point2(this.ToInches(line.StartPoint.X), this.ToInches(line.StartPoint.Y)));
            }

            var sideViews = new List<ISideView>();
            memberRecord.SideViews = sideViews;

            // Workout the position of the cuts
            var sideViewFace0 = new OutputSideView();
            sideViews.Add(sideViewFace0);
            var pointsFace0 = new List<Point2>();

            // Show the outline of the pieces
            foreach (var line in outputPolygon)
            {
                pointsFace0.Add(new Point2(this.ToInches(line.StartPoint.X), this.ToInches(line.StartPoint.Y)));
            }

            sideViewFace0.PointList = pointsFace0;
            sideViewFace0.Face = 0;

            // Face 1 is built from face 0 through the OutputSideView constructor and uses the same
            // outline.
            var sideViewFace1 = new OutputSideView(sideViewFace0);
            sideViewFace1.Face = 1;

            sideViews.Add(sideViewFace1);
            memberRecord.NominalLength = this.ToInches(cuttingMember.OverallLength);
            memberRecord.OverallLength = this.ToInches(cuttingMember.OverallLength);
            return outputCuttingMember;
        }

        /// <summary>
        /// Top and Bottom map to Side1 and Side2, Front and Back to Face1 and Face2, and Left and
        /// Right to End1 and End2. Any other face gives None.
        /// </summary>
        private PieceFace GetFace(Face face)
        {
            if (face == Face.Top)
            {
                return PieceFace.Side1;
            }

            if (face == Face.Bottom)
            {
                return PieceFace.Side2;
            }

            if (face == Face.Front)
            {
                return PieceFace.Face1;
            }

            if (face == Face.Back)
            {
                return PieceFace.Face2;
            }

            if (face == Face.Left)
            {
                return PieceFace.End1;
            }

            if (face == Face.Right)
            {
                return PieceFace.End2;
            }

            return PieceFace.None;
        }

        private double GetAngleInRasdians(AssemblyMember member)
        {
            // Snaps the approximate angle to the closest edge angle in the polygon. The
            // float.MaxValue start means the first edge is always taken, and the approximate angle
            // is returned when the polygon has no edges.
            var rads = member.ApproximateAngle.Radians;

            // Update any off configurations due to rounding
            double error = float.MaxValue;
            foreach (var line in member.MemberPolygon)
            {
                if (Math.Abs(line.Angle.Radians - member.ApproximateAngle.Radians) < error)
                {
                    error = Math.Abs(line.Angle.Radians - member.ApproximateAngle.Radians);
                    rads = line.Angle.Radians;
                }
            }

            return rads;
        }

        private double ToInches(double mm)
        {
            // For example, 89 mm gives about 3.504 in.
            return mm / 25.4; // millimeters * (1 inch/ 25.4 millimeters) = inches
        }

        private AssemblyMember GetAssemblyMember(CuttingMember member, AssemblyStore assemblyStore)
        {
            // get the first truss with this assembly name
            foreach (var assembly in assemblyStore.TrussPanelAssemblies)
            {
                // Assemblies are matched on NameExternal and members on NameInternal. If the first
                // matching assembly has no matching member, later assemblies with the same name
                // are checked.
                if (member.AssemblyName == assembly.NameExternal)
                {
                    // Get each assembly member till we get the first matching member in the assembly
                    // There could be many combinations of assembly plus internal member names
                    foreach (var assemblyMember in assembly.ElevationMembers)
                    {
                        if (member.NameInternal == assemblyMember.NameInternal)
                        {
                            return assemblyMember;
                        }
                    }
                }
            }

            return null;
        }

        private OutputAssemblyRecord FromAPACAssembly(ProductionShared.Driver.ConstructionData.Assemblies.Assembly assembly)
        {
            OutputAssemblyRecord panel;
            // Truss assemblies become truss records of type RaftonrIp, Panel assemblies become
            // wall panels, and any other type becomes a truss record of type Truss.
            if (assembly.TrussPanelType == GeneralUtilities.AssemblyType.Truss)
            {
                panel = new OutputTrussRecord();
                panel.AssemblyType = OutputAssemblyType.RaftonrIp;
            }
            else if (assembly.TrussPanelType == GeneralUtilities.AssemblyType.Panel)
            {
                panel = new OutputWallPanelRecord();
                panel.AssemblyType = OutputAssemblyType.WallPanel;
            }
            else
            {
                panel = new OutputTrussRecord();
                panel.AssemblyType = OutputAssemblyType.Truss;
            }

            panel.NameExternal = assembly.NameExternal;

            // order reference details
            var panelOrderRecord = new OutputOrderRecord
            {
                JobDisplayName = assembly.JobName,
            };
            panel.OrderRecord = panelOrderRecord;

            // Panel level information
            panel.NumberToBeMade = assembly.NumberToBeMade;
            panel.NumberOfMade = assembly.NumberOfMade;
            panel.NumberOfPlies = assembly.NumberOfPlies;

            panel.Span = this.ToInches(assembly.Span);
            panel.Height = this.ToInches(assembly.Height);
            panel.Weight = this.ToInches(assembly.Weight);

            var memberList = new List<OutputMemberRecord>();
            panel.MemberList = memberList;
            foreach (var member in assembly.ElevationMembers)
            {
                var memberRecord = new OutputMemberRecord();

                // Show the outline of the pieces
                var memberPoints = new List<Point2>();
                memberRecord.Points = memberPoints;
                foreach (var line in member.MemberPolygon)
                {
                    memberPoints.Add(new Point2(this.ToInches(line.StartPoint.X), this.ToInches(line.StartPoint.Y)));
                }

                memberRecord.NominalLength = this.ToInches(member.OverallLength);
                memberRecord.OverallLength = this.ToInches(member.OverallLength);
                memberRecord.NameExternal = member.NameExternal;
                memberRecord.NameInternal = member.NameInternal;

                // calculate the member type
                memberRecord.MemberType = member.TypeCode == GeneralUtilities.MemberType.Post ? OutputMemberType.Post :
                    member.TypeCode == GeneralUtilities.MemberType.Storey ? OutputMemberType.Storey :
                    member.TypeCode == GeneralUtilities.MemberType.CompoundMember ? OutputMemberType.CompoundMember :
                    OutputMemberType.Plate;
                memberList.Add(memberRecord);
            }

            return panel;
        }

        private static string CreateFilepath(string filepath, string fileName, string fileExtension, string fileSuffix)
        {
            var sb = new StringBuilder();
            // Joins the directory, the name without its extension, an optional suffix and the
            // extension with a backslash. A null, empty or single-space suffix is left out, so
            // "job.xyz" with "mcf" becomes "<dir>\job.mcf".
            return (fileSuffix != null && fileSuffix.Length > 0 && fileSuffix != " ") ? sb.AppendFormat(CultureInfo.CurrentCulture, "{0}\\{1}{2}.{3}", filepath, Path.GetFileNameWithoutExtension(fileName), fileSuffix, fileExtension).ToString() : sb.AppendFormat(CultureInfo.CurrentCulture, "{0}\\{1}.{2}", filepath, Path.GetFileNameWithoutExtension(fileName), fileExtension).ToString();
        }
    }
}
