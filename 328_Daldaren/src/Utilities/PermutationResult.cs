/*
 * Holds ArrayList rows; the + operator pairs every row of a with every row of b into one
 * concatenated row.
 */
using System;
using System.Collections;

namespace Daldaren.Utilities
{
	[Serializable]
	public class PermutationResult : ArrayList
	{
		internal PermutationResult ()
		{
		}
		
		public static PermutationResult operator + (PermutationResult a, PermutationResult b)
		{
			PermutationResult sum = new PermutationResult();
			
			foreach (ArrayList al1 in a)
			{
				foreach (ArrayList al2 in b)
				{
					// Copying al1 leaves both operands unchanged; 2 rows plus 3 rows give 6.
					ArrayList localresult = new ArrayList(al1);
					
					foreach (object o in al2) 
						localresult.Add(o);
					
					sum.Add(localresult);
				}
			}
			return sum;
		}
	}
}
