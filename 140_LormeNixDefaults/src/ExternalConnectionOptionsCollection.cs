/*
 * Holds ExternalConnectionOptions entries and exposes them through IExternalConnectionOptions
 * indexers, either by position or by connection type. Lookups by type go through GetIndex, which
 * finds the first entry with that type; a miss reads as null on get and throws on set.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Defaults
{
	/// <summary>
	/// This class contains a a collection of
	/// ExternalConnectionOptions objects.
	/// </summary>
	[Serializable]
	public class ExternalConnectionOptionsCollection : ExtendedList<ExternalConnectionOptions>, IExternalConnectionOptionsCollection, ICloneable
	{
		public ExternalConnectionOptionsCollection() 
		{
		}

		public ExternalConnectionOptionsCollection(List<ExternalConnectionType> connectionTypes)
		{
			// Each entry is built with the connection-type constructor, so it keeps its field
			// initializer values; duplicate types are added as given, and only the first of them
			// is reached by type.
			for (int i=0; i<connectionTypes.Count; i++)
			{
				ExternalConnectionOptions options = new ExternalConnectionOptions(connectionTypes[i]);
				this.Add(options);
			}
		}

		public ExternalConnectionOptionsCollection(ExternalConnectionOptionsCollection connectionOptionsCollection)
		{
			this.Clear();
			foreach (ExternalConnectionOptions options in connectionOptionsCollection)
			{
				// Each entry is added as its own shallow Clone, so the clones still share their
				// consider list objects with the source entries.
				this.Add((ExternalConnectionOptions)options.Clone());
			}
		}

		#region IExternalConnectionOptionsCollection Members

		public IExternalConnectionOptions this[int index]
		{
			get
			{
				// An out-of-range read returns null instead of throwing.
				if ((index >= 0) && (index < this.Count))
				{
					return base[index];
				}
				return null;
			}
			set 
			{ 
				if ((index >= 0) && (index < this.Count))
				{
					// A value that is not an ExternalConnectionOptions is stored as null by the as
					// cast.
					base[index] = value as ExternalConnectionOptions;
				}
				else
				{
					throw new IndexOutOfRangeException("ExternalConnectionOptionsCollection index is out of range.");
				}
			}
		}

		public IExternalConnectionOptions this[ExternalConnectionType connectionType]
		{
			get
			{
				// A missing type gives index -1, which the positional getter turns into null.
				return this[GetIndex(connectionType)];
			}
			set
			{
				int index = GetIndex(connectionType);
				if ((index >= 0) && (index < this.Count))
				{
					base[index] = value as ExternalConnectionOptions;
				}
				else
				{
					throw new IndexOutOfRangeException(string.Format("ExternalConnectionOptionsCollection does not contain Options with ConnectionType: {0}",connectionType.ToString()));
				}
			}
		}

		private int GetIndex(ExternalConnectionType connectionType)
		{
			int idx = -1; 
			// The loop stops at the first match, so idx ends as the lowest matching index, or -1
			// when there is none.
			for (int i=0; (i<this.Count) && idx == -1; i++)
			{
				if (base[i].ExternalConnectionType == connectionType)
				{
					idx = i;
				}
			}
			return idx;
		}
		#endregion

	}
}
