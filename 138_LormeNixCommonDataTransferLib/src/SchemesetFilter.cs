/*
 * Holds an id plus a filter whose items are string sequences, compared element by element through
 * a nested comparer, and defines equality and hashing over both parts.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Core;

namespace LormeNix.Common.DataTransferLib
{
	public sealed class SchemesetFilter
	{
		private System.Guid _id;

		public System.Guid Id
		{
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}

		private class EqualityComparer : IEqualityComparer<IEnumerable<string>>
		{
			public bool Equals(IEnumerable<string> x, IEnumerable<string> y)
			{
				// True when exactly one side is null; two nulls count as equal just below.
				if (x == null != (y == null))
				{
					return false;
				}

				if (x == null)
				{
					return true;
				}

				// Matching counts let y advance in step with x without its own end check.
				if (x.Count() != y.Count())
				{
					return false;
				}

				var xe = x.GetEnumerator();
				var ye = y.GetEnumerator();
				while (xe.MoveNext())
				{
					ye.MoveNext();
					if (xe.Current != ye.Current)
					{
						return false;
					}
				}

				return true;
			}

			public int GetHashCode(IEnumerable<string> obj)
			{
				var hash = 0;
				if (obj != null)
				{
					foreach (var o in obj)
					{
						if (o != null)
						{
							// XOR ignores order, so ["a","b"] and ["b","a"] hash alike and Equals
							// tells them apart; null elements add nothing.
							hash ^= o.GetHashCode();
						}
					}
				}

				return hash;
			}
		}

		private ItemFilter<IEnumerable<string>> _schemes = new ItemFilter<IEnumerable<string>>(new EqualityComparer());
		public ItemFilter<IEnumerable<string>> Schemes
		{
			get { return _schemes; }
		}

		public override bool Equals(object obj)
		{
			if ((obj == null) || (this.GetType() != obj.GetType()))
			{
				return false;
			}

			var f = (SchemesetFilter)obj;
			// Both the id and the scheme filter must match.
			return _id.Equals(f._id) && _schemes.Equals(f._schemes);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode() ^ _schemes.GetHashCode();
		}
	}
}
