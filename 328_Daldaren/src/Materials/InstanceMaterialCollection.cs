/*
 * Keeps a list of IMaterial instances on IndexedCollectionBase, keyed by the pair (ID, IsRotated),
 * so a stock material can appear at most twice, once per orientation. Add and AddInstance skip
 * entries whose key is already present, and AddInstance returns the existing entry instead of
 * creating one through MaterialsFactory. Insert places an item by rebuilding the whole list. The
 * hook overrides reject anything that is not an InstanceMaterial before an insert or set, and
 * anything that is not an IMaterial after a change. The isPerm and isModified flags are not
 * serialized.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Daldaren.Serialization;
using Daldaren.Materials.DAL;
using LormeNix.Materials.API;

namespace Daldaren.Materials
{
    [Serializable()]
    class InstanceMaterialCollection : IndexedCollectionBase, IMaterialCollection, IInstanceMaterialCollection
    {
        /// <summary>
        /// Only ever set to false in this code; IsFresh reports its value.
        /// </summary>
        [NonSerialized] private bool isPerm = false;    // isFresh?
        [NonSerialized] private bool isModified = false;

        internal bool IsFresh { get { return isPerm; } }

        internal bool IsModified { get { return isModified; } }

        protected void Modified() { isModified = true; }

        /// <summary>
        /// Each element must be an InstanceMaterial, or the foreach cast throws. Elements whose key
        /// is already present are dropped by Add.
        /// </summary>
        public InstanceMaterialCollection(InstanceMaterialCollection materialCollection) : base(typeof(IMaterial), CompoundKeyFields)
        {
            foreach (InstanceMaterial im in materialCollection)
            {
                this.Add(im);
            }
            isPerm = false;
        }

        /// <summary>
        /// Marks the collection as modified after a clear; Insert's rebuild also goes through this.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClear();
            Modified();
        }
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (!(newValue is IMaterial))
                throw new ArgumentException("This collection can only contain objects of type IMaterial");
            base.OnSetComplete(index, oldValue, newValue);
        }
        protected override void OnInsertComplete(int index, object value)
        {
            if (!(value is IMaterial))
                throw new ArgumentException("This collection can only contain objects of type IMaterial");
            base.OnInsertComplete(index, value);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            if (!(value is IMaterial))
                throw new ArgumentException("This collection can only contain objects of type IMaterial");
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Defines one compound key whose two properties are read from IMaterial by reflection. The
        /// order, ID then IsRotated, must match the object[] {id, isRotated} arrays passed to
        /// ContainsKey and FindKey.
        /// </summary>
        private static PropertyInfo[][] CompoundKeyFields
        {
            get
            {
                // This is the way you describe the properties of a compound key
                PropertyInfo[] fields = new PropertyInfo[2];
                Type type = typeof(IMaterial);
                fields[0] = type.GetProperty("ID");	        // shaded by (equivalence with) MaterialsDataSets.Material.MaterialID
                fields[1] = type.GetProperty("IsRotated");	// shaded by (equivalence with) MaterialsDataSets.Material.ColumnIsRotated

                return new PropertyInfo[][] { fields };
            }
        }

        public InstanceMaterialCollection()
            : base(typeof(IMaterial), CompoundKeyFields)
        {
        }

        #region IMaterialCollection Members

        public IMaterial GetItem(int index)
        {
            return this[index];
        }

        public IMaterial AddInstance(IInventoryMaterial material)
        {
            return AddInstance(material, false);
        }
        /// <summary>
        /// If the key is already present, the existing entry is returned and nothing is added. For
        /// example, adding stock X unrotated twice yields the same object both times.
        /// </summary>
        public IMaterial AddInstance(IInventoryMaterial material, bool addRotated)
        {
            IMaterial tempMaterial = null;
            if (this.Contains(material, addRotated))
                tempMaterial = this.Find(material.ID, addRotated);
            else
            {
                // Use the factory to create a new material instance
                tempMaterial = MaterialsFactory.CreateMaterialInstance(material, addRotated);
                this.Add(tempMaterial);
            }
            return tempMaterial;
        }


        /// <summary>
        /// Builds an unrotated instance without adding it to the collection.
        /// </summary>
        public IMaterial CreateMaterialInstance(IInventoryMaterial material)
        {
            return MaterialsFactory.CreateMaterialInstance(material, false);
        }
        #endregion
        #region IMaterialsCollection Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IMaterial this[int index]
        {
            get
            {
                return (IMaterial)base[index];
            }
        }

        /// <summary>
        /// Null values and values of other types are ignored. For example, with [A,B,C],
        /// Insert(1,D) first appends D to get [A,B,C,D]. The copy loop then places D before B, and
        /// the second D is dropped by the key check, giving [A,D,B,C]. The list is then cleared and
        /// refilled in that order. An index at or beyond the count leaves D at the end.
        /// </summary>
        public void Insert(int index, object value)
        {
            if (value == null) { return; }
            if (!((value is IMaterial) || (value is IInventoryMaterial)))
            {
                return;
            }
            InstanceMaterialCollection tempCollection = new InstanceMaterialCollection();
            int idx = 0;
            // -- put the new material inside ---
            if (value is IInventoryMaterial)
            {
                IMaterial checkMaterial = MaterialsFactory.CreateMaterialInstance((IInventoryMaterial)value, false);
                IMaterial testMaterial = this.CreateMaterialInstance((IInventoryMaterial)value);
                if (!(this.Contains(testMaterial, checkMaterial.IsRotated)))
                    AddInstance((IInventoryMaterial)value, checkMaterial.IsRotated);
            }
            else
                if (!(this.Contains((IMaterial)value)))
                this.Add((IMaterial)value);
            // -- put the rest in ---
            foreach (Object o in this)
            {
                if (idx == index)
                {
                    if (value is IInventoryMaterial)
                    {
                        IMaterial checkMaterial = MaterialsFactory.CreateMaterialInstance((IInventoryMaterial)value, false);
                        tempCollection.AddInstance((IInventoryMaterial)value, checkMaterial.IsRotated);
                    }
                    else
                        tempCollection.Add((IMaterial)value);
                }
                if (o is IInventoryMaterial)
                {
                    IMaterial checkMaterial = MaterialsFactory.CreateMaterialInstance((IInventoryMaterial)o, false);
                    tempCollection.AddInstance((IInventoryMaterial)o, checkMaterial.IsRotated);
                }
                else
                    tempCollection.Add((IMaterial)o);
                idx++;
            }
            // -- rebuild the collection ---
            this.Clear();
            foreach (Object obj in tempCollection)
            {
                if (obj is IInventoryMaterial)
                {
                    IMaterial checkMaterial = this.CreateMaterialInstance((IInventoryMaterial)obj);
                    AddInstance((IInventoryMaterial)obj, checkMaterial.IsRotated);
                }
                else
                    this.Add((IMaterial)obj);
            }
        }

        /// <summary>
        /// Stops at the first entry with the same ID and rotation; because the key is unique, there
        /// is at most one match.
        /// </summary>
        public void Remove(IMaterial iim)
        {
            int idx = 0;
            foreach (IMaterial material in this)
            {
                if (material.ID == iim.ID && material.IsRotated == iim.IsRotated)
                {
                    this.RemoveAt(idx);
                    break;
                }
                idx++;
            }
        }

        public void Remove(IMaterial iim, bool rotated)
        {
            int idx = 0;
            foreach (IMaterial material in this)
            {
                if (material.ID == iim.ID && material.IsRotated == rotated)
                {
                    this.RemoveAt(idx);
                    break;
                }
                idx++;
            }
        }

        public bool Contains(IMaterial im)
        {
            return this.Contains(im.ID, im.IsRotated);
        }
        /// <summary>
        /// True if the stock material is present in either orientation.
        /// </summary>
        public bool Contains(IInventoryMaterial iim)
        {
            return this.Contains(iim.ID, false) || this.Contains(iim.ID, true);
        }
        public bool Contains(IInventoryMaterial iim, bool isRotated)
        {
            return this.Contains(iim.ID, isRotated);
        }
        public bool Contains(IMaterial im, bool isRotated)
        {
            return this.Contains(im.ID, isRotated);
        }
        protected bool Contains(Guid id, bool isRotated)
        {
            return this.ContainsKey(new object[] { id, isRotated });
        }

        public IMaterial Find(IMaterial im)
        {
            return Find(im.ID, im.IsRotated);
        }
        /// <summary>
        /// Looks only for the unrotated entry, whereas Find(Guid) tries unrotated first and then
        /// rotated.
        /// </summary>
        public IMaterial Find(IInventoryMaterial iim)
        {
            return Find(iim.ID, false);
        }
        public IMaterial Find(Guid id)
        {
            IMaterial im = this.Find(id, false);
            if (im == null)
                im = this.Find(id, true);
            return im;
        }
        public IMaterial Find(Guid id, bool isRotated)
        {
            return (IMaterial)this.FindKey(new object[] { id, isRotated });
        }
        /// <summary>
        /// Compares by reference, not by key, so an equal-keyed but different object returns -1.
        /// </summary>
        public int IndexOf(Object value)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i] == value)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// A duplicate key returns 0 without adding, which cannot be told apart from a real add at
        /// index 0.
        /// </summary>
        public int Add(IMaterial im)
        {
            if (this.Contains(im, im.IsRotated))
                return 0;
            else
                return List.Add(im);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }


        /// <summary>
        /// OnInsert() is overridden to prohibit insert of non-Materials
        /// </summary>
        protected override void OnInsert(int index, Object value)
        {
            if (!(value is InstanceMaterial))
                throw new ArgumentException("value must be of type InstanceMaterial.", "value");

            base.OnInsert(index, value);
        }

        /// <summary>
        /// OnSet() is overridden to prohibit setting to non-Materials
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!(newValue is InstanceMaterial))
                throw new ArgumentException("value must be of type InstanceMaterial.", "value");

            base.OnSet(index, oldValue, newValue);
        }

        #endregion
        #region IPersist

        private InstanceMaterialCollection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region IMaterialCollection Members
        /// <summary>
        /// Does not look in this collection. It returns whatever MaterialsFactory builds from src's
        /// stock material and rotation, and leaves the list unchanged.
        /// </summary>
        public IMaterial ReplaceWithCachedInstance(IMaterial src)
        {
            if (src == null)
                return null;
            return MaterialsFactory.CreateMaterialInstance(src.InventoryMaterial, src.IsRotated);
        }
        #endregion
    }
}
