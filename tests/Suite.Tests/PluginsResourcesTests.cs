using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.ResourceManagement;
using Microsoft.CSharp;
using Xunit;

namespace Suite.Tests
{
    // Compiles small plug-in and resource assemblies into the application folder (bin/) and its
    // AddIns folder, as an installed suite holds them, and deletes them afterwards.
    public sealed class PluginAssembliesFixture : IDisposable
    {
        public static readonly string AppFolder = RuntimeEnvironment.Instance.RuntimeDirectory;
        public static readonly string AddInsFolder = Path.Combine(AppFolder, TypeSearcher.PluginFolder);
        private readonly List<string> _files = new List<string>();
        private readonly bool _createdAddIns = !Directory.Exists(AddInsFolder);

        public PluginAssembliesFixture()
        {
            const string plugin = "using LormeNix.Foundation.PluginsAPI; namespace PluginsTest {{ {0} }}";
            Compile(Path.Combine(AppFolder, "PluginsTest.Sample.dll"), string.Format(plugin,
                "public class SamplePlugin : IPlugin { string _d; public SamplePlugin() : this(\"sample\") {} public SamplePlugin(string d) { _d = d; } public string Description { get { return _d; } } }" +
                "public abstract class AbstractPlugin : IPlugin { public string Description { get { return \"abstract\"; } } }" +
                "class HiddenPlugin : IPlugin { public string Description { get { return \"hidden\"; } } }"));
            Compile(Path.Combine(AppFolder, "PluginsTest.Other.dll"), string.Format(plugin,
                "public class OtherPlugin : IPlugin { public string Description { get { return \"other\"; } } }"));
            Compile(Path.Combine(AppFolder, "Mindscape.PluginsTest.dll"), string.Format(plugin,
                "public class ExcludedPlugin : IPlugin { public string Description { get { return \"excluded\"; } } }"));
            Directory.CreateDirectory(AddInsFolder);
            Compile(Path.Combine(AddInsFolder, "PluginsTest.AddIn.dll"), string.Format(plugin,
                "public class AddInPlugin : IPlugin { public string Description { get { return \"add-in\"; } } }"));

            // A resource library as a resx designer class makes it: a static ResourceManager property.
            string resources = Path.Combine(Path.GetTempPath(), "LormeNix.PluginsTest.Resources.Strings.resources");
            using (var writer = new ResourceWriter(resources))
            {
                writer.AddResource("PluginsTest_Greeting", "Hello from the resource library");
                writer.AddResource("PluginsTest_Logo", new byte[] { 1, 2, 3 });
            }
            Compile(Path.Combine(AppFolder, "LormeNix.PluginsTest.Resources.dll"),
                "namespace LormeNix.PluginsTest.Resources { public class Strings { static System.Resources.ResourceManager _rm; " +
                "public static System.Resources.ResourceManager ResourceManager { get { return _rm ?? (_rm = new System.Resources.ResourceManager(\"LormeNix.PluginsTest.Resources.Strings\", typeof(Strings).Assembly)); } } } }",
                resources);
            File.Delete(resources);
        }

