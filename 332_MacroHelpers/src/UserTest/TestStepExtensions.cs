/*
 * Reports whether a step opens a job by matching its Name exactly against four fixed names. Any
 * other name, null included, gives false.
 */
namespace MacroHelpers.UserTest
{
	public static class TestStepExtensions
	{
		#region Public Methods 

		public static bool IsOpeningJob(this TestStep stepToCheck)
		{
			var retVal = false;
			switch (stepToCheck.Name)
			{
				case "New Job":
				case "Open":
				case "New File":
				case "Open Truss Library Command":
					retVal = true;
					break;
			}

			return retVal;
		}

		#endregion
	}
}
