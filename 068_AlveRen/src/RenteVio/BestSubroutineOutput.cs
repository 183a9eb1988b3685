/*
 * Carries the result for one product as a protobuf-net message: identity fields, OCS and ply
 * count, a list of sort keys, the computed depth, width, volume, capacity and bcfv figures, and
 * two family fields. Each DefaultValue matches its field's initial value, so zero numbers and an
 * empty name are omitted on write and restored on read.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace RenteVio
{
    [ProtoContract]
    [Serializable]
    public class BestSubroutineOutput : IExtensible
    {
        private string _productName = "";
        /// <summary>
        /// Readonly with no property setter. Callers fill it through Add, and protobuf-net appends
        /// to it when reading, so reading twice into the same instance accumulates entries.
        /// </summary>
        private readonly List<int> _sortOrder = new List<int>();

        /// <summary>
        /// SortOrderEnum names the sort criteria, but sortOrder holds plain ints, so nothing here
        /// limits its entries to these values.
        /// </summary>
        [ProtoContract()]
        public enum SortOrderEnum
        {
            [ProtoEnum]
            SORT_BEST_DEPTH = 0,
            [ProtoEnum]
            SORT_BEST_VOLUME = 1,
            [ProtoEnum]
            SORT_BEST_CAPACITY = 2,
            [ProtoEnum]
            SORT_BEST_BCFV = 3,
            /// <summary>
            /// The explicit Name and Value only restate the member; its wire value stays 4, like
            /// the C# value.
            /// </summary>
            [ProtoEnum(Name = @"Deflection", Value = 4)]
            Deflection = 4,
        }
        private int _productID;
        [ProtoMember(1), DefaultValue(0)]
        public int productID
        {
            get { return _productID; }
            set { _productID = value; }
        }

        [ProtoMember(2), DefaultValue("")]
        public string productName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        private double _OCS;
        [ProtoMember(3), DefaultValue(0.0)]
        public double OCS
        {
            get { return _OCS; }
            set { _OCS = value; }
        }
        private int _plies;
        [ProtoMember(4), DefaultValue(0)]
        public int plies
        {
            get { return _plies; }
            set { _plies = value; }
        }
        [ProtoMember(5)]
        public List<int> sortOrder
        {
            get { return _sortOrder; }

        }
        private double _depth;
        /// <summary>
        /// Tags jump from 5 to 10 here. Existing tag numbers must not change, or data written
        /// earlier would read into the wrong members.
        /// </summary>
        [ProtoMember(10), DefaultValue(0.0)]
        public double depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        private double _width;
        [ProtoMember(11), DefaultValue(0.0)]
        public double width
        {
            get { return _width; }
            set { _width = value; }
        }
        private double _volume;
        [ProtoMember(12), DefaultValue(0.0)]
        public double volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
        private double _capacity;
        [ProtoMember(13), DefaultValue(0.0)]
        public double capacity
        {
            get { return _capacity; }
            set { _capacity = value; }
        }
        private double _bcfv;
        [ProtoMember(14), DefaultValue(0.0)]
        public double bcfv
        {
            get { return _bcfv; }
            set { _bcfv = value; }
        }
        private int _familypriority;
        [ProtoMember(15), DefaultValue(0)]
        public int familypriority
        {
            get { return _familypriority; }
            set { _familypriority = value; }
        }
        private int _family;
        [ProtoMember(16), DefaultValue(0)]
        public int family 
        {
            get { return _family; }
            set { _family = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
