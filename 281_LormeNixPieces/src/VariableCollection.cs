using System;

using LormeNix.Defaults;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A list of variables that can be looked up by name.
	/// </summary>
	[Serializable]
	public class VariableCollection : ExtendedList<Variable>, ICloneable
	{
		/// <summary>
		/// Retrieves the Variable associated with argued name
		/// </summary>
		/// <param name="name">The name of the Variable</param>
		/// <returns>The Variable assocaited with name or null if no association exits</returns>
		public Variable this[string name]
		{
			get
			{
				// Leading and trailing + - # characters are removed before matching, so "-width"
				// and "#width" both find "width". Match is exact and case-sensitive, and the first
				// hit wins. A null name throws.
				string CharsToTrim = "+-#";			// +- is for sign seg members and # is for pseudo vars
				string trimmedName = name.Trim(CharsToTrim.ToCharArray());

				foreach (Variable iVar in this)
				{
					if (iVar.Name == trimmedName)
						return iVar;
				}

				return null;
			}
		}
	}
}
