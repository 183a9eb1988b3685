/*
 * Turns assembly transfer data into CDT panel files for walls or floors, returned as in-memory
 * output streams rather than written to disk. CreateOutput checks the license and lets
 * CDTValidator parse the configuration into a scheme and product type. It then builds panel
 * objects, gives each a full path under the output file's directory, and serializes each through
 * one shared CDTWriter. It adds WPS name lists and, for walls, optional stack and queue files or a
 * JSON processing file, plus a multi-wall pick list. Panel constructors report into the shared
 * validator, and a failed panel is skipped after its ConvertResult is reset to Success.
 */
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.OutputSecurity;
using LormeNix.ProductionShared.OutputSecurity.Enums;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.ReportEntities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using LormeNix.Production.Output.Enums;

namespace LormeNix.Production.Output.CDT
{
    /// <summary>
    /// Writes out CDT files for the CDT format.
    /// </summary>
    public partial class OutputGenerator : IOutputWriter
    {
        #region Public properties
        /// <summary>
        /// The name
        /// </summary>
        public const string OutputFormatCDTWallPanel = "CDT_WallPanel";

        /// <summary>
        /// The name
        /// </summary>
        public const string OutputFormatCDTFloorPanel = "CDT_FloorPanel";

        /// <summary>
        /// The wp extension
        /// </summary>
        private const string WPS_EXTENSION = ".WPS";

        /// <summary>
        /// The CDT extension
        /// </summary>
        private const string FILE_EXTENSION = ".CDT";

        /// <summary>
        /// Project Queue File Name (no extension, extension added by method used to create result stream)
        /// </summary>
        private const string PROJECT_QUEUE = "ProjectQueue";

        /// <summary>
        /// Processing Info File Name (no extension, extension added by method used to create result stream)
        /// </summary>
        private const string PROJECT_PROCESS_INFO = "ProjectProcessInfo";

        #endregion Public properties

        #region Private fields

        /// <summary>
        /// Design units used for the PlugInOutput instance.
        /// </summary>
        private DesignUnits _designUnits;

        #endregion Private fields

        #region Methods

        #region IOutputWriter Members

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        public string Name
        {
            get { return "EvsaDex"; }
        }

        /// <summary>
        /// Gets the category of the plugin.
        /// </summary>
        public ProductionShared.PluginCommon.PluginCategory Category
        {
            get { return PluginCategory.Output; }
        }

        /// <summary>
        /// Gets the major version of the plugin.
        /// </summary>
        public string MajorVersion
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get { return "LormeNix Production Output EvsaDex"; }
        }

        /// <summary>
        /// Gets the type of the plugin.
        /// </summary>
        public string Type
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Name of the file containing plugin.
        /// </summary>
        public string FileName
        {
            get { return "LormeNix.Production.Output.EvsaDex.dll"; }
        }

        /// <summary>
        /// Gets the plugin's icon as an image.
        /// </summary>
        public string Icon
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Lazily yields the wall format name, then the floor format name.
        /// </summary>
        public IEnumerable<string> SupportedFormats 
        {
            get
            {
                yield return OutputFormatCDTWallPanel;
                yield return OutputFormatCDTFloorPanel;
            }
        }

        /// <summary>
        /// Sets the design units used for the plugin instance.
        /// </summary>
        public DesignUnits DesignUnits
        {
            // Besides storing the units, pushes them into OutputUnits.Instance and Tolerance,
            // which are shared beyond this object, so the change reaches code that reads those
            // rather than this field.
            set
            {
                this._designUnits = value;

                OutputUnits.Instance.SetUnits(value);
                Tolerance.InitializeUnits(value);
            }
        }

        /// <summary>
        /// Re-evaluated on every access, so each CreateOutput call checks the license again.
        /// </summary>
        public bool IsLicensed => SecurityChecker.ValidateApplicationLicense(OutputLicense.Default);

        #endregion IOutputWriter Members

