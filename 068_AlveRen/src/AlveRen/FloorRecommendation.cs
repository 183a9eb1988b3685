/*
 * Carries one recommendation produced for a floor. It holds either a recommended Product or a
 * recommended FloorSheating, chosen by the type field. Alongside these it stores a sheathing
 * thickness, a relative cost, an expected frequency, a maximum nodal displacement, a bucket number
 * and a GUID. All properties are direct field access. FloorSolution holds these records in its
 * recommendationColl under tag 10.
 */
using System;
using System.ComponentModel;
using RenteVio;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorRecommendation")]
	public class FloorRecommendation : IExtensible
	{
		/// <summary>
		/// Null until it is set. A null product is omitted on write, so a sheating-type record
		/// carries no product at all.
		/// </summary>
		private Product _recommendedProduct;

		private double _dSheatingThickness;

		private double _dRelativeCost;

		private double _dExpectedFrequency;

		private double _dMaxNodalDisplacement;

		/// <summary>
		/// A bucket of 0 equals the DefaultValue and is not written. Reading a message without tag
		/// 6 gives 0 again.
		/// </summary>
		private int _nBucket;

		/// <summary>
		/// No initializer, so a new instance holds the enum's zero value. The DefaultValue names
		/// RT_Member, and a type equal to it is not written.
		/// </summary>
		private FloorRecommendationType _type;

		/// <summary>
		/// Tag 8 comes after the scalar tags, even though it sits beside recommendedProduct in
		/// meaning. Null is omitted in the same way.
		/// </summary>
		private FloorSheating _recommendedSheating;

		private byte[] _GUID;

		/// <summary>
		/// Keeps unknown fields read from the stream, so they are not lost when the data is written
		/// out again.
		/// </summary>
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="recommendedProduct", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public Product recommendedProduct
		{
			get
			{
				return _recommendedProduct;
			}
			set
			{
				_recommendedProduct = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="dSheatingThickness", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double dSheatingThickness
		{
			get
			{
				return _dSheatingThickness;
			}
			set
			{
				_dSheatingThickness = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="dRelativeCost", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double dRelativeCost
		{
			get
			{
				return _dRelativeCost;
			}
			set
			{
				_dRelativeCost = value;
			}
		}

		[ProtoMember(4, IsRequired=false, Name="dExpectedFrequency", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double dExpectedFrequency
		{
			get
			{
				return _dExpectedFrequency;
			}
			set
			{
				_dExpectedFrequency = value;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="dMaxNodalDisplacement", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double dMaxNodalDisplacement
		{
			get
			{
				return _dMaxNodalDisplacement;
			}
			set
			{
				_dMaxNodalDisplacement = value;
			}
		}

		[ProtoMember(6, IsRequired=false, Name="nBucket", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int nBucket
		{
			get
			{
				return _nBucket;
			}
			set
			{
				_nBucket = value;
			}
		}

		[ProtoMember(7, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(FloorRecommendationType.RT_Member)]
		public FloorRecommendationType type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		[ProtoMember(8, IsRequired=false, Name="recommendedSheating", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public FloorSheating recommendedSheating
		{
			get
			{
				return _recommendedSheating;
			}
			set
			{
				_recommendedSheating = value;
			}
		}

		[ProtoMember(100, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] GUID
		{
			get
			{
				return _GUID;
			}
			set
			{
				_GUID = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
