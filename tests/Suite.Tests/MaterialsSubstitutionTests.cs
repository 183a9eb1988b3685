using System;
using System.IO;
using LormeNix.Configuration;
using LormeNix.Materials.API;
using LormeNix.Materials.Substitution;
using Xunit;

namespace Suite.Tests
{
    // Part 271 (LormeNix.Materials.Substitution): the manual substitution prompt. Its window is WPF,
    // which does not run under Mono; Activate and the view model run without showing it.
    public sealed class MaterialsSubstitutionTests
    {
        public sealed class SubstitutionProgram : MarshalByRefObject
        {
            public string Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                try
                {
                    ManualSubstitutePrompt.Activate();
                    return "activated";
                }
                catch (TypeInitializationException error)
                {
                    return error.GetBaseException().GetType().Name + " " + error.ToString().Contains("DBVersionChecker.TestDbConnection");
                }
            }
        }

        // Job 5: Activate reads MaterialApi.Substitutions, whose start-up (the materials API's
        // SystemInitializer) stops at the database check with no server, before the inquiry is set.
        [Fact]
        public void ActivateReachesTheMaterialsApiStartUpWhichStopsAtTheDatabaseCheck()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxsubstitution-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("materials-substitution", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (SubstitutionProgram)domain.CreateInstanceAndUnwrap(typeof(SubstitutionProgram).Assembly.FullName, typeof(SubstitutionProgram).FullName);
                Assert.Equal("SqlException True", program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }

        // The prompt's view model selects the given list among the candidates by its id (they are
        // other objects), shows the placeholder names when no material is given, and starts with
        // "use until exit" on.
        [Fact]
        public void TheViewModelSelectsTheGivenListByIdAndShowsThePlaceholderNames()
        {
            var first = new ConsiderMaterialCollection("2x4");
            var second = new ConsiderMaterialCollection("2x6");
            var model = new ManualSubstituteViewModel(null, null, second, "Chords", new[] { first, second }, true, "(none)", "(no list)");
            Assert.Same(second, model.SelectedConsiderList);
            Assert.Equal(new[] { "(none)", "2x6", "Chords" }, new[] { model.GivenMaterialName, model.GivenConsiderListName, model.GivenApplicationCategoryName });
            Assert.Null(model.SelectedConsiderMaterial);
            Assert.True(model.UseTillExit);

            var unlisted = new ManualSubstituteViewModel(null, null, new ConsiderMaterialCollection("other"), "Chords", new[] { first, second }, false, "(none)", "(no list)");
            Assert.Same(first, unlisted.SelectedConsiderList);
        }
    }
}