        /// <summary>
        /// Generates output structured as OutputResultStream object.
        /// </summary>
        /// <param name="requestedOutputFormat">Requested format.</param>
        /// <param name="configurationValues">The configuration values.</param>
        /// <param name="assemblyTransferData">The assembly data.</param>
        /// <returns>Output result as byte array and file name.</returns>
        public OutputResult CreateOutput(string requestedOutputFormat, Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData)
        {
            // An unlicensed caller gets InsufficientPermissions with an empty exception list
            // before any configuration is read or any file is produced.
            if (!this.IsLicensed)
                return new OutputResult(ConvertResult.InsufficientPermissions, new List<Exception>());

            CDTValidator validator = new CDTValidator();

            CDTScheme scheme;
            CDTProductType productType;
            // On failure the validator already holds the reason, so its own result is returned and
            // nothing is generated.
            if (!validator.ValidateInputAndParseConfiguration(configurationValues, assemblyTransferData, requestedOutputFormat, out scheme, out productType))
                return validator.GetOutputResult();
            
            string fileExtension = FILE_EXTENSION;
            
            // A postfix goes between name and extension with a hyphen: postfix "A" turns ".CDT"
            // into "-A.CDT", so panel file "W1" becomes "W1-A.CDT".
            if (!String.IsNullOrEmpty(scheme.FilePostfix))
                fileExtension = "-" + scheme.FilePostfix + FILE_EXTENSION;

            // All output paths are built under the directory of OutputFile, not under the current
            // directory.
            string inputJobFilePath = Path.GetDirectoryName(assemblyTransferData.OutputFile);
            
            /* List to hold all panels */
            List<string> panelNameList = new List<string>();
            List<CDTPanel> panelList = new List<CDTPanel>();
            // Stays null unless the wall branch builds a pick list, and is added to the results
            // only at the end.
            OutputResultStream multiwallPickListFile = null;
            /* Map for processing info file */
            var outputByLevelFileMap = new Dictionary<string, List<string>>();

            if (productType == CDTProductType.Wall)
            {
                /* Wall Panel Generation */
                IEnumerable<IOutputWallPanelRecord> wallPanelRecords = assemblyTransferData.GetWallPanelRecords();

                List<CDTWallPanel> multiWallPanelList;
                // GetWallPanels also returns, through its out parameter, the panels used for the
                // multi-wall pick list.
                List<CDTWallPanel> wallPanels = GetWallPanels(wallPanelRecords, assemblyTransferData.DesignSoftware, validator, scheme, out multiWallPanelList);

                if (scheme.IsCreateMultiwallPickList && multiWallPanelList != null && multiWallPanelList.Any())
                {
                    multiwallPickListFile = CDTHelper.GetMultiwallPickListFile(multiWallPanelList, inputJobFilePath, assemblyTransferData.JobId);
                }

                // Panels are grouped by their bare Filename so that names shared by several panels
                // can be made unique before full paths are built.
                foreach (var wallPanelGroup in wallPanels.GroupBy(p => p.Filename))
                {
                    // A unique name keeps its plain form; with bundle subfolders, panel "W1" in
                    // bundle "B2" becomes dir\B2\W1.CDT.
                    if (wallPanelGroup.Count() == 1)
                    {
                        var wallPanel = wallPanelGroup.First();
                        panelNameList.Add(wallPanel.NameExternal);
                        string file = string.Empty;
                        if (scheme.IsCreateBundleSubfolder)
                        {
                            file = Path.Combine(inputJobFilePath, wallPanel.BundleName, wallPanel.Filename + fileExtension);
                        }
                        else
                        {
                            file = Path.Combine(inputJobFilePath, wallPanel.Filename + fileExtension);
                        }

                        // Filename is overwritten with the full path, which the output stream name
                        // and the stack and processing files read directly later.
                        wallPanel.Filename = file;
                        panelList.Add(wallPanel);
                    }
                    else
                    {
                        // Clashing names get a 1-based counter in group order, so two panels named
                        // "W1" become "W1-1.CDT" and "W1-2.CDT".
                        var i = 1;
                        foreach (var wallPanel in wallPanelGroup)
                        {
                            panelNameList.Add(wallPanel.NameExternal);
                            string file = string.Empty;
                            if (scheme.IsCreateBundleSubfolder)
                            {
                                file = Path.Combine(inputJobFilePath, wallPanel.BundleName, $"{wallPanel.Filename}-{i}{fileExtension}");
                            }
                            else
                            {
                                file = Path.Combine(inputJobFilePath, $"{wallPanel.Filename}-{i}{fileExtension}");
                            }

                            i++;

                            wallPanel.Filename = file;
                            panelList.Add(wallPanel);
                        }
                    }
                }
            }
            else if (productType == CDTProductType.Floor)
            {
                /* Floor Panel Generation */
                IEnumerable<IOutputFloorPanelRecord> floorPanelRecords = assemblyTransferData.GetFloorPanelRecords();
                foreach (IOutputFloorPanelRecord panelRecord in floorPanelRecords)
                {
                    // Only records of type HeaderBlocks become floor panels; every other floor
                    // record is ignored.
                    if (panelRecord.AssemblyType != OutputAssemblyType.HeaderBlocks)
                    {
                        continue;
                    }
                    
                    CDTFloorPanel panel = new CDTFloorPanel(panelRecord, scheme, validator, assemblyTransferData.DesignSoftware);

                    // The constructor reports problems through the shared validator; resetting it
                    // to Success drops only this panel, so later panels are not judged by its
                    // failure.
                    if (validator.ConvertResult != ConvertResult.Success)
                    {
                        validator.ConvertResult = ConvertResult.Success;
                        continue;
                    }

                    // By level, each file goes into a subfolder named after the record's Level,
                    // and names are collected per level for per-level WPS files instead of into
                    // panelNameList.
                    if (scheme.IsOutputByLevel)
                    {
                        panel.Filename = Path.Combine(inputJobFilePath,
                            panelRecord.Level, $"{panelRecord.NameExternal}{fileExtension}");
                        
                        if (!outputByLevelFileMap.ContainsKey(panelRecord.Level))
                        {
                            outputByLevelFileMap.Add(panelRecord.Level, new List<string>() { panelRecord.NameExternal });
                        }
                        else
                        {
                            outputByLevelFileMap[panelRecord.Level].Add(panelRecord.NameExternal);
                        }
                        
                    }
                    else
                    {
                        panel.Filename = Path.Combine(inputJobFilePath,
                            $"{panelRecord.NameExternal}{fileExtension}");
                        panelNameList.Add(panelRecord.NameExternal);
                    }

                    panelList.Add(panel);
                }
            }

            /* Populate List of output result streams, one per panel  */
            List<OutputResultStream> files = new List<OutputResultStream>();

            /* Instanciate writer for <Panels> */
            CDTWriter cdtWriter = new CDTWriter(scheme.Version, scheme.IsIncludeDecimals);
            // One writer is reused for every panel, so the Clear after each write keeps one
            // panel's text out of the next file.
            foreach (CDTPanel panel in panelList)
            {
                OutputResultStream file = new OutputResultStream();
                file.FileName = panel.Filename;
                file.GeneratedOutput = this.WriteFileToBytes(panel, cdtWriter);
                files.Add(file);

                cdtWriter.Clear();
            }

            // Floor output by level gets one WPS per level, stored in that level's folder under
            // the output file's name; every other case gets a single WPS listing panelNameList
            // next to OutputFile.
            if (productType != CDTProductType.Wall && scheme.IsOutputByLevel)
            {
                foreach (var picklist in outputByLevelFileMap)
                {
                    var fileInfo = new FileInfo(assemblyTransferData.OutputFile);
                    // For OutputFile "C:\job\run" and level "L2" this gives "C:\job\L2\run", to
                    // which GetWPSFile appends the extension.
                    var wpsFile = Path.Combine(inputJobFilePath, picklist.Key, fileInfo.Name);
                    files.Add(GetWPSFile(picklist.Value, wpsFile, scheme));
                }
            }
            else
            {
                files.Add(GetWPSFile(panelNameList, assemblyTransferData.OutputFile, scheme));
            }

            /* Generate processing info files */
            if (scheme.IsCreateProcessingFile && productType == CDTProductType.Wall)
            {
                var stackGroupDictionary = new Dictionary<string, List<string>>();

                // Each bundle maps to its panels' full paths, ordered by BundleRow and then
                // BundlePosition, which is the order the stack and processing files record.
                foreach (var group in panelList.GroupBy(p => p.BundleName))
                {
                    stackGroupDictionary.Add(group.Key, group.OrderBy(p => p.BundleRow)
                        .ThenBy(p => p.BundlePosition).Select(g => g.Filename).ToList());
                }

                // V4 writes one .stk per bundle plus a ProjectQueue.que naming them; V5 writes a
                // single ProjectProcessInfo.json; any other version writes no processing file.
                if (scheme.Version == CDTVersion.V4)
                {
                    var stackFileNames = new List<string>();
                    
                    foreach (var kvp in stackGroupDictionary)
                    {
                        var stackFile = WriteStackFile(kvp.Key, inputJobFilePath, kvp.Value);
                        files.Add(stackFile);
                        stackFileNames.Add(stackFile.FileName);
                    }

                    files.Add(WriteQueueFile(inputJobFilePath, stackFileNames));
                }
                else if (scheme.Version == CDTVersion.V5)
                {
                    files.Add(WriteProcessingInfoFiles(inputJobFilePath, stackGroupDictionary));
                }
            }

            if (scheme.IsCreateMultiwallPickList && multiwallPickListFile != null)
            {
                files.Add(multiwallPickListFile);
            }

            // The validator's multi-result carries the warnings gathered while panels were built
            // or skipped, and the generated files are attached to it.
            OutputMultiResult outputResult = validator.GetOutputMultiResult();

            outputResult.GeneratedOutputs = files;

            return outputResult;
        }

