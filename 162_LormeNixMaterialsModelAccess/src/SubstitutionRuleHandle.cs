/*
 * Wraps a single substitution rule in a handle whose Id is read from that rule; the handle has no
 * editable state.
 */
using System;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SubstitutionRuleHandle : HandleBase
	{
		private readonly SubstitutionRule _substitutionRule;
		public Guid Id { get { return _substitutionRule.Id; } }
		public SubstitutionRule SubstitutionRule { get { return _substitutionRule; } }

		public SubstitutionRuleHandle(SubstitutionRule substitutionRule)
		{
			_substitutionRule = substitutionRule;
		}
	}
}
