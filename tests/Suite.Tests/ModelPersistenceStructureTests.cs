using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using LormeNix.Common.BusinessEntities;
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Job files (part 296): the model reader-writer plug-in, as the program's model persistence
    /// finds it in LormeNix.ModelPersistence.Structure.dll beside itself. The reader-writer starts
    /// the settings' defaults from the database unless the program runs standalone (file only), as
    /// here.
    /// </summary>
    public class ModelPersistenceStructureTests
    {
        internal static IModelReaderWriter CreateReaderWriter()
        {
            bool standalone = ApplicationSettings.IsStandaloneEngineering;
            ApplicationSettings.IsStandaloneEngineering = true;
            try
            {
                IModelReaderWriter readerWriter = new ModelPersistenceAPI().CreateModelReaderWriter();
                RuntimeHelpers.RunClassConstructor(readerWriter.GetType().TypeHandle);
                return readerWriter;
            }
            finally
            {
                ApplicationSettings.IsStandaloneEngineering = standalone;
            }
        }

        [Fact]
        public void ObjectWrittenToAJobFileIsReadBackByItsCategory()
        {
            IModelReaderWriter readerWriter = CreateReaderWriter();
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".job");
            try
            {
                var trussNames = new List<string> { "T01", "T02" };
                Assert.True(readerWriter.WriteObjectToFile(trussNames, ModelDataTypes.Trusses, fileName));

                Assert.Equal(trussNames, readerWriter.ReadObjectFromFile<List<string>>(fileName, ModelDataTypes.Trusses));
                Assert.Null(readerWriter.ReadObjectFromFile<List<string>>(fileName, ModelDataTypes.Images));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void MissingJobFileThrowsInvalidData()
        {
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".job");

            Assert.Throws<InvalidDataException>(() => CreateReaderWriter().ReadModel(fileName));
        }
    }
}
