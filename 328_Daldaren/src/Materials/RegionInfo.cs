/*
 * Describes regions as bit flags with a name and a sort position, and groups them under region
 * masters that have an ID, a name and a brand. The masters themselves sit in a collection
 * searchable by ID. Each type writes itself to PrimitiveTypeWriter and rebuilds from
 * PrimitiveTypeReader in the same field order. A collection writes an Int32 count before its
 * items, so RegionMasters nests a count of masters, each followed by its own count of regions.
 * Region sets can be combined into one bit mask and compared by their bits in sort order.
 */
using System;
using System.Collections.Generic;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
   [Serializable]
   public class RegionInfo
   {
      /// <summary>
      /// The region's flag. GetRegionMask ORs these together, so if two regions share a bit, the
      /// mask cannot tell them apart.
      /// </summary>
      readonly long _bit;
      readonly string _name;
      readonly byte _sortOrder;

      public long Bit { get { return _bit; } }
      public string Name { get { return _name; } }
      public byte SortOrder { get { return _sortOrder; } }

      public RegionInfo(long bit, string name, byte sortOrder)
      {
         _bit = bit;
         _name = name;
         _sortOrder = sortOrder;
      }
      /// <summary>
      /// Reads an Int64, a string and a byte; this order must stay in step with Write.
      /// </summary>
      public RegionInfo(PrimitiveTypeReader reader)
      {
         _bit = reader.ReadInt64();
         _name = reader.ReadString();
         _sortOrder = reader.ReadByte();
      }
      public void Write(PrimitiveTypeWriter writer)
      {
         writer.Write(_bit);
         writer.Write(_name);
         writer.Write(_sortOrder);
      }
   }

   [Serializable]
   public class RegionInfos : IEnumerable<RegionInfo>
   {
      RegionInfo[] _regionInfoArray;

      public RegionInfos(RegionInfo[] regionInfoArray)
      {
         _regionInfoArray = regionInfoArray;
      }
      public RegionInfos(PrimitiveTypeReader reader)
      {
         int arrayCount = reader.ReadInt32();
         _regionInfoArray = new RegionInfo[arrayCount];
         for (int index = 0; index < arrayCount; index++)
         {
            _regionInfoArray[index] = new RegionInfo(reader);
         }
      }
      public void Write(PrimitiveTypeWriter writer)
      {
         int arrayCount = _regionInfoArray.Length;
         writer.Write(arrayCount);
         for (int i = 0; i < arrayCount; i++)
         {
            _regionInfoArray[i].Write(writer);
         }
      }
      /// <summary>
      /// Returns the first region whose Bit equals the given value exactly, or null. A combined
      /// mask such as 5 matches nothing unless some region has Bit 5 itself.
      /// </summary>
      public RegionInfo this[long bit]
      {
         get
         {
            foreach (RegionInfo regionInfo in _regionInfoArray)
            {
               if (regionInfo.Bit == bit)
               {
                  return regionInfo;
               }
            }
            return null;
         }
      }
      /// <summary>
      /// For example, bits 1 and 4 give a mask of 5, and an empty set gives 0.
      /// </summary>
      public long GetRegionMask()
      {
         long mask = 0;
         foreach (RegionInfo region in _regionInfoArray)
         {
            mask |= region.Bit;
         }
         return mask;
      }
      /// <summary>
      /// SortedList keys the regions by SortOrder, so the result runs in ascending SortOrder; for
      /// example, orders 2, 0, 1 come back as 0, 1, 2. Two regions with the same SortOrder make Add
      /// throw ArgumentException.
      /// </summary>
      public RegionInfo[] GetSorted()
      {
         SortedList<int, RegionInfo> regionList = new SortedList<int, RegionInfo>();
         foreach (RegionInfo region in _regionInfoArray)
         {
            regionList.Add(region.SortOrder, region);
         }
         int index = 0;
         RegionInfo[] returnValue = new RegionInfo[regionList.Count];
         foreach (KeyValuePair<int, RegionInfo> regionKeyValue in regionList)
         {
            returnValue[index] = regionKeyValue.Value;
            index = index + 1;
         }
         return returnValue;
      }
      /// <summary>
      /// Compares only the bits at each sorted position, not names. Sets listed in a different
      /// array order are therefore equal when their bits line up after sorting by SortOrder.
      /// </summary>
      public bool IsSame(RegionInfos infos)
      {
         if (_regionInfoArray.Length != infos._regionInfoArray.Length)
         {
            return false;
         }
         RegionInfo[] infos1 = GetSorted();
         RegionInfo[] infos2 = infos.GetSorted();
         for (int i = 0; i < infos1.Length; i++)
         {
            if (infos1[i].Bit != infos2[i].Bit) return false;
         }
         return true;
      }

      public IEnumerator<RegionInfo> GetEnumerator()
      {
         for (int i = 0; i < _regionInfoArray.Length; i++)
         {
            yield return _regionInfoArray[i];
         }
      }
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }

   public class RegionMaster
   {
      readonly Guid _id;
      string _name;
      int _brand;
      RegionInfos _regions;

      public Guid ID { get { return _id; } }
      public string Name { get { return _name; } }
      public int Brand { get { return _brand; } }
      public RegionInfos Regions { get { return _regions; } }

      /// <summary>
      /// Copies the list to an array, so later changes to the caller's list don't reach this
      /// master.
      /// </summary>
      public RegionMaster(Guid id, string name, int brand, List<RegionInfo> regions)
      {
         _id = id;
         _name = name;
         _brand = brand;
         _regions = new RegionInfos(regions.ToArray());
      }
      /// <summary>
      /// Reads the Guid, name and brand, then hands the same reader to RegionInfos for the nested
      /// count and regions.
      /// </summary>
      public RegionMaster(PrimitiveTypeReader reader)
      {
         _id = reader.ReadGuid();
         _name = reader.ReadString();
         _brand = reader.ReadInt32();
         _regions = new RegionInfos(reader);
      }
      public void Write(PrimitiveTypeWriter writer)
      {
         writer.Write(_id);
         writer.Write(_name);
         writer.Write(_brand);
         _regions.Write(writer);
      }

      public long GetRegionMask()
      {
         return _regions.GetRegionMask();
      }
      /// <summary>
      /// Equality reaches down into the region sets, comparing their bits in SortOrder order.
      /// </summary>
      public bool IsSame(RegionMaster region)
      {
         return _id == region._id && _name == region._name && _brand == region._brand && _regions.IsSame(region._regions);
      }
   }

   public class RegionMasters : IEnumerable<RegionMaster>
   {
      RegionMaster[] _regionMasterArray;

      public RegionMasters(RegionMaster[] regionMasterArray)
      {
         _regionMasterArray = regionMasterArray;
      }
      public RegionMasters(PrimitiveTypeReader reader)
      {
         int arrayCount = reader.ReadInt32();
         _regionMasterArray = new RegionMaster[arrayCount];
         for (int index = 0; index < arrayCount; index++)
         {
            _regionMasterArray[index] = new RegionMaster(reader);
         }
      }
      public void Write(PrimitiveTypeWriter writer)
      {
         int arrayCount = _regionMasterArray.Length;
         writer.Write(arrayCount);
         for (int i = 0; i < arrayCount; i++)
         {
            _regionMasterArray[i].Write(writer);
         }
      }

      /// <summary>
      /// Does a linear scan by ID. The indexer below uses the same match and returns null where
      /// this returns false.
      /// </summary>
      public bool Contains(Guid id)
      {
         for (int i = 0; i < _regionMasterArray.Length; i++)
         {
            if (_regionMasterArray[i].ID == id)
            {
               return true;
            }
         }
         return false;
      }
      public RegionMaster this[Guid id]
      {
         get
         {
            foreach (RegionMaster regionMaster in _regionMasterArray)
            {
               if (regionMaster.ID == id)
               {
                  return regionMaster;
               }
            }
            return null;
         }
      }

      public IEnumerator<RegionMaster> GetEnumerator()
      {
         for (int i = 0; i < _regionMasterArray.Length; i++)
         {
            yield return _regionMasterArray[i];
         }
      }
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
