/*
 * Builds a list of ModVariable entries from a text file. The list is filled only from the lines
 * between the first line containing "*" and the next one.
 */
using System;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties
{
	internal class TMod
	{
		private TMod()
		{
		}

		public TMod(string file)
		{
			this.modVariables = new System.Collections.Generic.List<ModVariable>();
			// A null or empty path skips reading, leaving Variables as an empty list.
			if (((file != null) && (file != "")) && (file != String.Empty))
			{
				char[] equal = {'='};
				// Any exception during opening or parsing is caught and dropped, so Variables
				// keeps the entries added before it.
				try
				{
					using (System.IO.StreamReader r = System.IO.File.OpenText(file))
					{
						string s = null, s1;

						// Skips every line up to and including the first one that contains "*".
						do
						{
							s1 = r.ReadLine();
							
							s = s1;
						} while (!s1.Contains("*"));
						while ((s = r.ReadLine()).Contains("*") == false)
						{
							string[] resultVar = s.Split(equal);
							if (resultVar[0].Contains("VAR"))
							{
								string[] varData = (resultVar[1]).Split(',');
								// Example: "VAR1= a b,x,y,p,q,r" yields name "ab" and the values
								// p, q and r; fields 1 and 2 are not used.
								ModVariable var = new ModVariable(varData[0].Replace(" ", ""), varData[3], varData[4], varData[5]);
								modVariables.Add(var);
							}
						}
						
					}
				}
				catch
				{
				}
			}
		}

		public System.Collections.Generic.List<ModVariable> Variables => modVariables;

		#region Private Members
		private System.Collections.Generic.List<ModVariable> modVariables;
		#endregion
	}
}
