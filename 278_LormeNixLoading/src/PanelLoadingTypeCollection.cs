/*
 * Keeps a set of panel loading types in a list, where PLT_NULL stands for the state with no other
 * type present. Add ignores duplicates, drops PLT_NULL once a real type arrives, and will not add
 * PLT_NULL to a non-empty list; Remove puts PLT_NULL back when the list becomes empty. Copy and
 * the copy constructor bypass these rules and take the source's items as they are. Equality
 * ignores order, and the operators give union (+), intersection (*) and membership (&).
 */
using System;
using System.Collections.Generic;
using LormeNix.Analogs;

namespace LormeNix.Loading
{
    /// <summary>
    /// A list of panel loading types.
    /// </summary>
    [Serializable]
    public class PanelLoadingTypeCollection : List<PanelLoadingType>
    {
        #region Construction

        public PanelLoadingTypeCollection()
        {
            Initialize();
        }

        public PanelLoadingTypeCollection(PanelLoadingType value)
        {
            Initialize();
            SetTo(value);
        }


        /// <summary>
        /// Skips Initialize, so the new list holds exactly the source's items; if the source is
        /// null it stays empty.
        /// </summary>
        public PanelLoadingTypeCollection(PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            Copy(panelLoadingTypeCollection);
        }


        private void Initialize()
        {
            SetToNullPanel();
        }

        #endregion

        #region Methods

        public bool IsSet(PanelLoadingType panelLoadingType)
        {
            return Contains(panelLoadingType);
        }

        public void SetTo(PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            Copy(panelLoadingTypeCollection);
        }

        public void SetTo(PanelLoadingType panelLoadingType)
        {
            Clear();
            Add(panelLoadingType);
        }

        public void SetToNullPanel()
        {
            Clear();
            SetTo(PanelLoadingType.PLT_NULL);
        }

        /// <summary>
        /// Removes PLT_NULL only while other items remain; the loop also stops if a removal fails,
        /// so it cannot run forever.
        /// </summary>
        public void RemoveExcessNullPanel()
        {
            bool success = true;
            while (success && Count > 1 && this.Contains(PanelLoadingType.PLT_NULL))
            {
                success = Remove(PanelLoadingType.PLT_NULL);
            }
        }

        public bool IsNullPanel()
        {
            return Contains(PanelLoadingType.PLT_NULL);
        }

        /// <summary>
        /// For example, [PLT_NULL] plus A gives [A], while [A] plus PLT_NULL stays [A].
        /// </summary>
        public void Add(PanelLoadingType panelLoadingType)
        {
            if (Contains(panelLoadingType))
            {
                return;
            }
            if (panelLoadingType == PanelLoadingType.PLT_NULL && Count > 0)
            {
                return;
            }
            // Calls base.Remove directly, because this class's Remove would put PLT_NULL back into
            // an emptied list.
            if (Contains(PanelLoadingType.PLT_NULL))
            {
                base.Remove(PanelLoadingType.PLT_NULL);
            }

            base.Add(panelLoadingType);
        }

        public bool Remove(PanelLoadingType panelLoadingType)
        {
            bool removeSuccess = false;

            if (Contains(panelLoadingType))
            {
                removeSuccess = base.Remove(panelLoadingType);
            }

            // Keeps the list from ever being left empty: removing the last real type leaves
            // [PLT_NULL].
            if (Count == 0)
            {
                Add(PanelLoadingType.PLT_NULL);
            }
            return removeSuccess;
        }

        public void Copy(PanelLoadingTypeCollection from)
        {
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }
            Clear();
            foreach (PanelLoadingType panelLoadingType in from)
            {
                // Uses base.Add to bypass the filtering in Add, so the source's order and contents
                // are copied unchanged.
                base.Add(panelLoadingType);
            }
        }

        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
        {
            PanelLoadingTypeCollection derived = obj as PanelLoadingTypeCollection;
            // Calls the typed overload, which returns false when obj is null or not a
            // PanelLoadingTypeCollection.
            return Equals(derived);
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (PanelLoadingType panelLoadingType in this)
            {
                // XOR does not depend on order, so two lists with the same items in a different
                // order hash the same, which matches Equals.
                hash ^= panelLoadingType.GetHashCode();
            }
            return hash;
        }

        #endregion

        #region Equality

        public bool Equals(PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            bool equals = true;
            if (ReferenceEquals(panelLoadingTypeCollection, null) || GetType() != panelLoadingTypeCollection.GetType())
            {
                equals = false;
            }
            // With equal counts and no duplicates, finding every item of this list in the other
            // one means the two hold the same set.
            if (equals && Count != panelLoadingTypeCollection.Count)
            {
                equals = false;
            }
            if (equals)
            {
                foreach (PanelLoadingType panelLoadingType in this)
                {
                    if (!panelLoadingTypeCollection.IsSet(panelLoadingType))
                    {
                        equals = false;
                        break;
                    }
                }
            }
            return equals;
        }

        public static bool operator ==(PanelLoadingTypeCollection panelLoadingTypes1, PanelLoadingTypeCollection panelLoadingTypes2)
        {
            // Uses ReferenceEquals so the null checks do not call this operator again.
            if (ReferenceEquals(panelLoadingTypes1, null) && ReferenceEquals(panelLoadingTypes2, null))
            {
                return true;
            }
            if (ReferenceEquals(panelLoadingTypes1, null) || ReferenceEquals(panelLoadingTypes2, null))
            {
                return false;
            }

            return panelLoadingTypes1.Equals(panelLoadingTypes2);
        }

