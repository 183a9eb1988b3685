using System;
using System.IO;
using Daldaren.Compression;
using Daldaren.Configuration;
using Daldaren.ExpressionParsing;
using Daldaren.Serialization;
using Xunit;

namespace Suite.Tests
{
    // Part 328 (Utilities.dll): formulas through the expression parser, the map that old jobs
    // are loaded with, database backups and the database profiles.
    public sealed partial class DaldarenUtilitiesTests
    {
        [Fact]
        public void FormulaOfFunctionsEvaluates()
        {
            SimpleExpression expression = ExpressionParser.CreateExpression("max(2,3)*sqrt(16)");

            Assert.Equal(12.0, System.Convert.ToDouble(expression.Evaluate()), 6);
        }

        [Fact]
        public void UndefinedWordIsRefused()
        {
            var exception = Assert.Throws<InvalidTextException>(() => ExpressionParser.ValidateExpression("max(2,width)"));

            Assert.Equal("max(2,width)", exception.OriginalText);
        }

        [Fact]
        public void EmptyFormulaGivesNoExpression()
        {
            Assert.Null(ExpressionParser.CreateExpression(string.Empty));
            Assert.Null(ExpressionParser.CreateExpression(null));
        }

        [Fact]
        public void OldJobTypesMapToTheirComponent()
        {
            Assert.Equal("EntityDimension", TypeAssemblyNameSubstitutions.TypeNames["Daldaren.Entity.IDimensionEntity"]);
        }

        [Fact]
        public void BackupOfAFileOfSeveralChunksIsExtractedWhole()
        {
            // The backup holds the file in 4096-byte entries; extracting writes them all back.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string source = Path.Combine(folder, "data.bak"), backup = Path.Combine(folder, "data.zip"), extracted = Path.Combine(folder, "extracted.bak");
            byte[] data = new byte[10000];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i % 251);
            File.WriteAllBytes(source, data);
            try
            {
                Assert.True(ZipHelper.CompressBackupFile(source, backup, 5));
                Assert.True(ZipHelper.ExtractBackupFile(backup, extracted));
                ZipHelper.CloseBackupFile();

                Assert.Equal(data, File.ReadAllBytes(extracted));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RemovingTheCurrentLastProfileLeavesTheEarlierProfileOfAnotherDatabaseCurrent()
        {
            var profiles = new SqlProfileCollection();
            profiles.Add(new SqlProfile { DBName = "Archive" });
            profiles.CurrentIndex = 1;

            Assert.True(profiles.Remove(new SqlProfile { DBName = "Archive" }));

            Assert.Equal(1, profiles.Count);
            Assert.Equal("OFS", profiles.CurrentDBName);
        }
    }
}