        private void Compile(string path, string source, string resource = null)
        {
            var parameters = new CompilerParameters(new[] { Path.Combine(AppFolder, "LormeNix.Foundation.PluginsAPI.dll") }, path);
            if (resource != null)
                parameters.EmbeddedResources.Add(resource);
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, source);
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            }
            _files.Add(path);
        }

        public void Dispose()
        {
            foreach (string file in _files)
                File.Delete(file);
            if (_createdAddIns && !Directory.EnumerateFileSystemEntries(AddInsFolder).Any())
                Directory.Delete(AddInsFolder);
        }
    }

    public class PluginsResourcesTests : IClassFixture<PluginAssembliesFixture>
    {
        private sealed class ScannedResources : GlobalResources
        {
            public IList<ResourceManagerFacade> Facades => ResourceManagerFacades;
        }

        private enum Texts { Greeting, Farewell }

        private sealed class TextProvider : IEnumKeyedStringProvider
        {
            public ResourceKeyType ResourceKeyType => ResourceKeyType.Enumeration;
            public string ProviderId => "PluginsTest.TextProvider";
            public string GetString(Enum key, CultureInfo resourceCulture) => Texts.Greeting.Equals(key) ? "Hello" : null;
        }

        [Fact]
        public void CreatesThePluginsOfAnAssemblyNamedByFileInTheApplicationFolder()
        {
            // Only the public concrete class is created; the abstract and the internal one are not.
            IPlugin[] plugins = PluginsManager.GetPluginsFromAssembly<IPlugin>("PluginsTest.Sample.dll", PluginsManager.SearchFolder.ApplicationFolder);
            Assert.Equal(new[] { "sample" }, plugins.Select(p => p.Description));

            // The parameters pick the constructor.
            plugins = PluginsManager.GetPluginsFromAssembly<IPlugin>("PluginsTest.Sample.dll", PluginsManager.SearchFolder.ApplicationFolder, "given");
            Assert.Equal(new[] { "given" }, plugins.Select(p => p.Description));
        }

        [Fact]
        public void FindsTheTypesOfEveryAssemblyMatchingAFilePattern()
        {
            var searcher = new TypeSearcher(PluginAssembliesFixture.AppFolder, new[] { "PluginsTest.*.dll" });
            // Searching recursively (the default) takes in the AddIns folder as well.
            Assert.Equal(new[] { "PluginsTest.AbstractPlugin", "PluginsTest.AddInPlugin", "PluginsTest.OtherPlugin", "PluginsTest.SamplePlugin" },
                         searcher.GetTypes(new[] { typeof(IPlugin) }).Select(t => t.FullName).OrderBy(n => n));

            searcher.SearchOptions = TypeSearchOptions.IncludeNonPublic;
            Assert.Contains("PluginsTest.HiddenPlugin", searcher.GetTypes(new[] { typeof(IPlugin) }).Select(t => t.FullName));
        }

        [Fact]
        public void LeavesOutExcludedAssembliesThatMatchThePattern()
        {
            string[] found = TypeSearcher.GetInstances<IPlugin>(PluginAssembliesFixture.AppFolder, new[] { "*PluginsTest*.dll" }, TypeSearchOptions.None)
                .Select(p => p.Description).ToArray();
            Assert.Contains("other", found);
            Assert.DoesNotContain("excluded", found);
        }

        [Fact]
        public void SearchesTheAddInsFolderOnlyWhenAskedAndOnce()
        {
            Assert.Empty(PluginsManager.GetPluginsFromAssembly<IPlugin>("PluginsTest.AddIn.dll", PluginsManager.SearchFolder.ApplicationFolder));
            Assert.Single(PluginsManager.GetPluginsFromAssembly<IPlugin>("PluginsTest.AddIn.dll", PluginsManager.SearchFolder.AddInsAndPrograms, TypeSearchOptions.SearchRecursively));
        }

        [Fact]
        public void GetsAPluginByAssemblyQualifiedNameFromTheAddInsFolder()
        {
            Assert.Equal("add-in", PluginsManager.GetPlugin<IPlugin>("PluginsTest.AddInPlugin, PluginsTest.AddIn, Version=0.0.0.0").Description);
            // A name without its assembly is not searched for.
            Assert.Null(PluginsManager.GetPlugin<IPlugin>("PluginsTest.AddInPlugin"));
        }

        // The facades are those GlobalResources finds in the application folder's resource libraries.
        private static ResourceManagerFacade ScannedFacade() => new ScannedResources().Facades
            .Single(f => f.ProviderId.StartsWith("LormeNix.PluginsTest.Resources.Strings, LormeNix.PluginsTest.Resources,"));

        [Fact]
        public void LooksUpAKeyedStringThroughTheResourceFacade()
        {
            Assert.Equal("Hello from the resource library", ScannedFacade().GetString("PluginsTest_Greeting", CultureInfo.CurrentCulture));
        }

        [Fact]
        public void GivesNoStringForAKeyHoldingAnotherKindOfResource()
        {
            ResourceManagerFacade facade = ScannedFacade();
            Assert.Null(facade.GetString("PluginsTest_Logo", CultureInfo.InvariantCulture));
            Assert.Equal(new byte[] { 1, 2, 3 }, facade.GetObject("PluginsTest_Logo", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AnswersAnEnumKeyFromItsProviderOrElseWithTheMemberName()
        {
            GlobalResources.RegisterStringProvider(new TextProvider());
            Assert.Equal("Hello", GlobalResources.Text(Texts.Greeting));
            Assert.Equal("Farewell", GlobalResources.Text(Texts.Farewell));
        }

        [Fact]
        public void FindsAKeyInTheSuitesOwnResourceLibraries()
        {
            // Held by LormeNix.ProjectManagement.Resources; the scan reads every LormeNix.*.Resources*.dll in bin/.
            Assert.Equal("Lumber (RST:{0})", GlobalResources.GetString("ItemList_LumberTotalCostColumnTitleFormat", CultureInfo.InvariantCulture));
        }
    }
}
