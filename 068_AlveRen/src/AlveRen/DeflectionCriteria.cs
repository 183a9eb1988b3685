/*
 * Holds two deflection limits for protobuf-net serialization, each a 32-bit float on its own field
 * number, plus one boolean per limit and an optional identifier. Properties only read and write
 * their backing fields, and nothing ties a flag to its value or checks ranges. Fields in a stored
 * message that this class has no member for are kept in the extension store and written back.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="DeflectionCriteria")]
	public class DeflectionCriteria : IExtensible
	{
		private float _dMaxDeflection;

		/// <summary>
		/// Starts true to match DefaultValue(true) on tag 3: protobuf-net omits a value equal to
		/// its default, so a true flag is not written and reads back true only because of this
		/// initializer; the flag on tag 4 works the same way.
		/// </summary>
		private bool _dBMaxDeflection = true;

		private float _dFixDeflectionRatio;

		private bool _dBFixDeflectionRatio = true;

		private byte[] _GUID;

		private IExtension extensionObject;

		[DefaultValue(0f)]
		[ProtoMember(1, IsRequired=false, Name="dMaxDeflection", DataFormat=DataFormat.FixedSize)]
		public float dMaxDeflection
		{
			get
			{
				return this._dMaxDeflection;
			}
			set
			{
				this._dMaxDeflection = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="dFixDeflectionRatio", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float dFixDeflectionRatio
		{
			get
			{
				return this._dFixDeflectionRatio;
			}
			set
			{
				this._dFixDeflectionRatio = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="dBMaxDeflection", DataFormat=DataFormat.Default)]
		[DefaultValue(true)]
		public bool dBMaxDeflection
		{
			get
			{
				return this._dBMaxDeflection;
			}
			set
			{
				this._dBMaxDeflection = value;
			}
		}

		[ProtoMember(4, IsRequired=false, Name="dBFixDeflectionRatio", DataFormat=DataFormat.Default)]
		[DefaultValue(true)]
		public bool dBFixDeflectionRatio
		{
			get
			{
				return this._dBFixDeflectionRatio;
			}
			set
			{
				this._dBFixDeflectionRatio = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(5, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
		public byte[] GUID
		{
			get
			{
				return this._GUID;
			}
			set
			{
				this._GUID = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
