/*
 * Holds translated strings keyed by localization key. Equals and GetHashCode compare contents
 * rather than references, and IsDifferent gives a quicker check that depends on enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Localization
{
	[Serializable]
	public sealed class TranslationDictionary : Dictionary<string, string>
	{
		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private TranslationDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Default constructor
		/// </summary>
		public TranslationDictionary() { }
		public TranslationDictionary(int capacity) : base(capacity) { }
		public TranslationDictionary(TranslationDictionary dictionary) : base(dictionary) { }
		/// <summary>
		/// Keys and Values are compared as sequences in enumeration order, so equal pairs held in a
		/// different order count as different; Equals below does not depend on order.
		/// </summary>
		public bool IsDifferent(TranslationDictionary rhs)
		{
			if (rhs == null)
			{
				return true;
			}
			if (Count != rhs.Count)
			{
				return true;
			}
			if (!Keys.SequenceEqual(rhs.Keys))
			{
				return true;
			}
			if (!Values.SequenceEqual(rhs.Values))
			{
				return true;
			}
			return false;
		}
		public override bool Equals(object obj)
		{
			// This accepts any Dictionary<string, string> of the same count and looks up each of
			// its pairs using this dictionary's comparer.
			if (obj is Dictionary<string, string> dictionary && dictionary.Count == base.Count)
			{
				foreach (KeyValuePair<string, string> kvp in dictionary)
				{
					if (!TryGetValue(kvp.Key, out string value) || value != kvp.Value)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		public override int GetHashCode()
		{
			// XOR of every key and value hash gives a result that does not depend on order and
			// agrees with Equals; an empty dictionary hashes to 0.
			int hashCode = 0;
			foreach (KeyValuePair<string, string> kvp in this)
			{
				hashCode ^= kvp.Key.GetHashCode();
				hashCode ^= kvp.Value.GetHashCode();
			}
			return hashCode;
		}
	}
}
