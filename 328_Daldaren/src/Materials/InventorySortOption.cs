/*
 * Holds a named set of up to four sort categories with an ID and an update time. It can travel two
 * ways: a compact binary form read through PrimitiveTypeReader and written through
 * PrimitiveTypeWriter, and the .NET ISerializable route, which hands both directions to
 * SerializeHelper. The reader constructor must consume fields in exactly the order Write emits
 * them.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
   [Serializable]
   public class InventorySortOption : IPersist, ISerializable
   {
      Guid _id;
      string _name;
      SortOptionCategory _sort1;
      SortOptionCategory _sort2;
      SortOptionCategory _sort3;
      SortOptionCategory _sort4;
      DateTime _lastUpdate;

      public Guid ID
      {
         get { return _id; }
         set { _id = value; }
      }
      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }
      public SortOptionCategory Sort1
      {
         get { return _sort1; }
         set { _sort1 = value; }
      }
      public SortOptionCategory Sort2
      {
         get { return _sort2; }
         set { _sort2 = value; }
      }
      public SortOptionCategory Sort3
      {
         get { return _sort3; }
         set { _sort3 = value; }
      }
      public SortOptionCategory Sort4
      {
         get { return _sort4; }
         set { _sort4 = value; }
      }
      public DateTime LastUpdate
      {
         get { return _lastUpdate; }
         set { _lastUpdate = value; }
      }

      public InventorySortOption(Guid id, string name, SortOptionCategory sort1, SortOptionCategory sort2,
                                 SortOptionCategory sort3, SortOptionCategory sort4, DateTime lastUpdate)
      {
         _id = id;
         _name = name;
         _sort1 = sort1;
         _sort2 = sort2;
         _sort3 = sort3;
         _sort4 = sort4;
         _lastUpdate = lastUpdate;
      }

      /// <summary>
      /// Reads a Guid, a string, four single bytes, then a DateTime. Any change to field order or
      /// width here must be mirrored in Write, or every later field in the stream is misread.
      /// </summary>
      public InventorySortOption(PrimitiveTypeReader reader)
      {
         _id = reader.ReadGuid();
         _name = reader.ReadString();
         _sort1 = (SortOptionCategory)reader.ReadByte();
         _sort2 = (SortOptionCategory)reader.ReadByte();
         _sort3 = (SortOptionCategory)reader.ReadByte();
         _sort4 = (SortOptionCategory)reader.ReadByte();
         _lastUpdate = reader.ReadDateTime();
      }

      /// <summary>
      /// Each SortOptionCategory is narrowed to one byte, which matches the ReadByte casts in the
      /// reader constructor.
      /// </summary>
      public void Write(PrimitiveTypeWriter writer)
      {
         writer.Write(_id);
         writer.Write(_name);
         writer.Write((byte)_sort1);
         writer.Write((byte)_sort2);
         writer.Write((byte)_sort3);
         writer.Write((byte)_sort4);
         writer.Write(_lastUpdate);
      }

      /// <summary>
      /// Compares the ID, the name and all four categories but not _lastUpdate, so two options
      /// saved at different times still match. A null argument throws NullReferenceException.
      /// </summary>
      public bool IsSame(InventorySortOption sortOption)
      {
         return _id == sortOption._id && _name == sortOption._name && _sort1 == sortOption._sort1 &&
                _sort2 == sortOption._sort2 && _sort3 == sortOption._sort3 && _sort4 == sortOption._sort4;
      }

      /// <summary>
      /// The runtime formatter calls this when it deserializes an ISerializable object, which is
      /// why it can be private.
      /// </summary>
      private InventorySortOption(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataIn(this, info, context);
      }

      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataOut(this, info, context);
      }
   }
}
