using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.NBCC;
using Xunit;

namespace Suite.Tests
{
    // Part 276 (LormeNix.Objects.Defaults.dll): the cross-stream collection through which the truss
    // files (parts 072, 168, 274) write shared references as indices and resolve them on reading;
    // the map from building code properties to settings, loading options and special quantities.
    public sealed class ObjectsDefaultsTests
    {
        public ObjectsDefaultsTests()
        {
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        }

        [Fact]
        public void CrossStreamReferencesKeepTheirIndicesThroughTheStream()
        {
            var data = new CrossStreamSerializationCollection();
            Assert.Equal(0, data.Add("left bearing"));
            Assert.Equal(1, data.Add("joint 3"));
            // An equal object is kept once: its reference is the first one's index.
            Assert.Equal(0, data.Add(new string("left bearing".ToCharArray())));

            CrossStreamSerializationCollection read;
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, data);
                stream.Position = 0;
                read = (CrossStreamSerializationCollection)formatter.Deserialize(stream);
            }

            Assert.Equal(2, read.Count);
            Assert.Equal("left bearing", read.GetAt(0));
            Assert.Equal("joint 3", read.GetAt(1));
            // An index the stream does not hold resolves to nothing.
            Assert.Null(read.GetAt(2));
            Assert.Null(read.GetAt(-1));
        }

        [Fact]
        public void APartiallyEnclosedFarmBuildingGetsTheFarmInternalPressureCoefficients()
        {
            // NBCC 1995 holds the Part 4 farm standard only.
            var code = new BuildingCodeNBCC1995();
            ((LoadingStandardPropertiesNBCC)code.LoadingStandardProperties).OpeningCategory = OpeningConditions.Category2;
            IBCBuildingCodeSettings settings = BuildingCodeSettingsMapUtil.MapBuildingCode(code, false, LoadDistributionDesignMethodsEnum.None);
            // Twice the non-farm -0.45 / 0.3, as the enclosed and the open farm values are.
            Assert.Equal(-0.9, settings.LoadingOptions.WindGCpiNegative, 4);
            Assert.Equal(0.6, settings.LoadingOptions.WindGCpiPositive, 4);
            Assert.Equal(EnclosureClassification.PartiallyEnclosed, settings.LoadingStandard.EnclosureClassification);
        }

        [Fact]
        public void CopiedLoadingOptionsEqualTheirSourceAndNullIsEqualOnlyToNull()
        {
            // Rain loads off keep their stored load and intensity.
            var source = new CountryLoadingOptions { RainLoads = false, RainLoad = 20, RainIntensity = 2, FloorBottomChordLiveLoadByCode = 10, ApplySolarPanelLoadCases = true };
            var copy = new CountryLoadingOptions();
            copy.Copy(source);
            Assert.True(copy.Equals(source));
            copy.RainLoads = true;
            Assert.Equal(20, copy.RainLoad);

            CountryLoadingOptions none = null;
            Assert.False(none == source);
            Assert.True(none != source);
        }

        [Fact]
        public void AnotherPlyCountRemapsTheOverhangPliesWithTheGableStudAndFillerPlies()
        {
            var quantities = new SpecialQuantities();
            quantities.SetGableStudPlies("1,2");
            quantities.SetOverhangPlies("1,2");
            // The last ply of two becomes the last of three in every list, whichever is asked first.
            Assert.Equal("1,3", string.Join(",", quantities.GetGableStudPlies(3)));
            Assert.Equal("1,3", string.Join(",", quantities.GetOverhangPlies(3)));
        }

        [Fact]
        public void CopiedTrussDefaultsKeepTheDesignByOthersAndUninhabitableAtticFlags()
        {
            var basics = new Basics();
            basics.Copy(new Basics { IsDesignByOthers = true });
            Assert.True(basics.IsDesignByOthers);

            var general = new GeneralSettings();
            general.Copy(new GeneralSettings { IsUninhabitableAttic = true });
            Assert.True(general.IsUninhabitableAttic);
        }

        [Fact]
        public void TrussDefaultsResetAndDesignedAgainAskForNoValidation()
        {
            var basics = new Basics { ValidationRequired = true };
            basics.Initialize();
            basics.TrussStatus = TrussStatus.DSN_OK;
            Assert.Equal(DesignStatus.Designed, basics.DesignStatus);
        }

        [Fact]
        public void EqualLoadDurationFactorsAreOneKeyOfASet()
        {
            var snow = new DOL { WoodDry = 1.15, Plate = 1.15 };
            var set = new System.Collections.Generic.HashSet<DOL> { snow, (DOL)snow.Clone() };
            Assert.Single(set);
        }
    }
}
