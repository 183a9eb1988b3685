using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.WeinmannWUP;
using LormeNix.Production.Output.WUP;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Layers.Components.Processings;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The WUP writer (part 177). CreateOutput stops at the licence check, whose stand-in
    /// refuses; the tests start behind it, with the validator and the job the writer runs next.
    /// </summary>
    public class WUPOutputTests
    {
        [Fact]
        public void PanelListIsWrittenAsOneUtf8LinePerPanel()
        {
            byte[] wps = new OutputGenerator().WriteWPS(new List<string> { "W1", "W2" });

            Assert.Equal(Encoding.UTF8.GetBytes("W1" + Environment.NewLine + "W2" + Environment.NewLine), wps);
            Assert.Empty(new OutputGenerator().WriteWPS(new List<string>()));
        }

        [Fact]
        public void ConfigurationWithoutWupKeyIsAnInputError()
        {
            var validator = new WUPValidator();

            Assert.False(validator.TryParseConfigurationValues(new Dictionary<string, string> { { "BTL_WallPanel", "<x/>" } }, out WUPScheme scheme));
            Assert.Null(scheme);
            Assert.Equal(ConvertResult.InputError, validator.GetOutputResult().Result);
            Assert.Equal(WUPValidator.INCORRECT_DATA_PROFILE, validator.ExceptionList.Single().Message);
        }

        [Fact]
        public void SettingsThatAreNotReadableXmlAreAnInputError()
        {
            var validator = new WUPValidator();

            Assert.False(validator.TryParseConfigurationValues(new Dictionary<string, string> { { OutputGenerator.OutputFormatWUPWallPanel, "<WUPScheme><SingleWallFile>true</WUPScheme>" } }, out WUPScheme scheme));
            Assert.Null(scheme);
            Assert.Equal(ConvertResult.InputError, validator.GetOutputResult().Result);
            Assert.Equal(WUPValidator.INCORRECT_DATA_PROFILE, validator.ExceptionList.Single().Message);
        }

        /// <summary>
        /// The member types left out of the framing origin: a stored list replaces the two defaults,
        /// which stay only when the settings name none.
        /// </summary>
        [Fact]
        public void StoredFramingOriginExclusionsReplaceTheDefaults()
        {
            const string Settings = "<WUPScheme><FramingOriginExcludedMemberTypes><OutputMemberType>BottomPlate</OutputMemberType></FramingOriginExcludedMemberTypes></WUPScheme>";

            Assert.True(new WUPValidator().TryParseConfigurationValues(new Dictionary<string, string> { { OutputGenerator.OutputFormatWUPWallPanel, Settings } }, out WUPScheme scheme));
            Assert.Equal(new List<OutputMemberType> { OutputMemberType.BottomPlate }, scheme.FramingOriginExcludedMemberTypes);
            Assert.True(new WUPValidator().TryParseConfigurationValues(new Dictionary<string, string> { { OutputGenerator.OutputFormatWUPWallPanel, "<WUPScheme/>" } }, out WUPScheme defaults));
            Assert.Equal(new List<OutputMemberType> { OutputMemberType.TopPlate, OutputMemberType.VeryTopPlate }, defaults.FramingOriginExcludedMemberTypes);
        }

        /// <summary>
        /// A receptacle that is neither rectangle nor circle is routed by nothing; moving its wall in
        /// a multi-wall panel and writing it must not fail.
        /// </summary>
        [Fact]
        public void ReceptacleOfAnotherShapeIsMovedAndWritesNothing()
        {
            var receptacle = new OutputAssemblyObstructionRecord { Shape = ObstructionShape.Round, Polygon = new List<Point2> { new Point2(100, 300), new Point2(140, 340) } };
            var routing = new WUPReceptacleRouting(receptacle, 12, new WUPScheme(), 0);
            var writer = new WUPWriter(new WUPScheme());

            routing.TranslateX(2400);
            routing.Write(writer);

            Assert.Empty(writer.GetOutput());
        }

        [Fact]
        public void CreateOutputStopsAtTheRefusingLicenceCheck()
        {
            var generator = new OutputGenerator();
            var configuration = new Dictionary<string, string> { { OutputGenerator.OutputFormatWUPWallPanel, "<WUPScheme/>" } };
            var data = new OutputAssemblyTransferData { OutputFile = "walls.wup", DesignSoftware = "Suite", AssemblyList = new List<IOutputAssemblyRecord>() };

            Assert.False(generator.IsLicensed);
            Assert.Equal(ConvertResult.OutputLicenseInvalid, generator.CreateOutput(OutputGenerator.OutputFormatWUPWallPanel, configuration, data).Result);
        }
        /// <summary>
        /// A metric wall of two plates, two studs and one sheet, through the steps CreateOutput takes
        /// after the licence check: settings, units, input data, the job and its files.
        /// </summary>
        [Fact]
        public void MetricWallIsWrittenAsOneWupFileInMillimetres()
        {
            var framing = Layer(OutputAssemblyType.FramingLayer, new OutputAssemblyRecord
            {
                AssemblyType = OutputAssemblyType.WALLCOLUMNCOMPONENT,
                MemberList = new List<IOutputMemberRecord>
                {
                    Member("BP", OutputMemberType.BottomPlate, 0, 0, 2400, 38),
                    Member("TP", OutputMemberType.TopPlate, 0, 2362, 2400, 2400),
                    Member("S1", OutputMemberType.Stud, 0, 38, 38, 2362),
                    Member("S2", OutputMemberType.Stud, 2362, 38, 2400, 2362),
                },
                AssemblyList = new List<IOutputAssemblyRecord>(),
                AssemblyFeatures = new List<IOutputAssemblyFeature>(),
            });
            var zone = new OutputWallSheetZoneRecord { MemberList = new List<IOutputMemberRecord> { Member("SH", OutputMemberType.Sheathing, 0, 0, 1200, 2400) }, AssemblyList = new List<IOutputAssemblyRecord>(), AssemblyFeatures = new List<IOutputAssemblyFeature>() };
            var sheathing = Layer(OutputAssemblyType.SheathingLayer, Layer(OutputAssemblyType.Profile, zone));
            var wall = new OutputWallPanelRecord { NameExternal = "W1", AssemblyList = new List<IOutputAssemblyRecord> { framing, sheathing }, MemberList = new List<IOutputMemberRecord>(), AssemblyFeatures = new List<IOutputAssemblyFeature>() };
            var data = new OutputAssemblyTransferData { OutputFile = "walls.wup", DesignSoftware = "Suite", DesignFile = "job.dsn", AssemblyList = new List<IOutputAssemblyRecord> { wall } };

            // As CreateOutput does, the units in force before are put back afterwards.
            InternalUnits? previousUnits = UnitsAPI.Instance.InternalUnits;
            DesignUnits previousDesignUnits = OutputUnits.Instance.DesignUnits;
            try
            {
                WriteWall(data);
            }
            finally
            {
                if (previousUnits.HasValue)
                {
                    UnitsAPI.Instance.SetInternalUnits(previousUnits.Value);
                    Tolerance.InitializeUnits(previousUnits.Value);
                }

                OutputUnits.Instance.SetUnits(previousDesignUnits);
            }
        }

        private static void WriteWall(OutputAssemblyTransferData data)
        {
            const string Settings = "<WUPScheme><SingleWallFile>true</SingleWallFile><IncludedMembersList>"
                + "<string>BottomPlate</string><string>TopPlate</string><string>Stud</string><string>Sheathing</string></IncludedMembersList></WUPScheme>";
            new OutputGenerator { DesignUnits = DesignUnits.Metric };
            var validator = new WUPValidator();
            Assert.True(validator.TryParseConfigurationValues(new Dictionary<string, string> { { OutputGenerator.OutputFormatWUPWallPanel, Settings } }, out WUPScheme scheme));
            Assert.True(validator.TrySetInteralUnits(DesignUnits.Metric));
            Assert.True(validator.IsIOutputAssemblyTransferDataValid(data, OutputGenerator.OutputFormatWUPWallPanel));
            scheme.ProductType = WUPProductType.Wall;
            var result = (OutputMultiResult)new WUPJob(data.GetWallPanelRecords(), data, scheme, validator).GenerateOutputResult(scheme, "walls.wup", string.Empty, validator);

            Assert.Equal(ConvertResult.Success, result.Result);
            OutputResultStream file = Assert.Single(result.GeneratedOutputs);
            Assert.Equal("W1.wup", file.FileName);
            string[] lines = Encoding.UTF8.GetString(file.GeneratedOutput).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("VERSION 3.3;", lines[0]);
            Assert.Contains("ELN W1;", lines);
            Assert.Equal(new[] { "2400", "2400", "89", "1" }, Fields(lines.Single(l => l.StartsWith("ELM"))));
            Assert.Single(lines, l => l.StartsWith("OG") && l.Contains("TP"));
            Assert.Single(lines, l => l.StartsWith("UG") && l.Contains("BP"));
            Assert.Equal(new[] { "0", "2362" }, lines.Where(l => l.StartsWith("LS")).Select(l => Fields(l)[4]).OrderBy(x => x.Length).ToArray());
        }

        private static string[] Fields(string line)
        {
            return line.Substring(3).TrimEnd(';').Split(',').Select(f => f.Trim()).ToArray();
        }

        private static OutputAssemblyLayerRecord Layer(OutputAssemblyType type, IOutputAssemblyRecord child)
        {
            return new OutputAssemblyLayerRecord { AssemblyType = type, AssemblyList = new List<IOutputAssemblyRecord> { child }, MemberList = new List<IOutputMemberRecord>(), AssemblyFeatures = new List<IOutputAssemblyFeature>() };
        }

        /// <summary>A rectangular member: its elevation from (x0, y0) to (x1, y1), 89 deep, cut at top and bottom.</summary>
        private static OutputMemberRecord Member(string name, OutputMemberType type, double x0, double y0, double x1, double y1)
        {
            var elevation = new List<Point2> { new Point2(x0, y0), new Point2(x0, y1), new Point2(x1, y1), new Point2(x1, y0) };
            var depth = new List<Point2> { new Point2(x0, 0), new Point2(x0, 89), new Point2(x1, 89), new Point2(x1, 0) };
            return new OutputMemberRecord
            {
                NameExternal = name,
                MemberType = type,
                Points = elevation,
                SideViews = new List<ISideView> { new OutputSideView { Face = 0, PointList = elevation }, new OutputSideView { Face = 1, PointList = depth } },
                PieceFeatures = new List<IOutputPieceFeature> { new OutputCutFeature { Face = PieceFace.Top }, new OutputCutFeature { Face = PieceFace.Bottom } },
            };
        }
    }
}
