/*
 * Builds WUP output for either wall or floor panels. A constructor validates, rotates and
 * translates the input records into panel objects, and GenerateOutputResult later writes each
 * panel through its own WUPWriter into UTF-8 streams with composed file paths. Wall jobs can
 * produce single-panel files, multi-wall files grouped by bundle and row, and an XML pick-list
 * report; floor jobs produce one file per panel. The same validator is used for filtering, for
 * warnings while building, and for the result object that GenerateOutputResult returns. The scheme
 * passed to GenerateOutputResult should carry the same file flags as at construction, because
 * lists for modes that were off stay empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Panels;
using LormeNix.Production.Output.WUP.ReportEntities;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace LormeNix.Production.Output.WUP
{
    public partial class WUPJob
    {
        private const string WUP_EXTENSION = "wup";
        public const string UNBUNDLE = "Unbundled";
        private const string SINGLE_WALL_FOLDER = "Single Panel";

        /// <summary>
        /// Subtracted from the selected orientation in GetWallRotateZAngle, so a 90° selection
        /// means no Z rotation at all.
        /// </summary>
        private const double SHIFTED_DEGREE = 90;

        /// <summary>
        /// Set by whichever constructor ran, and chooses the branch GenerateOutputResult takes.
        /// </summary>
        private WUPProductType _productType;
        /// <summary>
        /// These lists start empty, so a mode whose scheme flag was off at construction produces no
        /// files later.
        /// </summary>
        private List<WUPWallPanel> _singleWallPanels = new List<WUPWallPanel>();
        private List<WUPWallPanel> _mergedWallPanels = new List<WUPWallPanel>();
        private List<WUPFloorPanel> _floorPanels = new List<WUPFloorPanel>();

        public WUPJob(IEnumerable<IOutputWallPanelRecord> panelRecords, IOutputAssemblyTransferData assemblyTransferData, WUPScheme scheme, WUPValidator validator)
        {
            _productType = WUPProductType.Wall;
            // Single walls are built first because CreateMultiWallPanels overwrites
            // scheme.SelectedPanelOrientation with 90°. In the other order, single walls would be
            // rotated by the forced value instead of the chosen one.
            if (scheme.SingleWallFile)
            {
                _singleWallPanels = CreateSingleWallPanels(panelRecords, assemblyTransferData, scheme, validator);
            }
            if (scheme.MultiWallFile)
            {
                _mergedWallPanels = CreateMultiWallPanels(panelRecords, assemblyTransferData, scheme, validator);
            }
        }

        public WUPJob(IEnumerable<IOutputFloorPanelRecord> floorPanelRecordList, string designSoftware, string designFile, WUPScheme scheme, WUPValidator validator)
        {
            _productType = WUPProductType.Floor;

            List<IOutputFloorPanelRecord> validFloorPanelList = new List<IOutputFloorPanelRecord>();
            // Two passes. The first keeps only valid records whose assembly type is Floor,
            // converting each to the WUP direction. The second wraps each kept record in a
            // WUPFloorPanel.
            foreach (IOutputFloorPanelRecord floorPanelRecord in floorPanelRecordList)
            {
                if (validator.IsIOutputFloorPanelRecordValid(floorPanelRecord) &&
                    floorPanelRecord.AssemblyType == OutputAssemblyType.Floor)
                {
                    validFloorPanelList.Add(WUPGeometryHelper.ConvertFloorToWUPDirection(floorPanelRecord as OutputFloorPanelRecord, scheme));
                }
            }

            foreach (IOutputFloorPanelRecord floorRecord in validFloorPanelList)
            {
                _floorPanels.Add(new WUPFloorPanel(floorRecord, scheme, designSoftware, designFile, validator));
            }
        }

        public List<WUPWallPanel> SingleWallPanels
        {
            get { return _singleWallPanels; }
        }

        public List<WUPWallPanel> MultiWallPanels
        {
            get { return _mergedWallPanels; }
        }

        public List<WUPFloorPanel> FloorPanels
        {
            get { return _floorPanels; }
        }

        public OutputResult GenerateOutputResult(WUPScheme scheme, string jobName, string path, WUPValidator validator)
        {
            List<OutputResultStream> results = new List<OutputResultStream>();
            if (_productType == WUPProductType.Wall)
            {
                if (scheme.SingleWallFile)
                {
                    foreach (WUPWallPanel wallPanel in _singleWallPanels)
                    {
                        results.Add(GeneratePanelStream(wallPanel, scheme, path, jobName, 0, false));
                    }
                }

                if (scheme.MultiWallFile)
                {
                    // Panels that share a FileName (same bundle and row, plus the same panel ID
                    // when IDs are appended) get suffixes 1..n in list order, while a lone name
                    // keeps no suffix. For example, three panels named B1_2 are written as B1_2-1,
                    // B1_2-2 and B1_2-3.
                    foreach (IGrouping<string, WUPWallPanel> group in _mergedWallPanels.GroupBy(p => p.FileName))
                    {
                        if (group.Count() == 1)
                        {
                            WUPWallPanel singleWallPanel = group.First();
                            results.Add(GeneratePanelStream(singleWallPanel, scheme, path, jobName, 0, true));
                        }
                        else
                        {
                            for (int i = 1; i <= group.Count(); i++)
                            {
                                WUPWallPanel multiPanel = group.ElementAt(i - 1);
                                results.Add(GeneratePanelStream(multiPanel, scheme, path, jobName, i, true));
                            }
                        }
                    }

                    // The pick list covers every merged panel and is written as jobName.xml
                    // directly under path. The serialized XML is stored as raw bytes with the
                    // Binary serialization type.
                    if (scheme.IsCreateMultiwallPickList)
                    {
                        WUPReportingInfo multiWallReport = new WUPReportingInfo(jobName, _mergedWallPanels);
                        var multiWallReportSerializer = new XmlSerializer(multiWallReport.GetType());
                        using (var multiWallReportStream = new MemoryStream())
                        {
                            multiWallReportSerializer.Serialize(multiWallReportStream, multiWallReport);

                            OutputResultStream multiWallReportResult = new OutputResultStream
                            {
                                FileName = Path.Combine(path, jobName + ".xml"),
                                SerializationType = ResultSerializationType.Binary,
                                GeneratedOutput = multiWallReportStream.ToArray()
                            };

                            results.Add(multiWallReportResult);
                        }
                    }
                }
            }
            else if (_productType == WUPProductType.Floor)
            {
                // Floor files pass isMultiWall false, so IsCreateSinglePanelFolder also puts them
                // in the Single Panel folder.
                foreach (WUPFloorPanel wallPanel in _floorPanels)
                {
                    results.Add(GeneratePanelStream(wallPanel, scheme, path, jobName, 0, false));
                }
            }

            // The result object comes from the validator, so this must run after construction;
            // only GeneratedOutputs is replaced here.
            OutputMultiResult result = validator.GetOutputMultiResult();
            result.GeneratedOutputs = results;

            return result;
        }

        private OutputResultStream GeneratePanelStream(WUPPanel panel, WUPScheme scheme, string directory, string jobName, int index, bool isMultiWall)
        {
            // The name is built from the inside out: the base name, an optional -index, an
            // optional jobName_ prefix, an optional -postfix, then .wup, with folders wrapped
            // around it afterwards. Example: FileName B1_2, index 2, job J and postfix X give
            // J_B1_2-2-X.wup.
            string fileName = panel.FileName;
            if (index > 0)
            {
                fileName = $"{fileName}-{index}";
            }

            if (scheme.IsAppendJobName)
            {
                fileName = jobName + "_" + fileName;
            }

            if (!string.IsNullOrEmpty(scheme.FilePostfix))
            {
                fileName = fileName + "-" + scheme.FilePostfix;
            }

            fileName = fileName + "." + WUP_EXTENSION;

            // Only single-panel files go into this folder, because multi-wall calls pass
            // isMultiWall true.
            if (scheme.IsCreateSinglePanelFolder && !isMultiWall)
            {
                fileName = Path.Combine(SINGLE_WALL_FOLDER, fileName);
            }

            // Bundle and level folders apply only to wall panels. Level is combined last, so it
            // sits outside the bundle folder: directory/Level/Bundle/Single Panel/name.wup.
            if (panel is WUPWallPanel wallPanel)
            {
                if (scheme.IsCreateBundleSubfolder)
                {
                    fileName = Path.Combine(wallPanel.BundleData.BundleName, fileName);
                }

                if (scheme.FileOutputOption == FileOutputOption.ByLevel && !string.IsNullOrEmpty(wallPanel.Level))
                {
                    fileName = Path.Combine(wallPanel.Level, fileName);
                }
            }

            fileName = Path.Combine(directory, fileName);

            // A fresh writer per panel keeps each stream limited to that one panel's output.
            WUPWriter writer = new WUPWriter(scheme);
            panel.Write(writer);

            return new OutputResultStream
            {
                SerializationType = ResultSerializationType.String,
                FileName = fileName,
                GeneratedOutput = Encoding.UTF8.GetBytes(writer.GetOutput())
            };
        }

        private List<WUPWallPanel> CreateSingleWallPanels(IEnumerable<IOutputWallPanelRecord> panelRecords, IOutputAssemblyTransferData assemblyTransferData, WUPScheme scheme, WUPValidator validator)
        {
            List<IOutputWallPanelRecord> validWallPanelList = new List<IOutputWallPanelRecord>();
            foreach (IOutputWallPanelRecord wallPanelRecord in panelRecords)
            {
                // Validation and both transforms act on the object returned by Clone, not on the
                // passed record.
                IOutputWallPanelRecord clonedWallPanelRecord = wallPanelRecord.Clone() as IOutputWallPanelRecord;
                // Each valid record is turned about Y (flip) and about Z (selected orientation),
                // then moved so that its origin sits at (0, 0).
                if (validator.IsIOutputWallPanelRecordValid(clonedWallPanelRecord))
                {
                    // Transformation
                    IOutputWallPanelRecord transformedWallPanelRecord = TransformWallPanelRecord(clonedWallPanelRecord, GetWallRotateYAngle(scheme), GetWallRotateZAngle(scheme), scheme);
                    // Translation
                    validWallPanelList.Add(TranslateWallPanelRecord(transformedWallPanelRecord, scheme));
                }
            }

            List<WUPWallPanel> wallPanels = new List<WUPWallPanel>();
            foreach (IOutputWallPanelRecord wallRecord in validWallPanelList)
            {
                WUPWallPanel WUPWallPanel = new WUPWallPanel(wallRecord, assemblyTransferData.DesignSoftware, assemblyTransferData.DesignFile, scheme, validator);
                wallPanels.Add(WUPWallPanel);
            }

            return wallPanels;
        }

        private List<WUPWallPanel> CreateMultiWallPanels(IEnumerable<IOutputWallPanelRecord> panelRecords, IOutputAssemblyTransferData assemblyTransferData, WUPScheme scheme, WUPValidator validator)
        {
            // This changes the shared scheme. From here on, GetOriginPoint treats every wall as
            // 90°, and GetWallRotateZAngle would return 0.
            scheme.SelectedPanelOrientation = "90.00" + Convert.ToChar(0x00B0);     // force the orientation to 90

            List<IOutputWallPanelRecord> validWallPanelList = new List<IOutputWallPanelRecord>();
            foreach (IOutputWallPanelRecord wallPanelRecord in panelRecords)
            {
                IOutputWallPanelRecord clonedWallPanelRecord = wallPanelRecord.Clone() as IOutputWallPanelRecord;
                // Z is passed as 0, which is the same value GetWallRotateZAngle gives for the
                // forced 90° (90 − 90 = 0).
                if (validator.IsIOutputWallPanelRecordValid(clonedWallPanelRecord))
                {
                    // Transformation
                    IOutputWallPanelRecord transformedWallPanelRecord = TransformWallPanelRecord(clonedWallPanelRecord, GetWallRotateYAngle(scheme), 0, scheme);
                    // Translation
                    validWallPanelList.Add(TranslateWallPanelRecord(transformedWallPanelRecord, scheme));
                }
            }

            List<WUPWallPanel> wallPanels = new List<WUPWallPanel>();
            // For each bundle-and-row title, the map collects the names of walls that sit alone in
            // a group whose plate length is not in stock.
            List<WUPMultiWallGroup> multiwallGroups = WUPCommonHelper.GetMultiWallGroups(validWallPanelList, scheme, validator);
            Dictionary<string, List<string>> bunldeGroupLongPlateMap = new Dictionary<string, List<string>>();
            foreach (WUPMultiWallGroup group in multiwallGroups)
            {
                WUPWallPanel WUPWallPanel;
                // A group with one wall becomes an ordinary WUPWallPanel; a larger group becomes
                // one WUPMultiWallPanel.
                if (group.WallPanels.Count == 1)
                {
                    IOutputWallPanelRecord wallRecord = group.WallPanels.First();

                    var plateLength = group.PlateLength;
                    var samplePlate = WUPCommonHelper.GetWallSamplePlate(wallRecord, true);
                    // If no sample plate is found, the null-conditional passes a null material ID
                    // to the stock check.
                    if (!WUPCommonHelper.IsPlateLengthInStock(plateLength, samplePlate?.MaterialId.ToString(), scheme))
                    {
                        // The title joins bundle name and row, so bundle B1 row 2 gives B1_2, the
                        // same text as the default file name.
                        var title = $"{group.BundleName}_{group.BundleRow}";
                        if (bunldeGroupLongPlateMap.TryGetValue(title, out var walls))
                        {
                            walls.Add(wallRecord.NameExternal);
                        }
                        else
                        {
                            bunldeGroupLongPlateMap.Add(title, new List<string> { wallRecord.NameExternal });
                        }
                    }

                    WUPWallPanel = new WUPWallPanel(wallRecord, assemblyTransferData.DesignSoftware, assemblyTransferData.DesignFile, scheme, validator);
                }
                else
                {
                    WUPWallPanel = new WUPMultiWallPanel(group, assemblyTransferData.DesignSoftware, assemblyTransferData.DesignFile, scheme, validator);
                }

                // Names are bundle_row, plus _PanelId when requested. Names that still repeat are
                // numbered later in GenerateOutputResult.
                string fileName = $"{WUPWallPanel.BundleData.BundleName}_{WUPWallPanel.BundleData.BundleRow}";
                if (scheme.IsAppendWallIdsToFileName)
                {
                    fileName = fileName + "_" + WUPWallPanel.PanelId;
                }
                WUPWallPanel.FileName = fileName;
                wallPanels.Add(WUPWallPanel);
            }

            // For each title, any earlier warning with that Title and the exact split message is
            // removed and replaced by one warning that lists all the affected walls.
            foreach (var group in bunldeGroupLongPlateMap)
            {
                validator.ExceptionList.RemoveAll(e => e.Data.Contains("Title") && e.Data["Title"].ToString() == group.Key && e.Message == "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.");
                validator.NotifyWarning(group.Key ?? "", string.Empty, string.Empty, $"Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files, Available stock lengths were ignored for " + string.Join(", ", group.Value) + ".");
            }

            return wallPanels;
        }

        private float GetWallRotateYAngle(WUPScheme scheme)
        {
            // Without flip, the wall is turned half a turn (π) about Y; with flip, it is left
            // unturned.
            if (scheme.IsFlip)
            {
                return 0;
            }
            else
            {
                return (float)Math.PI;
            }
        }

        private float GetWallRotateZAngle(WUPScheme scheme)
        {
            // Any text other than the three exact strings, including 0°, counts as 0 and gives
            // −90° before conversion. Example: 180.00° gives 180 − 90 = 90° of Z rotation, and
            // 270.00° gives 180°.
            float orientation = 0;
            if (scheme.SelectedPanelOrientation == "90.00" + Convert.ToChar(0x00B0))
            {
                orientation = 90;
            }
            else if (scheme.SelectedPanelOrientation == "180.00" + Convert.ToChar(0x00B0))
            {
                orientation = 180;
            }
            else if (scheme.SelectedPanelOrientation == "270.00" + Convert.ToChar(0x00B0))
            {
                orientation = 270;
            }

            return (float)WUPCommonHelper.ConvertToRadians(orientation - SHIFTED_DEGREE);
        }

        private IOutputWallPanelRecord TransformWallPanelRecord(IOutputWallPanelRecord panelRecord, float angleY, float angleZ, WUPScheme scheme)
        {
            // The origin, excluded origin points and expected minimum point are set before
            // rotating. The segment direction is counter-clockwise when flipped and clockwise
            // otherwise. Rotations are requested Y first, then Z, before Transform returns the new
            // record.
            WallTransform wallTransform = new WallTransform(panelRecord);
            (Point3D originPoint, List<Point3D> excludedOriginPoints) = WUPGeometryHelper.GetOrigin(panelRecord, scheme);
            wallTransform.SetExpectedMinPoint(WUPGeometryHelper.MinPoint);
            wallTransform.SetOrigin(originPoint, excludedOriginPoints);
            if (scheme.IsFlip)
            {
                wallTransform.SetSegmentDirection(LineSeg.Direction.CounterClockwise);
            }
            else
            {
                wallTransform.SetSegmentDirection(LineSeg.Direction.Clockwise);
            }

            wallTransform.RotateY(angleY);
            wallTransform.RotateZ(angleZ);

            return wallTransform.Transform();
        }

        /// <summary>
        /// Moves the wall so that its origin becomes (0, 0): the framing origin where the scheme
        /// asks for it, else the origin of its bottom plates.
        /// </summary>
        private IOutputWallPanelRecord TranslateWallPanelRecord(IOutputWallPanelRecord panelRecord, WUPScheme scheme)
        {
            // The framing origin is the minimum X and Y of members whose types are not excluded;
            // otherwise the origin comes from the bottom plates. Translating by the negated origin
            // moves that point to (0, 0).
            var memberRecords = panelRecord.GetAssemblyAllMemberList().ToList();
            FPoint origin = scheme.UseFramingOrigin
                ? GetBottomPlateLeftAndFramingBoundOrigin(memberRecords, scheme)
                : GetOriginPoint(memberRecords.Where(m => m.MemberIsOfType(WUPTypeSpecification.BottomPlate)), scheme);
            WallTransform wallTransform = new WallTransform(panelRecord);
            wallTransform.Translate(-origin.X, -origin.Y, 0);
            return wallTransform.Transform();
        }

        private FPoint GetOriginPoint(IEnumerable<IOutputMemberRecord> plates, WUPScheme scheme)
        {
            // With no bottom plates, the origin is (0, 0), so the wall is not moved.
            if (plates.Any())
            {
                float XOriginPush = 0;
                float YOriginPush = 0;
                // For 90° and 270°, the plate with the smallest X is used and the origin is pushed
                // along X by half the plate relief. Otherwise, the smallest Y is used and the push
                // goes along Y. Example: a relief of 0.5 gives a push of 0.25.
                if (scheme.SelectedPanelOrientation == "90.00" + Convert.ToChar(0x00B0) || scheme.SelectedPanelOrientation == "270.00" + Convert.ToChar(0x00B0))
                {
                    plates = plates.OrderBy(p => p.GetMemberMinX());
                    XOriginPush = scheme.WallPlateRelief / 2f;
                }
                else
                {
                    plates = plates.OrderBy(p => p.GetMemberMinY());
                    YOriginPush = scheme.WallPlateRelief / 2f;
                }

                // The first point of the chosen plate's polygon, after clockwise ordering, is the
                // origin before the push is added.
                PolygonN polygon = MemberUtils.GetMemberPolygon(plates.FirstOrDefault(), true);
                polygon.MakeClockwiseOrAntiClockwise(true);
                return WUPGeometryHelper.MakeClockwise(polygon).Points.FirstOrDefault().Translation(XOriginPush, YOriginPush);
            }

            return new FPoint(0, 0);
        }

        /// <summary>
        /// Finds the Point of Origin: bottom plate left and framing bounds origin
        /// </summary>
        private FPoint GetBottomPlateLeftAndFramingBoundOrigin(List<IOutputMemberRecord> memberRecords, WUPScheme scheme)
        {
            // The X and Y minima may come from different members, so the point is the lower-left
            // corner of the bounds and need not lie on any member. For example, members starting
            // at (2, 5) and (4, 1) give (2, 1). Min throws InvalidOperationException if every
            // member is excluded.
            var filteredMemberRecords = memberRecords.Where(m => m.IsMemberTypeNotIn(scheme.FramingOriginExcludedMemberTypes));
            double xValue = filteredMemberRecords.Min(m => m.GetMemberMinX());
            double yValue = filteredMemberRecords.Min(m => m.GetMemberMinY());

            return new FPoint((float)xValue, (float)yValue);
        }
    }
}
