using System;
using System.Collections;

namespace Daldaren.Utilities
{
	/// <summary>
	/// The ways of picking <see cref="Elements"/> of the items added (part 088 picks, for each kind of
	/// line a roofscape recognizer looks for, as many roof lines as it has entities of that kind): each
	/// way is a list of the items picked, in the order they fill the entities.
	/// </summary>
	[Serializable]
	public class Permutation
	{
		private readonly ArrayList items = new ArrayList();

		/// <summary>
		/// How many items each way picks.
		/// </summary>
		public int Elements { get; set; }

		public int Add(object item)
		{
			return items.Add(item);
		}

		/// <summary>
		/// Every ordered pick of Elements different items: from a, b, c two at a time, ab, ac, ba,
		/// bc, ca, cb. None when fewer items than Elements were added; one empty pick for none.
		/// </summary>
		public PermutationResult Permutations
		{
			get
			{
				PermutationResult result = new PermutationResult();
				Pick(new ArrayList(), new bool[items.Count], 0, true, result);
				return result;
			}
		}

		/// <summary>
		/// Every pick of Elements different items regardless of their order, in the order added: from
		/// a, b, c two at a time, ab, ac, bc.
		/// </summary>
		public PermutationResult UniquePermutations
		{
			get
			{
				PermutationResult result = new PermutationResult();
				Pick(new ArrayList(), new bool[items.Count], 0, false, result);
				return result;
			}
		}

		private void Pick(ArrayList picked, bool[] used, int from, bool ordered, PermutationResult result)
		{
			if (picked.Count == Elements)
			{
				result.Add(new ArrayList(picked));
				return;
			}
			for (int i = ordered ? 0 : from; i < items.Count; i++)
			{
				if (used[i])
					continue;
				used[i] = true;
				picked.Add(items[i]);
				Pick(picked, used, i + 1, ordered, result);
				picked.RemoveAt(picked.Count - 1);
				used[i] = false;
			}
		}
	}
}
