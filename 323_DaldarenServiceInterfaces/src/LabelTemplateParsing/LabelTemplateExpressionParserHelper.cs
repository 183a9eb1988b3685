/*
 * Supplies the expression parser with material-aware token handling for label templates. Material
 * tokens become expression objects that hold values from the MaterialLabelTokenTemplateData given
 * at construction. Other text falls back to the base boolean helper or becomes literal label text,
 * and "if" functions get their branches coerced to text. LabelTemplateParserHelper installs an
 * instance as the parser's helper for the length of one parse, so these overrides run as the
 * parser meets tokens and functions.
 */
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces.LabelTemplateParsing
{
    using System;
    using ExpressionParsing;
    using Daldaren.Shared.DisplayProperties;


    /// <summary>
    ///     Provides parsing of material-based label templates.
    /// </summary>
    internal class LabelTemplateExpressionParserHelper : BooleanParserHelper
    {
        /// <summary>
        /// Material label token data used for parsing.
        /// </summary>
        private readonly MaterialLabelTokenTemplateData materialData;

        /// <summary>
        /// Gets the material label token data.
        /// </summary>
        /// <value>The material data.</value>
        private MaterialLabelTokenTemplateData MaterialData
        {
            get { return this.materialData; }
        }

        /// <summary>
        /// materialData may be null when only Separators is read, as IsExpressionTemplate does;
        /// reaching a material token in GetPredefinedValue then needs non-null data.
        /// </summary>
        public LabelTemplateExpressionParserHelper(MaterialLabelTokenTemplateData materialData)
        {
            this.materialData = materialData;
        }

        public override char[] Separators
        {
            get { return base.Separators; }
        }

        /// <summary>
        /// Text is matched by exact, case-sensitive comparison against each material identifier,
        /// and the first match wins. Unmatched text goes to the base helper and, if that declines,
        /// becomes a LabelTextExpression, so every input returns true and no token is rejected.
        /// </summary>
        public override bool GetPredefinedValue(string text, out object expression)
        {
            if (text == MaterialLengthExpression.Identifier)
            {
                expression = new MaterialLengthExpression(this.MaterialData.LabelTokenLengthValue);
            }
            else if (text == MaterialWidthExpression.Identifier)
            {
                expression = new MaterialWidthExpression(this.MaterialData.LabelTokenWidthValue);
            }
            else if (text == MaterialDepthExpression.Identifier)
            {
                expression = new MaterialDepthExpression(this.MaterialData.LabelTokenDepthValue);
            }
            else if (text == MaterialNameExpression.Identifier)
            {
                expression = new MaterialNameExpression(this.MaterialData.LabelTokenMaterialName);
            }
            else if (text == MaterialSpeciesExpression.Identifier)
            {
                expression = new MaterialSpeciesExpression(this.MaterialData.LabelTokenSpecies);
            }
            else if (text == MaterialTreatmentExpression.Identifier)
            {
                expression = new MaterialTreatmentExpression(this.MaterialData.LabelTokenTreatment);
            }
            else if (text == MaterialGradeExpression.Identifier)
            {
                expression = new MaterialGradeExpression(this.MaterialData.LabelTokenGrade);
            }
            else if (text == MaterialThinnedExpression.Identifier)
            {
                expression = new MaterialThinnedExpression(this.MaterialData.LabelTokenThinned);
            }
            else if (!base.GetPredefinedValue(text,out expression))
            {
                expression = new LabelTextExpression(text);
            }

            return true;
        }

        public override bool GetTertiaryFunction(string text, SimpleExpression s1, SimpleExpression s2, SimpleExpression s3, out object function)
        {
            // The function name is matched case-insensitively, so "IF" or "If" also builds an
            // IfExpression; any other name is left to the base helper.
            if(text.ToLower() == IfExpression.Identifier)
            {
                if(s1 == null)
                {
                    // error condition
                    function = new IfExpression(text, s1, s2, s3);
                }
                else
                {
                    function = this.GetModifiedIfFunction(text, s1, s2, s3);
                }
                return true;
            }

            return base.GetTertiaryFunction(text, s1, s2, s3, out function);
        }

        /// <summary>
        /// Branches that are neither nested ifs nor text are replaced by a TextExpression of their
        /// ToString(). For a material dimension that is its identifier, so a width branch yields
        /// the width token text rather than the float width. Nested ifs are kept so they still
        /// evaluate.
        /// </summary>
        private object GetModifiedIfFunction(string text, SimpleExpression s1, SimpleExpression s2, SimpleExpression s3)
        {
            if (!(s2 is IfExpression) && !(s2 is TextExpression))
                s2 = new TextExpression(s2.ToString());
            if (!(s3 is IfExpression) && !(s3 is TextExpression))
                s3 = new TextExpression(s3.ToString());
            return new IfExpression(text, s1, s2, s3);
        }
    }
}
