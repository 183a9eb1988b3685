/*
 * Gathers the results computed for a floor. It holds three scalar results (natural frequency, peak
 * acceleration ratio and its maximum) and eight result lists: quantities of products, decking and
 * ceiling, floor deflections, nodal displacements, diagnostics, recommendations and
 * BestFloorOutput entries. Every list is readonly, created empty and exposed without a setter.
 * Deserialization therefore appends into the existing lists, and a caller reusing an instance must
 * clear them first or results will accumulate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenteVio;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorSolution")]
	public class FloorSolution : IExtensible
	{
		private readonly List<ProductQuantity> _productQtyColl = new List<ProductQuantity>();

		private readonly List<DeckingQuantity> _deckingQtyColl = new List<DeckingQuantity>();

		private readonly List<CeilingQuantity> _ceilingQtyColl = new List<CeilingQuantity>();

		/// <summary>
		/// Floor deflections and nodal displacements share the FloorDeflection type. They are told
		/// apart only by tags 7 and 8, so swapping those tags would swap the two result sets in
		/// stored data.
		/// </summary>
		private readonly List<FloorDeflection> _floorDeflColl = new List<FloorDeflection>();

		private readonly List<FloorDeflection> _nodalDisplColl = new List<FloorDeflection>();

		private readonly List<FloorDiagnostic> _diagnosticColl = new List<FloorDiagnostic>();

		/// <summary>
		/// Holds FloorRecommendation records. Each one carries its own type that says whether its
		/// product or its sheating field is meant.
		/// </summary>
		private readonly List<FloorRecommendation> _recommendationColl = new List<FloorRecommendation>();

		private readonly List<BestFloorOutput> _bestFloorOutputColl = new List<BestFloorOutput>();

		/// <summary>
		/// The scalars are declared after the lists but use tags 1–3. A value of 0.0 equals the
		/// DefaultValue, so it is not written and reads back as 0.0.
		/// </summary>
		private double _naturalFrequency;

		private double _peakAccelerationRatio;

		/// <summary>
		/// Stored separately from peakAccelerationRatio. No code here relates the two values or
		/// checks one against the other.
		/// </summary>
		private double _peakAccelerationRatioMax;

		/// <summary>
		/// Keeps unknown fields from the stream, so they are not lost when the data is written out
		/// again.
		/// </summary>
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="naturalFrequency", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double naturalFrequency
		{
			get
			{
				return _naturalFrequency;
			}
			set
			{
				_naturalFrequency = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="peakAccelerationRatio", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double peakAccelerationRatio
		{
			get
			{
				return _peakAccelerationRatio;
			}
			set
			{
				_peakAccelerationRatio = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="peakAccelerationRatioMax", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double peakAccelerationRatioMax
		{
			get
			{
				return _peakAccelerationRatioMax;
			}
			set
			{
				_peakAccelerationRatioMax = value;
			}
		}

		[ProtoMember(4, Name="productQtyColl", DataFormat=DataFormat.Default)]
		public List<ProductQuantity> productQtyColl
		{
			get
			{
				return _productQtyColl;
			}
		}

		[ProtoMember(5, Name="deckingQtyColl", DataFormat=DataFormat.Default)]
		public List<DeckingQuantity> deckingQtyColl
		{
			get
			{
				return _deckingQtyColl;
			}
		}

		[ProtoMember(6, Name="ceilingQtyColl", DataFormat=DataFormat.Default)]
		public List<CeilingQuantity> ceilingQtyColl
		{
			get
			{
				return _ceilingQtyColl;
			}
		}

		[ProtoMember(7, Name="floorDeflColl", DataFormat=DataFormat.Default)]
		public List<FloorDeflection> floorDeflColl
		{
			get
			{
				return _floorDeflColl;
			}
		}

		[ProtoMember(8, Name="nodalDisplColl", DataFormat=DataFormat.Default)]
		public List<FloorDeflection> nodalDisplColl
		{
			get
			{
				return _nodalDisplColl;
			}
		}

		[ProtoMember(9, Name="diagnosticColl", DataFormat=DataFormat.Default)]
		public List<FloorDiagnostic> diagnosticColl
		{
			get
			{
				return _diagnosticColl;
			}
		}

		[ProtoMember(10, Name="recommendationColl", DataFormat=DataFormat.Default)]
		public List<FloorRecommendation> recommendationColl
		{
			get
			{
				return _recommendationColl;
			}
		}

		[ProtoMember(11, Name="bestFloorOutputColl", DataFormat=DataFormat.Default)]
		public List<BestFloorOutput> bestFloorOutputColl
		{
			get
			{
				return _bestFloorOutputColl;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
