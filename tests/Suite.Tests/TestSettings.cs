using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.Util;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Core;
using Xunit;
using Xunit.Abstractions;

// The suite's loggers, caches and services are process-wide, as in the programs: test classes
// run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Suite.Tests.AppSettingsFirst", "Suite.Tests")]

namespace Suite.Tests
{
    internal static class TestDomain
    {
        // Mono's System.Web, on its first encoding (HttpUtility, as the suite's REST clients use it),
        // looks its encoder up in the ASP.NET configuration and puts ASP.NET's configuration system
        // in place of the domain's. In the runner's test domain, which has no entry assembly, that
        // one reads no application file, so the appSettings of Suite.Tests.dll.config vanish. The
        // default encoder, set first, is what .NET Framework takes outside ASP.NET.
        //
        // The suite's log file is opened, as the programs' start-up does, by the test domain before
        // any domain a test starts: log4net keeps it locked, and the log test reads what it wrote.
        [ModuleInitializer]
        internal static void Initialize()
        {
            HttpEncoder.Current = new HttpEncoder();
            SuiteLogger.Instance.RegisterHandler<Log4NetHandler>();
        }
    }
}

namespace Suite.Tests
{
    /// <summary>
    /// Runs the classes that read the app settings (AppSettingsCollection) before the others, in
    /// the runner's order otherwise.
    /// </summary>
    public sealed class AppSettingsFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) =>
            testCollections.OrderBy(c => c.DisplayName == AppSettingsCollection.Name ? 0 : 1).ToList();
    }
}

namespace System.Runtime.CompilerServices
{
    // The compiler's marker for a module initializer, which .NET Framework 4.8 does not declare.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
