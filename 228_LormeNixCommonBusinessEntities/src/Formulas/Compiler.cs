/*
 * Compiles formula text into an Instruction tree in two passes. The nested Tokenizer scans the
 * characters recursively, one call per parenthesised group. It turns literals, [property]
 * references, named function calls and operator symbols into Token objects, and it combines each
 * comma-separated run of tokens by precedence climbing, so operator symbols become node tokens
 * such as SumToken or EqualsToken. Calling CreateInstruction on the root token then builds
 * instructions bottom up; each node checks its children's result types, converts to strings where
 * a string is involved, and throws CompilerException when the types don't fit. The
 * DynamicPropertyManager given to the constructor is passed through the tokenizer to every
 * property token and is only consulted when instructions are created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using LormeNix.Common.Resources;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Holds only the property manager; each Compile call builds a fresh token tree from its text,
    /// using the private token types and tokenizer nested below.
    /// </summary>
    public sealed class Compiler
    {
        #region Static members

        /// <summary>
        /// Without a property manager, any [name] reference in a formula fails with the
        /// unrecognized-property error when its instruction is created.
        /// </summary>
        public Compiler() : this(null) { }

        /// <summary>
        /// The manager may be null; it is stored and handed to the tokenizer on each Compile call,
        /// so every PropertyToken in the result resolves names against it.
        /// </summary>
        public Compiler(DynamicPropertyManager dynamicPropertyManager) { _dynamicPropertyManager = dynamicPropertyManager; }

        /// <summary>
        /// Returns the root Instruction for the formula. A null argument raises
        /// ArgumentNullException; the failures below surface as CompilerException.
        /// </summary>
        public Instruction Compile(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // Remove invalid characters from text
            var cleanStringBuilder = new StringBuilder(text);

            // Control characters become spaces because SkipSpaces only skips ' ', so a tab or line
            // break left in place would reach the tokenizer's default branch and be treated as the
            // start of a function name. The replacement covers the whole text, quoted strings
            // included, so a tab inside a quoted literal also becomes a space.
            cleanStringBuilder.Replace('\0', ' ');
            cleanStringBuilder.Replace('\a', ' ');
            cleanStringBuilder.Replace('\b', ' ');
            cleanStringBuilder.Replace('\t', ' ');
            cleanStringBuilder.Replace('\n', ' ');
            cleanStringBuilder.Replace('\v', ' ');
            cleanStringBuilder.Replace('\f', ' ');
            cleanStringBuilder.Replace('\r', ' ');

            text = cleanStringBuilder.ToString();
            // Only zero-length text is rejected here; text made only of spaces passes on, and the
            // tokenizer's top level then yields no token and raises the general error.
            if (text.Length == 0)
            {
                throw new CompilerException(Resource.FormulaCompilerError_BlankFormula);
            }

            try
            {
                // Wrapping the text in parentheses lets the recursive tokenizer treat the whole
                // formula as one group that starts on the added '(' and must end on the added ')'.
                // Because the added ')' always follows the user text, lookahead such as code[i +
                // 1] taken at a user character stays inside the buffer. For "1+2" the buffer is
                // "(1+2)" and the single resulting token is a SumToken.
                return Tokenizer.Tokenize(_dynamicPropertyManager, ("(" + text + ")").ToCharArray()).CreateInstruction();
            }
            catch (Exception e)
            {
                // CompilerException passes through untouched so its resource message reaches the
                // caller; any other exception, such as the plain Exception raised for an unmatched
                // quotation mark, is rewrapped below with its message and the original as inner
                // exception.
                if (e is CompilerException)
                {
                    throw;
                }

                throw new CompilerException(e.Message, e);
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Node of the parse tree produced by the tokenizer. CreateInstruction builds the
        /// instruction for the node and, recursively, for its children, and it is where all type
        /// checks happen; it can run more than once on the same token.
        /// </summary>
        private abstract class Token
        {
            #region Member Functions

            public abstract Instruction CreateInstruction();

            #endregion
        }

        /// <summary>
        /// Reference to a dynamic property, written [Name] or [Name(args)] in a formula. Name
        /// lookup and argument checks against the property's descriptor are deferred to
        /// CreateInstruction.
        /// </summary>
        private class PropertyToken : Token
        {
            #region Constructors

            public PropertyToken(string propertyName, Token[] arguments, DynamicPropertyManager dynamicPropertyManager)
            {
                _propertyName = propertyName;
                // GetProperty passes null for a reference without parentheses; an empty array lets
                // the later Select and validation treat both forms the same way.
                _arguments = arguments ?? new Token[0];
                _dynamicPropertyManager = dynamicPropertyManager;
            }

            #endregion

            #region Member Functions

            /// <summary>
            /// Resolves the descriptor first, so an unknown name fails before any argument is
            /// compiled. It then compiles the arguments and checks their count and types against
            /// the descriptor's parameter list.
            /// </summary>
            public override Instruction CreateInstruction()
            {
                // Find the Dynamic Property descriptor
                DynamicPropertyDescriptor propertyDescriptor = FindProperty();

                // Create an Instruction for each argument
                var arguments = _arguments.Select(token => token.CreateInstruction()).ToArray();

                // Validate the arguments (ensure the function is being used correctly)
                ValidateArguments(propertyDescriptor, arguments);

                // Match with correct compiled Instruction
                Type resultType = DataTypeUtilities.ToResultType(propertyDescriptor.ResultType);

                // The generic argument is only known at run time from the descriptor's ResultType,
                // so DynamicValueInstruction<T> is closed by reflection. Its (Guid, string,
                // IEnumerable<Instruction>) constructor is then invoked with the property id, the
                // name and the compiled arguments.
                var g = typeof(DynamicValueInstruction<>);
                var constructed = g.MakeGenericType(resultType);
                var constructor = constructed.GetConstructor(new[] { typeof(Guid), typeof(string), typeof(IEnumerable<Instruction>) });

                return (Instruction)constructor.Invoke(new object[]
                {
                    propertyDescriptor.Id,
                    propertyDescriptor.Name,
                    arguments
                });
            }

            /// <summary>
            /// Throws the unrecognized-property error both when the name is not found and when the
            /// compiler was created without a manager.
            /// </summary>
            private DynamicPropertyDescriptor FindProperty()
            {
                DynamicPropertyDescriptor propertyDescriptor = null;

                // Retrieve the property definition from the Dynamic Property Manager
                if (_dynamicPropertyManager != null)
                {
                    propertyDescriptor = _dynamicPropertyManager.FindByName(_propertyName);
                }

                if (propertyDescriptor == null)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnrecognizedProperty, _propertyName));
                }

                return propertyDescriptor;
            }

            /// <summary>
            /// Walks the descriptor's parameters in order, consuming one argument for each; a
            /// repeating parameter consumes all arguments that remain. For parameters (A required,
            /// B repeating) and three arguments, A takes argument 1, B takes argument 2 and then
            /// argument 3, argumentNumber ends at 3, and nothing is left over. With zero arguments,
            /// A being required raises the missing-parameter error.
            /// </summary>
            private void ValidateArguments(DynamicPropertyDescriptor propertyDescriptor, Instruction[] arguments)
            {
                string propertyName = propertyDescriptor.Name;

                int argumentNumber = 0;
                foreach (DynamicPropertyParameterDescriptor parameterDescriptor in propertyDescriptor.ParameterDescriptors)
                {
                    // The arguments are used up. A required parameter here is missing; an optional
                    // one ends the walk, leaving any later parameters unexamined.
                    if (arguments.Length <= argumentNumber)
                    {
                        if (parameterDescriptor.IsRequired)
                        {
                            throw new CompilerException(string.Format(Resource.FormulaCompilerError_Property_MissingParameter, propertyName));
                        }

                        break;
                    }

                    // argumentNumber is incremented before the type check, so the number shown in
                    // an invalid-parameter message is one-based.
                    var argument = arguments[argumentNumber++];
                    ValidateArgumentType(parameterDescriptor, argument, propertyName, argumentNumber);

                    if (!parameterDescriptor.IsRepeating)
                    {
                        continue;
                    }

                    // A repeating parameter swallows every remaining argument, so a parameter
                    // listed after it never gets one; if that parameter is required, the next pass
                    // raises the missing-parameter error.
                    while (argumentNumber < arguments.Length)
                    {
                        argument = arguments[argumentNumber++];
                        ValidateArgumentType(parameterDescriptor, argument, propertyName, argumentNumber);
                    }
                }

                // Arguments left after the last parameter mean the formula passed more than the
                // property accepts.
                if (argumentNumber < arguments.Length)
                {
                    // There are extra parameters at the end, not processed yet
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_Property_ExtraParameters, propertyName));
                }
            }

            /// <summary>
            /// Each parameter lists the data types it accepts; the argument's ResultDataType must
            /// be one of them, otherwise the error names the one-based argument position and the
            /// property.
            /// </summary>
            private static void ValidateArgumentType(
                DynamicPropertyParameterDescriptor parameterDescriptor,
                Instruction argument,
                string propertyName,
                int argumentNumber)
            {
                if (!parameterDescriptor.DataTypes.Contains(argument.ResultDataType))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_Property_InvalidParameter, argumentNumber, propertyName));
                }
            }

            #endregion

            #region Data

            private readonly DynamicPropertyManager _dynamicPropertyManager;

            private readonly string _propertyName;

            private readonly Token[] _arguments;

            #endregion
        }

        /// <summary>
        /// Literal text from a quoted string, stored exactly as GetBracketedString returned it.
        /// </summary>
        private class StringToken : Token
        {
            #region Constructors

            public StringToken(string text) { _text = text; }

            #endregion

            #region Member Functions

            /// <summary>
            /// Each call returns a new value instruction wrapping the same text.
            /// </summary>
            public override Instruction CreateInstruction() { return new ValueInstruction<StringResult>(new StringResult(_text)); }

            #endregion

            #region Data

            private string _text;

            #endregion
        }

        /// <summary>
        /// Numeric literal kept as text until CreateInstruction. GetNumberString has already
        /// checked that the text parses with the same settings, so the decimal.Parse here does not
        /// fail on tokenizer output.
        /// </summary>
        private class NumberToken : Token
        {
            #region Constructors

            public NumberToken(string number) { _number = number; }

            #endregion

            #region Member Functions

            /// <summary>
            /// Parses to decimal, so literals keep exact decimal digits; a literal too large for
            /// decimal has already been rejected by the tokenizer's TryParse.
            /// </summary>
            public override Instruction CreateInstruction() { return new ValueInstruction<NumberResult>(new NumberResult(decimal.Parse(_number, NumberStyles.Number, CultureInfo.InvariantCulture))); }

            #endregion

            #region Data

            private string _number;

            #endregion
        }

        /// <summary>
        /// Literal produced by IsBoolean for true or false, written in any letter case.
        /// </summary>
        private class BooleanToken : Token
        {
            #region Constructors

            public BooleanToken(bool value) { _value = value; }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction() { return new ValueInstruction<BooleanResult>(new BooleanResult(_value)); }

            #endregion

            #region Data

            private bool _value;

            #endregion
        }

        /// <summary>
        /// Binary operator standing between two operands while a token list is being combined. It
        /// exists only inside the tokenizer: GetNextToken replaces each symbol with the node token
        /// returned by Convert, so a symbol should never reach the root tree.
        /// </summary>
        private abstract class SymbolToken : Token
        {
            #region Member Functions

            /// <summary>
            /// Reaching this means a symbol survived combining; GetNextToken guards against that by
            /// throwing whenever a symbol sits in operand position.
            /// </summary>
            public override Instruction CreateInstruction()
            {
                throw new NotSupportedException(
                    "A symbol token cannot be converted to an instruction.  This token should have been replaced by an instruction token by the Tokenizer.");
            }

            #endregion

            #region Nested Types

            public abstract string Symbol { get; }

            /// <summary>
            /// Binding strength used by GetNextToken: -1 for &amp;&amp; and ||, 0 for +, - and the
            /// comparisons, 1 for *, / and ^. A higher level binds tighter, and equal levels group
            /// left to right.
            /// </summary>
            public abstract int Level { get; }

            #endregion

            #region Methods

            /// <summary>
            /// GetNextToken passes the left operand first and the right operand second. In each
            /// override below the first parameter is named instruction2 or token1, but it is the
            /// left side.
            /// </summary>
            public abstract Token Convert(Token instruction2, Token instruction1);

            #endregion
        }

        /// <summary>
        /// Chooses between string concatenation and numeric sum from the operand types.
        /// </summary>
        private class AddSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "+"; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Both operands are compiled here only to inspect their result types; the returned
            /// token compiles them again when its own CreateInstruction runs. "a" + 1 becomes a
            /// ConcatenateToken and 1 + 2 a SumToken, while true + 1 becomes a SumToken that later
            /// fails the number check.
            /// </summary>
            public override Token Convert(Token token1, Token token2)
            {
                var instruction1 = token1.CreateInstruction();
                var instruction2 = token2.CreateInstruction();

                return AnyHaveResultType<StringResult>(instruction1, instruction2) ? (Token)new ConcatenateToken(token1, token2) : new SumToken(token1, token2);
            }

            #endregion
        }

        private class SubtractSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "-"; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new DifferenceToken(instruction2, instruction1); }

            #endregion
        }

        private class MultiplySymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "*"; }
            }

            public override int Level
            {
                get { return 1; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new ProductToken(instruction2, instruction1); }

            #endregion
        }

        private class DivideSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "/"; }
            }

            public override int Level
            {
                get { return 1; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new QuotientToken(instruction2, instruction1); }

            #endregion
        }

        /// <summary>
        /// ^ shares level 1 with * and /, so 2*3^2 becomes Power(Product(2,3), 2), with the product
        /// as the base.
        /// </summary>
        private class PowerSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "^"; }
            }

            public override int Level
            {
                get { return 1; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new PowerToken(instruction2, instruction1); }

            #endregion
        }

        private class EqualsSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "="; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new EqualsToken(instruction2, instruction1); }

            #endregion
        }

        private class NotEqualSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "<>"; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new NotEqualToken(instruction2, instruction1); }

            #endregion
        }

        private class LTESymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "<="; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new LTEToken(instruction2, instruction1); }

            #endregion
        }

        private class GTESymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return ">="; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new GTEToken(instruction2, instruction1); }

            #endregion
        }

        private class LessThanSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "<"; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new LessThanToken(instruction2, instruction1); }

            #endregion
        }

        private class GreaterThanSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return ">"; }
            }

            public override int Level
            {
                get { return 0; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new GreaterThanToken(instruction2, instruction1); }

            #endregion
        }

        /// <summary>
        /// Level -1 is the lowest, so in 1&lt;2 &amp;&amp; 3&gt;2 both comparisons are built first
        /// and become the two sides of the And.
        /// </summary>
        private class AndSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "&&"; }
            }

            public override int Level
            {
                get { return -1; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new AndToken(instruction2, instruction1); }

            #endregion
        }

        private class OrSymbol : SymbolToken
        {
            #region Nested Types

            public override string Symbol
            {
                get { return "||"; }
            }

            public override int Level
            {
                get { return -1; }
            }

            #endregion

            #region Methods

            public override Token Convert(Token instruction2, Token instruction1) { return new OrToken(instruction2, instruction1); }

            #endregion
        }

        /// <summary>
        /// Equality node, built either from the = symbol or from EQUALS(a, b).
        /// </summary>
        private class EqualsToken : Token
        {
            #region Constructors

            /// <summary>
            /// Operator form: GetNextToken supplies the left operand first, and it is stored as
            /// _v1.
            /// </summary>
            public EqualsToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            /// <summary>
            /// Function form: exactly two arguments are required, otherwise the error names the
            /// function.
            /// </summary>
            public EqualsToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Equals));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            /// <summary>
            /// Picks the comparison type from both children. A string on either side turns both
            /// sides into strings, so 10 = "10" compares text. Two numbers or two booleans compare
            /// as themselves, and a number against a boolean is rejected.
            /// </summary>
            public override Instruction CreateInstruction()
            {
                Instruction i0 = _v1.CreateInstruction();
                Instruction i1 = _v2.CreateInstruction();
                if (AnyHaveResultType<StringResult>(i0, i1))
                {
                    return new EqualsInstruction<StringResult>(ConvertToString(i0), ConvertToString(i1));
                }

                // Reached only when neither side is a string; a mixed number and boolean pair
                // falls past both of these checks.
                if (AllHaveResultType<NumberResult>(i0, i1))
                {
                    return new EqualsInstruction<NumberResult>((Instruction<NumberResult>)i0, (Instruction<NumberResult>)i1);
                }

                if (AllHaveResultType<BooleanResult>(i0, i1))
                {
                    return new EqualsInstruction<BooleanResult>((Instruction<BooleanResult>)i0, (Instruction<BooleanResult>)i1);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanAndNumberNotSupported, Resource.FormulaCompiler_Function_Equals));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Same rules as EqualsToken, for &lt;&gt; and NOTEQUAL(a, b).
        /// </summary>
        private class NotEqualToken : Token
        {
            #region Constructors

            public NotEqualToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public NotEqualToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_NotEqual));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                if (AnyHaveResultType<StringResult>(v1, v2))
                {
                    return new NotEqualInstruction<StringResult>(ConvertToString(v1), ConvertToString(v2));
                }

                if (AllHaveResultType<NumberResult>(v1, v2))
                {
                    return new NotEqualInstruction<NumberResult>((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
                }

                if (AllHaveResultType<BooleanResult>(v1, v2))
                {
                    return new NotEqualInstruction<BooleanResult>((Instruction<BooleanResult>)v1, (Instruction<BooleanResult>)v2);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanAndNumberNotSupported, Resource.FormulaCompiler_Function_NotEqual));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Ordering comparison for &lt;= and LTE(a, b). Only strings and numbers are allowed, with
        /// the same string conversion as equality; booleans fall through to the error.
        /// </summary>
        private class LTEToken : Token
        {
            #region Constructors

            public LTEToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public LTEToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_LessThanOrEqual));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                if (AnyHaveResultType<StringResult>(v1, v2))
                {
                    return new LTEInstruction<StringResult>(ConvertToString(v1), ConvertToString(v2));
                }

                if (AllHaveResultType<NumberResult>(v1, v2))
                {
                    return new LTEInstruction<NumberResult>((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanAndNumberNotSupported, Resource.FormulaCompiler_Function_LessThanOrEqual));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Mirror of LTEToken for &gt;= and GTE(a, b).
        /// </summary>
        private class GTEToken : Token
        {
            #region Constructors

            public GTEToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public GTEToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_GreaterThanOrEqual));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                if (AnyHaveResultType<StringResult>(v1, v2))
                {
                    return new GTEInstruction<StringResult>(ConvertToString(v1), ConvertToString(v2));
                }

                if (AllHaveResultType<NumberResult>(v1, v2))
                {
                    return new GTEInstruction<NumberResult>((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanAndNumberNotSupported, Resource.FormulaCompiler_Function_GreaterThanOrEqual));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Strict ordering for &lt; and LESSTHAN(a, b), with the LTE type rules; its error uses the
        /// boolean-values message rather than the boolean-and-number one.
        /// </summary>
        private class LessThanToken : Token
        {
            #region Constructors

            public LessThanToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public LessThanToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_LessThan));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                if (AnyHaveResultType<StringResult>(v1, v2))
                {
                    return new LessThanInstruction<StringResult>(ConvertToString(v1), ConvertToString(v2));
                }

                if (AllHaveResultType<NumberResult>(v1, v2))
                {
                    return new LessThanInstruction<NumberResult>((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanValuesNotSupported, Resource.FormulaCompiler_Function_LessThan));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Mirror of LessThanToken for &gt; and GREATERTHAN(a, b).
        /// </summary>
        private class GreaterThanToken : Token
        {
            #region Constructors

            public GreaterThanToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public GreaterThanToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_GreaterThan));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                if (AnyHaveResultType<StringResult>(v1, v2))
                {
                    return new GreaterThanInstruction<StringResult>(ConvertToString(v1), ConvertToString(v2));
                }

                if (AllHaveResultType<NumberResult>(v1, v2))
                {
                    return new GreaterThanInstruction<NumberResult>((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_BooleanValuesNotSupported, Resource.FormulaCompiler_Function_GreaterThan));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Logical conjunction for &amp;&amp; and AND(a, b); both sides must compile to boolean
        /// instructions, and no conversion is attempted.
        /// </summary>
        private class AndToken : Token
        {
            #region Constructors

            public AndToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public AndToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_And));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                // The check uses the instruction's runtime type. The first operand is tested
                // first, so when both operands are wrong the message names the first.
                if (!(v1 is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequiredFirst, Resource.FormulaCompiler_Function_And));
                }

                if (!(v2 is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequiredSecond, Resource.FormulaCompiler_Function_And));
                }

                return new AndInstruction((Instruction<BooleanResult>)v1, (Instruction<BooleanResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Same rules as AndToken, for || and OR(a, b).
        /// </summary>
        private class OrToken : Token
        {
            #region Constructors

            public OrToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public OrToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Or));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                if (!(v1 is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequiredFirst, Resource.FormulaCompiler_Function_Or));
                }

                if (!(v2 is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequiredSecond, Resource.FormulaCompiler_Function_Or));
                }

                return new OrInstruction((Instruction<BooleanResult>)v1, (Instruction<BooleanResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Negation, written NOT(x) or !(x). A bare prefix ! without parentheses is not an
        /// operator, because GetFunction reads ! as a function name.
        /// </summary>
        private class NotToken : Token
        {
            #region Constructors

            public NotToken(Token[] arguments)
            {
                // NOT takes exactly one argument; NOT() and NOT(a, b) fail here, while the token
                // is being built.
                if (arguments.Length != 1)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_OneParameterRequired, Resource.FormulaCompiler_Function_Not));
                }

                _expression = arguments[0];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction expression = _expression.CreateInstruction();

                if (!(expression is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequired, Resource.FormulaCompiler_Function_Not));
                }

                return new NotInstruction((Instruction<BooleanResult>)expression);
            }

            #endregion

            #region Data

            private readonly Token _expression;

            #endregion
        }

        /// <summary>
        /// IF(condition, whenTrue, whenFalse): the condition must be boolean and the two branches
        /// must agree in type.
        /// </summary>
        private class IfToken : Token
        {
            #region Constructors

            public IfToken(Token[] arguments)
            {
                // The argument count is checked as soon as the call is tokenized, before any type
                // is known.
                if (arguments.Length != 3)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_ThreeParametersRequired, Resource.FormulaCompiler_Function_If));
                }

                _expression = arguments[0];
                _whenTrue = arguments[1];
                _whenFalse = arguments[2];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction expression = _expression.CreateInstruction();

                // The condition is compiled and checked before either branch, so a non-boolean
                // condition is reported even when the branches are also wrong.
                if (!(expression is Instruction<BooleanResult>))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_BooleanRequiredFirst, Resource.FormulaCompiler_Function_If));
                }

                var instructionTrue = _whenTrue.CreateInstruction();
                var instructionFalse = _whenFalse.CreateInstruction();

                // A string in either branch makes both branches strings, so IF(x, "n/a", 5) yields
                // a string instruction with 5 converted. A number paired with a boolean has no
                // common type and reaches the error.
                if (AnyHaveResultType<StringResult>(instructionTrue, instructionFalse))
                {
                    return new IfInstruction<StringResult>((Instruction<BooleanResult>)expression, ConvertToString(instructionTrue), ConvertToString(instructionFalse));
                }

                if (AllHaveResultType<NumberResult>(instructionTrue, instructionFalse))
                {
                    return new IfInstruction<NumberResult>((Instruction<BooleanResult>)expression, (Instruction<NumberResult>)instructionTrue, (Instruction<NumberResult>)instructionFalse);
                }

                if (AllHaveResultType<BooleanResult>(instructionTrue, instructionFalse))
                {
                    return new IfInstruction<BooleanResult>((Instruction<BooleanResult>)expression, (Instruction<BooleanResult>)instructionTrue, (Instruction<BooleanResult>)instructionFalse);
                }

                throw new CompilerException(
                    string.Format(Resource.FormulaCompilerError_SecondAndThirdSameType, Resource.FormulaCompiler_Function_If));
            }

            #endregion

            #region Data

            private readonly Token _expression;
            private readonly Token _whenTrue;
            private readonly Token _whenFalse;

            #endregion
        }

        /// <summary>
        /// Numeric addition, from + between non-string operands or from SUM(a, b); both sides must
        /// be numbers.
        /// </summary>
        private class SumToken : Token
        {
            #region Constructors

            public SumToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public SumToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Sum));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                // Both operands are compiled before either is checked, so an error deeper in the
                // second operand can surface before this type error.
                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Sum));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Sum));
                }

                return new SumInstruction((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Numeric subtraction for - and DIFFERENCE(a, b), checked like SumToken.
        /// </summary>
        private class DifferenceToken : Token
        {
            #region Constructors

            public DifferenceToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public DifferenceToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Difference));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Difference));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Difference));
                }

                return new DifferenceInstruction((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Multiplication for * and PRODUCT(a, b), checked like SumToken.
        /// </summary>
        private class ProductToken : Token
        {
            #region Constructors

            public ProductToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public ProductToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Product));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Product));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Product));
                }

                return new ProductInstruction((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Division for / and QUOTIENT(a, b), checked like SumToken.
        /// </summary>
        private class QuotientToken : Token
        {
            #region Constructors

            public QuotientToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public QuotientToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Quotient));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var v1 = _v1.CreateInstruction();
                var v2 = _v2.CreateInstruction();

                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Quotient));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Quotient));
                }

                return new QuotientInstruction((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// Exponent for ^ and POWER(base, exponent); the left operand or the first argument is the
        /// base.
        /// </summary>
        private class PowerToken : Token
        {
            #region Constructors

            public PowerToken(Token instruction2, Token instruction1)
            {
                _base = instruction2;
                _exponent = instruction1;
            }

            public PowerToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Power));
                }

                _base = arguments[0];
                _exponent = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _base.CreateInstruction();
                Instruction v2 = _exponent.CreateInstruction();

                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Power));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Power));
                }

                return new PowerInstruction((Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _base;
            private readonly Token _exponent;

            #endregion
        }

        /// <summary>
        /// MIN over two or more numeric arguments.
        /// </summary>
        private class MinToken : Token
        {
            #region Constructors

            public MinToken(Token[] arguments)
            {
                // Fewer than two arguments fail at tokenizing time, so MIN(5) is rejected.
                if (arguments.Length < 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_AtLeastTwoParametersRequired, Resource.FormulaCompiler_Function_Min));
                }

                // Keeps its own shallow copy of the argument array.
                _tokens = (Token[])arguments.Clone();
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                // Select is lazy. The foreach below runs CreateInstruction on every token, and
                // each later enumeration of the Cast sequence handed to MinInstruction runs it
                // again and produces new instruction objects.
                var arguments = _tokens.Select(token => token.CreateInstruction());

                // The first non-number argument stops the loop, with an error that does not say
                // which argument it was.
                foreach (var instruction in arguments)
                {
                    if (!HasResultType<NumberResult>(instruction))
                    {
                        throw new CompilerException(
                            string.Format(Resource.FormulaCompilerError_NumberRequiredAll, Resource.FormulaCompiler_Function_Min));
                    }
                }

                return new MinInstruction(arguments.Cast<Instruction<NumberResult>>());
            }

            #endregion

            #region Data

            private readonly Token[] _tokens;

            #endregion
        }

        /// <summary>
        /// MAX, with the same argument rules and lazy compilation as MinToken.
        /// </summary>
        private class MaxToken : Token
        {
            #region Constructors

            public MaxToken(Token[] arguments)
            {
                if (arguments.Length < 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_AtLeastTwoParametersRequired, Resource.FormulaCompiler_Function_Max));
                }

                _tokens = (Token[])arguments.Clone();
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var arguments = _tokens.Select(token => token.CreateInstruction());

                foreach (var instruction in arguments)
                {
                    if (!HasResultType<NumberResult>(instruction))
                    {
                        throw new CompilerException(
                            string.Format(Resource.FormulaCompilerError_NumberRequiredAll, Resource.FormulaCompiler_Function_Max));
                    }
                }

                return new MaxInstruction(arguments.Cast<Instruction<NumberResult>>());
            }

            #endregion

            #region Data

            private readonly Token[] _tokens;

            #endregion
        }

        /// <summary>
        /// AVERAGE, with the same argument rules and lazy compilation as MinToken.
        /// </summary>
        private class AverageToken : Token
        {
            #region Constructors

            public AverageToken(Token[] arguments)
            {
                if (arguments.Length < 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_AtLeastTwoParametersRequired, Resource.FormulaCompiler_Function_Average));
                }

                _tokens = (Token[])arguments.Clone();
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var arguments = _tokens.Select(token => token.CreateInstruction());

                foreach (var instruction in arguments)
                {
                    if (!HasResultType<NumberResult>(instruction))
                    {
                        throw new CompilerException(
                            string.Format(Resource.FormulaCompilerError_NumberRequiredAll, Resource.FormulaCompiler_Function_Average));
                    }
                }

                return new AverageInstruction(arguments.Cast<Instruction<NumberResult>>());
            }

            #endregion

            #region Data

            private readonly Token[] _tokens;

            #endregion
        }

        /// <summary>
        /// ROUND(number, digits). Both arguments must be numbers, and no range check on the digit
        /// count is made here.
        /// </summary>
        private class RoundToken : Token
        {
            #region Constructors

            public RoundToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Round));
                }

                _number = arguments[0];
                _digitCount = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var number = _number.CreateInstruction();
                var digitCount = _digitCount.CreateInstruction();

                if (!HasResultType<NumberResult>(number))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, Resource.FormulaCompiler_Function_Round));
                }

                if (!HasResultType<NumberResult>(digitCount))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Round));
                }

                return new RoundInstruction((Instruction<NumberResult>)number, (Instruction<NumberResult>)digitCount);
            }

            #endregion

            #region Data

            private readonly Token _number;
            private readonly Token _digitCount;

            #endregion
        }

        /// <summary>
        /// ROUNDUP and ROUNDDOWN share this token; isRoundUp selects which function name appears in
        /// errors and is passed on to the instruction.
        /// </summary>
        private class RoundWithPrecisionToken : Token
        {
            #region Constructors

            public RoundWithPrecisionToken(Token[] arguments, bool isRoundUp)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_TwoParametersRequired, isRoundUp ? Resource.FormulaCompiler_Function_RoundUp : Resource.FormulaCompiler_Function_RoundDown));
                }

                _number = arguments[0];
                _precision = arguments[1];
                _isRoundUp = isRoundUp;
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                var number = _number.CreateInstruction();
                var precision = _precision.CreateInstruction();

                if (!HasResultType<NumberResult>(number))
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_NumberRequiredFirst, _isRoundUp ? Resource.FormulaCompiler_Function_RoundUp : Resource.FormulaCompiler_Function_RoundDown));
                }

                if (!HasResultType<NumberResult>(precision))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, _isRoundUp ? Resource.FormulaCompiler_Function_RoundUp : Resource.FormulaCompiler_Function_RoundDown));
                }

                return new RoundWithPrecisionInstruction((Instruction<NumberResult>)number, (Instruction<NumberResult>)precision, _isRoundUp);
            }

            #endregion

            #region Data

            private readonly Token _number;
            private readonly Token _precision;
            private readonly bool _isRoundUp;

            #endregion
        }

        /// <summary>
        /// MID(text, start, length).
        /// </summary>
        private class MidToken : Token
        {
            #region Constructors

            public MidToken(Token[] arguments)
            {
                if (arguments.Length != 3)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_ThreeParametersRequired, Resource.FormulaCompiler_Function_Mid));
                }

                _text = arguments[0];
                _startIndex = arguments[1];
                _length = arguments[2];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                // The text argument has no type check, and a number or boolean is converted
                // through ConvertToString. Start and length must be numbers, which is why their
                // errors say second and third.
                var text = _text.CreateInstruction();
                var v1 = _startIndex.CreateInstruction();
                var v2 = _length.CreateInstruction();

                if (!HasResultType<NumberResult>(v1))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredSecond, Resource.FormulaCompiler_Function_Mid));
                }

                if (!HasResultType<NumberResult>(v2))
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_NumberRequiredThird, Resource.FormulaCompiler_Function_Mid));
                }

                return new MidInstruction(ConvertToString(text), (Instruction<NumberResult>)v1, (Instruction<NumberResult>)v2);
            }

            #endregion

            #region Data

            private readonly Token _text;
            private readonly Token _startIndex;
            private readonly Token _length;

            #endregion
        }

        /// <summary>
        /// Concatenation, from + with a string operand or from CONCATENATE(a, b); any operand types
        /// are accepted and converted to strings.
        /// </summary>
        private class ConcatenateToken : Token
        {
            #region Constructors

            public ConcatenateToken(Token instruction2, Token instruction1)
            {
                _v1 = instruction2;
                _v2 = instruction1;
            }

            public ConcatenateToken(Token[] arguments)
            {
                if (arguments.Length != 2)
                {
                    throw new CompilerException(
                        string.Format(Resource.FormulaCompilerError_TwoParametersRequired, Resource.FormulaCompiler_Function_Concatenate));
                }

                _v1 = arguments[0];
                _v2 = arguments[1];
            }

            #endregion

            #region Member Functions

            public override Instruction CreateInstruction()
            {
                Instruction v1 = _v1.CreateInstruction();
                Instruction v2 = _v2.CreateInstruction();

                return new ConcatenateInstruction(ConvertToString(v1), ConvertToString(v2));
            }

            #endregion

            #region Data

            private readonly Token _v1;
            private readonly Token _v2;

            #endregion
        }

        /// <summary>
        /// TOSTRING(x), with exactly one argument of any type.
        /// </summary>
        private class ToStringToken : Token
        {
            #region Constructors

            public ToStringToken(Token[] arguments)
            {
                if (arguments.Length != 1)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_OneParameterRequired, Resource.FormulaCompiler_Function_ToString));
                }

                _v1 = arguments[0];
            }

            #endregion

            #region Member Functions

            /// <summary>
            /// Calls ToStringInstruction directly, even on an argument that is already a string,
            /// whereas ConvertToString would return such an argument unchanged.
            /// </summary>
            public override Instruction CreateInstruction() { return _v1.CreateInstruction().ToStringInstruction(); }

            #endregion

            #region Data

            private readonly Token _v1;

            #endregion
        }

        /// <summary>
        /// UPPER(x) and LOWER(x); the argument is converted to a string first, and toUpper picks
        /// the case.
        /// </summary>
        private class UpperLowerToken : Token
        {
            #region Constructors

            public UpperLowerToken(Token[] arguments, bool toUpper)
            {
                if (arguments.Length != 1)
                {
                    // The name in this error comes from the instruction display-name resources,
                    // not from the FormulaCompiler_Function_ resources used by the other tokens.
                    string formulaName = toUpper ? Resource.FormulaInstruction_UpperDisplayName : Resource.FormulaInstruction_LowerDisplayName;
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_OneParameterRequired, formulaName));
                }

                _argument = arguments[0];
                _toUpper = toUpper;
            }

            #endregion

            #region Methods

            public override Instruction CreateInstruction()
            {
                return new StringCaseInstruction(ConvertToString(_argument.CreateInstruction()), _toUpper);
            }

            #endregion

            #region Data

            private readonly Token _argument;
            private readonly bool _toUpper;

            #endregion
        }

        /// <summary>
        /// Recursive scanner over the wrapped character buffer. Each call to the private Tokenize
        /// reads one parenthesised group, starting on its '(' and returning just past its ')', and
        /// yields one token per comma-separated argument; operators inside an argument are combined
        /// by CombineTokens. GetFunction and GetProperty call back into Tokenize for their argument
        /// lists, and all calls share one index by reference.
        /// </summary>
        private static class Tokenizer
        {
            #region Methods

            /// <summary>
            /// Entry point. code must start with '(' and end with ')', which Compile ensures by
            /// wrapping the text.
            /// </summary>
            public static Token Tokenize(DynamicPropertyManager dynamicPropertyManager, char[] code)
            {
                int index = 0;
                // index starts on the opening '(' because the recursive call steps past it first.
                Token[] tokens = Tokenize(dynamicPropertyManager, code, ref index);

                // The top level must hold exactly one expression: "1,2" yields two tokens and
                // blank text yields none, and both raise the general error.
                if (tokens.Length != 1)
                {
                    throw new CompilerException(Resource.FormulaCompilerError_General);
                }

                // After the Tokenizer extracts the tokens, there shouldn't
                // be any remaining characters in the buffer.
                if (index < code.Length)
                {
                    // A ')' in the user text closed the outer group early. For "1)+(2" the buffer
                    // is "(1)+(2)", the group ends with index 3, and index - 1 = 2 is the position
                    // of that early ')' in the wrapped buffer.
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnexpectedParenthesis, (index - 1)));
                }

                return tokens[0];
            }

            /// <summary>
            /// Reads one group: i enters on the group's '(' and leaves just past the matching ')'.
            /// tokens collects the operands and symbols of the current argument, and each comma or
            /// the closing ')' combines them into one token in finalTokens. Reaching the end of the
            /// buffer without a ')' throws the missing-parenthesis error.
            /// </summary>
            private static Token[] Tokenize(DynamicPropertyManager dynamicPropertyManager, char[] code, ref int i)
            {
                ++i;

                // Leading spaces inside the group are skipped here; spaces after each element are
                // skipped at the end of the loop body.
                SkipSpaces(code, ref i);

                // Start of the group's content, used only for the missing-parenthesis message; an
                // inner '(' at this level moves it to that parenthesis.
                int currentParenthesisIndex = i;

                var tokens = new List<Token>();
                var finalTokens = new List<Token>();

                // True where an operand is expected (at group start, after a comma, after an
                // operator), so a + or - there begins a signed number instead of acting as an
                // operator.
                bool isSignAllowed = true;

                while (i < code.Length)
                {
                    switch (code[i])
                    {
                        case ')':
                            ++i;
                            // With nothing pending, as in an empty group or right after a comma,
                            // only the arguments already flushed by commas are returned; "()"
                            // yields none.
                            if (tokens.Count == 0)
                            {
                                return finalTokens.ToArray();
                            }

                            // The last argument is combined, and the group's arguments are
                            // returned in source order.
                            finalTokens.Add(CombineTokens(tokens.ToArray()));
                            return finalTokens.ToArray();

                        case ',':
                            // A comma with no pending tokens, such as a leading one or two in a
                            // row, is an error that reports the comma's buffer index.
                            if (tokens.Count == 0)
                            {
                                throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnexpectedComma, i));
                            }

                            finalTokens.Add(CombineTokens(tokens.ToArray()));
                            tokens.Clear();
                            ++i;
                            // Each new argument starts in operand position, so SUM(1, -2) reads -2
                            // as a number.
                            isSignAllowed = true;
                            break;

                        case '(':
                        {
                            // A bare parenthesised expression: its inner group is tokenized and
                            // acts as a single operand.
                            currentParenthesisIndex = i;
                            var innerTokens = Tokenize(dynamicPropertyManager, code, ref i);
                            // An empty group adds nothing; otherwise only its first
                            // comma-separated token is kept.
                            if (innerTokens.Length != 0)
                            {
                                tokens.Add(innerTokens[0]);
                            }

                            // A group is followed by operator position, so (1)-2 subtracts.
                            isSignAllowed = false;
                        }

                            break;

                        case '[':
                            // GetProperty leaves i just past the closing ']'.
                            tokens.Add(GetProperty(dynamicPropertyManager, code, ref i));
                            // A property reference is an operand, so a following + or - is binary.
                            isSignAllowed = false;
                            break;

                        case '"':
                        {
                            int quoteIndex = i;
                            // On success i is past the closing quote; null means the text ended
                            // without one.
                            string s = GetBracketedString(code, ref i, '"');

                            if (s == null)
                            {
                                // This plain Exception is converted to CompilerException by the
                                // catch in Compile.
                                throw new Exception(string.Format(Resource.FormulaCompilerError_MissingQuotationMark, quoteIndex));
                            }

                            tokens.Add(new StringToken(s));
                            isSignAllowed = false;
                        }

                            break;

                        case '+':
                            if (isSignAllowed)
                            {
                                // In operand position the sign is read as part of the number, so
                                // -5 gives NumberToken("-5"). A sign before anything other than a
                                // digit or '.', as in -(2) or -[x], leaves just "-", which fails
                                // validation with the invalid-number error.
                                tokens.Add(new NumberToken(GetNumberString(code, ref i)));
                                isSignAllowed = false;
                            }
                            else
                            {
                                // After an operand, + is the binary operator; AddSymbol later
                                // decides between sum and concatenation.
                                tokens.Add(new AddSymbol());
                                ++i;
                                // An operator is followed by operand position, so 1+-2 reads -2 as
                                // a number.
                                isSignAllowed = true;
                            }

                            break;

                        case '-':
                            if (isSignAllowed)
                            {
                                tokens.Add(new NumberToken(GetNumberString(code, ref i)));
                                isSignAllowed = false;
                            }
                            else
                            {
                                tokens.Add(new SubtractSymbol());
                                ++i;
                                isSignAllowed = true;
                            }

                            break;

                        case '*':
                            // *, /, ^ and = never act as signs and are always binary operators.
                            tokens.Add(new MultiplySymbol());
                            ++i;
                            isSignAllowed = true;
                            break;

                        case '/':
                            // Check for comments
                            if (code[i + 1] == '*')
                            {
                                i += 2;

                                while (i + 1 < code.Length)
                                {
                                    if (code[i] == '*' && code[i + 1] == '/')
                                    {
                                        break;
                                    }

                                    ++i;
                                }

                                i += 2;
                            }
                            else
                            {
                                tokens.Add(new DivideSymbol());
                                ++i;
                                isSignAllowed = true;
                            }
                            break;

                        case '^':
                            tokens.Add(new PowerSymbol());
                            ++i;
                            isSignAllowed = true;
                            break;

                        case '=':
                            // A lone = is equality; == produces two symbols in a row, and the
                            // second one raises the unexpected-symbol error when the argument is
                            // combined.
                            tokens.Add(new EqualsSymbol());
                            ++i;
                            isSignAllowed = true;
                            break;

                        // Unsigned numbers, including ones that start with '.', such as .5.
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                        case '.':
                            tokens.Add(new NumberToken(GetNumberString(code, ref i)));
                            isSignAllowed = false;
                            break;

                        default:
                            // Reserve one spare character for checking two character symbols.
                            if (i + 1 == code.Length)
                            {
                                throw new CompilerException(Resource.FormulaCompilerError_General);
                            }

                            // c is the lookahead for two-character operators. The two-character
                            // forms are tested before the single < and >, so <= is never read as <
                            // followed by =.
                            char c = code[i + 1];
                            if (code[i] == '<' && c == '>')
                            {
                                isSignAllowed = true;
                                tokens.Add(new NotEqualSymbol());
                                i += 2;
                            }
                            else if (code[i] == '<' && c == '=')
                            {
                                isSignAllowed = true;
                                tokens.Add(new LTESymbol());
                                i += 2;
                            }
                            else if (code[i] == '>' && c == '=')
                            {
                                isSignAllowed = true;
                                tokens.Add(new GTESymbol());
                                i += 2;
                            }
                            else if (code[i] == '&' && c == '&')
                            {
                                isSignAllowed = true;
                                tokens.Add(new AndSymbol());
                                i += 2;
                            }
                            else if (code[i] == '|' && c == '|')
                            {
                                isSignAllowed = true;
                                tokens.Add(new OrSymbol());
                                i += 2;
                            }
                            else if (code[i] == '<')
                            {
                                isSignAllowed = true;
                                tokens.Add(new LessThanSymbol());
                                ++i;
                            }
                            else if (code[i] == '>')
                            {
                                isSignAllowed = true;
                                tokens.Add(new GreaterThanSymbol());
                                ++i;
                            }
                            else
                            {
                                // Anything else is an operand: either a true or false literal or
                                // the name of a function call.
                                isSignAllowed = false;
                                bool value;
                                // IsBoolean advances i only on a match, so GetFunction otherwise
                                // starts from the same position.
                                if (IsBoolean(code, ref i, out value))
                                {
                                    tokens.Add(new BooleanToken(value));
                                }
                                else
                                {
                                    // GetFunction takes every character up to the next '(' as the
                                    // name, so an unknown word or stray character ends as an
                                    // unrecognized-function or unable-to-parse error.
                                    tokens.Add(GetFunction(dynamicPropertyManager, code, ref i));
                                }
                            }

                            break;
                    }

                    SkipSpaces(code, ref i);
                }

                // Reached only when the buffer ends before this group's ')'.
                var issue = new string(code).Substring(currentParenthesisIndex);
                throw new CompilerException(string.Format(Resource.FormulaCompilerError_MissingParenthesis, issue));
            }

            /// <summary>
            /// Reads a quoted string with i on the opening quote; a doubled end character does not
            /// close the string. A quoted ab returns ab with i past the closing quote, and an empty
            /// pair of quotes returns an empty string. For a, two quotes, b between quotes, it
            /// returns those four characters with both quotes of the pair kept. Returns null when
            /// the buffer ends without a closing quote.
            /// </summary>
            private static string GetBracketedString(char[] code, ref int i, char endBracket)
            {
                ++i;
                int i0 = i;
                while (i < code.Length)
                {
                    if (code[i] == endBracket)
                    {
                        ++i;
                        if (i < code.Length && code[i] != endBracket)
                        {
                            // The length excludes the closing quote, since i is already one past
                            // it.
                            return new string(code, i0, i - 1 - i0);
                        }
                    }

                    ++i;
                }

                return null;
            }

            /// <summary>
            /// Reads a number starting at i. The first character (a sign, a digit or '.') is taken
            /// as is, then every following digit or '.'; i is left on the first character after the
            /// number.
            /// </summary>
            private static string GetNumberString(char[] code, ref int i)
            {
                int i0 = i;
                ++i;
                while (i < code.Length)
                {
                    // Signs are accepted only as the first character, so 1-2 splits here into 1,
                    // then '-', then 2.
                    if (!char.IsDigit(code[i]) && code[i] != '.')
                    {
                        break;
                    }

                    ++i;
                }

                string result = new string(code, i0, i - i0);
                // A TryParse failure becomes the invalid-number error quoting the text, for
                // example for "1.2.3", a lone "." or a lone "-".
                if (!ValidateNumberString(result))
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_InvalidNumber, result));
                }

                return result;
            }

            private static bool ValidateNumberString(string numberString)
            {
                decimal i;
                // decimal.TryParse uses the invariant culture, so '.' is always the decimal
                // separator. NumberToken parses the same string the same way.
                return decimal.TryParse(numberString, NumberStyles.Number, CultureInfo.InvariantCulture, out i);
            }

            /// <summary>
            /// Matches true or false in any letter case, but only when the next character is not a
            /// letter or digit, so TRUE and False match while trueValue and false1 do not. On a
            /// match i moves past the word; otherwise i is unchanged.
            /// </summary>
            private static bool IsBoolean(char[] code, ref int i, out bool value)
            {
                // True
                if (i + 3 < code.Length)
                {
                    if ((code[i] == 't' || code[i] == 'T') && (code[i + 1] == 'r' || code[i + 1] == 'R') && (code[i + 2] == 'u' || code[i + 2] == 'U') && (code[i + 3] == 'e' || code[i + 3] == 'E')
                        && !char.IsLetterOrDigit(code[i + 4]))
                    {
                        value = true;
                        i += 4;
                        return true;
                    }
                }

                // False
                if (i + 4 < code.Length)
                {
                    if ((code[i] == 'f' || code[i] == 'F') && (code[i + 1] == 'a' || code[i + 1] == 'A') && (code[i + 2] == 'l' || code[i + 2] == 'L') && (code[i + 3] == 's' || code[i + 3] == 'S')
                        && (code[i + 4] == 'e' || code[i + 4] == 'E') && !char.IsLetterOrDigit(code[i + 5]))
                    {
                        value = false;
                        i += 5;
                        return true;
                    }
                }

                value = false;
                return false;
            }

            /// <summary>
            /// Reads a function call with i on the first character of its name. It scans to the
            /// next '(', tokenizes the argument group and maps the name to a token whose
            /// constructor checks the argument count.
            /// </summary>
            private static Token GetFunction(DynamicPropertyManager dynamicPropertyManager, char[] code, ref int i)
            {
                int i0 = i;
                // Without any '(' ahead the text cannot be a call; the message shows the rest of
                // the buffer with trailing ')' characters, including the wrapper's, trimmed.
                while (code[i] != '(')
                {
                    ++i;
                    if (i == code.Length)
                    {
                        throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnableToParse, new string(code, i0, i - i0).TrimEnd(')')));
                    }
                }

                // Names are trimmed and compared in upper case, so sum(, Sum ( and SUM( all match.
                string name = new string(code, i0, i - i0).Trim().ToUpperInvariant();
                // Arguments are tokenized before the name is checked, so an error inside them is
                // reported ahead of an unrecognized name.
                Token[] tokens = Tokenize(dynamicPropertyManager, code, ref i);

                // ! followed by a parenthesised argument is an alias of NOT.
                if (name == "!")
                {
                    return new NotToken(tokens);
                }

                if (name == "NOT")
                {
                    return new NotToken(tokens);
                }

                if (name == "IF")
                {
                    return new IfToken(tokens);
                }

                if (name == "SUM")
                {
                    return new SumToken(tokens);
                }

                if (name == "DIFFERENCE")
                {
                    return new DifferenceToken(tokens);
                }

                if (name == "PRODUCT")
                {
                    return new ProductToken(tokens);
                }

                if (name == "QUOTIENT")
                {
                    return new QuotientToken(tokens);
                }

                if (name == "POWER")
                {
                    return new PowerToken(tokens);
                }

                if (name == "MIN")
                {
                    return new MinToken(tokens);
                }

                if (name == "MAX")
                {
                    return new MaxToken(tokens);
                }

                if (name == "AVERAGE")
                {
                    return new AverageToken(tokens);
                }

                if (name == "ROUND")
                {
                    return new RoundToken(tokens);
                }

                if (name == "ROUNDUP")
                {
                    return new RoundWithPrecisionToken(tokens, true);
                }

                if (name == "ROUNDDOWN")
                {
                    return new RoundWithPrecisionToken(tokens, false);
                }

                if (name == "MID")
                {
                    return new MidToken(tokens);
                }

                if (name == "CONCATENATE")
                {
                    return new ConcatenateToken(tokens);
                }

                if (name == "TOSTRING")
                {
                    return new ToStringToken(tokens);
                }

                if (name == "EQUALS")
                {
                    return new EqualsToken(tokens);
                }

                if (name == "NOTEQUAL")
                {
                    return new NotEqualToken(tokens);
                }

                if (name == "LTE")
                {
                    return new LTEToken(tokens);
                }

                if (name == "GTE")
                {
                    return new GTEToken(tokens);
                }

                if (name == "LESSTHAN")
                {
                    return new LessThanToken(tokens);
                }

                if (name == "GREATERTHAN")
                {
                    return new GreaterThanToken(tokens);
                }

                if (name == "AND")
                {
                    return new AndToken(tokens);
                }

                if (name == "OR")
                {
                    return new OrToken(tokens);
                }

                if (name == "UPPER")
                {
                    return new UpperLowerToken(tokens, true);
                }

                if (name == "LOWER")
                {
                    return new UpperLowerToken(tokens, false);
                }

                // The message shows the name in its trimmed, upper-cased form.
                throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnrecognizedFunctionName, name));
            }

            /// <summary>
            /// Reads [Name] or [Name(args)] with i on the '['. The name keeps its letter case and
            /// is only trimmed; the manager resolves it later.
            /// </summary>
            private static Token GetProperty(DynamicPropertyManager dynamicPropertyManager, char[] code, ref int i)
            {
                int i0 = i + 1;
                // Stops at '(' for a parameterised property or at ']' for a plain one.
                while (code[i] != '(' && code[i] != ']')
                {
                    ++i;
                    if (i == code.Length)
                    {
                        // The name shown stops one character short of the buffer end, leaving out
                        // the wrapper's ')'.
                        throw new CompilerException(string.Format(Resource.FormulaCompilerError_PropertyNameNotTerminated, new string(code, i0, i - i0 - 1)));
                    }
                }

                // The text between '[' and the stop character, with spaces trimmed.
                string name = new string(code, i0, i - i0).Trim();
                Token[] tokens = null;
                // For [Price(1, 2)] the arguments are 1 and 2; after the group only spaces may
                // come before the ']'.
                if (code[i] == '(')
                {
                    tokens = Tokenize(dynamicPropertyManager, code, ref i);
                    SkipSpaces(code, ref i);
                    // Anything other than ']' after the argument group, as in [Price(1) x], is
                    // reported as an unterminated property name.
                    if (code[i] != ']')
                    {
                        throw new CompilerException(string.Format(Resource.FormulaCompilerError_PropertyNameNotTerminated, name));
                    }
                }

                // Steps past the ']'.
                ++i;
                return new PropertyToken(name, tokens, dynamicPropertyManager);
            }

            /// <summary>
            /// Only ' ' is skipped, which is why Compile first turns control characters into
            /// spaces.
            /// </summary>
            private static void SkipSpaces(char[] code, ref int i)
            {
                while (i < code.Length && code[i] == ' ')
                {
                    ++i;
                }
            }

            /// <summary>
            /// Combines one argument's tokens. Level -2 is below every symbol's level, so the top
            /// call accepts all of them; it is only called with at least one token.
            /// </summary>
            private static Token CombineTokens(Token[] tokensInArgument)
            {
                int index = 0;
                return GetNextToken(tokensInArgument, ref index, -2);
            }

            /// <summary>
            /// Precedence climbing. The operand at index is read, then each following symbol whose
            /// Level is above the caller's level takes it as its left side, with a recursive call
            /// supplying the right side. Only levels -1, 0 and 1 exist, and the top call passes -2 so
            /// every symbol is accepted. For example, "1+2*3" becomes Sum(1, Product(2,3)): '*' at
            /// level 1 is above '+' at level 0, so it binds first.
            /// </summary>
            private static Token GetNextToken(Token[] tokens, ref int index, int level)
            {
                // An argument must start with an operand, and each operator needs an operand after
                // it, so "*2" and "1+*2" raise the unexpected-symbol error.
                var token = tokens[index++];

                if (token is SymbolToken)
                {
                    throw new CompilerException(string.Format(Resource.FormulaCompilerError_UnexpectedSymbol, ((SymbolToken)token).Symbol));
                }

                while (index < tokens.Length)
                {
                    var nextSymbol = tokens[index] as SymbolToken;
                    // Two operands side by side, as in "1 2", raise the general error.
                    if (nextSymbol == null)
                    {
                        throw new CompilerException(Resource.FormulaCompilerError_General);
                    }

                    // A symbol that binds no tighter than the caller's level is left for the
                    // caller, which gives equal levels left-to-right grouping: 5-2-1 becomes
                    // Difference(Difference(5,2),1).
                    if (nextSymbol.Level <= level)
                    {
                        return token;
                    }

                    // Consumes the symbol; the operand after it is read by the recursive call.
                    ++index;

                    // A trailing symbol, as in "1+", has no right operand.
                    if (index == tokens.Length)
                    {
                        throw new CompilerException(
                            string.Format(Resource.FormulaCompilerError_MissingParameterAfterSymbol, nextSymbol.Symbol));
                    }

                    // The right operand absorbs only symbols that bind tighter than this one.
                    var next = GetNextToken(tokens, ref index, nextSymbol.Level);
                    // The node built so far becomes the left operand of any further symbol at this
                    // level.
                    token = nextSymbol.Convert(token, next);
                }

                return token;
            }

            #endregion
        }

        /// <summary>
        /// Compares the instruction's ResultType with T exactly, so a type derived from T does not
        /// count.
        /// </summary>
        private static bool HasResultType<T>(Instruction instruction)
            where T : Result
        {
            // Used for the numeric checks; And, Or, Not and If test for booleans with an is check
            // on the instruction instead.
            return instruction.ResultType.Equals(typeof(T));
        }

        private static bool AllHaveResultType<T>(params Instruction[] instructions)
            where T : Result
        {
            // Every instruction must match; the callers pass the two operands of a node.
            return instructions.All(token => HasResultType<T>(token));
        }

        private static bool AnyHaveResultType<T>(params Instruction[] instructions)
            where T : Result
        {
            // Lets a string on either side switch a node to string handling.
            return instructions.Any(token => HasResultType<T>(token));
        }

        /// <summary>
        /// Returns a string instruction unchanged and converts any other instruction through its
        /// ToStringInstruction.
        /// </summary>
        private static Instruction<StringResult> ConvertToString(Instruction instruction)
        {
            // If it is already, just return it
            if (instruction is Instruction<StringResult>)
            {
                return (Instruction<StringResult>)instruction;
            }
            return instruction.ToStringInstruction();
        }
        #endregion

        #region Data

        /// <summary>
        /// May be null; it is read on each Compile call and passed to every property token created.
        /// </summary>
        private DynamicPropertyManager _dynamicPropertyManager;

        #endregion
    }
}
