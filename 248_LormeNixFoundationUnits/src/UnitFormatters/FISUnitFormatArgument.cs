using System.Linq;
using System.Text;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	public sealed class FISUnitFormatArgument : FormatStringArgument
	{
		public override void WriteTo(StringBuilder sb)
		{
			base.WriteTo(sb);

			// Some formatters (like the IntReverseClassicUnitFormatter) consolidate the use of the slash component with the
			// slash at the end of the format. This has to be added back on during the write back so that the format string
			// is properly preserved.

			if (string.IsNullOrEmpty(Configuration) && TryGetComponent('/', out int? precision) && precision.HasValue)
			{
				sb.Append(@"/");
				sb.Append(precision.Value);
			}
		}

		protected override string GetRegexString()
		{
			string argumentStr = @"\d+";

			// A fraction with fixed precision matches only that denominator, for example "3/16"
			// with precision 16. Without a fixed precision, any digits are accepted.
			if (TryGetComponent('/', out int? precision))
			{
				if (precision.HasValue)
				{
					return argumentStr + @"\/" + precision.Value.ToString();
				}
				else
				{
					return argumentStr + @"\/" + argumentStr;
				}
			}
			else if (this.Any(c => c.IsFloat))
			{
				return DecimalRegex;
			}
			else if (TryGetComponent('D', out int? decimalCount) && decimalCount.HasValue)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < decimalCount.Value; i++)
				{
					sb.Append(@"\d");
				}

				argumentStr = sb.ToString();
			}

			return argumentStr;
		}
	}
}
