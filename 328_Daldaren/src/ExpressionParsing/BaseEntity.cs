using System;
using System.Collections.Generic;

namespace Daldaren.ExpressionParsing {
	/// <summary>
	/// A base class for things like user defined variables and functions.
	/// </summary>
	[Serializable]
	public abstract class BaseEntity
	{
		/// <summary>
		/// Not serialized; the lower-case key is rebuilt lazily from the name after
		/// deserialization.
		/// </summary>
		[NonSerialized]
		private string codeName = null;
		private string name = "";

		public BaseEntity(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Name of Entity, when user looks for a variable they want to specify the Name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// The codeName is used for hashtable lookup so you can look up things
		/// in case invariant manner
		/// </summary>
		public string CodeName
		{
			get
			{
				// Computed on first use and cached; a null name throws here.
				return codeName ?? (codeName = name.ToLower());
			}
		}
	}

	/// <summary>
	/// A collection of BaseEntity objects keyed by their lower-case code name,
	/// so entities can be found in a case invariant manner.
	/// </summary>
	[Serializable]
	public class BaseEntityCollection : Dictionary<string, BaseEntity>
	{
		public BaseEntityCollection()
		{
		}

		/// <summary>
		/// Re-adding an entity whose code name is already present replaces the old one, and the
		/// returned count before insertion may then not match its position.
		/// </summary>
		public int Add(BaseEntity entity)
		{
			int index = Count;
			this[entity.CodeName] = entity;
			return index;
        }

        public void Add(BaseEntityCollection baseEntities)
        {
            foreach (BaseEntity entity in baseEntities.Values)
            {
                this.Add(entity);
            }
        }

		public bool Remove(BaseEntity entity)
		{
			return Remove(entity.CodeName);
		}

		public bool Contains(BaseEntity entity)
		{
			return ContainsKey(entity.CodeName);
		}

		public BaseEntity Find(string name)
		{
			// The lookup key is lower-cased to match CodeName, so a null name throws.
			name = name.ToLower();
			BaseEntity entity;
			if(TryGetValue(name, out entity))
            {
				return entity;
            }
			return null;
		}
	}
}
