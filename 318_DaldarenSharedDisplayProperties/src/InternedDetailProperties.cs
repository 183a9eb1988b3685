using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The base of the truss details' shared settings (end, intermediate and webbing details):
    /// an instance is never changed once interned; each change makes a copy (the New_… methods),
    /// and equal settings are interned to one instance, so details compare their settings by
    /// reference.
    /// </summary>
    [Serializable]
    public abstract class InternedDetailProperties<T> : PropertiesBase, IDetailTrussDetailProperty where T : InternedDetailProperties<T>
    {
        private static readonly Dictionary<T, T> Pool = new Dictionary<T, T>();

        /// <summary>The values that make two settings the same, in a fixed order.</summary>
        protected abstract object[] Values { get; }

        /// <summary>The one instance of settings equal to <paramref name="properties"/>.</summary>
        public static T Intern(T properties)
        {
            if (properties == null)
                return null;
            lock (Pool)
            {
                if (Pool.TryGetValue(properties, out T interned))
                    return interned;
                Pool.Add(properties, properties);
                return properties;
            }
        }

        /// <summary>A copy to change before it is interned.</summary>
        protected T Copy()
        {
            return (T)MemberwiseClone();
        }

        /// <summary>The same settings: interned, so the instance that holds them.</summary>
        public T CreateCopy()
        {
            return Intern((T)this);
        }

        IDetailTrussDetailProperty IDetailTrussDetailProperty.Copy()
        {
            return CreateCopy();
        }

        public bool SameProperties(IDetailTrussDetailProperty other)
        {
            return Equals(other);
        }

        public override bool Equals(object obj)
        {
            var other = obj as T;
            if (other == null || other.GetType() != GetType())
                return false;
            if (ReferenceEquals(this, other))
                return true;
            object[] mine = Values, theirs = other.Values;
            for (int i = 0; i < mine.Length; i++)
            {
                // Nested detail settings are lists too (PropertiesBase), but compare by their values.
                if (mine[i] is IEnumerable a && !(mine[i] is string) && !(mine[i] is IDetailTrussDetailProperty) && theirs[i] is IEnumerable b)
                {
                    if (!a.Cast<object>().SequenceEqual(b.Cast<object>()))
                        return false;
                }
                else if (!Equals(mine[i], theirs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = GetType().GetHashCode();
            foreach (object value in Values)
            {
                int h = value is IEnumerable e && !(value is string) ? e.Cast<object>().Aggregate(17, (acc, o) => acc * 31 + (o?.GetHashCode() ?? 0)) : value?.GetHashCode() ?? 0;
                hash = hash * 31 + h;
            }
            return hash;
        }
    }
}
