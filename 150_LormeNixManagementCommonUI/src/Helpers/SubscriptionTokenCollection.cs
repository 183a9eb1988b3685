/*
 * Gathers Prism event subscription tokens so all of them can be disposed in one Unsubscribe call.
 */
using System.Collections.Generic;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Helpers
{
    public sealed class SubscriptionTokenCollection
	{
		private readonly List<SubscriptionToken> _tokens = new List<SubscriptionToken>();

		public SubscriptionTokenCollection(params SubscriptionToken[] tokens)
		{
			_tokens.AddRange(tokens);
		}

		public void Add(SubscriptionToken token)
		{
			_tokens.Add(token);
		}

		public void Unsubscribe()
		{
			foreach (var token in _tokens)
			{
				token.Dispose();
			}
			// Clearing keeps a later Unsubscribe from disposing the same tokens again.
			_tokens.Clear();
		}
	}
}
