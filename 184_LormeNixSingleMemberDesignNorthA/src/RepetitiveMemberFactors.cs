/*
 * Supplies fixed sets of seven repetitive-member factors: bending, longitudinal shear, compression
 * and tension parallel to grain, vertical tension and compression, and other. The sets are grouped
 * by design standard and material family. The constructor is private, so instances come only from
 * the static properties. Each property builds its set on first read and returns that same instance
 * afterwards. The fields are readonly, so a shared set cannot change once created.
 * NullRepetitiveFactors sets all seven to 1.0.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// XmlRepresentable on the class and XmlElement on each getter mark the seven factors for the
	/// project's XML representation.
	/// </summary>
	[XmlRepresentable]
	internal class RepetitiveMemberFactors
	{
		#region Private fields

		private readonly float bendingFactor;
		private readonly float longitudinalShearFactor;
		private readonly float compressionParallelToGrainFactor;
		private readonly float tensionParallelToGrainFactor;
		private readonly float verticalTensionFactor;
		private readonly float verticalCompressionFactor;
		private readonly float otherFactor;

		/// <summary>
		/// Cached sets, each null until its property is first read.
		/// </summary>
		private static RepetitiveMemberFactors csaDimensionalFactors;
		private static RepetitiveMemberFactors csaGlulamFactors;
		private static RepetitiveMemberFactors csaRectangularEwpFactors;
		private static RepetitiveMemberFactors csaVisuallyGradedFactors;
		private static RepetitiveMemberFactors csaMachineRatedFactors;
		private static RepetitiveMemberFactors csaMultiPlyFactors;

		private static RepetitiveMemberFactors ndsDimensionalFactors;
		private static RepetitiveMemberFactors ndsRectangularEwpFactors;

		private static RepetitiveMemberFactors nullRepetitiveFactors;

		#endregion Private fields

		#region Constructor

		/// <summary>
		/// Arguments are positional, and vertical tension comes before vertical compression here,
		/// unlike the property order. Example: CsaGlulamFactors passes 1.0 fifth and 1.1 sixth,
		/// giving vertical tension 1.0 and vertical compression 1.1.
		/// </summary>
		private RepetitiveMemberFactors(float bendingFactor, float longitudinalShearFactor, float compressionParallelToGrainFactor,
			float tensionParallelToGrainFactor, float verticalTensionFactor, float verticalCompressionFactor, float otherFactor)
		{
			this.bendingFactor = bendingFactor;
			this.longitudinalShearFactor = longitudinalShearFactor;
			this.compressionParallelToGrainFactor = compressionParallelToGrainFactor;
			this.tensionParallelToGrainFactor = tensionParallelToGrainFactor;
			this.verticalCompressionFactor = verticalCompressionFactor;
			this.verticalTensionFactor = verticalTensionFactor;
			this.otherFactor = otherFactor;
		}

		#endregion Constructor

		#region Properties
		internal float BendingFactor { [XmlElement] get { return bendingFactor; } }
		internal float LongitudinalShearFactor { [XmlElement] get { return longitudinalShearFactor; } }
		internal float CompressionParallelToGrainFactor { [XmlElement] get { return compressionParallelToGrainFactor; } }
		internal float TensionParallelToGrainFactor { [XmlElement] get { return tensionParallelToGrainFactor; } }
		internal float VerticalCompressionFactor { [XmlElement] get { return verticalCompressionFactor; } }
		internal float VerticalTensionFactor { [XmlElement] get { return verticalTensionFactor; } }
		internal float OtherFactor { [XmlElement] get { return otherFactor; } }

		#endregion Properties

		#region CSA (Canada) Properties

		/// <summary>
		/// Every property below uses this same null check to build its set once. In this set every
		/// factor is 1.1 except tension parallel to grain, which is 1.0.
		/// </summary>
		internal static RepetitiveMemberFactors CsaAxialDimensionalFactors { get {
				if (csaDimensionalFactors == null)
					csaDimensionalFactors = new RepetitiveMemberFactors(1.1f, 1.1f, 1.1f, 1.0f, 1.1f, 1.1f, 1.1f);
				return csaDimensionalFactors;
			}
		}

		internal static RepetitiveMemberFactors CsaGlulamFactors { get {
				if (csaGlulamFactors == null)
					csaGlulamFactors = new RepetitiveMemberFactors(1.1f, 1.1f, 1.1f, 1.0f, 1.0f, 1.1f, 1.1f);
				return csaGlulamFactors;
			}
		}

		internal static RepetitiveMemberFactors CsaAxialRectangularEwpFactors { get {
				if (csaRectangularEwpFactors == null)
					// NOTE: Factors for Bending and Compression Parallel (shear and tension are irrelevant)
					csaRectangularEwpFactors = new RepetitiveMemberFactors(1.1f, 1.1f, 1.1f, 1.0f, 1.04f, 1.04f, 1.0f);
				return csaRectangularEwpFactors;
			}
		}

		/// <summary>
		/// The visually graded and machine-rated spanning sets differ only in bending and shear
		/// (1.4 versus 1.2); both use 1.1 for compression parallel to grain and 1.0 elsewhere.
		/// </summary>
		internal static RepetitiveMemberFactors CsaSpanningVisuallyGradedFactors { get {
				if (csaVisuallyGradedFactors == null)
					// NOTE: http://reviewnotices.mbie.govt.nz/Search/structures/bdpa_structuraltimberrevncaa2012.aspx
					//  for factors (2012-09-06)
					csaVisuallyGradedFactors = new RepetitiveMemberFactors(1.4f, 1.4f, 1.1f, 1.0f, 1.0f, 1.0f, 1.0f);
				return csaVisuallyGradedFactors;
			}
		}

		internal static RepetitiveMemberFactors CsaSpanningMachineRatedFactors { get {
				if (csaMachineRatedFactors == null)
					// NOTE: http://reviewnotices.mbie.govt.nz/Search/structures/bdpa_structuraltimberrevncaa2012.aspx
					//  for factors (2012-09-06)
					csaMachineRatedFactors = new RepetitiveMemberFactors(1.2f, 1.2f, 1.1f, 1.0f, 1.0f, 1.0f, 1.0f);
				return csaMachineRatedFactors;
			}
		}

		/// <summary>
		/// Only longitudinal shear rises, to 1.1.
		/// </summary>
		internal static RepetitiveMemberFactors CsaSpanningMultiPlyFactors { get {
				if (csaMultiPlyFactors == null)
					// NOTE: http://reviewnotices.mbie.govt.nz/Search/structures/bdpa_structuraltimberrevncaa2012.aspx
					//  for factors (2012-09-20)
					csaMultiPlyFactors = new RepetitiveMemberFactors(1.0f, 1.1f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
				return csaMultiPlyFactors;
			}
		}

		#endregion CSA (Canada) Properties

		#region NDS (USA) Properties

		/// <summary>
		/// Only bending rises, to 1.15; the other six stay 1.0.
		/// </summary>
		internal static RepetitiveMemberFactors NdsDimensionalFactors { get {
				if (ndsDimensionalFactors == null)
					ndsDimensionalFactors = new RepetitiveMemberFactors(1.15f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
				return ndsDimensionalFactors;
			}
		}

		internal static RepetitiveMemberFactors NdsRectangularEwpFactors { get {
				if (ndsRectangularEwpFactors == null)
					// NOTE: Factor for Bending only (the others are irrelevant)
					ndsRectangularEwpFactors = new RepetitiveMemberFactors(1.04f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
				return ndsRectangularEwpFactors;
			}
		}

		internal static RepetitiveMemberFactors NullRepetitiveFactors { get {
				if (nullRepetitiveFactors == null)
					nullRepetitiveFactors = new RepetitiveMemberFactors(1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
				return nullRepetitiveFactors;
			}
		}

		#endregion NDS (USA) Properties
	}
}
