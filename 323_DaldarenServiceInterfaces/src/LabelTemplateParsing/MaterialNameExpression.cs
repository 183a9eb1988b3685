namespace Daldaren.ServiceInterfaces.LabelTemplateParsing
{
    using System;
    using Daldaren.ExpressionParsing;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    ///     String expression that returns the material name.
    /// </summary>
    internal class MaterialNameExpression : TextExpression
    {
        /// <summary>
        ///     String that represents this expression.
        /// </summary>
        public static readonly string Identifier = InternalLabelingConstants.Material;

        /// <summary>
        ///     Initializes a new instance of the MaterialNameExpression class.
        /// </summary>
        /// <param name="materialName"> Material name. </param>
        public MaterialNameExpression(string materialName) : base(materialName) { }

        /// <summary>
        /// ToString gives the token name and not the material value; the parser helper relies on
        /// this when it turns non-text branches into text.
        /// </summary>
        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     String expression that returns the species of the material.
    /// </summary>
    internal class MaterialSpeciesExpression : TextExpression
    {
        /// <summary>
        ///     String that represents this expression.
        /// </summary>
        public static readonly string Identifier = InternalLabelingConstants.Species;

        /// <summary>
        ///     Initializes a new instance of the MaterialSpeciesExpression class.
        /// </summary>
        /// <param name="materialSpecies"> The species of the material. </param>
        public MaterialSpeciesExpression(string materialSpecies) : base(materialSpecies) { }

        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     String expression which returns the grade of a material.
    /// </summary>
    internal class MaterialGradeExpression : TextExpression
    {
        /// <summary>
        ///     String that represents this expression.
        /// </summary>
        public static readonly string Identifier = InternalLabelingConstants.Grade;

        /// <summary>
        ///     Initializes a new instance of the MaterialGradeExpression class.
        /// </summary>
        /// <param name="materialGrade"> The material's grade. </param>
        public MaterialGradeExpression(string materialGrade) : base(materialGrade) { }

        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     String expression that returns the material treatment.
    /// </summary>
    internal class MaterialTreatmentExpression : TextExpression
    {
        /// <summary>
        /// The identifier values come from the shared labeling constants, so they match the tokens
        /// that the plain token substitution replaces.
        /// </summary>
        public static readonly string Identifier = InternalLabelingConstants.Treatment;

        /// <summary>
        ///     Initializes a new instance of the MaterialTreatmentExpression class.
        /// </summary>
        /// <param name="materialTreatment"> The material's treatment. </param>
        public MaterialTreatmentExpression(string materialTreatment) : base(materialTreatment) { }

        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     Represents expression material dimension.
    /// </summary>
    internal abstract class MaterialDimensionExpression : SimpleExpression
    {
        /// <summary>
        /// Dimensions are stored as float so they can be compared numerically in conditions, unlike
        /// the text expressions.
        /// </summary>
        private readonly float materialDimension;

        protected float MaterialDimension => this.materialDimension;

		/// <summary>
		///     Initializes a new instance of the MaterialDimensionExpression class
		/// </summary>
		/// <param name="materialDimension"> The material's dimension that is required by the expression. </param>
		public MaterialDimensionExpression(float materialDimension) {
			this.materialDimension = materialDimension;
		}

		/// <summary>
		///     Gets the object that this expression represents.
		/// </summary>
		/// <value> The value. </value>
		public override object Value {
            get {
                return this.MaterialDimension;
            }
        }

        /// <summary>
        /// gets the tokens/element name on which the expression is based.
        /// </summary>
        /// <returns> The trace text of the expression. </returns>
        public override string GetTraceLogString() {
            // The trace shows the token and its value, for example "Length=96" when the identifier
            // text is "Length".
            return (this.ToString() + "=" + this.MaterialDimension.ToString());
        }
    }

    /// <summary>
    ///     String expression for the material length.
    /// </summary>
    internal class MaterialLengthExpression : MaterialDimensionExpression
    {
        public static readonly string Identifier = InternalLabelingConstants.ExactLength;

        /// <summary>
        ///     Initializes a new instance of the MaterialLengthExpression class.
        /// </summary>
        /// <param name="materialLength"> The material's length. </param>
        public MaterialLengthExpression(float materialLength) : base(materialLength) { }

        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     String expression for the material width.
    /// </summary>
    internal class MaterialWidthExpression : MaterialDimensionExpression
    {
        public static readonly string Identifier = InternalLabelingConstants.Width;

        /// <summary>
        ///     Initializes a new instance of the MaterialWidthExpression class.
        /// </summary>
        /// <param name="materialWidth"> The material's width. </param>
        public MaterialWidthExpression(float materialWidth) : base(materialWidth) { }

        public override string ToString() {
            return Identifier;
        }
    }

    /// <summary>
    ///     String expression for the material depth.
    /// </summary>
    internal class MaterialDepthExpression : MaterialDimensionExpression
    {
        public static readonly string Identifier = InternalLabelingConstants.Depth;

        /// <summary>
        ///     Initializes a new instance of the MaterialDepthExpression class.
        /// </summary>
        /// <param name="materialDepth"> The material's depth. </param>
        public MaterialDepthExpression(float materialDepth) : base(materialDepth) { }

        public override string ToString() {
            return Identifier;
        }
    }

    #region MaterialThinnedExpression

    /// <summary>
    ///     Expression that represents whether or not a material is thinned.
    /// </summary>
    internal class MaterialThinnedExpression : BooleanValueExpression
    {
        public static readonly string Identifier = InternalLabelingConstants.Thinned;

        /// <summary>
        ///     Initializes a new instance of the MaterialThinnedExpression class.
        /// </summary>
        /// <param name="thinned"> true if material is thinned </param>
        public MaterialThinnedExpression(bool thinned) : base(thinned) { }

        public override string ToString() {
            return Identifier;
        }

        /// <summary>
        /// gets the tokens/element name on which the expression is based.
        /// </summary>
        /// <returns> The trace text of the expression. </returns>
        public override string GetTraceLogString() {
            // A bool formats through ToString as "True" or "False".
            return (Identifier + "=" + this.Value.ToString());
        }
    }

    #endregion
}
