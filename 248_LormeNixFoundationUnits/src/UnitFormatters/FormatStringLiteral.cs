/*
 * Holds the fixed text between arguments of a format string. The text is written out as it is, and
 * matched with a regex-escaped pattern that becomes optional when the literal is flagged so. It
 * can be skipped when the value it separates is not shown.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	/// <summary>
	/// A format string literal.
	/// </summary>
	public sealed class FormatStringLiteral : IFormatStringComponent
	{
		#region Fields
		private bool _isOptional;
		private bool _skip;
		private readonly string _value;
		#endregion

		#region Constructors
		public FormatStringLiteral(string component)
		{
			_value = component;
		}
		#endregion

		#region Properties
		public bool IsOptional
		{
			get { return _isOptional; }
			set { _isOptional = value; }
		}

		public bool Skip
		{
			get { return _skip; }
			set { _skip = value; }
		}
		#endregion

		#region Methods
		public IFormatStringComponent Clone()
		{
			return new FormatStringLiteral(_value) { _isOptional = _isOptional, _skip = _skip };
		}

		public string ToRegexString()
		{
			return this.ToRegexString(_isOptional);
		}

		public string ToRegexString(bool treatAsOptional)
		{
			// Optional literals use the greedy "?", unlike optional arguments, so a separator
			// present in the input is consumed by the literal.
			return "(?:" + Regex.Escape(_value) + (treatAsOptional ? ")?" : ")");
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.WriteTo(sb);
			return sb.ToString();
		}

		public void WriteTo(StringBuilder sb)
		{
			sb.Append(_value);
		}
		#endregion
	}
}
