using Daldaren.ExpressionParsing;
using Daldaren.Serialization;
using Xunit;

namespace Suite.Tests
{
    // Part 328 (Utilities.dll): formulas through the expression parser, and the map that old jobs
    // are loaded with.
    public sealed class DaldarenUtilitiesTests
    {
        [Fact]
        public void FormulaOfFunctionsEvaluates()
        {
            SimpleExpression expression = ExpressionParser.CreateExpression("max(2,3)*sqrt(16)");

            Assert.Equal(12.0, System.Convert.ToDouble(expression.Evaluate()), 6);
        }

        [Fact]
        public void UndefinedWordIsRefused()
        {
            var exception = Assert.Throws<InvalidTextException>(() => ExpressionParser.ValidateExpression("max(2,width)"));

            Assert.Equal("max(2,width)", exception.OriginalText);
        }

        [Fact]
        public void EmptyFormulaGivesNoExpression()
        {
            Assert.Null(ExpressionParser.CreateExpression(string.Empty));
            Assert.Null(ExpressionParser.CreateExpression(null));
        }

        [Fact]
        public void OldJobTypesMapToTheirComponent()
        {
            Assert.Equal("EntityDimension", TypeAssemblyNameSubstitutions.TypeNames["Daldaren.Entity.IDimensionEntity"]);
        }
    }
}
