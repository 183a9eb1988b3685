/*
 * Describes a parsed feet-inches-remainder format string and turns it into one anchored regular
 * expression for parsing input. Initialize clears the three argument slots and lets the base
 * parse. AddArgument then records where the arguments numbered 0, 1 and 2 sit in Components, and
 * the properties and GetArgumentIndex read those slots back. GetRegexString lists every allowed
 * shown/hidden pattern of the arguments, builds one alternative per pattern and joins them with
 * "|" between the sign prefix and the end anchor.
 */
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	public sealed class FISFormatStringInfo : FormatStringInfo<FISUnitFormatArgument>
	{
		/// <summary>
		/// These are positions in Components of the foot, inch and remainder arguments. A value of
		/// -1 means the format string has no argument with that number, and the matching property
		/// then returns null.
		/// </summary>
		private int _footArgumentIdx;
		private int _inchArgumentIdx;
		private int _remainderArgumentIdx;

		public FISFormatStringInfo()
		{
			_footArgumentIdx = -1;
			_inchArgumentIdx = -1;
			_remainderArgumentIdx = -1;
		}

		/// <summary>
		/// Used by Clone, this constructor copies the three indexes unchanged from original.
		/// </summary>
		private FISFormatStringInfo(FISFormatStringInfo original)
			: base(original, 0)
		{
			_footArgumentIdx = original._footArgumentIdx;
			_inchArgumentIdx = original._inchArgumentIdx;
			_remainderArgumentIdx = original._remainderArgumentIdx;
		}

		public FISUnitFormatArgument FootArgument
		{
			get
			{
				if (_footArgumentIdx >= 0)
				{
					return (FISUnitFormatArgument)Components[_footArgumentIdx];
				}
				else
				{
					return null;
				}
			}
		}

		public FISUnitFormatArgument InchArgument
		{
			get
			{
				if (_inchArgumentIdx >= 0)
				{
					return (FISUnitFormatArgument)Components[_inchArgumentIdx];
				}
				else
				{
					return null;
				}
			}
		}

		public FISUnitFormatArgument RemainderArgument
		{
			get
			{
				if (_remainderArgumentIdx >= 0)
				{
					return (FISUnitFormatArgument)Components[_remainderArgumentIdx];
				}
				else
				{
					return null;
				}
			}
		}

		public IEnumerable<FormatStringLiteral> FormatLiterals
		{
			get
			{
				return Components.OfType<FormatStringLiteral>();
			}
		}

		public override IFormatStringInfo Clone()
		{
			return new FISFormatStringInfo(this);
		}

		public override void Initialize(string formatString)
		{
			// The slots are cleared before the base parses the new string, so indexes left from an
			// earlier format string cannot point at the wrong components.
			_footArgumentIdx = -1;
			_inchArgumentIdx = -1;
			_remainderArgumentIdx = -1;
			base.Initialize(formatString);
		}

		public override string GetRegexString()
		{
			FISUnitFormatArgument[] arguments = Components.OfType<FISUnitFormatArgument>().ToArray();

			IEnumerable<bool[]> validCombinations = GetValidCombinations(arguments);

			StringBuilder sb = new StringBuilder();
			sb.Append(@"^");
			sb.Append(SignRegex);
			sb.Append(@"(?:");

			bool isFirst = false;
			// The order of combinations becomes the order of alternatives, and the regex engine
			// tries alternatives from left to right, so an earlier pattern wins when several would
			// match.
			foreach (bool[] combination in validCombinations)
			{
				string regString = GetRegexString(combination);
				if (!string.IsNullOrEmpty(regString))
				{
					if (isFirst)
					{
						sb.Append(@"|");
					}

					sb.Append(regString);
				}

				isFirst = true;
			}

			sb.Append(@")$");
			return sb.ToString();
		}

		protected override bool AddArgument(FISUnitFormatArgument argument)
		{
			if (base.AddArgument(argument))
			{
				// This relies on the base having just appended the argument, so Count - 1 is its
				// index. Argument numbers other than 0, 1 and 2 are accepted but not tracked.
				switch (argument.Number)
				{
					case 0:
						_footArgumentIdx = Components.Count - 1;
						break;
					case 1:
						_inchArgumentIdx = Components.Count - 1;
						break;
					case 2:
						_remainderArgumentIdx = Components.Count - 1;
						break;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		protected override int GetArgumentIndex(int argumentNumber)
		{
			switch (argumentNumber)
			{
				case 0:
					return _footArgumentIdx;

				case 1:
					return _inchArgumentIdx;

				case 2:
					return _remainderArgumentIdx;
			}
			return -1;
		}

		/// <summary>
		/// Each pattern is indexed by argument position: required arguments are always true, and
		/// optional ones appear both true and false. Working back from the last argument, every
		/// existing pattern gets that slot set, and an optional argument also adds a copy with the
		/// slot cleared. For a required foot and an optional inch this yields [T,T] then [T,F].
		/// With three optional arguments the list runs TTT, TTF, TFT, TFF, FTT, FTF, FFT, FFF.
		/// </summary>
		private IEnumerable<bool[]> GetValidCombinations(FISUnitFormatArgument[] arguments)
		{
			List<bool[]> argumentVisibilities = new List<bool[]>();
			argumentVisibilities.Add(new bool[arguments.Length]);

			for (int argumentNumber = arguments.Length - 1; argumentNumber >= 0; argumentNumber--)
			{
				foreach (bool[] argumentVisibilityOptions in argumentVisibilities.ToArray())
				{
					argumentVisibilityOptions[argumentNumber] = true;

					if (arguments[argumentNumber].IsOptional)
					{
						bool[] argumentVisibilityOptions2 = argumentVisibilityOptions.ToArray();
						argumentVisibilityOptions2[argumentNumber] = false;
						argumentVisibilities.Add(argumentVisibilityOptions2);
					}
				}
			}

			// With exactly three arguments, the foot-and-remainder pattern without inches is moved
			// to the end, so its alternative is tried after all the others.
			if (arguments.Length == 3)
			{
				for (int combinationIndex = 0; combinationIndex < argumentVisibilities.Count; combinationIndex++)
				{
					bool[] combination = argumentVisibilities[combinationIndex];
					if ((combination[0] == true) && (combination[1] == false) && (combination[2] == true))
					{
						// We want this permutation to be the last of the regular expressions - this is the default format instead
						// of foot-inches format that has always existed.

						argumentVisibilities.RemoveAt(combinationIndex);
						argumentVisibilities.Add(combination);
						break;
					}
				}
			}

			return argumentVisibilities;
		}

		private string GetRegexString(bool[] argumentVisibilityOptions)
		{
			StringBuilder sb = new StringBuilder();

			int currentIdx = 0;
			int argumentNumber = 0;

			// A leading literal is emitted here and skipped by the loop only when the first
			// argument is shown; otherwise the loop below treats it like any other literal.
			if (argumentVisibilityOptions[argumentNumber])
			{
				if (Components[currentIdx] is FormatStringLiteral)
				{
					sb.Append(Components[currentIdx].ToRegexString());
					currentIdx++;
				}
			}

			bool anyVisible = false;
			bool prevInvisible = false;
			for (; currentIdx < Components.Count; currentIdx++)
			{
				IFormatStringComponent component = Components[currentIdx];
				if (component is FISUnitFormatArgument)
				{
					if (argumentVisibilityOptions[argumentNumber])
					{
						sb.Append(GetRegexString(!anyVisible, (FISUnitFormatArgument)component));
						anyVisible = true;
						prevInvisible = false;
					}
					else
					{
						prevInvisible = true;
					}
					argumentNumber++;
				}
				else if (!prevInvisible || !component.IsOptional)
				{
					// This branch is reached only when the previous argument was shown or the
					// literal is required, so an optional separator that belongs to a hidden
					// argument is dropped. A literal becomes required whenever any argument at or
					// after the current position is still shown.
					bool isOptional = component.IsOptional;
					if (argumentVisibilityOptions.Where(delegate (bool value, int i) { return (i >= argumentNumber) && value; }).Any())
					{
						isOptional = false;
					}

					sb.Append(component.ToRegexString(isOptional));
					prevInvisible = false;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Only the first shown argument that has no float component and no '/' component is
		/// captured as a named group of any number of digits, for example feet written as 123.
		/// Every other argument uses its own regex, with false passed.
		/// </summary>
		private string GetRegexString(bool isFirstEncounteredArgument, FISUnitFormatArgument argument)
		{
			if (isFirstEncounteredArgument &&
				!argument.Any(c => c.IsFloat) &&
				!argument.ContainsComponent('/'))
			{
				return @"(?<" + argument.GroupName + @">\d+)";
			}
			else
			{
				return argument.ToRegexString(false);
			}
		}
	}
}
