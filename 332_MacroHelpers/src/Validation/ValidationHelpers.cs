/*
 * Compares produced lines with a baseline file position by position and reports each pair that
 * differs. RunFileCheckpoint reads the baseline, pairs it with the actual data through Merge,
 * which has CompareLines judge each pair, and keeps only the non-empty results. If any difference
 * remains, it becomes the error text and can also be written to a diffs file, with the actual data
 * written to a results file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MacroHelpers.Validation
{
	internal static class ValidationHelpers
	{
		public static bool RunFileCheckpoint(string baselineFilepath, IEnumerable<string> actualData, out string error, string diffsFilepath = null, string resultsFilepath = null, string[] baselineDelimiter = null)
		{
			StringBuilder ErrorText = new StringBuilder("");
			IEnumerable<string> baselineData = Enumerable.Empty<string>();

			// With no baseline path the baseline is empty, so every actual line is reported as a
			// difference.
			if (baselineFilepath != null)
			{
				if (baselineDelimiter == null)
				{
					baselineData = System.IO.File.ReadLines(baselineFilepath);
				}
				else // custom delimiter functionality
				{
					// A custom delimiter splits the whole file and drops empty pieces, so
					// consecutive delimiters create no blank entries.
					baselineData = System.IO.File.ReadAllText(baselineFilepath).Split(baselineDelimiter, StringSplitOptions.RemoveEmptyEntries);
				}
			}

			// CompareLines returns an empty string for a matching pair, so only real differences
			// remain.
			var diffs = Merge(baselineData, actualData).Where(m => m != "");

			StreamWriter outFile = null;

			if (diffs.Any())
			{
				if (!string.IsNullOrWhiteSpace(diffsFilepath))
				{
					string diffsDir = Path.GetDirectoryName(diffsFilepath);
					if (!string.IsNullOrEmpty(diffsDir))
					{
						Directory.CreateDirectory(diffsDir);
					}
					outFile = new StreamWriter(diffsFilepath);
				}

				ErrorText.AppendLine(string.Format("Results do not match expected baseline for baseline file {0}", baselineFilepath));
				foreach (string str in diffs)
				{
					ErrorText.AppendLine(str);
					if (outFile != null)
					{
						outFile.WriteLine(str);
					}
				}
				if (outFile != null)
				{
					outFile.Close();
				}

				if (!string.IsNullOrEmpty(resultsFilepath))
				{
					string resultsDir = Path.GetDirectoryName(resultsFilepath);
					if (!string.IsNullOrEmpty(resultsDir))
					{
						Directory.CreateDirectory(resultsDir);
					}
					outFile = new StreamWriter(resultsFilepath);
					foreach (string s in actualData)
					{
						outFile.WriteLine(s);
						// After each line the first delimiter is written, minus a leading newline
						// because WriteLine already ended the line; a delimiter of NewLine
						// followed by "##" writes just "##".
						if ((baselineDelimiter != null) && (baselineDelimiter.Length > 0))
						{
							string delim = baselineDelimiter[0];
							if (delim.StartsWith(Environment.NewLine))
							{
								delim = delim.Substring(Environment.NewLine.Length);
							}
							if (!string.IsNullOrEmpty(delim))
							{
								outFile.Write(delim);
							}
						}
					}
					outFile.Close();
				}
			}
			error = ErrorText.ToString();
			// Passes only when no difference was found, because the header line is added only in
			// that case.
			return String.IsNullOrEmpty(error);
		}

		private static IEnumerable<string> Merge(IEnumerable<string> first, IEnumerable<string> second)
		{
			using (var iter1 = first.GetEnumerator())
			using (var iter2 = second.GetEnumerator())
			{
				// Pairs items by index; when one sequence runs out, each remaining item is
				// compared against null, which always counts as a difference.
				while (iter1.MoveNext())
					yield return iter2.MoveNext() ? CompareLines(iter1.Current, iter2.Current) : CompareLines(iter1.Current, null);

				while (iter2.MoveNext())
					yield return (CompareLines(null, iter2.Current));
			}
		}

		private static string CompareLines(string baseline, string result)
		{
			// Both sides have line endings normalized to LF, so CRLF and LF versions of the same
			// text match; the message still shows the unnormalized text, with NULL for a missing
			// side.
			string replaceCRNL(string s) => s?.Replace("\r\n", "\n")?.Replace("\r", "\n");
			string baselineFixed = replaceCRNL(baseline);
			string resultFixed = replaceCRNL(result);


			if (baselineFixed == resultFixed)
			{
				return "";
			}
			else
			{
				return string.Format("Baseline:\n'{0}'\n\nResult:\n'{1}'\n\n", baseline ?? "NULL", result ?? "NULL");
			}
		}
	}
}
