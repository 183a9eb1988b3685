using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Units;
using LoadingStandardType = LormeNix.Defaults.LoadingStandardType;
using Xunit;

namespace Suite.Tests
{
    // Part 226 (LormeNix.BuildingCode.NorthAmerica.dll): the US and Canadian building codes, their
    // factory, and the Canadian snow factors.
    public sealed partial class NorthAmericaBuildingCodeTests
    {
        public NorthAmericaBuildingCodeTests()
        {
            // The codes' defaults are given in inches and pounds and stored in the internal units.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        [Fact]
        public void FactoryCreatesTheCodeAskedForAndNothingForACodeItHasNoCaseFor()
        {
            var factory = new NorthAmericaBuildingCodeFactory();

            IBuildingCode code = factory.Create(BuildingCodeType.IBC2015);
            Assert.IsType<BuildingCodeIBC2015>(code);
            Assert.Equal(BuildingCodeType.IBC2015, code.Code);

            Assert.Null(factory.Create(BuildingCodeType.BC5_NBCC2015Bulletin));
        }

        [Fact]
        public void NewJobSettingsTakeTheirCodeFromTheFactoryTheScanFinds()
        {
            var settings = new BuildingCodeJobSettings();

            Assert.NotNull(settings.BuildingCode);
            Assert.Equal(settings.BuildingCodeType, settings.BuildingCode.Code);
            Assert.Equal("LormeNix.BuildingCode.NorthAmerica", settings.BuildingCode.GetType().Assembly.GetName().Name);
        }

        [Fact]
        public void CanadianSnowFactorsApplyFromNbcCnad2005On()
        {
            Assert.Equal(1.0f, SnowLoadingUtilities.getSnowLoadFactor(LoadingStandardType.SNOW_ASCE_16));
            Assert.Equal(0.7f, SnowLoadingUtilities.getSnowLoadFactor(LoadingStandardType.NbcCnad2005));
            Assert.Equal(0.7f, SnowLoadingUtilities.getSnowLoadFactor(LoadingStandardType.NBCC_2010));

            double ci = 0.8, cb = 0.8;
            SnowLoadingUtilities.UpdateSnowFactors(ref ci, ref cb, LoadingStandardType.OBC_1997_ruling);
            Assert.Equal(0.8, ci);
            Assert.Equal(0.8, cb);

            SnowLoadingUtilities.UpdateSnowFactors(ref ci, ref cb, LoadingStandardType.NbcCnad2005);
            Assert.Equal(1.0, ci);
            Assert.Equal(0.7, cb);
        }

        [Fact]
        public void CodeDefaultsGiveTestOneLimitsAndTheSafeLoadFootprintInFeet()
        {
            Assert.Equal(180, LormeNix.BuildingCode.NorthAmerica.BuildingCodeSettingsUtilsNA.GetMininumRelativeDeflectionLimit(null, 1)[0]);

            double feet = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(2.5, LengthMeasurementUnit.Foot);
            Assert.Equal(feet, LormeNix.BuildingCode.NorthAmerica.LoadingIniUtilsNA.GetDefaultSafeLengthOfLoad(), 3);
        }

        [Fact]
        public void LoadingOptionsEqualTheirOwnClone()
        {
            var options = new EngineeringCountryLoadingOptions();

            Assert.True(options.Equals(options.Clone()));
        }
    }
}
