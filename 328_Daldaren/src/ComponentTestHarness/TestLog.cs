/*
 * Records test results as text and tracks whether any check failed in the current component.
 * Callers start a component, log checks and extra text, then end it. The closing Passed or Failed
 * line is always written, but the header and per-check lines appear only when detailed logging is
 * on.
 */
using System.Linq;
using System.Text;

namespace Daldaren.ComponentTestHarness
{
	public class TestLog
	{
		StringBuilder componentName = null;
		StringBuilder logText = new StringBuilder();

		bool keepDetailedLog = false;
		bool anyTestFailed = false;

		public StringBuilder LogText { get { return logText; } }

		public TestLog(bool detail)
		{
			this.keepDetailedLog = detail;
		}

		public void LogTestDetail(string testDetail, bool passed)
		{
			if (!passed)
			{
				// One failure marks the whole component Failed, even if later checks pass.
				anyTestFailed = true;				
			}

			if(keepDetailedLog)
			{
				logText.AppendFormat("\r\n\t{0} : {1}",testDetail,passed ? "Passed" : "Failed" );
			}
		}

		public void AppendDetail(string textAppend)
		{
			if(keepDetailedLog)
			{
				LogText.Append("\r\n\t" + textAppend);
			}
		}

		public void StartComponentTest(string ComponentName)
		{
			// Clearing the flag here limits the verdict to one component; ending before any start
			// prints an empty name.
			anyTestFailed = false;
			componentName = new StringBuilder(ComponentName);
			if(keepDetailedLog)
			{
				logText.AppendFormat("\r\nTesting component: {0}",componentName);
			}
		}

		public void EndComponentTest()
		{
			string result = anyTestFailed ? "Failed" : "Passed";
			logText.AppendFormat("\r\nEnd test for component: {0} : {1}\r\n",componentName, result );
		}
	}
}//end TestLog
