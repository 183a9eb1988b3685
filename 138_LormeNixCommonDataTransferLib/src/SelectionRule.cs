using System;
using LormeNix.Foundation.Core;

namespace LormeNix.Common.DataTransferLib
{
	public sealed class SelectionRule
	{
		/// <summary>
		/// Gets or sets the sub string.
		/// </summary>
		public string Substring { get; set; }

		/// <summary>
		/// Gets or sets the type of the rule.
		/// </summary>
		public SelectionRuleType RuleType { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionRule"/> class.
		/// </summary>
		public SelectionRule()
		{
			RuleType = SelectionRuleType.SelectAll;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			var hash = RuleType.GetHashCode();
			var sub = (Substring ?? String.Empty).ToLower();
			// RuleType and the lowercased substring are mixed as hash * 33 XOR sub. Lowercasing
			// keeps the hash consistent with the case-insensitive Equals.
			hash = ((hash << 5) + hash) ^ sub.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// true if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			var rule = obj as SelectionRule;
			if (rule == null)
			{
				return false;
			}

			// A null and an empty Substring are not equal here, yet they hash the same. This is
			// allowed.
			return (RuleType == rule.RuleType) && String.Equals(Substring, rule.Substring, StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>
		/// Determines whether [is match] [the specified target].
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns>
		/// <c>true</c> if is matches <paramref name="target"/>; otherwise, <c>false</c>.
		/// </returns>
		public bool IsMatch(string target)
		{
			// SelectAll matches everything, including a null target or null Substring.
			if (RuleType == SelectionRuleType.SelectAll)
			{
				return true;
			}

			// For the other rule types, a null on either side never matches.
			if ((target == null) || (Substring == null))
			{
				return false;
			}

			bool isMatch;
			switch (RuleType)
			{
				case SelectionRuleType.BeginsWith:
					isMatch = target.StartsWith(Substring, StringComparison.CurrentCultureIgnoreCase);
					break;
				case SelectionRuleType.EndsWith:
					isMatch = target.EndsWith(Substring, StringComparison.CurrentCultureIgnoreCase);
					break;
				case SelectionRuleType.Contains:
					isMatch = target.IndexOf(Substring, StringComparison.CurrentCultureIgnoreCase) >= 0;
					break;
				default:
					// Any rule type added to SelectionRuleType must also be handled in this
					// switch.
					throw new NotImplementedException(string.Format("Unexpected rule type '{0}'", RuleType));
			}

			return isMatch;
		}
	}
}
