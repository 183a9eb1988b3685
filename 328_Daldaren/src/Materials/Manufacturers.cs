/*
 * Keeps a fixed array of material manufacturers and answers lookups by Guid with linear scans. The
 * array can be built from existing objects, from lightweight handles or from a binary stream.
 * Every constructor makes sure an entry with MaterialManufacturers.NonProprietaryID exists: when
 * the source lacks one, it appends a synthesized entry at the end, and it caches that entry in
 * _nonProprietary. Write stores the array including any appended entry, so reading it back finds
 * the entry rather than adding another. Make differs from Find by returning a placeholder instead
 * of null for unknown IDs.
 */
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
   [Serializable]
   public class Manufacturers : IEnumerable<IMaterialManufacturer>
   {
      internal MaterialManufacturer NonProprietary { get { return _nonProprietary; } }

      /// <summary>
      /// Gives manufacturers synthesized here a fixed creation and update date, so they don't
      /// depend on the current clock.
      /// </summary>
      static readonly DateTime Date2000 = new DateTime(2000, 1, 1);

      readonly MaterialManufacturer[] _manufacturerArray;
      readonly MaterialManufacturer _nonProprietary;

      /// <summary>
      /// When the incoming array already has the non-proprietary entry, it is kept as is. Otherwise
      /// a new, longer array replaces the field's reference and the caller's array stays unchanged.
      /// </summary>
      internal Manufacturers(MaterialManufacturer[] manufacturerArray)
      {
         _manufacturerArray = manufacturerArray;
         _nonProprietary = _manufacturerArray.FirstOrDefault(man => man.ID == MaterialManufacturers.NonProprietaryID);
         if (_nonProprietary == null)
         {
            _nonProprietary = new MaterialManufacturer(MaterialManufacturers.NonProprietaryID, "Non-Proprietary", Date2000, Date2000, string.Empty, string.Empty);
            List<MaterialManufacturer> manufacturers = _manufacturerArray.ToList();
            manufacturers.Add(_nonProprietary);
            _manufacturerArray = manufacturers.ToArray();
         }
      }
      /// <summary>
      /// Handles carry only an ID and a name, so the other manufacturer fields get Date2000 and
      /// empty strings.
      /// </summary>
      internal Manufacturers(IEnumerable<ManufacturerHandle> manufacturers)
      {
         List<MaterialManufacturer> manufacturerList = new List<MaterialManufacturer>();
         foreach (ManufacturerHandle handle in manufacturers)
         {
            manufacturerList.Add(new MaterialManufacturer(handle.Id, handle.Name, Date2000, Date2000, string.Empty, string.Empty));
         }
         _nonProprietary = manufacturerList.FirstOrDefault(man => man.ID == MaterialManufacturers.NonProprietaryID);
         if (_nonProprietary == null)
         {
            _nonProprietary = new MaterialManufacturer(MaterialManufacturers.NonProprietaryID, "Non-Proprietary", Date2000, Date2000, string.Empty, string.Empty);
            manufacturerList.Add(_nonProprietary);
         }
         _manufacturerArray = manufacturerList.ToArray();
      }
      /// <summary>
      /// Reads an Int32 count followed by that many manufacturer records, which is the layout Write
      /// produces.
      /// </summary>
      public Manufacturers(PrimitiveTypeReader reader)
      {
         int arrayCount = reader.ReadInt32();
         _manufacturerArray = new MaterialManufacturer[arrayCount];
         for (int index = 0; index < arrayCount; index++)
         {
            _manufacturerArray[index] = new MaterialManufacturer(reader);
         }
         _nonProprietary = _manufacturerArray.FirstOrDefault(man => man.ID == MaterialManufacturers.NonProprietaryID);
         if (_nonProprietary == null)
         {
            _nonProprietary = new MaterialManufacturer(MaterialManufacturers.NonProprietaryID, "Non-Proprietary", Date2000, Date2000, string.Empty, string.Empty);
            List<MaterialManufacturer> manufacturers = _manufacturerArray.ToList();
            manufacturers.Add(_nonProprietary);
            _manufacturerArray = manufacturers.ToArray();
         }
      }
      public void Write(PrimitiveTypeWriter writer)
      {
         int arrayCount = _manufacturerArray.Length;
         writer.Write(arrayCount);
         for (int index = 0; index < arrayCount; index++)
         {
            _manufacturerArray[index].Write(writer);
         }
      }

      /// <summary>
      /// Uses only the argument's ID and returns the first stored manufacturer with that ID, or
      /// null. A null argument throws NullReferenceException.
      /// </summary>
      public IMaterialManufacturer FindInRepository(IMaterialManufacturer missingManufacturer)
      {
         Guid id = missingManufacturer.ID;
         foreach (MaterialManufacturer manu in _manufacturerArray)
         {
            if (manu.ID == id)
            {
               return manu;
            }
         }
         return null;
      }

      public bool Contains(Guid id)
      {
         foreach (MaterialManufacturer manu in _manufacturerArray)
         {
            if (manu.ID == id)
            {
               return true;
            }
         }
         return false;
      }
      internal MaterialManufacturer Find(Guid id)
      {
         foreach (MaterialManufacturer manu in _manufacturerArray)
         {
            if (manu.ID == id)
            {
               return manu;
            }
         }
         return null;
      }
      /// <summary>
      /// The placeholder named "missing" is not added to the array. Each call with the same unknown
      /// ID therefore builds a new object, and Contains still returns false for that ID.
      /// </summary>
      internal MaterialManufacturer Make(Guid id)
      {
         MaterialManufacturer manu = Find(id);
         if (manu != null)
         {
            return manu;
         }
         return new MaterialManufacturer(id, "missing", Repository.Now, Repository.Now, string.Empty, "US");
      }
      /// <summary>
      /// Runs the same first-match scan as Find and returns null for an unknown ID.
      /// </summary>
      internal MaterialManufacturer this[Guid id]
      {
         get
         {
            foreach (MaterialManufacturer manu in _manufacturerArray)
            {
               if (manu.ID == id)
               {
                  return manu;
               }
            }
            return null;
         }
      }

      public IEnumerator<IMaterialManufacturer> GetEnumerator()
      {
         for (int i = 0; i < _manufacturerArray.Length; i++)
         {
            yield return _manufacturerArray[i];
         }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
