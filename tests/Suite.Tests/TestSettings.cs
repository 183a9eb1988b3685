using System;
using System.Runtime.CompilerServices;
using System.Web.Util;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Core;
using Xunit;

// The suite's loggers, caches and services are process-wide, as in the programs: test classes
// run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

namespace System.Runtime.CompilerServices
{
    // The compiler's marker for a module initializer, which .NET Framework 4.8 does not declare.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
