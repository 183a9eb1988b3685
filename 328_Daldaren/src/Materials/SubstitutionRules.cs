/*
 * Holds a fixed set of substitution rules in an array, with lookup by Guid and enumeration. Write
 * and the reading constructor share a count-then-items layout for binary round-tripping.
 * RetrieveRulesByCategory picks out one category's rules, ordered by their numeric rule IDs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Collections;
using ISavable = Daldaren.Serialization.ISavable;
using ILoadable = Daldaren.Serialization.ILoadable;

namespace Daldaren.Materials
{
	[Serializable]
	public class SubstitutionRules : IEnumerable<InventorySubstitutionRule>
	{
		private InventorySubstitutionRule[] _substitutionRuleArray;
		public int Count
		{
			get
			{
				return this._substitutionRuleArray.Length;
			}
		}
		/// <summary>
		/// Keeps the caller's array itself rather than a copy, and unlike SortOptions does not drop
		/// repeated IDs. Contains and the indexer return the first match.
		/// </summary>
		public SubstitutionRules(InventorySubstitutionRule[] substitutionRuleArray)
		{
			this._substitutionRuleArray = substitutionRuleArray;
		}
		public SubstitutionRules(Daldaren.Serialization.PrimitiveTypeReader reader)
		{
			int num = reader.ReadInt32();
			this._substitutionRuleArray = new InventorySubstitutionRule[num];
			for (int i = 0; i < num; i++)
			{
				this._substitutionRuleArray[i] = new InventorySubstitutionRule(reader);
			}
		}
		public void Write(Daldaren.Serialization.PrimitiveTypeWriter writer)
		{
			int num = this._substitutionRuleArray.Length;
			writer.Write(num);
			for (int i = 0; i < num; i++)
			{
				this._substitutionRuleArray[i].Write(writer);
			}
		}
		public bool Contains(Guid id)
		{
			InventorySubstitutionRule[] array = this._substitutionRuleArray;
			for (int i = 0; i < array.Length; i++)
			{
				InventorySubstitutionRule inventorySubstitutionRule = array[i];
				if (inventorySubstitutionRule.ID == id)
				{
					return true;
				}
			}
			return false;
		}
		public InventorySubstitutionRule this[Guid id]
		{
			get
			{
				InventorySubstitutionRule[] array = this._substitutionRuleArray;
				for (int i = 0; i < array.Length; i++)
				{
					InventorySubstitutionRule inventorySubstitutionRule = array[i];
					if (inventorySubstitutionRule.ID == id)
					{
						return inventorySubstitutionRule;
					}
				}
				return null;
			}
		}
		public IEnumerator<InventorySubstitutionRule> GetEnumerator()
		{
			int num;
			for (int i = 0; i < this._substitutionRuleArray.Length; i = num + 1)
			{
				yield return this._substitutionRuleArray[i];
				num = i;
			}
			yield break;
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		/// <summary>
		/// The category match uses string equality, so a null category matches only rules whose
		/// category is null.
		/// </summary>
		internal InventorySubstitutionRule[] RetrieveRulesByCategory(string category)
		{
			List<InventorySubstitutionRule> list = new List<InventorySubstitutionRule>();
			InventorySubstitutionRule[] array = this._substitutionRuleArray;
			for (int i = 0; i < array.Length; i++)
			{
				InventorySubstitutionRule inventorySubstitutionRule = array[i];
				if (inventorySubstitutionRule.Category == category)
				{
					list.Add(inventorySubstitutionRule);
				}
			}
			// Orders the matches by asking, for each position j, which rules have RuleID j+1. Only
			// IDs from 1 up to the match count survive, and rules sharing an ID all appear.
			// Example: RuleIDs 2, 1, 5 give a count of 3, so the result is the rules with IDs 1
			// then 2, and 5 is dropped.
			int count = list.Count;
			List<InventorySubstitutionRule> list2 = new List<InventorySubstitutionRule>();
			for (int j = 0; j < count; j++)
			{
				for (int k = 0; k < count; k++)
				{
					if (list[k].RuleID == j + 1)
					{
						list2.Add(list[k]);
					}
				}
			}
			return list2.ToArray();
		}
	}
}
