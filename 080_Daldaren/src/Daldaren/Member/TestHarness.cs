using System;

using Daldaren.ComponentTestHarness;

namespace Daldaren.Member
{
	/// <summary>
	/// class for performing unit tests.
	/// </summary>
	[Serializable]
	public class TestHarness : ITestHarness
	{
		/// <summary>
		/// constructor.
		/// </summary>
		public TestHarness()
		{
		}

		/// <summary>
		/// member function for interface to performing a unit tests.
		/// </summary>
		/// <param name="Log"></param>
		public void RunComponentTest(TestLog Log)
		{
			// start the test log file
			Log.StartComponentTest("Member"); 

			// Only TestLocalCreate is run; the horizontal and vertical tests are not called from
			// here.
			TestLocalCreate(Log);

			Log.EndComponentTest();
		} // RunComponentTest()

		#region private member functions

		/// <summary>
		/// These bodies are empty, so the component test records a start and an end with no checks
		/// between them.
		/// </summary>
		private void TestHorizontalCreate(IMember member, TestLog Log) 
		{
		} // TestHorizontalCreate()

		private void TestVerticalCreate(IMember member, TestLog Log) 
		{
		} // TestVerticalCreate()
		
		private void TestLocalCreate(TestLog Log) 
		{
		} // TestLocalCreate()

		#endregion
	
	} // TestHarness
} // namespace Daldaren.Member
