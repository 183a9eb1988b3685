/*
 * Holds a fixed snapshot of rule handles, copied into an array at construction, with indexed
 * access, lookup by Id and enumeration in input order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SubstitutionRuleCollection : IEnumerable<SubstitutionRuleHandle>
	{
		private readonly SubstitutionRuleHandle[] _active;

		public int Count { get { return _active.Length; } }

		public SubstitutionRuleHandle this[int index] { get { return _active[index]; } }

		public SubstitutionRuleCollection(IEnumerable<SubstitutionRuleHandle> rules)
		{
			_active = rules.ToArray();
		}

		/// <summary>
		/// Returns null when no rule has that Id.
		/// </summary>
		public SubstitutionRuleHandle Find(Guid id)
		{
			return _active.FirstOrDefault(a => a.Id == id);
		}

		public IEnumerator<SubstitutionRuleHandle> GetEnumerator()
		{
			foreach (var rule in _active)
			{
				yield return rule;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
