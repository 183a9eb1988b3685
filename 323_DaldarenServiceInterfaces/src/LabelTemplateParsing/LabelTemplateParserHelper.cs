/*
 * Turns a label template into text for one material in one of two ways. MaterialLabelTokenParser
 * substitutes each known token with the matching field of MaterialLabelTokenTemplateData in a
 * fixed order, with special rules for quantity and ply, and uses InsertTokenInLabel and
 * InsertPlyText for the replacements. IsExpressionTemplate detects templates that start with an if
 * function. EvaluateExpressionTemplate parses and evaluates those through the expression parser
 * with a LabelTemplateExpressionParserHelper installed, and returns the original template when
 * anything fails.
 */
namespace Daldaren.ServiceInterfaces.LabelTemplateParsing
{
    using System;
    using ExpressionParsing;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    ///     Label Template Parser Helper
    /// </summary>
    public static class LabelTemplateParserHelper
    {
        #region LabelTokenParser

        /// <summary>
        /// This is the main function that will be called from the outside.
        /// It returns the formatted description string for the sent material
        /// </summary>
        public static string MaterialLabelTokenParser(string labelText, MaterialLabelTokenTemplateData materialLableTokenData)
        {
            // Each Contains test skips the token scan when the token is absent; the substitution
            // itself happens in InsertTokenInLabel. labelText must not be null, or Contains
            // throws.
            if(labelText.Contains(InternalLabelingConstants.Depth)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenDepth, InternalLabelingConstants.Depth);

            if(labelText.Contains(InternalLabelingConstants.ActualDepth)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenActualDepth, InternalLabelingConstants.ActualDepth);

            if(labelText.Contains(InternalLabelingConstants.Width)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenWidth, InternalLabelingConstants.Width);

            if(labelText.Contains(InternalLabelingConstants.ActualWidth)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenActualWidth, InternalLabelingConstants.ActualWidth);
            
            if(labelText.Contains(InternalLabelingConstants.Grade))
            {
                labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenGrade, InternalLabelingConstants.Grade);
            }

            if(labelText.Contains(InternalLabelingConstants.Condition))
            {
                labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenCondition, InternalLabelingConstants.Condition);
            }

