using System;
using System.IO;
using System.Linq;
using LormeNix.Persistence.Utilities.TLFile;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Persistence utilities (169): the TrussList access file (TL file) reader.
    /// </summary>
    public class PersistenceUtilitiesTests
    {
        private static TLFileReader Read(string text)
        {
            return new TLFileReader(new StringReader(text));
        }

        [Fact]
        public void TLFileGivesPackagesAndTrusses()
        {
            TLFileReader reader = Read("[Packages]\ncount=1\n0=P1\n[P1]\ncount=1\n0=2|T01\n"
                + "[Trusses]\ncount=2\nTruss_0=3|T01|P1|x|y\nTruss_1=1|T02\n");

            TLGroup package = Assert.Single(reader.PackageList);
            Assert.Equal("P1", package.Name);
            TLItem item = Assert.Single(package.Items);
            Assert.Equal(TLItemType.Truss, item.ItemType);
            Assert.Equal("T01", item.Name);
            Assert.Equal(2, item.Quantity);

            Assert.Equal(new[] { "T01|P1|3", "T02||1" },
                reader.TrussList.Select(t => t.Name + "|" + t.Package + "|" + t.Quantity).ToArray());
        }

        [Fact]
        public void TLFileWithoutCountGivesEmptyLists()
        {
            TLFileReader reader = Read("[Packages]\n0=P1\n[P1]\n0=2|T01\n[Stacking]\n0=1|T01|Truss\n[Trusses]\nTruss_0=1|T01\n");

            Assert.Empty(reader.PackageList);
            Assert.Empty(reader.StackingList);
            Assert.Empty(reader.TrussList);
        }

        [Fact]
        public void TLFileFromMissingFileIsNull()
        {
            Assert.Null(TLFileReader.FromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tl")));
        }

        [Fact]
        public void TLFileFromFileTakesGroupNameWithoutPackagePrefix()
        {
            string path = Path.Combine(Path.GetTempPath(), "pckg-Job7.tl");
            File.WriteAllText(path, "[Packages]\ncount=1\n0=P1|a|b\n");
            try
            {
                TLFileReader reader = TLFileReader.FromFile(path);
                Assert.Equal("Job7", reader.GroupBaseName);
                Assert.Equal("P1", Assert.Single(reader.PackageList).Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TLFileReadsSectionsAndKeysWhateverTheirCaseAndSkipsComments()
        {
            TLFileReader reader = Read("; list\n[STACKING]\nCOUNT=3\n# 0=9|X|Truss\n0=1|T01|truss\n1=2|P1|Package\n2=5|Z|Wall\n");

            Assert.Equal(new[] { "Truss T01 1", "Package P1 2" },
                reader.StackingList.Select(t => t.ItemType + " " + t.Name + " " + t.Quantity).ToArray());
        }

        [Fact]
        public void TLFileConsolidatesTrussesOfTheSameNameAndPackage()
        {
            TLFileReader reader = Read("[Trusses]\ncount=4\nTruss_0=2|T1|P\nTruss_1=1|T2|P\nTruss_2=3|t1|p\nTruss_3=4|T1|Q\n");

            Assert.Equal(1, reader.ConsolidateTrussItems());
            Assert.Equal(new[] { "T1 P 5", "T1 Q 4", "T2 P 1" },
                reader.TrussList.Select(t => (t.Name + " " + t.Package).ToUpperInvariant() + " " + t.Quantity).ToArray());
        }
    }
}
