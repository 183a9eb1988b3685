using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Expression wrapper for design purposes.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(Converters.ExpressionConverter))]
    public class DesignExpression : BaseDesignItem
    {
        #region Fields (4)

        /// <summary>
        /// Wrapped engine expression; every property and method here reads or writes through it, so
        /// it must never be null after construction.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Core.Expression _rdlExpression;
        private bool _isValueSet;
        private ExpressionType _expressionType;
        private Type _enumDatatype;

        #endregion Fields

        #region 03: Constructors (2)

        internal DesignExpression(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Expression rdlExpression)
            : this(parent, rdlExpression, null)
        {

        }

        internal DesignExpression(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Expression rdlExpression, Type dataType)
            : base(parent, rdlExpression)
        {
            _rdlExpression = rdlExpression;
            // Captured once from the source at construction; later edits to Expression do not
            // update this flag, only the IsValueSet setter does.
            _isValueSet = IsPopulated;
            _enumDatatype = dataType;
            // The expected type starts as the engine's own; Clone and the UpdateExpressionType
            // overloads may replace it later.
            _expressionType = _rdlExpression.ExpectedType;

            // hack for caluclation results being returned as invariant culture in constant expressions (at designtime),
            // BUT $culturesensitive when the report is run
            Double d;
            // A constant double stored in invariant form, such as "1.5", is rewritten in the
            // current culture so the designer shows "1,5" under a comma-decimal culture. ToXml and
            // GetRawExpressionText convert it back before it leaves the model.
            if (this.IsConstantExpression() && this._expressionType == ExpressionType.Double &&
                Double.TryParse(_rdlExpression.Source, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                // Going through the setter also runs validation and raises PropertyChanged while
                // the object is still being constructed.
                this.Expression = d.ToString(CultureInfo.CurrentCulture);
            }
        }

        #endregion 03: Constructors

        #region Properties (12)

        /// <summary>
        /// Gets or sets the string based expression the DesignExpression represents
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string Expression
        {
            get { return _rdlExpression.Source; }
            set
            {
                // Assigning the same text is a no-op, so re-validation and change notification
                // fire only on a real change.
                if (_rdlExpression.Source != value)
                {
                    _rdlExpression.Source = value;

                     // NOTE: added to force report update when modifying expression
                    ValidateExpression();

                    OnPropertyChanged("Expression");
                }
            }
        }

        /// <summary>
        /// Used to determine the DataType of the Expression
        /// </summary>
        public TypeCode GetTypeCode()
        {
            if (_rdlExpression != null)
                return _rdlExpression.GetTypeCode();

            // Without a wrapped expression the type is treated as String.
            return TypeCode.String;

        }

        /// <summary>
        /// Determines if the Expression is based on an enumeration
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsEnumeration { get { return _expressionType == ExpressionType.Enum; } }

        /// <summary>
        /// Determines if the Expression is based on a Colour
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsColour { get { return _expressionType == ExpressionType.Color; } }

        /// <summary>
        /// Determines if the Expression is based on a Boolean value
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsBoolean { get { return _expressionType == ExpressionType.Boolean; } }

        /// <summary>
        /// Determines if the Expression is based on a ReportUnit value
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsReportUnit { get { return _expressionType == ExpressionType.ReportUnit; } }

        /// <summary>
        /// Used to retrieve the type of the value of an enumeration based expression.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public Type EnumerationTypeInfo { get { return _enumDatatype; } }

        /// <summary>
        /// Used to determine if this Expression contains a valid value
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // Whitespace-only source counts as populated; only null or empty does not.
                return !string.IsNullOrEmpty(_rdlExpression.Source);
            }
        }

        /// <summary>
        /// Determines if the Expression is populated with a valid value
        /// Only used and set by the Adapter to determine if it should actually populate
        /// an internal collection based on this Expression
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsValueSet
        {
            get
            {
                return _isValueSet;
            }
            set
            {
                if (_isValueSet != value)
                {
                    _isValueSet = value;
                    OnPropertyChanged("IsValueSet");
                }
            }
        }

        /// <summary>
        /// Used to validate the underlying textual expression.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsValidExpression
        {
            // Validation also re-parses the current source into the engine expression, so reading
            // this property is not free of side effects.
            get { return string.IsNullOrEmpty(ValidateExpression()); }
        }


        /// <summary>
        /// Determines what 'type' of expression is being represented by this instance.  Useful for expecting certian 
        /// values from an expression.  Such as determining if a Colour value is been stored (which could have been resolved
        /// through a stylesheet), see <see cref="LormeNix.Reporting.Services.DesignUtilityServices.DesignUtilityService.EvaluateColour"/>
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal ExpressionType ExpectedType { get { return _expressionType; } }

        /// <summary>
        /// A flag to quickly determines if an expression contains a reference to an aggregate function
        /// within any element of the expression.
        /// </summary>
        internal bool ContainsAggregateFunction
        {
            get { return _rdlExpression.ContainsAggregateFunction; }
        }

        /// <summary>
        /// A collection of referenced page or group names that an expression is tied to.
        /// </summary>
        internal HashSet<string> ReferencedScopeNames
        {
            get { return _rdlExpression.ReferencedScopeNames; }
        }

        /// <summary>
        /// A set of all the NamedValue instances referenced within an expression.
        /// </summary>
        internal HashSet<string> ReferencedNamedValues
        {
            get { return _rdlExpression.ReferencedNamedValues; }
        }

        /// <summary>
        /// A set of all the SchemeNamedValue instances referenced within an expression.
        /// </summary>
        internal HashSet<string> ReferencedSchemeNamedValues
        {
            get { return _rdlExpression.ReferencedSchemeNamedValues; }
        }

        /// <summary>
        /// Determines if the expression has an editable field within the actual data to allow for it to be updated
        /// via a report.  Mainly used to determine if a report can be marked as editable when it is being used for
        /// data entry by an end user.
        /// <see cref="DesignReport.IsEditable"/>
        /// </summary>
        internal bool HasEditableField
        {
            get { return _rdlExpression.EditableField != null; }
        }

        #endregion Properties

        #region Methods (16)

        /// <summary>
        /// Used by the DesignTime Visual Units to return either the evaluated value based on the expression
        /// of the raw expression itself.  If the Expression represents a mathematical calculation, it
        /// returns the empty string if the argument returnExpression is false or the expression itself
        /// if the argument is true.
        /// </summary>
        /// <param name="returnExpression">Determines if the raw underlying expression of this DesignExpression
        /// should be returned if the expression is a mathematical calculation or not</param>
        internal object DesignTimeEvaluate(bool returnExpression)
        {
            // A null source expression has no evaluation
            if (string.IsNullOrEmpty(_rdlExpression.Source))
                return null;

            // If a constant expression is being used (ie, values directly entered, not
            // a mathematical expression), return the value.
            // This is to prevent a quoted string constant from returning
            // the quotes back out when being used for design purposes
            if (IsConstantExpression())
                return GetConstantSymbol();

            // Otherwise if we're allowed to return the expression itself, do so.
            if (returnExpression)
                return _rdlExpression.Source;

            // Otherwise we can't return as a string back for this
            // expression type
            return null;

        }

        /// <summary>
        /// Used to evaluate the expression as a string value and return the differing value if this
        /// cannot be evaluated.
        /// </summary>
        /// <param name="returnExpression">Determines whether the null reference value should be
        /// passed to the <see cref="DesignTimeEvaluate"/> method as coercion to a string.</param>
        public string DesignTimeEvaluateString(bool returnExpression)
        {
            var obj = DesignTimeEvaluate(returnExpression);
            return obj == null ? string.Empty : obj.ToString();
        }

        ///<summary>
        /// Converts the expression to a boolean value if possible.  Will use defaultValue
        /// if the expression cannot be evaluated.
        ///</summary>
        /// <param name="defaultValue">The result to use if the value cannot be converted</param>
        /// <returns>A boolean value converted from the expression if it is possible,
        /// else the defaultValue is returned</returns>
        public bool DesignTimeEvaluateBool(bool defaultValue)
        {
            // Passing false means a non-constant expression yields null, so any calculated
            // expression falls back to defaultValue.
            object obj = DesignTimeEvaluate(false);
            if (obj is bool)
            {
                return (bool)obj;
            }

            bool test;
            // bool.TryParse accepts "True" or "false" in any case, with surrounding whitespace;
            // "1" and "yes" fall back to defaultValue.
            if (obj != null && bool.TryParse(obj.ToString(), out test))
            {
                return test;
            }

            return defaultValue;
        }

        ///<summary>
        /// Determines if the DesignExpression represents a constant value that is directly input by the user.
        ///
        /// ie: "abcd" is a constant expression, "=&quot;abcd&quot;" is not
        ///</summary>
        public bool IsConstantExpression()
        {
            return _rdlExpression.IsDesignTimeConstant();
        }

        /// <summary>
        /// When the DesignExpression represents a constant expression (<see cref="IsConstantExpression"/>)
        /// this method will return the constant value without quotes, if any.
        /// </summary>
        public string GetConstantSymbol()
        {
            return _rdlExpression.GetConstantSymbol();
        }

        /// <summary>
        /// Used to determine if this expression is a constant as well as represents a valid ReportUnit string value
        /// </summary>
        /// <returns>True if this new ExpressionType.ReportUnit, else false</returns>
        public bool IsRequiredReportUnitExpression()
        {
            return _rdlExpression.IsRequiredReportUnitExpression();
        }

        /// <summary>
        /// This method renders the expression within the provided stream
        /// IMPORTANT: We need to use the InvariantCulture for fixed numeric values because they
        /// will be parsed at runtime against the InvariantCulture.
        /// Contrary to the 'text', fixed numeric values should always use the InvariantCulture
        /// </summary>
        /// <param name="writer">The XML Writer to which the Expression should be written</param>
        internal override void ToXml(XmlWriter writer)
        {
            var expression = _rdlExpression.Source;
            Double doubleResult;
            // The reverse of the constructor's conversion. A current-culture "1,5" is written as
            // "1.5", because fixed numbers are parsed with the invariant culture when the report
            // runs.
            if (this.IsConstantExpression() && this._expressionType == ExpressionType.Double
                && Double.TryParse(expression, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleResult))
            {
                expression = doubleResult.ToString(CultureInfo.InvariantCulture);
            }

            // Only text content is written; the caller owns the enclosing element.
            writer.WriteString(expression);
        }

        /// <summary>
        /// Clones the design expression and updates the resulting instance type correctly.
        /// </summary>
        /// <returns>The cloned design expression instance</returns>
        public override object Clone()
        {
            var newExpression = (DesignExpression)base.Clone();
            // The expression type is copied explicitly; without this line the clone could lose its
            // type. The enum data type is carried over by this call as well, so a cloned enumeration
            // expression keeps its EnumerationTypeInfo.
            newExpression.UpdateExpressionType(this._expressionType, this._enumDatatype);

            return newExpression;
        }

        /// <summary>
        /// Determines if the constant value is valid for the given expression type
        /// </summary>
        /// <param name="expression">The constant value of the expression</param>
        public string ValidateConstantExpression(string expression)
        {
            // Null, empty or whitespace returns the missing-expression message before any type
            // check.
            if (string.IsNullOrWhiteSpace(expression))
                return ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_MissingExpression");

            string designTimeMessage = string.Empty;
            string upperedExpression;

            switch (this._expressionType)
            {
                case ExpressionType.Color:
                    try
                    {
                        // FromHtml throws on malformed colour text; any exception is turned into
                        // the colour error message.
                        ColorTranslator.FromHtml(expression);
                    }
                    catch (Exception)
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_ColourErrorFormat");
                    }
                    break;
                case ExpressionType.Enum:
                    // Enum.IsDefined matches names case-sensitively and throws if
                    // EnumerationTypeInfo is null, for example after UpdateExpressionType(newType)
                    // without a data type.
                    if (!Enum.IsDefined(EnumerationTypeInfo, expression))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_EnumErrorFormat");
                    }
                    break;
                case ExpressionType.ReportUnit:
                    if (!DesignRSize.IsValidSize(expression))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_SizeErrorFormat");
                    }
                    break;
                case ExpressionType.Boolean:
                    // Only "true" or "false" in any case is accepted; surrounding whitespace
                    // fails.
                    upperedExpression = expression.ToUpperInvariant();
                    if (!upperedExpression.Equals("TRUE") && !upperedExpression.Equals("FALSE"))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_BoolErrorFormat");
                    }
                    break;
                case ExpressionType.Integer:
                    int test;
                    // Int32.TryParse uses the current culture; values outside the Int32 range
                    // fail.
                    if (!Int32.TryParse(expression, out test))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_IntErrorFormat");
                    }
                    break;
                case ExpressionType.Double:
                    double testDouble;
                    // Parsed in the current culture, which matches the culture-converted display
                    // form the constructor produces.
                    if (!Double.TryParse(expression, out testDouble))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_DoubleErrorFormat");
                    }
                    break;
                case ExpressionType.Date:
                    DateTime dateTest;
                    if (!DateTime.TryParse(expression, out dateTest))
                    {
                        designTimeMessage = ReportingResourceHelper.GetResourceString("DesignExpression_ValidationMessage_DateErrorFormat");
                    }
                    break;
            }
            // Resource strings are format strings, and {0} receives the offending value. For
            // string and other unlisted types the message stays empty, so the result is
            // string.Empty.
            return string.Format(designTimeMessage, expression);
        }

        ///<summary>
        /// Validates the provided expression using the default ExpectedType for the
        /// instance.
        ///</summary>
        /// <returns>An error string if not valid, else string.Empty</returns>
        public string ValidateExpression()
        {
            return ValidateExpression(this.Expression);
        }

        /// <summary>
        /// Validates the provided expression using the default ExpectedType for the
        /// instance.
        /// </summary>
        /// <param name="expression">Preferably the current expression being parsed, but can be any value desired</param>
        /// <returns>An error string if not valid, else string.Empty</returns>
        public string ValidateExpression(string expression)
        {
            // Valiate the expression
            bool isNullOrEmpty = string.IsNullOrEmpty(expression);
            // Classified on the text passed in, not on the current source, so any candidate value
            // can be checked.
            bool isConstant = LormeNix.Reporting.ReportEngine.Core.Expression.IsConstantExpression(expression);

            if (isNullOrEmpty || isConstant)
            {
                // Empty expressions live a life of their own
                _rdlExpression.ParseExpression(expression);

                // Nothing left to do here
                if (isConstant && !isNullOrEmpty)
                {
                    string constantActual = LormeNix.Reporting.ReportEngine.Core.Expression.GetConstantSymbol(expression);
                    return ValidateConstantExpression(constantActual);
                }

                return string.Empty;
            }

            // A non-constant expression returns the engine parser's message, which is empty on
            // success.
            return _rdlExpression.ParseExpression(expression);
        }

        /// <summary>
        /// Takes the existing expression and attempts to 'evaluate' it
        /// literally, rather than dynamically (hence no row or report references
        /// are available).
        /// </summary>
        /// <param name="value">The evaluated value, null if the expression cannot be fully evaluated</param>
        /// <returns>True if the expression could be evaluated, else false and null for the value</returns>
        public bool TryEvaluateExpression(out object value)
        {
            // Not a constant or complex? We cannot determine the value..
            if (!this.Expression.StartsWith("=", StringComparison.Ordinal))
            {
                // Text without a leading "=" is a literal; its unquoted symbol is the value and
                // evaluation always succeeds.
                value = _rdlExpression.GetConstantSymbol();
                return true;
            }

            // First ensure we can parse it, no point in evaluating
            // an unparsable expression
            string parsed = _rdlExpression.ParseExpression(this.Expression);
            if (string.IsNullOrEmpty(parsed) && _rdlExpression.Expr != null)
            {
                try
                {
                    // Evaluated with no row or report context. Any expression that needs one
                    // throws, and the exception is swallowed so false is returned.
                    value = _rdlExpression.Expr.Evaluate(null, null);
                    return true;
                }
                catch { }
            }

            // Couldn't get the value
            value = null;
            return false;
        }

        ///<summary>
        /// Validates the given complete expression (the partial expression given by startIndex and length to be exact)
        /// Requires that the partial expression is contained within the complete expression, and the two form
        /// a partial expression unit to be valid (if not, you're wasting time).
        ///
        /// The partial expression could, for example, return as a constant that is of type double, while the complete
        /// expression is of color type.  In this case, the double data type could be a part of a color-math expression
        /// (such as =#ffffff - calc) and will return no error because of this.
        ///
        /// Once the function has completed, the result of the function will have fixed the start index and length arguments
        /// to the correct token bounded values, which can be used to replace that specified string with something more
        /// designtime-appropriate
        ///</summary>
        public string ValidatePartialExpression(string completeExpression, ref int startIndex, ref int length)
        {
            string errorMessage = string.Empty;

            // Blank input skips parsing and returns no error, leaving startIndex and length
            // untouched.
            if (!string.IsNullOrWhiteSpace(completeExpression))
            {
                errorMessage = _rdlExpression.ParsePartialExpression(completeExpression, ref startIndex, ref length);
            }

            return errorMessage;
        }

        ///<summary>
        /// Utilizes a tokenizer to break the expression into occurrences of [xxx] or [xxx.yyy]
        /// and return an list of the start and end index value pairs for those occurrences.
        ///</summary>
        public static bool TryCalculatePlaceholderRanges(string expression, out IList<Tuple<int, int>> ranges)
        {
            ranges = LormeNix.Reporting.ReportEngine.Core.Expression.CalculateInsertionRanges(expression);

            // False both for null and for no placeholders found.
            return ranges != null && ranges.Count > 0;
        }

        /// <summary>
        /// Given an existing complete expression, the current action area (start and length)
        /// will be modified to the closest tokenized point for operation.  ie: if length = 1, it will
        /// search for the full token contain at least that location, else it will use the length value (deletion operations)
        /// and expand any of the tokens that are partial until the length is tokenized.
        /// </summary>
        public static bool TryGetTokenBoundedRange(string completeExpression, ref int startIndex, ref int length)
        {
            return LormeNix.Reporting.ReportEngine.Core.Expression.CalculatePartialExpressionRange(completeExpression, ref startIndex, ref length);
        }

        /// <summary>
        /// Updates the expression type with the specified source
        /// </summary>
        /// <param name="newType">The new expression type</param>
        internal void UpdateExpressionType(ExpressionType newType)
        {
            UpdateExpressionType(newType, null);
        }

        /// <summary>
        /// Updates the expression type with the specified source
        /// </summary>
        /// <param name="newType">The new expression type</param>
        internal void UpdateExpressionType(ExpressionType newType, Type dataType)
        {
            _expressionType = newType;
            // Always overwrites the enum data type, clearing it when null is passed.
            _enumDatatype = dataType;
        }

        /// <summary>
        /// Converts the equivalent TypeCode to an ExpressionType automatically.
        /// </summary>
        internal void UpdateExpressionType(TypeCode newType)
        {
            // Types not listed, such as Byte, UInt32, Single or Object, map to IncompatibleType;
            // Single does not become DoubleType.
            ExpressionType type = ExpressionType.Variant;
            switch (newType)
            {
                case TypeCode.Boolean:
                    type = ExpressionType.Boolean;
                    break;
                case TypeCode.Char:
                case TypeCode.String:
                    type = ExpressionType.String;
                    break;
                case TypeCode.DateTime:
                    type = ExpressionType.Date;
                    break;
                case TypeCode.Decimal:
                case TypeCode.Double:
                    type = ExpressionType.Double;
                    break;
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    type = ExpressionType.Integer;
                    break;
            }
            // Calls the overload that clears the enum data type.
            UpdateExpressionType(type);
        }

        /// <summary>
        /// Retrieves the raw (still quoted if a constant expression) expression source
        /// for this DesignExpression.
        /// </summary>
        /// <returns>A quoted for a constant expression, or the entire expression
        /// with expander characters (=) if not a constant.</returns>
        internal string GetRawExpressionText()
        {
            var expression = _rdlExpression.Source;

            // It seems that .Source string is storing the designshapeproperty expression in the thread
            // culture instead of using the numeric format. We force explicit InvariantCulture
            double doubleResult;
            // Same invariant conversion as ToXml, so raw text and persisted XML agree for constant
            // doubles.
            if (this.IsConstantExpression() && this._expressionType == ExpressionType.Double
                && Double.TryParse(expression, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleResult))
            {
                expression = doubleResult.ToString(CultureInfo.InvariantCulture);
            }

            return expression;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as DesignExpression;
            if (rhs == null)
                return false;

            // Equality is by source text only; the expected type and parent are ignored, so the
            // same text with different types compares equal.
            return Expression == rhs.Expression;
        }

        /// <summary>
        /// Determines whether the specified <see cref="DesignExpression" />, is equal to this instance.
        /// </summary>
        /// <param name="rhs">The <see cref="DesignExpression" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="DesignExpression" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(DesignExpression rhs)
        {
            if (rhs == null)
                return false;

            return Expression == rhs.Expression;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Throws if the source is null; it is consistent with Equals because both use the same
            // text.
            return Expression.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     Returns the Source expression of the DesignExpression instance.
        /// </returns>
        public override string ToString()
        {
            return _rdlExpression.Source;
        }

        #endregion Methods
    }
}
