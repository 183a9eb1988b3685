/*
 * Stores inventory materials keyed by ID. Every read and write takes _lockObj around the inner
 * dictionary, and enumeration exposes the items through the public IInventoryMaterial interface.
 */
using System;
using System.Collections.Generic;

namespace Daldaren.Materials
{
   [Serializable]
   public class Materials : IEnumerable<IInventoryMaterial>
   {
      private readonly Dictionary<Guid, InventoryMaterial> _materialDictionary;
      private readonly object _lockObj;
      
      internal Materials()
      {
         _materialDictionary = new Dictionary<Guid, InventoryMaterial>();
         _lockObj = new object();
      }

      /// <summary>
      /// Overwrites any material already stored under the same ID, so the last one in the sequence
      /// wins; for example, two items with ID X leave only the second.
      /// </summary>
      internal void AddRange(IEnumerable<InventoryMaterial> materials)
      {
         lock (_lockObj)
         {
            foreach (InventoryMaterial mat in materials)
            {
               _materialDictionary[mat.ID] = mat;
            }
         }
      }
      /// <summary>
      /// Unlike AddRange, keeps the existing entry when the ID is already present and ignores the
      /// new one.
      /// </summary>
      internal void Add(InventoryMaterial newMat)
      {
         lock (_lockObj)
         {
            if (!_materialDictionary.ContainsKey(newMat.ID))
            {
               _materialDictionary.Add(newMat.ID, newMat);
            }
         }
      }
      internal bool Contains(Guid id)
      {
         lock (_lockObj)
         {
            return _materialDictionary.ContainsKey(id);
         }
      }
      /// <summary>
      /// Returns null instead of throwing when the ID is absent.
      /// </summary>
      internal InventoryMaterial this[Guid id]
      {
         get
         {
            TryGetValue(id, out var mat);
            return mat;
         }
      }
      internal bool TryGetValue(Guid id, out InventoryMaterial material)
      {
         lock (_lockObj)
         {
            return _materialDictionary.TryGetValue(id, out material);
         }
      }

      /// <summary>
      /// The lock taken inside this iterator stays held until the loop over it finishes or the
      /// enumerator is disposed. Other calls on this instance wait for that whole time.
      /// </summary>
      public IEnumerator<IInventoryMaterial> GetEnumerator()
      {
         lock (_lockObj)
         {
            foreach (IInventoryMaterial mat in _materialDictionary.Values)
            {
               yield return mat;
            }
         }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
