using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using LormeNix.Production.Output.BTL;
using LormeNix.Production.Output.d2mBTL.Enums;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The BTL writer (part 174). Its CreateOutput stops at the licence check, whose
    /// stand-in refuses; the other tests start behind it, at the validator and the file writer that
    /// CreateOutput runs next.
    /// </summary>
    public class BTLWriterTests
    {
        private static BTLPart MakePart(BTLScheme scheme, DesignUnits units, long id, double length)
        {
            var member = new OutputCuttingMember
            {
                MemberRecord = new OutputMemberRecord
                {
                    MemberRecordId = id,
                    MaterialName = "SPF®",
                    Grade = "No.2 (kiln dried)",
                    Treatment = "KD",
                    MemberTypeDisplayName = "Stud",
                    NameExternal = "S" + id,
                    OverallLength = length,
                    Width = 89,
                    Thickness = 38,
                },
            };
            var wall = new OutputWallPanelRecord { NameExternal = "W1", Level = "L1", OrderRecord = new OutputOrderRecord { OrderTransactionName = "T-5" } };
            var part = new BTLPart(wall, member, new BTLHelpers(units, scheme), scheme, 0f);
            part.UIds.Add(new BTLPartUID { Id = id, Transformations = BTLPosition.GetDefaultPositions(), CuttingRecord = member });
            return part;
        }

        /// <summary>A job as OutputGenerator.CreateBTLJob makes it, holding the given parts.</summary>
        private static BTLJob MakeJob(params BTLPart[] parts)
        {
            return new BTLJob
            {
                Version = "BTL V10.6",
                Build = "10601",
                ProjectNumber = "P-1",
                ProjectName = "House",
                ScaleUnit = (int)BtlScaleUnits.Millimetre,
                Comments = new List<string> { "Interface version: 1" },
                Parts = parts.ToList(),
                Modules = new List<BTLModule>(),
            };
        }

        [Fact]
        public void WriteBTLFileOutputWritesVersionGeneralAndOnePart()
        {
            var scheme = new BTLScheme();
            var job = MakeJob(MakePart(scheme, DesignUnits.Metric, 12, 2400));

            string[] lines = new BTLExportAPI(job, DesignUnits.Metric, scheme).WriteBTLFileOutput().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("VERSION:            \"BTL V10.6\"", lines[0]);
            Assert.Equal("BUILD:              \"10601\"", lines[1]);
            Assert.Equal("[GENERAL]", lines[3]);
            Assert.Contains("PROJECTNAME:        \"House\"", lines);
            Assert.Contains("SCALEUNIT:          0", lines);
            Assert.Contains("COMMENT:            \"Interface version: 1\"", lines);
            Assert.Single(lines, "[PART]");
            Assert.True(Array.IndexOf(lines, "[GENERAL]") < Array.IndexOf(lines, "[PART]"));
            Assert.Contains("SINGLEMEMBERNUMBER: 12", lines);
            Assert.Contains("ASSEMBLYNUMBER:     \"W1\"", lines);
            Assert.Contains("ORDERNUMBER:        T-5", lines);
            Assert.Contains("MATERIAL:           \"SPF\"", lines);
            Assert.Contains("TIMBERGRADE:        \"No.2\"", lines);
            Assert.Contains("COUNT:              1", lines);
            Assert.Contains("LENGTH:             00002400", lines);
            Assert.Contains("HEIGHT:             00000038", lines);
            Assert.Contains("WIDTH:              00000089", lines);
            Assert.Contains("UID:                12", lines);
            Assert.DoesNotContain("[COMPOSITE]", lines);
        }

        [Fact]
        public void ImperialLengthsAreWrittenInWholeMillimetresAtTheScaleUnit()
        {
            var scheme = new BTLScheme();
            var job = MakeJob(MakePart(scheme, DesignUnits.Imperial, 3, 12.5));
            job.ScaleUnit = 1;

            string file = new BTLExportAPI(job, DesignUnits.Imperial, scheme).WriteBTLFileOutput();

            // 12.5 in is 317.5 mm, written in tenths of a millimetre.
            Assert.Contains("LENGTH:             00003175", file);
            Assert.Contains("SCALEUNIT:          1", file);
        }

        [Fact]
        public void PartProcessingsAreWrittenByPriorityAndNumberedFromOne()
        {
            var scheme = new BTLScheme();
            var part = MakePart(scheme, DesignUnits.Metric, 7, 1200);
            var marking = new BTLProcessing(4, BTLKey.Marking, BTLReferenceSide.RS1) { Priority = 1 };
            var cut = new BTLProcessing(3, BTLKey.Cut, BTLReferenceSide.RS2) { Priority = 5 };
            cut.AddProcessParameter("P01", "00000010");
            part.Processings.Add(marking);
            part.Processings.Add(cut);

            string[] lines = new BTLExportAPI(MakeJob(part), DesignUnits.Metric, scheme).WriteBTLFileOutput().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            int cutLine = Array.IndexOf(lines, "PROCESSKEY:         3-010-2         Cut");
            int markLine = Array.IndexOf(lines, "PROCESSKEY:         4-060-1         Marking/Labeling");
            Assert.True(cutLine > 0 && markLine > cutLine);
            Assert.Equal("PROCESSPARAMETERS:  P01:00000010    ", lines[cutLine + 1]);
            Assert.Equal("PROCESSIDENT:       1", lines[cutLine + 2]);
            Assert.Equal("PROCESSIDENT:       2", lines[markLine + 2]);
            Assert.Equal(1, cut.ProcessId);
        }

        [Fact]
        public void ConfigurationWithoutABtlFormatKeyIsADataError()
        {
            var validator = new BTLValidator();

            bool parsed = validator.TryParseConfigurationValues(new Dictionary<string, string> { { "Units", "mm" }, { "CDT_Wall", "<x/>" } }, out BTLScheme scheme);

            Assert.False(parsed);
            Assert.Null(scheme);
            Assert.Equal(ConvertResult.DataError, validator.ConvertResult);
            Assert.Equal(BTLValidator.INCORRECT_DATA_PROFILE, validator.ExceptionList.Single().Message);
            Assert.Equal(ConvertResult.DataError, validator.GetOutputResult().Result);
        }

        [Fact]
        public void WallSchemeWinsOverTrussAndGetsItsDefaults()
        {
            string Serialize(BTLScheme value)
            {
                using (var writer = new StringWriter())
                {
                    new XmlSerializer(typeof(BTLScheme)).Serialize(writer, value);
                    return writer.ToString();
                }
            }

            var wall = new BTLScheme { FilePostfix = "W", SawOrientation = LormeNix.Production.Output.BTL.Enums.BTLSawOrientation.Hundegger };
            wall.IncludedMemberList.Add(OutputMemberType.Stud);
            var validator = new BTLValidator();

            bool parsed = validator.TryParseConfigurationValues(
                new Dictionary<string, string> { { "BTL_Truss", Serialize(new BTLScheme { FilePostfix = "T" }) }, { "BTL_WallPanel", Serialize(wall) } },
                out BTLScheme scheme);

            Assert.True(parsed);
            Assert.Equal("W", scheme.FilePostfix);
            Assert.Equal("mm", scheme.InputUnits);
            Assert.Equal("None", scheme.ConsolidateOption);
            Assert.Equal(OutputMemberType.Stud, Assert.Single(scheme.IncludedMemberList));
            Assert.Empty(scheme.MaterialCosts);
            // A Hundegger saw takes holes and cuts from the first and second reference sides.
            Assert.Equal(BTLReferenceSide.RS1, scheme.HolesRefSide);
            Assert.Equal(BTLReferenceSide.RS2, scheme.CutsRefSide);
            Assert.Equal(ConvertResult.Passed, validator.ConvertResult);
        }

        [Fact]
        public void AFloorHoleAsWideAsItIsHighIsDrilledAtItsOwnDiameter()
        {
            var scheme = new BTLScheme { WallHoleCutting = "Drilling" };
            var joist = new OutputMemberRecord
            {
                SideViews = new List<ISideView>
                {
                    new OutputSideView { Face = 0, PointList = new List<Point2> { new Point2(0, 0), new Point2(3000, 0), new Point2(3000, 240), new Point2(0, 240) } },
                },
            };
            var pipe = new OutputAssemblyObstructionRecord
            {
                Shape = ObstructionShape.Ellipse,
                ShapeWidth = 50,
                ShapeThickness = 50,
                CenterPoint = new Point3(1000, 120, 0),
                Polygon = new List<Point2> { new Point2(975, -10), new Point2(1025, -10), new Point2(1025, 250), new Point2(975, 250) },
            };

            var holes = new BTLObstructionCreator(scheme, new BTLHelpers(DesignUnits.Metric, scheme))
                .CreateFloorObstructionProcessings(joist, new[] { pipe }, MakeJob(), 0);

            var diameter = Assert.Single(holes).Parameters.Single(p => p.ParameterType == "P12");
            Assert.Equal(50.0, ((BtlDoubleProcessParameter)diameter).Value, 3);
        }

        [Fact]
        public void InitialiseWithoutReloadLoadsTheConversionData()
        {
            var configuration = XDocument.Parse("<Configuration><DataFilePath>data</DataFilePath><LogFilePath>logs</LogFilePath></Configuration>");

            Assert.True(new OutputGenerator().Initialise(configuration, false, false));
        }

        [Fact]
        public void CreateOutputStopsAtTheRefusingLicenceCheck()
        {
            var writer = new OutputGenerator();
            var data = new OutputAssemblyTransferData { OutputFile = Path.Combine(Path.GetTempPath(), "job.btl") };

            var result = writer.CreateOutput("BTL_WallPanel", new Dictionary<string, string> { { "BTL_WallPanel", "<BTLScheme />" } }, data);

            Assert.False(writer.IsLicensed);
            Assert.Equal(ConvertResult.LicenseFailure, result.Result);
            Assert.Empty(result.Exceptions);
            Assert.Equal("LormeNix.Production.Output.d2mBTL.dll", writer.FileName);
        }
    }
}
