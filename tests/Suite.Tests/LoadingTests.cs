using System.IO;
using LormeNix.Analogs;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Loading;
using Xunit;

namespace Suite.Tests
{
    // Part 278 (LormeNix.Objects.Loading.dll): the girder load's type, stored by its class-style name;
    // a load list's live load, a load's panel types and a cloned template list.
    public class LoadingTests
    {
        [Fact]
        public void GirderTypeNameMapsToTypeAndBack()
        {
            Assert.Equal(GirderLoad.GirderType.PrimeHip, GirderLoad.MapGirderTypeStringToEnum("CPrimeHip"));
            var load = new GirderLoad { TypeOfGirder = GirderLoad.GirderType.PrimeHip };
            Assert.Equal("CPrimeHip", load.Name);
        }

        [Fact]
        public void UnknownGirderNameLoadsAsStandardGirder()
        {
            Assert.Equal(GirderLoad.GirderType.StdGirder, GirderLoad.MapGirderTypeStringToEnum("CPrimeHipp"));
        }

        [Fact]
        public void SavedGirderLoadKeepsItsType()
        {
            var load = new GirderLoad { TypeOfGirder = GirderLoad.GirderType.CaliforniaSub };
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, load);
                stream.Position = 0;
                var read = (GirderLoad)formatter.Deserialize(stream);
                Assert.Equal(GirderLoad.GirderType.CaliforniaSub, read.TypeOfGirder);
            }
        }

        [Fact]
        public void LiveLoadSumsTheTopChordLiveLoadAndNotTheDeadLoad()
        {
            var list = new LoadList
            {
                new LoadAttrib { LoadSet = LoadSetEnum.TCLL, Distrib = LoadDistribEnum.UNIFORM, Begin = 0, End = 10, Val1 = 20, Val2 = 20 },
                new LoadAttrib { LoadSet = LoadSetEnum.DEAD, Distrib = LoadDistribEnum.UNIFORM, Begin = 0, End = 10, Val1 = 10, Val2 = 10 },
            };
            Assert.Equal(200.0, list.LiveLoad, 6);
        }

        [Fact]
        public void ALoadsPanelNameGivesItsPanelTypeWithoutTheNullMarker()
        {
            // Bit 1 of the panel name is panel type 10.
            PanelLoadingTypeCollection types = new LoadAttrib { PanelName = 2 }.GetPanelLoadingTypeCollection();
            Assert.False(types.IsNullPanel());
            Assert.True(types == (PanelLoadingType)10);
        }

        [Fact]
        public void EditingAClonedTemplateListLeavesTheOriginal()
        {
            LoadCaseTemplate first = new LoadCaseTemplate(), second = new LoadCaseTemplate();
            var list = new LoadCaseTemplateList { first, second };
            var clone = (LoadCaseTemplateList)list.Clone();
            clone.RemoveAt(0);
            Assert.Same(first, list[0]);
            Assert.Same(second, list[1]);
        }
    }
}