            if(labelText.Contains(InternalLabelingConstants.Species))
            {
                labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenSpecies, InternalLabelingConstants.Species);
            }

            if(labelText.Contains(InternalLabelingConstants.Treatment))
            {
                labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenTreatment, InternalLabelingConstants.Treatment);
            }        

            if(labelText.Contains(InternalLabelingConstants.Material))
            {
                labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenMaterialName, InternalLabelingConstants.Material);
            }        

            if(labelText.Contains(InternalLabelingConstants.RoundedLength)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenLength, InternalLabelingConstants.RoundedLength);

		    if (labelText.Contains(InternalLabelingConstants.ExactLength)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenExactLength, InternalLabelingConstants.ExactLength);

            if(labelText.Contains(InternalLabelingConstants.MaterialPlank)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenPlank, InternalLabelingConstants.MaterialPlank);

            if(labelText.Contains(InternalLabelingConstants.MaterialSeries)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenMaterialSeries, InternalLabelingConstants.MaterialSeries);

            // The bool is written via ToString(), so the label gets "True" or "False".
            if(labelText.Contains(InternalLabelingConstants.Thinned)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenThinned.ToString(), InternalLabelingConstants.Thinned);

            if(labelText.Contains(InternalLabelingConstants.MemberLabel)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenMemberLabel, InternalLabelingConstants.MemberLabel);

            if(labelText.Contains(InternalLabelingConstants.Size)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenSize, InternalLabelingConstants.Size);

            if(labelText.Contains(InternalLabelingConstants.MemberName)) labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenMemberName, InternalLabelingConstants.MemberName);

            if (labelText.Contains(InternalLabelingConstants.Quantity))
            {
                // Quantity is shown only when it is non-blank and neither "1" nor "0". For
                // example, "3" replaces the token and leaves any prefix and suffix markers in
                // place, while "1", "0" or blank removes the token, the prefix and the suffix
                // together.
                if (!string.IsNullOrWhiteSpace(materialLableTokenData.LabelTokenQuantity) && (materialLableTokenData.LabelTokenQuantity != "1" && materialLableTokenData.LabelTokenQuantity != "0"))
                    labelText = InsertTokenInLabel(labelText, materialLableTokenData.LabelTokenQuantity, InternalLabelingConstants.Quantity);
                else
                {
                    labelText = labelText.Replace(InternalLabelingConstants.Quantity,"");
                    if (labelText.Contains(InternalLabelingConstants.QuantityPrefix))
                    {
                        labelText = labelText.Replace(InternalLabelingConstants.QuantityPrefix, "");
                    }
                    if (labelText.Contains(InternalLabelingConstants.QuantitySuffix))
                    {
                        labelText = labelText.Replace(InternalLabelingConstants.QuantitySuffix, "");
                    }
                }
            }

			else
			{
                // With no quantity token in the text, the prefix and suffix markers are still
                // removed.
                if (labelText.Contains(InternalLabelingConstants.QuantityPrefix))
                {
                    labelText = labelText.Replace(InternalLabelingConstants.QuantityPrefix, "");
                }
                if (labelText.Contains(InternalLabelingConstants.QuantitySuffix))
                {
                    labelText = labelText.Replace(InternalLabelingConstants.QuantitySuffix, "");
                }
            }

            
            if(labelText.Contains(InternalLabelingConstants.Ply))
            {
                // Ply is shown only when it is above plyMin, which is 1 normally and 0 under the
                // LumberTalk configuration, so a ply of "1" is dropped by default but shown there.
                int plyMin = 1;
                if(Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LumberTalk))
                    plyMin = 0;

                // An empty ply string removes the token; a non-numeric one makes int.Parse throw
                // FormatException, which propagates to the caller.
                if (materialLableTokenData.LabelTokenPly.Length > 0 && (int.Parse(materialLableTokenData.LabelTokenPly) > plyMin))
                {
                    labelText = InsertPlyText(labelText, materialLableTokenData.LabelTokenPly, InternalLabelingConstants.Ply);
                }
                else
                    labelText = labelText.Replace(InternalLabelingConstants.Ply, "");
            }
            return labelText;
        }

        /// <summary>
        /// This has the responsibility of replacing instances of the current token found in the 
        /// string of text sent with proper new token in the new information.
        /// The replacement token can also be empty string.
        /// </summary>
        /// <param name="labelText">The label text.</param>
        /// <param name="infoToReplaceToken">The info to replace token.</param>
        /// <param name="labelingConstantsToken">The labeling constants token.</param>
        /// <returns>The label text with the token replaced.</returns>
        private static string InsertTokenInLabel(string labelText, string infoToReplaceToken, string labelingConstantsToken)
        {
            string toReslabelText = labelText;

            // The token list is built once from the string as passed in. Each listed token equal
            // to labelingConstantsToken has all its occurrences replaced by String.Replace. A null
            // replacement removes the occurrences, and a repeated entry is harmless because the
            // first Replace already removed every occurrence.
            foreach(string nextOld in InternalTokenHelper.GetNewInternalTokensInString(toReslabelText))
            {
                if(nextOld == labelingConstantsToken) toReslabelText = toReslabelText.Replace(nextOld, infoToReplaceToken);
            }
            return toReslabelText;
        }

        /// <summary>
        /// Replaces the ply token with "-" followed by the ply if the token isn't at the start of the text,
        /// otherwise with the ply followed by "-".
        /// </summary>
        /// <param name="labelText">The label text.</param>
        /// <param name="plyString">The ply string.</param>
        /// <param name="token">The token.</param>
        private static string InsertPlyText(string labelText, string plyString, string token)
        {
            string resLabelText=labelText;
            // An index greater than 0 means the token follows other text, so ply "2" becomes "-2";
            // at index 0 it becomes "2-" to separate it from what follows.
            if (resLabelText.IndexOf(token) > 0)
            {
                resLabelText = InsertTokenInLabel(resLabelText, "-" + plyString, token);
            }
            else
            {
                resLabelText = InsertTokenInLabel(resLabelText, plyString + "-", token);
            }
            return resLabelText;
        }
        #endregion

        #region Expression Parser

        public static bool IsExpressionTemplate(string labelTemplate)
        {
            // Null data is enough here because only the separators are read.
            var helper = new LabelTemplateExpressionParserHelper(null);
            string[] constituents = ExpressionParser.GetStringConstituents(labelTemplate, helper.Separators, true);
            // An empty constituent list gives false; the first constituent is lowercased, so any
            // capitalization of "if" counts.
            return (constituents.Length != 0) && (constituents[0].ToLower() == IfExpression.Identifier);
        }

        public static string EvaluateExpressionTemplate(MaterialLabelTokenTemplateData data, string labelTemplate)
        {
            string value = labelTemplate;

            if (IsExpressionTemplate(labelTemplate))
            {
                // Any failure, such as an if condition that isn't boolean, is swallowed and the
                // template is returned unchanged.
                try
                {
                    // ExpressionParser.Helper is static state that CreateExpression uses to build
                    // the material and if expressions. It is set only for this parse and cleared
                    // in the finally block, so later parses don't reuse this data.
                    ExpressionParser.Helper = new LabelTemplateExpressionParserHelper(data);
                    SimpleExpression expression = ExpressionParser.CreateExpression(labelTemplate);
                    if (expression.IsOfType(typeof(IfExpression)))
                    {
                        // If the if evaluates to a non-string, as gives null and the template
                        // itself is returned below; a root expression that isn't an if also leaves
                        // value unchanged.
                        value = expression.Value as string;
                    }
                }
                catch
                {
                }
                finally
                {
                    ExpressionParser.Helper = null;
                }
            }
            return value ?? labelTemplate;
        }

        #endregion
    }
}
