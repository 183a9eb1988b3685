using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Specifies an indent for the display name of a property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class DisplayNameIndentAttribute : Attribute
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DisplayNameIndentAttribute class.
		/// </summary>
		/// <param name="indentSize">The size of the indent (1-6)</param>
		public DisplayNameIndentAttribute(UInt32 indentSize)
		{
			this.indentSize = indentSize; 
		}

		#endregion

		#region Properties
		private UInt32 indentSize;

		/// <summary>
		/// The indent size this attribute specifies.
		/// </summary>
		public UInt32 IndentSize
		{
			get { return indentSize; } 
			set { indentSize = value; }
		}


		#endregion

		#region Methods

		/// <summary>
		/// Returns a modified display name, based upon the IndentSize value.
		/// </summary>
		/// <param name="displayName">The DisplayName</param>
		/// <returns></returns>
		public string IndentDisplayName(string displayName)
		{
			// The non-breaking space starts the name; with size 3 the result is NBSP plus 2
			// spaces, then 3 more spaces twice, then the name.
			String newDisplayName = "\xA0" + "  ";

			// Sizes 0 and 1 both give the same one-level indent.
			for (uint i = 1; i < indentSize; i++)
			{
				newDisplayName += "   ";
			}

			newDisplayName += displayName;
 
			return newDisplayName;
		}


		#endregion
	}
}
