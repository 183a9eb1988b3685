using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.Loading;
using LormeNix.Foundation.Units;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 225 (LormeNix.BuildingCode.dll): the codes offered come from the factories that
    // BuildingCodeUtility finds in the LormeNix.BuildingCode.*.dll files beside it.
    public sealed class BuildingCodeTests
    {
        [Fact]
        public void FactoryScanReadsEveryMatchingLibraryAndOffersNoCodeWithoutAFactory()
        {
            string[] matched = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "LormeNix.BuildingCode.*.dll");
            // The resource libraries of parts 111 and 132 match the pattern beside the North American codes (part 226).
            Assert.Contains(matched, f => Path.GetFileName(f) == "LormeNix.BuildingCode.Resources.dll");
            Assert.Contains(matched, f => Path.GetFileName(f) == "LormeNix.BuildingCode.NorthAmerica.Resources.dll");
            Assert.Contains(matched, f => Path.GetFileName(f) == "LormeNix.BuildingCode.NorthAmerica.dll");

            var codes = BuildingCodeUtility.GetBuildingCodeTypes(JobApplicationStyle.Undefined, includeAll: true);
            Assert.NotEmpty(codes);
            var northAmerica = new NorthAmericaBuildingCodeFactory();
            Assert.All(codes, code => Assert.True(northAmerica.DoesFactorySupportBuildingCode(code)));

            string[] loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToArray();
            foreach (string file in matched)
            {
                Assert.Contains(Path.GetFileNameWithoutExtension(file), loaded);
                // Each gives its types, so none ends the scan before a plug-in that comes after it.
                Assert.NotEmpty(Assembly.LoadFrom(file).GetTypes());
            }
        }

        [Fact]
        public void ACopiedBuildingCodeKeepsItsWallAndAtticLoading()
        {
            // The suite sets its internal units at start; a code's default loads are held in them.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var factory = new NorthAmericaBuildingCodeFactory();
            IBuildingCode code = factory.Create(BuildingCodeType.NBCC2015);
            var source = (BuildingCodeProperties)code;
            source.WallDeadLoad = 12f;
            source.WallMaterial = new MaterialLoadingProperties { LoadValue = 7f };
            source.AtticWallMaterial = new MaterialLoadingProperties { LoadValue = 5f };

            var copy = (BuildingCodeProperties)factory.CreateCopy(BuildingCodeType.NBCC2015, code);

            Assert.Equal(12f, copy.WallDeadLoad);
            Assert.Equal(7f, copy.WallMaterial.LoadValue);
            Assert.Equal(5f, copy.AtticWallMaterial.LoadValue);
        }

        [Fact]
        public void DisplayNamesReadTheBuildingCodeStrings()
        {
            Assert.Equal("Yukon", DisplayName(typeof(ProvinceType), nameof(ProvinceType.Yukon)));
            Assert.Equal("IBC 2024", DisplayName(typeof(BuildingCodeType), nameof(BuildingCodeType.IBC2024)));
        }

        private static string DisplayName(Type type, string member)
        {
            return type.GetField(member).GetCustomAttribute<LocDisplayNameAttribute>().Name;
        }
    }
}
