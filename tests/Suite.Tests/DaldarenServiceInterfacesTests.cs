using Daldaren.ServiceInterfaces.LabelTemplateParsing;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 323 (ServiceInterfaces.dll): filling a material label from its template, plain tokens
    // or an IF expression.
    public sealed class DaldarenServiceInterfacesTests
    {
        private static MaterialLabelTokenTemplateData Stud(string ply, string quantity)
        {
            return new MaterialLabelTokenTemplateData
            {
                LabelTokenSpecies = "SPF",
                LabelTokenGrade = "No.2",
                LabelTokenSize = "2x4",
                LabelTokenPly = ply,
                LabelTokenQuantity = quantity,
                LabelTokenThinned = true
            };
        }

        [Fact]
        public void AMaterialLabelTakesTheMaterialsValues()
        {
            string template = "%QuantityPrefix%%Quantity%%QuantitySuffix% %Size%%Ply% %Species% %Grade%";

            // The ply goes after the size with a dash; a quantity of two or more fills its token.
            Assert.Equal("%QuantityPrefix%3%QuantitySuffix% 2x4-2 SPF No.2", LabelTemplateParserHelper.MaterialLabelTokenParser(template, Stud("2", "3")));
            // One ply and a quantity of one are left out, with the quantity's prefix and suffix.
            Assert.Equal(" 2x4 SPF No.2", LabelTemplateParserHelper.MaterialLabelTokenParser(template, Stud("1", "1")));
        }

        [Fact]
        public void AnIfTemplateChoosesItsBranchByTheMaterial()
        {
            Assert.True(LabelTemplateParserHelper.IsExpressionTemplate("if(%Thinned%,Thin,Full)"));
            Assert.Equal("Thin", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "if(%Thinned%,Thin,Full)"));

            // A plain template is left as it is.
            Assert.Equal("%Species%", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "%Species%"));
        }

        [Fact]
        public void AnIfWhoseConditionIsNotBooleanLeavesTheTemplate()
        {
            // The IF throws on a condition that is text; the label falls back to the template.
            Assert.Equal("if(%Species%,A,B)", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "if(%Species%,A,B)"));
        }
    }
}
