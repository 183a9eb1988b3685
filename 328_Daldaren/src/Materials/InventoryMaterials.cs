/*
 * Holds an ordered list of inventory materials and exposes it as IInventoryMaterial. The
 * constructors add each given material in order, and the collection copy shares the same material
 * objects rather than copying them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Materials
{
	public class InventoryMaterials : IEnumerable<IInventoryMaterial>
	{
        private List<InventoryMaterial> _materials = new List<InventoryMaterial>();
        public InventoryMaterials() { }

        internal InventoryMaterials(InventoryMaterial[] materialArray)
		{
            foreach (var inventoryMaterial in materialArray)
            {
                Add(inventoryMaterial);
            }
		}

        /// <summary>
        /// The foreach casts each element to InventoryMaterial, so any other IInventoryMaterial
        /// implementation throws InvalidCastException.
        /// </summary>
        public InventoryMaterials(IInventoryMaterial[] materialArray)
		{
            foreach (InventoryMaterial inventoryMaterial in materialArray)
            {
                Add(inventoryMaterial);
            }
		}

        public InventoryMaterials(InventoryMaterials inventoryMaterials)
        {
            foreach (InventoryMaterial material in inventoryMaterials)
            {
                Add(material);
            }
        }

        internal InventoryMaterial[] InternalToArray()
        {
            return _materials.ToArray();
        }

        public IInventoryMaterial[] ToArray()
        {
            return _materials.ToArray<IInventoryMaterial>();
        }

        /// <summary>
        /// A linear scan by ID; returns false on an empty list.
        /// </summary>
        public bool Contains(Guid id)
	    {
	        foreach (InventoryMaterial mat in _materials)
	        {
	            if (mat.ID == id)
	                return true;
            }

	        return false;
	    }

        public IEnumerator<IInventoryMaterial> GetEnumerator()
        {
            foreach (var matlCtgressd in _materials)
            {
                yield return matlCtgressd;
            }
        }

        /// <summary>
        /// There is no duplicate check, so the same material can be added twice.
        /// </summary>
        internal void Add(InventoryMaterial material)
        {
            _materials.Add(material);
        }

        /// <summary>
        /// Removes the first matching entry and does nothing when the material is absent.
        /// </summary>
        internal void Remove(InventoryMaterial material)
        {
            _materials.Remove(material);
        }

        public int Count
	    {
	        get { return _materials.Count; }
	    }

	    IEnumerator IEnumerable.GetEnumerator()
	    {
	        return GetEnumerator();
	    }
	}
}