        /// <summary>
        /// Builds the WPS path by appending to the output path as given: "C:\job\run" with postfix
        /// "A" becomes "C:\job\run - A.WPS", a spaced separator unlike the hyphen used in CDT
        /// names.
        /// </summary>
        private OutputResultStream GetWPSFile(IEnumerable<string> panelNameList, string outputFile, CDTScheme scheme)
        {
            var wps = outputFile;

            if (!String.IsNullOrEmpty(scheme.FilePostfix))
                wps = wps + " - " + scheme.FilePostfix;

            wps = wps + WPS_EXTENSION;
            
            return new OutputResultStream()
            {
                FileName = wps,
                GeneratedOutput = WriteWPS(panelNameList)
            };

        }
        /// <summary>
        /// Lets the panel fill the writer, then encodes the writer's text with StreamWriter's
        /// default UTF-8 encoding. Flush must come before ToArray, or buffered text would be
        /// missing from the bytes. The caller clears the writer afterwards.
        /// </summary>
        private byte[] WriteFileToBytes(CDTPanel panel, CDTWriter writer)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter streamWriter = new StreamWriter(stream))
                {
                    panel.Write(writer);
                    streamWriter.Write(writer.Value);
                    streamWriter.Flush();

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Writes one name per line in the given order; an empty list yields an empty array.
        /// </summary>
        public byte[] WriteWPS(IEnumerable<string> panelNameList)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter streamWriter = new StreamWriter(stream))
                {
                    foreach (string name in panelNameList)
                    {
                        streamWriter.WriteLine(name);
                    }
                    streamWriter.Flush();

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Retrieve Wall Panels as single panels
        /// </summary>
        /// <param name="wallPanelRecords"></param>
        /// <param name="designSoftware">Software that was used for design</param>
        /// <param name="validator"></param>
        /// <param name="scheme"></param>
        /// <returns></returns>
        public List<CDTWallPanel> GetSingleWallPanels(IEnumerable<IOutputWallPanelRecord> wallPanelRecords, string designSoftware, CDTValidator validator, CDTScheme scheme)
        {
            // Builds one CDTWallPanel per record and leaves out each record whose construction
            // sets a failing result, resetting the validator so the next record starts clean.
            var wallPanels = new List<CDTWallPanel>();

            foreach (var panelRecord in wallPanelRecords)
            {
                CDTWallPanel panel = new CDTWallPanel(panelRecord, designSoftware, validator, scheme, false, true, null);

                if (validator.ConvertResult != ConvertResult.Success)
                {
                    validator.ConvertResult = ConvertResult.Success;
                    continue;
                }

                wallPanels.Add(panel);
            }

            return wallPanels;
        }
        /// <summary>
        /// Retrieves multiple wall panels using the CDTMultiWallPanel then converts that data to single CDTWallPanel objects
        /// </summary>
        /// <returns>list</returns>
        /// <param name="wallPanelRecords"></param>
        /// <param name="designSoftware">Software that was used for design</param>
        /// <param name="validator"></param>
        /// <param name="scheme"></param>
        /// <returns></returns>
        public List<CDTWallPanel> GetMultiWallPanels(IEnumerable<IOutputWallPanelRecord> wallPanelRecords, string designSoftware, CDTValidator validator, CDTScheme scheme)
        {
            var wallPanels = new List<CDTWallPanel>();

            // Records are first grouped into multi-wall groups by the helper, and each group
            // becomes one panel.
            var multiWallGroups = CDTHelper.GetMultiWallGroups(wallPanelRecords, scheme, validator);

            var panelsWithOverLengthOfStockingSheets = new Dictionary<string, List<string>>();
            foreach (var group in multiWallGroups)
            {
                CDTWallPanel panel;
                // A group of one is written as an ordinary wall panel named after its bundle and
                // row: bundle "B1", row 3 gives "B1_3", or "B1_3_W7" for panel W7 when wall IDs
                // are appended.
                if(group.WallPanels.Count == 1)
                {
                    IOutputWallPanelRecord panelRecord = group.WallPanels.First();
                    Double length = group.PlateLength;
                    IOutputMemberRecord samplePlate = CDTHelper.GetWallSamplePlate(panelRecord, true);
                    // When the group's plate length is not stocked for the sample plate's
                    // material, the panel name is collected under its bundle_row key for the
                    // warning issued after the loop.
                    Boolean isPlateLengthInStock = CDTHelper.IsPlateLengthInStock(length, samplePlate.MaterialId.ToString(), scheme);
                    if (!isPlateLengthInStock)
                    {
                        string key = string.Format("{0}_{1}", group.BundleName, group.BundleRow);

                        if (panelsWithOverLengthOfStockingSheets.Keys.Contains(key))
                        {
                            panelsWithOverLengthOfStockingSheets[key].Add(panelRecord.NameExternal);
                        }
                        else
                        {
                            panelsWithOverLengthOfStockingSheets.Add(key, new List<string>() { panelRecord.NameExternal });
                        }
                    }
                    panel = new CDTWallPanel(panelRecord, designSoftware, validator, scheme, false, true, null);
                    if (scheme.AppendWallIdsToFileName)
                    {
                        panel.Filename = string.Format("{0}_{1}_{2}", group.BundleName, group.BundleRow, panel.NameExternal);
                    }
                    else
                    {
                        panel.Filename = string.Format("{0}_{1}", group.BundleName, group.BundleRow);
                    }
                }
                else
                {
                    // A group of several walls becomes one CDTMultiWallPanel, which is a
                    // CDTWallPanel and so fits the same list.
                    panel = new CDTMultiWallPanel(group, designSoftware, validator, scheme);
                }

                if (validator.ConvertResult != ConvertResult.Success)
                {
                    validator.ConvertResult = ConvertResult.Success;
                    continue;
                }

                wallPanels.Add(panel);
            }

            
            // For each bundle_row key, any earlier exception with that Title and the generic split
            // message is removed. It is replaced by one warning that also names the panels whose
            // stock lengths were ignored.
            foreach (KeyValuePair<string, List<string>> group in panelsWithOverLengthOfStockingSheets)
            {
                validator.ExceptionList.RemoveAll(e => e.Data.Contains("Title") 
                && e.Data["Title"].ToString() == group.Key 
                && e.Message == "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.");
                validator.NotifyWarning(group.Key ?? "", String.Empty, String.Empty, "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files, Available stock lengths were ignored for " + String.Join(", ", group.Value) + ".");
            }

            // Panels still sharing a name get a 1-based counter in list order, so two "B1_3"
            // panels become "B1_3-1" and "B1_3-2"; no extension is added here.
            foreach (var wallPanelEntry in wallPanels.GroupBy(w => w.Filename))
            {
                if (wallPanelEntry.Count() != 1)
                {
                    var i = 1;
                    foreach (var panel in wallPanelEntry)
                    {
                        panel.Filename = $"{panel.Filename}-{i}";
                        i++;
                    }
                }
            }

            return wallPanels;
        }

        /// <summary>
        /// ASCII encoding turns any non-ASCII character into a question mark, unlike the UTF-8
        /// panel files.
        /// </summary>
        private byte[] ConvertStringToArray(string value)
        {
            return Encoding.ASCII.GetBytes(value);
        }

        private OutputResultStream CreateOutputResultStream(string fileName, string data)
        {
            return new OutputResultStream()
            {
                FileName = fileName,
                GeneratedOutput = ConvertStringToArray(data)
            };
        }

        /// <summary>
        /// Lists each panel file as a full path, one per line, in the order given, since relative
        /// names would resolve against the process's current directory. The result is named
        /// directory\stackName.stk.
        /// </summary>
        private OutputResultStream WriteStackFile(string stackName, string directory, List<string> files)
        {
            var file = new StringBuilder();
            foreach (var fileName in files)
            {
                file.AppendLine(Path.GetFullPath(fileName));
            }

            return CreateOutputResultStream(Path.Combine(directory, stackName) + ".stk", file.ToString());
        }

        /// <summary>
        /// The queue lists only the stack file names without their folders, sorted by the default
        /// string comparison.
        /// </summary>
        private OutputResultStream WriteQueueFile(string directory, List<string> stackFiles)
        {
            var file = new StringBuilder();
            foreach (var fileName in stackFiles.OrderBy(f => f))
            {
                file.AppendLine(Path.GetFileName(fileName));
            }

            return CreateOutputResultStream(Path.Combine(directory, OutputGenerator.PROJECT_QUEUE) + ".que", file.ToString());
        }

        /// <summary>
        /// Serializes the bundle-to-paths map through ProcessingInfo as indented JSON, which is
        /// then ASCII-encoded like the stack and queue files.
        /// </summary>
        private OutputResultStream WriteProcessingInfoFiles(string directory, Dictionary<string, List<string>> stackGroup)
        {
            string file = JsonConvert.SerializeObject(new ProcessingInfo(stackGroup), Formatting.Indented);

            return CreateOutputResultStream(Path.Combine(directory, OutputGenerator.PROJECT_PROCESS_INFO) + ".json", file);
        }
        #endregion Methods
    }
}
