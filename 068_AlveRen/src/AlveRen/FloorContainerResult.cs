/*
 * Carries the outcome of one floor container option as a protobuf-net message: eleven optional
 * scalar fields under numbers 1 to 11 and a list of FloorMember under number 12. FloorPayload
 * holds a list of these under its own field 20, so they are written and read as part of that
 * larger message. Each scalar sits behind a plain getter and setter, and a value equal to its
 * declared default is left off the wire. The list is created once with the object and only filled
 * in place. Fields the class does not declare are kept in the extension object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace AlveRen
{
    /// <summary>
    /// The contract name only affects how the message is named in generated schemas, while the
    /// ProtoMember numbers are what identify each field in the bytes, so changing a number breaks
    /// reading of data already written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FloorContainerResult")]
    public class FloorContainerResult : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Ints here use TwosComplement, which is a plain varint: option = 3 is written as tag byte
        /// 8 ((1 &lt;&lt; 3) | 0) and then byte 3, while any negative value takes ten bytes.
        /// </summary>
        private int _option = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int option
		{
			get { return _option; }
			set { _option = value; }
		}
		private int _woodCost = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"woodCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int woodCost
		{
			get { return _woodCost; }
			set { _woodCost = value; }
		}
		/// <summary>
		/// The initial value matches the DefaultValue attribute, so an unset string is skipped when
		/// writing, and a reader that finds no field 3 keeps the same initial value.
		/// </summary>
		private string _mainProduct = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mainProduct", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string mainProduct
		{
			get { return _mainProduct; }
			set { _mainProduct = value; }
		}
		private bool _differentProducts = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"differentProducts", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool differentProducts
		{
			get { return _differentProducts; }
			set { _differentProducts = value; }
		}
		private string _ocs = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ocs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ocs
		{
			get { return _ocs; }
			set { _ocs = value; }
		}
		private bool _differentOCS = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"differentOCS", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool differentOCS
		{
			get { return _differentOCS; }
			set { _differentOCS = value; }
		}
		private double _complexity = default(double);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"complexity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(double))]
		public double complexity
		{
			get { return _complexity; }
			set { _complexity = value; }
		}
		private string _deflection = "";
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"deflection", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string deflection
		{
			get { return _deflection; }
			set { _deflection = value; }
		}
		private string _bcfv = "";
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"bcfv", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string bcfv
		{
			get { return _bcfv; }
			set { _bcfv = value; }
		}
		private int _finalGrade = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"finalGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int finalGrade
		{
			get { return _finalGrade; }
			set { _finalGrade = value; }
		}
		private bool _favorite = default(bool);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"favorite", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool favorite
		{
			get { return _favorite; }
			set { _favorite = value; }
		}
		
		/// <summary>
		/// There is no setter, so the deserializer adds decoded members to this existing list.
		/// Reading into an object that already holds members therefore appends rather than
		/// replaces. Field 12 with wire type 2 gives tag byte 98 ((12 &lt;&lt; 3) | 2).
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorMember> _memberColl = new global::System.Collections.Generic.List<FloorMember>();
		[global::ProtoBuf.ProtoMember(12, Name=@"memberColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorMember> memberColl
		{
			get { return _memberColl; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
