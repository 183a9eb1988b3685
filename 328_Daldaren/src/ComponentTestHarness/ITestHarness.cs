namespace Daldaren.ComponentTestHarness
{
	/// <summary>
	/// Defines the Interface to run a test harness on an daldaren dll component
	/// Defines the callback to log activities to a log file
	/// </summary>
	public interface ITestHarness
	{
		/// <summary>
		/// Runs a test from a component interface (Daldaren.ComponentName) Block of code
		/// And loads plugins for daldaren and uses the logging callback functionality
		/// To log any messages that occur during testing.
		/// 
		/// Hint - Debug.Assert() doesn't work with smart unit tests very well, 
		/// it's because of the way the OPTManui Facade (Object Model Manager) Loads
		/// plugins into a different thread
		/// </summary>
		void RunComponentTest(TestLog Log);
	}
}
