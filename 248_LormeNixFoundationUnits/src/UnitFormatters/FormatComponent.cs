using System;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	/// <summary>
	/// A simple struct, used to enforce an almost enumerable set of char
	/// values for denoting special portions of string format syntax.
	/// </summary>
	public struct FormatComponent
	{
		#region Fields
		private char _value;
		#endregion

		#region Constructors
		public FormatComponent(char c)
		{
			_value = char.ToUpperInvariant(c);
		}
		#endregion

		#region Properties
		public bool IsStandard
		{
			// Only standard letters are written back into a .NET format string. See
			// FormatStringArgument.WriteTo.
			get { return (this.IsInt || this.IsFloat); }
		}

		public bool IsFloat
		{
			get
			{
				switch (_value)
				{
					case 'C': case 'E': case 'F': case 'G': case 'N': case 'P': case 'R': case 'X': return true;
					default: return false;
				}
			}
		}

		public bool IsInt
		{
			get { return (_value == 'D'); }
		}
		#endregion

		#region Operators

		public static implicit operator char(FormatComponent fc)
		{
			return fc._value;
		}

		public static implicit operator FormatComponent(char c)
		{
			return new FormatComponent(c);
		}

		#endregion
	}
}
