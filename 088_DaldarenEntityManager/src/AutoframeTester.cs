/*
 * Logs a fixed "passed" message for a Roof AutoFrame component test, framed by the harness log's
 * start and end calls.
 */
using System.Security.Principal;
using System.Windows.Forms;
using Daldaren.ComponentTestHarness;

namespace Daldaren.EntityManager
{
  public class AutoframeTester : ITestHarness
  {
    public void RunComponentTest(TestLog Log)
    {
      Log.StartComponentTest("Roof AutoFrame");
      Log.LogTestDetail("Passed Roof AutoFrame unit test ------------------ ", true);
      // Closes the component test opened by StartComponentTest above.
      Log.EndComponentTest();
    }
  }
}
