using System;
using LormeNix.Projects.UI;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the projects module as Management.exe's bootstrapper initializes it. Its
    // registrations (RegisterTypes with a container) search every assembly beside the program for
    // the sort provider plug-in and load the WPF stand-ins by path, after which Mono can't list
    // the report engine's types in this process, so the run with a container is followed in code
    // (the closing note says where it stops).
    public partial class ProjectsUITests
    {
        [Fact]
        public void ProjectsModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().RegisterTypes(null));
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().OnInitialized(null));
        }
    }
}
