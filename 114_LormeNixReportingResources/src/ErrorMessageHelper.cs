/*
 * Flattens an exception and its chain of inner exceptions into one text, outermost first. Each
 * message is separated from the next by a blank line and a localized separator line, and stack
 * traces are added on request. A null exception yields an empty string.
 */
using System;
using System.Text;

namespace LormeNix.Reporting.Resources
{
	public static class ErrorMessageHelper
	{
		public static string BuildCompleteExceptionMessage(Exception ex)
		{
			return ErrorMessageHelper.BuildCompleteExceptionMessage(ex, false);
		}

		public static string BuildCompleteExceptionMessage(Exception ex, bool includeStackTrace)
		{
			string innerExceptionLine = ReportingResourceHelper.GetResourceString("ErrorMessageHelper_InnerExceptionLine");
			StringBuilder message = new StringBuilder();
			Exception exRunner = ex;
			while (exRunner != null)
			{
				// The separator goes only before the second and later exceptions; A wrapping B
				// gives "A", a blank line, the separator, then "B".
				if (message.Length > 0)
				{
					message.AppendLine();
					message.AppendLine(innerExceptionLine);
				}

				message.AppendLine(exRunner.Message);

				if (includeStackTrace)
				{
					message.AppendLine(exRunner.StackTrace);
				}

				exRunner = exRunner.InnerException;
			}

			return message.ToString();
		}
	}
}