        public static bool operator ==(PanelLoadingType panelLoadingType, PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            // Wraps the single type in a collection, so the comparison is true only when the
            // collection holds exactly that one type.
            PanelLoadingTypeCollection tempPanelLoadingTypeCollection = new PanelLoadingTypeCollection(panelLoadingType);
            return panelLoadingTypeCollection == tempPanelLoadingTypeCollection;
        }

        public static bool operator ==(PanelLoadingTypeCollection panelLoadingTypeCollection, PanelLoadingType panelLoadingType)
        {
            PanelLoadingTypeCollection tempPanelLoadingTypeCollection = new PanelLoadingTypeCollection(panelLoadingType);
            return panelLoadingTypeCollection == tempPanelLoadingTypeCollection;
        }

        public static bool operator !=(PanelLoadingTypeCollection panelLoadingTypeCollection1, PanelLoadingTypeCollection panelLoadingTypeCollection2)
        {
            return !(panelLoadingTypeCollection1 == panelLoadingTypeCollection2);
        }

        public static bool operator !=(PanelLoadingTypeCollection panelLoadingTypeCollection, PanelLoadingType panelLoadingType)
        {
            PanelLoadingTypeCollection tempPanelLoadingTypeCollection = new PanelLoadingTypeCollection(panelLoadingType);
            return panelLoadingTypeCollection != tempPanelLoadingTypeCollection;
        }

        public static bool operator !=(PanelLoadingType panelLoadingType, PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            PanelLoadingTypeCollection tempPanelLoadingTypeCollection = new PanelLoadingTypeCollection(panelLoadingType);
            return panelLoadingTypeCollection != tempPanelLoadingTypeCollection;
        }

        #endregion

        #region Operators

        public static PanelLoadingTypeCollection operator +(PanelLoadingTypeCollection panelLoadingTypeCollection1, PanelLoadingTypeCollection panelLoadingTypeCollection2)
        {
            // The new collection starts as [PLT_NULL]; the first real type added replaces it. For
            // example, {A} + {PLT_NULL} gives [A].
            PanelLoadingTypeCollection derived = new PanelLoadingTypeCollection();

            if (panelLoadingTypeCollection1 != null)
            {
                foreach (PanelLoadingType panelLoadingType in panelLoadingTypeCollection1)
                {
                    derived.Add(panelLoadingType);
                }
            }
            if (panelLoadingTypeCollection2 != null)
            {
                foreach (PanelLoadingType panelLoadingType in panelLoadingTypeCollection2)
                {
                    if (!derived.IsSet(panelLoadingType))
                    {
                        derived.Add(panelLoadingType);
                    }
                }
            }
            return derived;
        }

        public static PanelLoadingTypeCollection operator +(PanelLoadingType panelLoadingType, PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            if (panelLoadingTypeCollection == null)
            {
                // Returns null here, unlike the reversed operand order below, which treats a null
                // collection as empty.
                return null;
            }
            return (panelLoadingTypeCollection + panelLoadingType);
        }

        public static PanelLoadingTypeCollection operator +(PanelLoadingTypeCollection panelLoadingTypeCollection, PanelLoadingType panelLoadingType)
        {
            // With a null collection the copy constructor leaves the list empty, so the result is
            // just [panelLoadingType].
            PanelLoadingTypeCollection derived = new PanelLoadingTypeCollection(panelLoadingTypeCollection);
            if (!derived.IsSet(panelLoadingType))
            {
                derived.Add(panelLoadingType);
            }
            return derived;
        }

        public static PanelLoadingTypeCollection operator *(PanelLoadingTypeCollection panelLoadingTypeCollection1, PanelLoadingTypeCollection panelLoadingTypeCollection2)
        {
            // A null or empty input gives [PLT_NULL], and so do two inputs with no type in common.
            PanelLoadingTypeCollection derived = new PanelLoadingTypeCollection();
            if (panelLoadingTypeCollection1 == null || panelLoadingTypeCollection2 == null)
            {
                return derived;
            }
            if (panelLoadingTypeCollection1.Count == 0 || panelLoadingTypeCollection2.Count == 0)
            {
                return derived;
            }
            foreach (PanelLoadingType panelLoadingType in panelLoadingTypeCollection1)
            {
                if (panelLoadingTypeCollection2.IsSet(panelLoadingType))
                {
                    derived.Add(panelLoadingType);
                }
            }
            return derived;
        }

        /// <summary>
        /// False for a null collection or an empty one; otherwise a plain membership test.
        /// </summary>
        public static bool operator &(PanelLoadingType panelLoadingType, PanelLoadingTypeCollection panelLoadingTypeCollection)
        {
            if (panelLoadingTypeCollection == null)
            {
                return false;
            }
            if (panelLoadingTypeCollection.Count == 0)
            {
                return false;
            }
            return panelLoadingTypeCollection.IsSet(panelLoadingType);
        }

        public static bool operator &(PanelLoadingTypeCollection panelLoadingTypeCollection, PanelLoadingType panelLoadingType)
        {
            return panelLoadingType & panelLoadingTypeCollection;
        }

        private bool IsEmpty()
        {
            bool isEmpty = false;
            // Counts the single-PLT_NULL state as empty, which is the state Initialize and Remove
            // produce.
            if (Count == 1 && IsSet(PanelLoadingType.PLT_NULL))
            {
                isEmpty = true;
            }

            return isEmpty;
        }

        #endregion
    }
}
