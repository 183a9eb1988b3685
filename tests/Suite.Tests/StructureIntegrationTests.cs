using System;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.ModelApp.Interfaces;
using Xunit;

namespace Suite.Tests
{
    // Part 185 (LormeNix.Structure.Integration.dll): the model application plug-in that other programs
    // find beside them by file name, as part 287's job conversion does, and its engine category
    // mapping. Its start-up is once per process and checks the database first, so it runs in a
    // domain of its own, pointed by the ini file at a closed loopback port.
    public sealed class StructureIntegrationTests
    {
        public sealed class ConversionProgram : MarshalByRefObject
        {
            public string Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                try
                {
                    IModelApp modelApp = PluginsManager.GetPluginsFromAssembly<IModelApp>("*structure.integration*.dll", PluginsManager.SearchFolder.CurrentDirectory).First();
                    return modelApp.GetMemberTypeAlias().Count.ToString();
                }
                catch (System.Reflection.TargetInvocationException error) when (error.InnerException is TypeInitializationException)
                {
                    // The plug-in search creates the class, whose start-up fails.
                    return ((TypeInitializationException)error.InnerException).TypeName + " < " + error.GetBaseException().GetType().Name;
                }
            }
        }

        [Fact]
        public void EngineCategoriesMapByNameAndAnUnmappedOneGivesNoIdWithoutALookup()
        {
            Assert.Equal(LormeNix.Integration.FramingModel.MaterialApplicationCategory.Post,
                LormeNix.Structure.Integration.MatCatMapper.Map(Daldaren.Materials.MaterialApplicationCategory.Post));
            // Each category has one name, so a header and a truss keep their own (no other name of the same value).
            Assert.Equal(LormeNix.Integration.FramingModel.MaterialApplicationCategory.WallMembers_Header,
                LormeNix.Structure.Integration.MatCatMapper.Map(Daldaren.Materials.MaterialApplicationCategory.WallMembers_Header));
            Assert.Equal(LormeNix.Integration.FramingModel.MaterialApplicationCategory.Truss,
                LormeNix.Structure.Integration.MatCatMapper.Map(Daldaren.Materials.MaterialApplicationCategory.Truss));
            // The material lists (a database) are asked only for a category of the table.
            Assert.Equal(Guid.Empty, LormeNix.Structure.Integration.MatCatMapper.MapApplicationCategory(Daldaren.Materials.MaterialApplicationCategory.Undefined));
        }

        [Fact]
        public void ThePlugInBesideTheProgramStartsUpToTheDatabase()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxmodelapp-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                AppDomain domain = AppDomain.CreateDomain("structure-integration", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (ConversionProgram)domain.CreateInstanceAndUnwrap(typeof(ConversionProgram).Assembly.FullName, typeof(ConversionProgram).FullName);
                Assert.Equal("LormeNix.Structure.Integration.ModelApp < SqlException", program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
