using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The CDT writer (part 176): its file values, the validator that reads its
    /// configuration and the licence check at the head of CreateOutput, whose stand-in refuses.
    /// </summary>
    public class CDTOutputTests
    {
        private const string WallScheme = "<CDTScheme><Version>V8</Version><IsIncludeDecimals>true</IsIncludeDecimals><IncludeTypes><string>Stud</string></IncludeTypes></CDTScheme>";

        [Fact]
        public void MetricVersionWritesMillimetres()
        {
            new OutputGenerator { DesignUnits = DesignUnits.Metric };
            var writer = new CDTWriter(CDTVersion.V8);

            Assert.Equal(2500.0, writer.ConvertValue(2500.0));
            writer.Write(2500.0, "{0,8}:");
            Assert.Equal("    2500:", writer.Value);
        }

        [Fact]
        public void OtherVersionsWriteInchesRoundedOrToTwoPlaces()
        {
            new OutputGenerator { DesignUnits = DesignUnits.Metric };

            Assert.Equal(100.0, new CDTWriter(CDTVersion.V4).ConvertValue(2540.0));
            Assert.Equal(0.0, new CDTWriter(CDTVersion.V9).ConvertValue(-0.4));
            Assert.Equal(1.02, new CDTWriter(CDTVersion.V5, true).ConvertValue(26.0));
        }

        [Fact]
        public void MillingBeginRecordWritesTheEndDepthOnceConverted()
        {
            // Metric design, inch file: a cut from Z 0 down to 254 mm is 10 in deep at its begin record.
            new OutputGenerator { DesignUnits = DesignUnits.Metric };
            var scheme = new CDTScheme { Version = CDTVersion.V4 };
            var cut = new List<LineSeg> { new LineSeg(new FPoint(254, 0), new FPoint(508, 0)), new LineSeg(new FPoint(508, 0), new FPoint(508, 254)) };
            var writer = new CDTWriter(CDTVersion.V4);

            new CDTMillingLine(cut, CDTHelper.CreateValue(0.0, scheme), CDTHelper.CreateValue(254.0, scheme)).Write(writer);

            string[] begin = writer.Value.Split('\n')[0].Split(':');
            Assert.Equal("MLB", begin[0]);
            Assert.Equal("0", begin[3].Trim());
            Assert.Equal("10", begin[6].Trim());
        }

        [Fact]
        public void UnknownProductFormatIsRefused()
        {
            var validator = new CDTValidator();

            Assert.False(validator.TryGetProductType("CDT_Roof", out CDTProductType productType));
            Assert.Equal(CDTProductType.None, productType);
            Assert.Equal(ConvertResult.ValidationError, validator.ConvertResult);
            Assert.Equal(CDTValidator.OUTPUT_NOT_SUPPORTED, validator.ExceptionList.Single().Message);

            Assert.True(new CDTValidator().TryGetProductType("CDT_FloorPanel", out productType));
            Assert.Equal(CDTProductType.Floor, productType);
        }

        [Fact]
        public void ConfigurationNeedsACDTSchemeAndParsesItsVersion()
        {
            var validator = new CDTValidator();
            Assert.False(validator.TryParseConfigurationValues(new Dictionary<string, string> { { "BTL_Wall", WallScheme } }, out CDTScheme scheme));
            Assert.Null(scheme);
            Assert.Equal(ConvertResult.ValidationError, validator.ConvertResult);
            Assert.Equal(CDTValidator.INCORRECT_DATA_PROFILE, validator.ExceptionList.Single().Message);

            validator = new CDTValidator();
            Assert.True(validator.TryParseConfigurationValues(new Dictionary<string, string> { { "CDT_WallPanel", WallScheme } }, out scheme));
            Assert.Equal(CDTVersion.V8, scheme.Version);
            Assert.True(scheme.IsIncludeDecimals);
            Assert.Equal(OutputMemberType.Stud, Assert.Single(scheme.IncludedMemberList));
            Assert.Equal(0.75, scheme.OffsetFromEdge);
        }

        [Fact]
        public void ValidationStopsAtTransferDataWithoutPanels()
        {
            var validator = new CDTValidator();
            var data = new OutputAssemblyTransferData { OutputFile = "/tmp/job.cdt", AssemblyList = new List<IOutputAssemblyRecord>() };

            Assert.False(validator.ValidateInputAndParseConfiguration(new Dictionary<string, string> { { "CDT_WallPanel", WallScheme } }, data, "CDT_Roof", out _, out CDTProductType productType));
            Assert.Equal(ConvertResult.Error, validator.ConvertResult);
            Assert.Equal(CDTValidator.INPUT_DATA_NULL, validator.ExceptionList.Single().Message);
            Assert.Equal(CDTProductType.None, productType);
        }

        [Fact]
        public void CreateOutputStopsAtTheRefusingLicenceCheck()
        {
            var generator = new OutputGenerator();
            var data = new OutputAssemblyTransferData { OutputFile = "/tmp/job.cdt", AssemblyList = new List<IOutputAssemblyRecord> { new OutputWallPanelRecord { NameExternal = "W1" } } };

            Assert.False(generator.IsLicensed);
            OutputResult result = generator.CreateOutput("CDT_WallPanel", new Dictionary<string, string> { { "CDT_WallPanel", WallScheme } }, data);

            Assert.Equal(ConvertResult.InsufficientPermissions, result.Result);
            Assert.Empty(result.Exceptions);
            Assert.IsNotType<OutputMultiResult>(result);
        }
    }
}
