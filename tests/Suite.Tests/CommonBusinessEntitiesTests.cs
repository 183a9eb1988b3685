using System;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.Resources;
using Xunit;

namespace Suite.Tests
{
    // Part 228 (LormeNix.Common.BusinessEntities): the formula compiler and the instructions it builds.
    public sealed class CommonBusinessEntitiesTests
    {
        private static readonly IDynamicPropertyCalculator[] NoCalculators = new IDynamicPropertyCalculator[0];

        private static Result Calculate(string formula) => new Compiler().Compile(formula).CalculateResult(NoCalculators);

        private static decimal Number(string formula)
        {
            var result = Assert.IsType<NumberResult>(Calculate(formula));
            Assert.False(result.HasError);
            return result.Value;
        }

        private static CompilerException Refused(string formula) => Assert.Throws<CompilerException>(() => new Compiler().Compile(formula));

        [Fact]
        public void MultiplicationBindsBeforeAddition()
        {
            Assert.Equal(7m, Number("1+2*3"));
        }

        [Fact]
        public void PowerSharesTheLevelOfMultiplication()
        {
            Assert.Equal(36m, Number("2*3^2"));
        }

        [Fact]
        public void BlankFormulaIsRefused()
        {
            Assert.Equal(Resource.FormulaCompilerError_BlankFormula, Refused("").Message);
            Assert.Throws<ArgumentNullException>(() => new Compiler().Compile(null));
        }

        [Fact]
        public void OperatorsOfOneLevelGroupLeftToRightAndParenthesesRegroup()
        {
            Assert.Equal(3m, Number("8-3-2"));
            Assert.Equal(9m, Number("(1+2)*3"));
            // A sign after an operator belongs to the number; line breaks are spaces.
            Assert.Equal(-1m, Number("2*\n-3+5"));
        }

        [Fact]
        public void PlusWithTextConcatenates()
        {
            var result = Assert.IsType<StringResult>(Calculate("1+\"a\""));
            Assert.Equal("1a", result.Value);
        }

        [Fact]
        public void FunctionsAndComparisonsCompile()
        {
            Assert.Equal(5m, Number("IF(2>1, MAX(1,5,3), 0)"));
            Assert.Equal(20m, Number("roundup(17, 5)"));
        }

        [Fact]
        public void LogicalOperatorsJoinWholeComparisons()
        {
            Assert.Equal(1m, Number("IF(2>1 && 3>2, 1, 0)"));
        }

        [Fact]
        public void TheDecimalPointIsReadAlikeInEveryCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(3m, Number("1.5*2"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ABlockCommentMayHoldASlash()
        {
            Assert.Equal(3m, Number("1+/* a/b */2"));
        }

        [Fact]
        public void MalformedFormulasAreRefusedWithTheirReason()
        {
            Assert.Equal(string.Format(Resource.FormulaCompilerError_MissingParameterAfterSymbol, "+"), Refused("1+").Message);
            Assert.StartsWith(string.Format(Resource.FormulaCompilerError_MissingParenthesis, ""), Refused("(1+2").Message);
            Assert.Equal(string.Format(Resource.FormulaCompilerError_UnrecognizedFunctionName, "FOO"), Refused("foo(1)").Message);
            Assert.Equal(string.Format(Resource.FormulaCompilerError_UnrecognizedProperty, "Width"), Refused("[Width]*2").Message);
            Assert.Equal(Resource.FormulaCompilerError_General, Refused("   ").Message);
            Assert.Equal(Resource.FormulaCompilerError_General, Refused("1 2").Message);
            // The missing quote is raised as a plain exception and handed on as a compiler error.
            var unterminated = Refused("\"abc");
            Assert.IsNotType<CompilerException>(unterminated.InnerException);
            Assert.Equal(unterminated.InnerException.Message, unterminated.Message);
        }

        [Fact]
        public void DivisionByZeroGivesZeroWithAnError()
        {
            var result = Assert.IsType<NumberResult>(Calculate("1+4/0"));
            Assert.Equal(1m, result.Value);
            var error = Assert.Single(result.Errors);
            Assert.Equal(Resource.FormulaInstructionError_DivisionByZero, error.Summary);
        }
    }
}
