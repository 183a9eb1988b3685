/*
 * Registers a component test named Subassembly: RunComponentTest opens the test in the log, calls
 * RunTests, then closes it, so any checks placed in RunTests are logged inside that start and end
 * pair.
 */
using System;
using Daldaren.ComponentTestHarness;
using System.Reflection.Emit;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;

using Daldaren.Entity;

namespace Daldaren.Entity
{
    [Serializable]
    public class SubassemblyTestHarness : ITestHarness
    {
        public SubassemblyTestHarness()
        {
        }
               
        public void RunComponentTest(TestLog Log)
        {
            Log.StartComponentTest("Subassembly");
            RunTests(Log);
            Log.EndComponentTest();
        }

        private void RunTests(TestLog Log)
        {
        }
    }
}
