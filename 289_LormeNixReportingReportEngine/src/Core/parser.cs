namespace LormeNix.Reporting.ReportEngine.Core
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Text;
  using System.Linq;

  using LormeNix.Reporting.ReportEngine.Localization;
  using LormeNix.Reporting.ReportEngine.Resources;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.SystemHelper;
#if PortableBuild
  using ReportEngine.Core;
#endif
  internal class Parser
  {
    private const string _currentScopeAliasName = "current";

    internal static long Counter;

    internal static Dictionary<string, AggregateFunctionDescriptor> _aggregateFuntions = new Dictionary<string, AggregateFunctionDescriptor>();

    TokenList _tokens;
    Token _curToken;
    NameLookup _idLookup;
    List<ICacheData> _dataCache;
    bool _inAggregate;
    List<FunctionField> _fieldResolve;
    bool _isParentGrouping;
    bool _isParentSharedParameter;
    bool _isParentFilter;
    bool _isParentSortBy;
    bool _isPageMarginExpression;  // Indicates that the expression is a report margin expression
    bool _applyUnitsUsed;            // Indicates that the parsing encountered the function ApplyUnits
    bool _applyLocalizationUsed;            // Indicates that the parsing encountered the function ApplyLocalization
    bool _setValueUsed;              // Indicates that the parsing encountered the function SetValue
    bool _containsFieldExpression;   // Indicates that the parsing encountered a reference to a dataset field
    bool _containsAggregateFunction; // Indicates that the parsing encountered a reference to an aggregate function
    bool _containsParameterExpression;   // Indicates that the parsing encountered a reference to a report parameter
    bool _containsPageNumberExpression;  // Indicates that the parsing encountered a reference to the PageNumber variable or Total Pages
    bool _currentScopeAliasUsed;
    HashSet<string> _referencedScopeNames;
    HashSet<string> _referencedNamedValues;
    HashSet<string> _referencedSchemeNamedValues;
    // Context is used to form the unique Key when calling ApplyLocalization
    // Context usually is a full path to report item containing this expression: for example Body.ReportItems.Header.ReportItems.Table1.
    // For headers Context could be shared: Header.ReportItems.Table1.
    string _context;
    LocalizableTextDictionary _localizableTextDictionary;
    string _nameReportItemsDataSetUsed;
    Expression _expression;
    private ReportLink _expressionParent;
    IDictionary<string, RuntimeSymbol> _runtimeSymbols;  // Runtime symbols collection
    Field _editableField;
    internal Parser(Expression expression, List<ICacheData> data)
    {
      this._expression = expression;
      this._expressionParent = expression != null ? expression.Parent : null;
      _dataCache = data;
    }

    static Parser()
    {
      // CAUTION: Be careful! When you add a new aggregate function here, make sure the scope parameter position is correct.
      IndexAggregateFunction("SUM", 2);
      IndexAggregateFunction("AVG", 2);
      IndexAggregateFunction("MIN", 2);
      IndexAggregateFunction("MAX", 2);
      IndexAggregateFunction("MODE", 2);
      IndexAggregateFunction("MODET", 3);
      IndexAggregateFunction("FIRST", 2);
      IndexAggregateFunction("LAST", 2);
      IndexAggregateFunction("NEXT", 2);
      IndexAggregateFunction("PREVIOUS", 2);
      IndexAggregateFunction("AGGREGATE", 2);
      IndexAggregateFunction("COUNT", 2);
      IndexAggregateFunction("COUNTROWS", 1);
      IndexAggregateFunction("COUNTDISTINCT", 2);
      IndexAggregateFunction("STDEV", 2);
      IndexAggregateFunction("STDEVP", 2);
      IndexAggregateFunction("VAR", 2);
      IndexAggregateFunction("VARP", 2);
      IndexAggregateFunction("ROWNUMBER", 1);
      IndexAggregateFunction("ROWREPEAT", 1);
      IndexAggregateFunction("RUNNINGVALUE", 3);
      IndexAggregateFunction("LEVEL", 1);
      IndexAggregateFunction("LOOKUP", 3);
      IndexAggregateFunction("LOOKUPAVG", 3);
      IndexAggregateFunction("LOOKUPCOUNT", 3);
      IndexAggregateFunction("LOOKUPCOUNTDISTINCT", 3);
      IndexAggregateFunction("LOOKUPFIRST", 3);
      IndexAggregateFunction("LOOKUPMAX", 3);
      IndexAggregateFunction("LOOKUPMIN", 3);
      IndexAggregateFunction("LOOKUPSTDEV", 3);
      IndexAggregateFunction("LOOKUPSTDEVP", 3);
      IndexAggregateFunction("LOOKUPSUM", 3);
      IndexAggregateFunction("LOOKUPVAR", 3);
      IndexAggregateFunction("LOOKUPVARP", 3);
      IndexAggregateFunction("GETDATASETDATA", 2);
    }
    #region Properties
    internal bool ApplyUnitsUsed
    {
      get { return _applyUnitsUsed; }
      set { _applyUnitsUsed = value; }
    }

    public bool ApplyLocalizationUsed
    {
      get { return _applyLocalizationUsed; }
      set { _applyLocalizationUsed = value; }
    }
    internal string Context
    {
      get { return _context; }
      set { _context = value; }
    }
    internal Expression Expression
    {
      get { return this._expression; }
    }
    internal ReportLink ExpressionParent
    {
      get { return this._expressionParent; }
    }
    internal LocalizableTextDictionary LocalizableTextDictionary
    {
      get { return _localizableTextDictionary; }
      set { _localizableTextDictionary = value; }
    }

    internal bool IsParentGrouping
    {
      get { return _isParentGrouping; }
      set { _isParentGrouping = value; }
    }

    internal bool IsParentSharedParameter
    {
      get { return _isParentSharedParameter; }
      set { _isParentSharedParameter = value; }
    }

    internal bool IsParentFilter
    {
      get { return _isParentFilter; }
      set { _isParentFilter = value; }
    }

    internal bool IsParentSortBy
    {
      get { return _isParentSortBy; }
      set { _isParentSortBy = value; }
    }

    internal bool IsPageMarginExpression
    {
      get { return _isPageMarginExpression; }
      set { _isPageMarginExpression = value; }
    }

    internal bool SetsValues
    {
      get { return _setValueUsed; }
    }

    internal bool ContainsFieldExpression
    {
      get { return _containsFieldExpression; }
    }

    internal bool ContainsAggregateFunction
    {
      get { return _containsAggregateFunction; }
    }

    internal bool ContainsParameterExpression
    {
      get { return _containsParameterExpression; }
    }

    internal bool ContainsPageNumberExpression
    {
      get { return _containsPageNumberExpression; }
    }

    internal bool CurrentScopeAliasUsed
    {
      get { return _currentScopeAliasUsed; }
    }

    internal ICollection<RuntimeSymbol> RuntimeSymbols
    {
      get { return _runtimeSymbols.Values; }
    }

    internal Field EditableField { get { return _editableField; } }

    internal HashSet<string> ReferencedScopeNames { get { return _referencedScopeNames; } }
    internal HashSet<string> ReferencedNamedValues { get { return _referencedNamedValues; } }
    internal HashSet<string> ReferencedSchemeNamedValues { get { return _referencedSchemeNamedValues; } }
    #endregion
    internal IExpr Parse(NameLookup nameLookup, string expression)
    {
      _nameReportItemsDataSetUsed = string.Empty;
      _inAggregate = false;
      _containsFieldExpression = false;
      _containsAggregateFunction = false;
      _containsParameterExpression = false;
      _containsPageNumberExpression = false;
      _currentScopeAliasUsed = false;
      _runtimeSymbols = new Dictionary<string, RuntimeSymbol>();
      if (expression.Substring(0, 1) != "=")
        return new Constant(expression);
      _idLookup = nameLookup;
      IExpr result;
      using (StringReader strm = new StringReader(expression))
      {
        int whatever1 = -1;
        int whatever2 = -1;
        result = ParseExpr(strm, ref whatever1, ref whatever2);
      }
      if (result == null)
        result = new Constant(expression);

      return result;
    }

    internal IExpr ParsePartial(NameLookup nameLookup, string expression, ref int startIndex, ref int length)
    {
      _nameReportItemsDataSetUsed = string.Empty;
      _inAggregate = false;
      _containsFieldExpression = false;
      _containsAggregateFunction = false;
      _containsParameterExpression = false;
      _containsPageNumberExpression = false;
      _currentScopeAliasUsed =false;
      _runtimeSymbols = new Dictionary<string, RuntimeSymbol>();
      _idLookup = nameLookup;
      IExpr result;
      using (StringReader strm = new StringReader(expression))
      {
        result = ParseExpr(strm, ref startIndex, ref length);
      }
      if (result == null)
        result = new Constant(expression);

      return result;
    }

    // Expr  : AndOrExpr
    IExpr ParseExpr(TextReader reader, ref int startIndex, ref int length)
    {
      IExpr result = null;
      Lexer lex = new Lexer(reader);
      if (startIndex < 0 || length < 1)
      {
        _tokens = lex.Lex(false);
        if (_tokens.Peek().Type == TokenTypes.EQUAL)
          _tokens.Extract();          // equal sign is optional
      }
      else
      {
        _tokens = lex.Lex(ref startIndex, ref length, false);
        if (startIndex == 0              // We have the beginning of the expression
                && _tokens.Peek().Type == TokenTypes.EQUAL)
          _tokens.Extract();          // equal sign is optional
      }
      if (_tokens.Peek() != null)
      {
        _curToken = _tokens.Extract();
        MatchExprAndOr(out result, false);
        if (_curToken.Type != TokenTypes.EOF)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_EndExpressionRequired"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        }
      }
      return result;
    }

    // Matching 'Expr and Expr'
    //      or 'Expr or Expr'
    void MatchExprAndOr(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes opCode;
      IExpr left;
      MatchExprNot(out left, isParentInAggregate);
      result = left;
      while (_curToken.Type == TokenTypes.AND ||
              _curToken.Type == TokenTypes.OR)
      {
        opCode = _curToken.Type;
        _curToken = _tokens.Extract();
        IExpr right;
        MatchExprNot(out right, isParentInAggregate);
        if (right.GetTypeCode() != TypeCode.Boolean ||
              left.GetTypeCode() != TypeCode.Boolean)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AndOrOperatorException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        }
        switch (opCode)
        {
          case TokenTypes.AND:
            result = new FunctionAnd(left, right);
            break;
          case TokenTypes.OR:
            result = new FunctionOr(left, right);
            break;
        }
        left = result;  // for chained expression -- "a or b or c"
      }
    }

    // Matching '[not] Expr'
    void MatchExprNot(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes thisToken = _curToken.Type;

      if (thisToken == TokenTypes.NOT)
        _curToken = _tokens.Extract();

      MatchExprRelop(out result, isParentInAggregate);

      if (thisToken == TokenTypes.NOT)
      {
        if (result.GetTypeCode() != TypeCode.Boolean)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_NotOperatorException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        }

        result = new FunctionNot(result);
      }
    }

    // Matching the relational operators
    //    EXPR '=' EXPR
    //    EXPR '<' EXPR
    //    EXPR '<=' EXPR
    //    EXPR '>' EXPR
    //    EXPR '>=' EXPR
    //    EXPR '!=' EXPR
    void MatchExprRelop(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes opCode;
      IExpr left;

      MatchExprAddSub(out left, isParentInAggregate);
      result = left;
      while (_curToken.Type == TokenTypes.EQUAL ||
          _curToken.Type == TokenTypes.NOTEQUAL ||
          _curToken.Type == TokenTypes.GREATERTHAN ||
          _curToken.Type == TokenTypes.GREATERTHANOREQUAL ||
          _curToken.Type == TokenTypes.LESSTHAN ||
          _curToken.Type == TokenTypes.LESSTHANOREQUAL)
      {
        opCode = _curToken.Type;
        _curToken = _tokens.Extract();
        IExpr right;
        MatchExprAddSub(out right, isParentInAggregate);
        switch (opCode)
        {
          case TokenTypes.EQUAL:
            result = new FunctionRelopEQ(left, right);
            break;
          case TokenTypes.NOTEQUAL:
            result = new FunctionRelopNE(left, right);
            break;
          case TokenTypes.GREATERTHAN:
            result = new FunctionRelopGT(left, right);
            break;
          case TokenTypes.GREATERTHANOREQUAL:
            result = new FunctionRelopGTE(left, right);
            break;
          case TokenTypes.LESSTHAN:
            result = new FunctionRelopLT(left, right);
            break;
          case TokenTypes.LESSTHANOREQUAL:
            result = new FunctionRelopLTE(left, right);
            break;
        }
        left = result;  // for chained expression -- "a < b < c"
      }
    }

    // Matching '[unary] Expr { ('+'|'-') Expr }
    void MatchExprAddSub(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes opCode;
      IExpr left;

      MatchExprMultDiv(out left, isParentInAggregate);
      result = left;
      while (_curToken.Type == TokenTypes.PLUSSTRING ||
              _curToken.Type == TokenTypes.PLUS ||
              _curToken.Type == TokenTypes.MINUS)
      {
        opCode = _curToken.Type;
        _curToken = _tokens.Extract();
        IExpr right;
        MatchExprMultDiv(out right, isParentInAggregate);
        TypeCode rtc = right.GetTypeCode();
        TypeCode ltc = left.GetTypeCode();
        bool isDecimal = rtc == TypeCode.Decimal && ltc == TypeCode.Decimal;
        bool isInt32 = rtc == TypeCode.Int32 && ltc == TypeCode.Int32;
        bool isString = rtc == TypeCode.String || ltc == TypeCode.String;
        switch (opCode)
        {
          case TokenTypes.PLUSSTRING:
            result = new FunctionPlusString(left, right);
            break;
          case TokenTypes.PLUS:
            if (isDecimal)
            {
              result = new FunctionPlusDecimal(left, right);
            }
            else if (isString)
            {
              result = new FunctionPlusString(left, right);
            }
            else if (isInt32)
            {
              result = new FunctionPlusInt32(left, right);
            }
            else
              result = new FunctionPlus(left, right);
            break;
          case TokenTypes.MINUS:
            if (isDecimal)
            {
              result = new FunctionMinusDecimal(left, right);
            }
            else
            {
              if (isString)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_MinusOperatorException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              else if (isInt32)
              {
                result = new FunctionMinusInt32(left, right);
              }
              else
              {
                result = new FunctionMinus(left, right);
              }
            }
            break;
        }
        left = result;  // for chained expression -- "a + b + c"
      }
    }

    // Matching '[unary] Expr { ('*'|'/') Expr }
    void MatchExprMultDiv(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes opCode;
      IExpr left;

      MatchExprExp(out left, isParentInAggregate);
      result = left;
      while (_curToken.Type == TokenTypes.FORWARDSLASH ||
              _curToken.Type == TokenTypes.STAR ||
              _curToken.Type == TokenTypes.MODULUS)
      {
        opCode = _curToken.Type;
        _curToken = _tokens.Extract();
        IExpr right;
        MatchExprExp(out right, isParentInAggregate);
        bool isDecimal = right.GetTypeCode() == TypeCode.Decimal &&
                          left.GetTypeCode() == TypeCode.Decimal;
        switch (opCode)
        {
          case TokenTypes.FORWARDSLASH:
            if (isDecimal)
            {
              result = new FunctionDivDecimal(left, right);
            }
            else
            {
              result = new FunctionDiv(left, right);
            }
            break;
          case TokenTypes.STAR:
            if (isDecimal)
            {
              result = new FunctionMultDecimal(left, right);
            }
            else
            {
              result = new FunctionMult(left, right);
            }
            break;
          case TokenTypes.MODULUS:
            result = new FunctionModulus(left, right);
            break;
        }
        left = result;  // for chained expression -- "a * b * c"
      }
    }

    // Matching '[unary] Expr { ('^') Expr }
    void MatchExprExp(out IExpr result, bool isParentInAggregate)
    {
      IExpr left;

      MatchExprUnary(out left, isParentInAggregate);
      if (_curToken.Type == TokenTypes.EXP)
      {
        _curToken = _tokens.Extract();
        IExpr right;
        MatchExprUnary(out right, isParentInAggregate);
        result = new FunctionExp(left, right);
      }
      else
        result = left;
    }

    // Matching  '[unary] Expr'
    void MatchExprUnary(out IExpr result, bool isParentInAggregate)
    {
      TokenTypes tt = _curToken.Type;
      if (tt == TokenTypes.PLUS ||
              tt == TokenTypes.MINUS)
      {
        _curToken = _tokens.Extract();
      }

      MatchExprParen(out result, isParentInAggregate);
      if (tt == TokenTypes.MINUS)
      {
        if (result.GetTypeCode() == TypeCode.Decimal)
          result = new FunctionUnaryMinusDecimal(result);
        else if (result.GetTypeCode() == TypeCode.Int32)
          result = new FunctionUnaryMinusInteger(result);
        else
          result = new FunctionUnaryMinus(result);
      }
    }

    // Matching '[unary] Expr {( Expr )}
    void MatchExprParen(out IExpr result, bool isParentInAggregate)
    {
      if (_curToken.Type == TokenTypes.LPAREN)
      {
        _curToken = _tokens.Extract();
        MatchExprAndOr(out result, isParentInAggregate);
        if (_curToken.Type != TokenTypes.RPAREN)
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_BracketMissing"), _curToken.Value, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        _curToken = _tokens.Extract();
        return;
      }
      MatchBaseType(out result, isParentInAggregate);
    }

    // Base Type: NUMBER | FUNC |EXPR.NUMBERIDENTIFER
    void MatchBaseType(out IExpr result, bool isParentInAggregate)
    {
      if (MatchFuncIDent(out result, isParentInAggregate))
        return;
      switch (_curToken.Type)
      {
        case TokenTypes.NUMBER:
          result = new ConstantDecimal(_curToken.Value);
          break;
        case TokenTypes.DATETIME:
          result = new ConstantDateTime(_curToken.Value);
          break;
        case TokenTypes.DOUBLE:
          result = new ConstantDouble(_curToken.Value);
          break;
        case TokenTypes.INTEGER:
          result = new ConstantInteger(_curToken.Value);
          break;
        case TokenTypes.QUOTE:
          result = new ConstantString(_curToken.Value);
          break;
        default:
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_IdentifierMissing"), _curToken.Value, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
      }
      _curToken = _tokens.Extract();
    }

    // FuncIdent: IDENTIFIER '(' Expr ')' |
    //            ReportItems.IDENTIFIER | 
    //            Fields!IDENTIFIER.Value
    //            Fields!IDENTIFIER.IsMissing
    //            User!IDENTIFIER
    //            Parameters!IDENTIFIER.Value | 
    //            Parameters!IDENTIFIER.Label | 
    //            Parameters!IDENTIFIER.Prompt
    bool MatchFuncIDent(out IExpr result, bool isParentInAggregate)
    {
      result = null;
      if (_curToken.Type != TokenTypes.IDENTIFIER)
        return false;
      string method = _curToken.Value;
      _curToken = _tokens.Extract();

      List<string> parts;
      if (!TryCrackIdentifier(method, out parts))
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidIdentifier"), method, _curToken.StartColumn));

      object overrideScope = null;
      if (parts.Count > 2 && parts[1] == "Fields")
      {
        if (parts[0].ToLower(CultureInfo.InvariantCulture) == Parser._currentScopeAliasName)
        {
          if (!this.IsParentFilter && !this.IsParentSortBy)
          {
            throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScopeOverride_CurrentAlias"), method, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
          }
          _currentScopeAliasUsed = true;
          // We should pass the current instance of Expression to the CurrentScopeAccessor.
          // The Expression instance will be used to obtain current row number for each group instance.
          // (We need it when there are nested groups sharing the same data source row.)
          overrideScope = new CurrentScopeAccessor(this._expression);
        }
        else
        {
          overrideScope = _idLookup.LookupScope(parts[0]);
        }
        if (overrideScope != null)
          parts.RemoveAt(0);
      }

      string collectionName = parts[0];
      string method1;
      string method2;
      bool hasTwoParts;
      if (parts.Count < 2)
      {
        hasTwoParts = true;
        method2 = parts[0];
        method1 = null;
      }
      else
      {
        hasTwoParts = false;
        method2 = parts[1];
        if (parts.Count > 2)
        {
          StringBuilder bld = new StringBuilder(parts[2]);
          for (int i = 3; i < parts.Count; i++)
          {
            bld.Append('.');
            bld.Append(parts[i]);
          }
          method1 = bld.ToString();
        }
        else
        {
          method1 = null;
        }
      }

      if (_curToken.Type != TokenTypes.LPAREN)
      {
        bool isParent = collectionName == "ParentFields";
        bool noMethod = (method1 == null || method1 == "Value");
        switch (collectionName)
        {
          case "ParentFields":
          case "Fields":
            Field fdef;
            if (isParent)
            {
              fdef = _idLookup.LookupParentField(method2);
            }
            else if (overrideScope != null)
            {
              if (!this.TryResolveOverrideScopeField(method2, overrideScope, noMethod, out fdef))
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScopeOverride"), method, _curToken.StartColumn));
              }
            }
            else
            {
              fdef = _idLookup.LookupField(method2);
            }
            if (fdef == null && !_inAggregate && !isParentInAggregate && overrideScope == null && method1 != "IsMissing")
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FieldMethodNotFound"), method2));
            }
            FunctionField fldFunc = null;
            if (noMethod)
            {
              if (fdef == null)
              {
                fldFunc = isParent ? new FunctionParentField(method2) : new FunctionField(method2);
              }
              else if (isParent)
              {
                fldFunc = new FunctionParentField(fdef);
              }
              else
              {
                fldFunc = new FunctionField(fdef);
                if (_editableField == null)
                  _editableField = fdef;
              }
            }
            else if (method1 == "IsMissing")
            {
              if (fdef == null)
              {
                fldFunc = new FunctionFieldIsMissing(method2);
              }
              else
              {
                fldFunc = new FunctionFieldIsMissing(fdef);
              }
            }
            else if (method1 == "Description")
            {
              if (fdef == null)
              {
                fldFunc = new FunctionFieldDescription(method2);
              }
              else
              {
                fldFunc = new FunctionFieldDescription(fdef);
              }
            }
            else if (method1 == "DisplayName")
            {
              if (fdef == null)
              {
                fldFunc = new FunctionFieldDisplayName(method2);
              }
              else
              {
                fldFunc = new FunctionFieldDisplayName(fdef);
              }
            }
            else
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FieldException"), method2));
            }
            if (fldFunc != null)
            {
              if (overrideScope != null)
                fldFunc.SetOverrideScope(overrideScope);
              else if (_fieldResolve != null)
                _fieldResolve.Add(fldFunc);
            }
            result = fldFunc;
            this._containsFieldExpression = true;
            return true;
          case "Parameters":
            ReportParameter prmDef = _idLookup.LookupParameter(method2);
            if (prmDef == null)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportParameterNotFound"), method2));
            }
            prmDef.IsReferenced = true;

            // check for param count
            int index1 = method1 == null ? -1 : method1.IndexOf(".Count", StringComparison.Ordinal);
            if (index1 > 0)
            {
              method1 = method1.Substring(0, index1); // should be ".Count'
            }

            FunctionReportParameter prmFunc;
            if (method1 == null || method1 == "Value")
            {
              prmFunc = new FunctionReportParameter(prmDef);
            }
            else if (method1 == "Label")
            {
              prmFunc = new FunctionReportParameterLabel(prmDef);
            }
            else if (method1 == "Prompt")
            {
              prmFunc = new FunctionReportParameterPrompt(prmDef);
            }
            else
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ParameterException"), method2));
            }

            if (index1 > 0)
              prmFunc.SetParameterMethod("Count", null);
            result = prmFunc;
            this._containsParameterExpression = true;
            return true;	// IDENTIFIER was consumed here
          case "ReportItems":
            Textbox txbDef = _idLookup.LookupReportItem(method2);
            if (txbDef == null)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportItemNotFound"), method2));
            }
            if (method1 != null && method1 != "Value")
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportItemException"), method2));
            }
            result = new FunctionTextbox(txbDef, _idLookup.ExpressionName);
            string dataSetName = string.Empty;
            ReportLink current = txbDef.Parent;
            while (current != null)
            {
              DataRegion dr = current as DataRegion;
              if (dr != null)
              {
                dataSetName = dr.DataSetName;
                break;
              }
              current = current.Parent;
            }
            // Ensure that any ReportItem reference does not cross data boundaries
            if (string.IsNullOrEmpty(_nameReportItemsDataSetUsed))
            {
              _nameReportItemsDataSetUsed = dataSetName;
            }
            else if (dataSetName != _nameReportItemsDataSetUsed)
            { // Cross data boundary
              throw new ParserException(EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportItemMultiDataSetException"));
            }
            return true;	// IDENTIFIER was consumed here
          case "Globals":
            IExpr globalRef = _idLookup.LookupGlobal(method2);
            if (globalRef == null)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GlobalsNotFound"), method2));
            }
            if (globalRef is FunctionPageNumber ||
              globalRef is FunctionTotalPages)
            {
              this._containsPageNumberExpression = true;
            }
            result = globalRef;	// IDENTIFIER was consumed here
            return true;
          case "User":
            IExpr userGlobal = _idLookup.LookupUser(method2);
            if (userGlobal == null)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UserVariableNotFound"), method2));
            }
            result = userGlobal;
            return true;	// IDENTIFIER was consumed here
          case "Recursive":
            result = new IdentifierKey(IdentifierKeyEnum.Recursive);
            return true;
          case "Simple":
            result = new IdentifierKey(IdentifierKeyEnum.Simple);
            return true;
          case "SharedSettings":
            ReportSettingDefinition sharedSettingDef = _idLookup.LookupSharedSetting(method2);
            result = ResolveSettingsMethod(sharedSettingDef, method2, method1, null, true);
            return true;
          case "ReportSettings":
            ReportSettingDefinition reportSettingDef = _idLookup.LookupReportSetting(method2);
            result = ResolveSettingsMethod(reportSettingDef, method2, method1, null, false);
            return true;
          default:
            if (!hasTwoParts)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UnknownIdentifer"), method));
            }

            string val = method2.ToUpper(CultureInfo.InvariantCulture);
            if (val == "TRUE" || val == "FALSE")
            {
              result = new ConstantBoolean(method2.ToLower(CultureInfo.InvariantCulture));
            }
            else
            {
              result = new Identifier(method2);
            }
            return true;
        }
      }

      // Convert lhs IDENTIFIER to a method
      _curToken = _tokens.Extract();
      int cArgs = 0;
      IExpr arg;
      bool isAggregate = IsAggregate(method2, hasTwoParts);
      if (_isParentGrouping & isAggregate)
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AggregateFunctionInGrouping"), method2));
      }
      if (_isParentSharedParameter & isAggregate)
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AggregateFunctionInSharedParameter"), method2));
      }
      if (_isPageMarginExpression & isAggregate)
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AggregateFunctionInPageMargin"), method2));
      }
      if (_inAggregate & isAggregate)
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AggregateFunctionInFunction"), method2));
      }
      this._containsAggregateFunction |= isAggregate;
      _inAggregate = isAggregate;
      if (_inAggregate)
        _fieldResolve = new List<FunctionField>();
      List<IExpr> args = new List<IExpr>();
      for (; ; )
      {
        if (_curToken.Type == TokenTypes.RPAREN)
        {	// function with 0 parameters
          _curToken = _tokens.Extract();
          break;
        }
        if (cArgs != 0)
        {
          if (_curToken.Type == TokenTypes.COMMA)
          {
            _curToken = _tokens.Extract();
          }
          else
          {
            throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidFunctionArguments"), _curToken.Value, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
          }
        }
        bool origInAggregate1 = _inAggregate;
        MatchExprAndOr(out arg, isParentInAggregate | _inAggregate);
        _inAggregate = origInAggregate1;
        if (arg == null)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_CommaException"), _curToken.Value, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        }
        args.Add(arg);
        cArgs++;
      }
      object funcScope = null;
      bool isSimpleRelativeScope = true;
      if (_inAggregate)
      {
        AggregateFunctionDescriptor functionDescriptor;
        if (TryRetrieveAggregateFunction(method2, out functionDescriptor))
        {
          funcScope = ResolveAggrScope(args.ToArray(), functionDescriptor.ScopeArgumentPosition, out isSimpleRelativeScope);

          ResolveFields(method2, funcScope, this._fieldResolve);
        }
        this._fieldResolve = null;
        _inAggregate = false;
      }

      IExpr[] argc = args.ToArray();
      if (!hasTwoParts)
      {	// FUNC(...)
        switch (collectionName)
        {
          case "Parameters":
            result = ResolveParametersMethod(method2, method1, argc);
            break;
          case "SharedSettings":
            ReportSettingDefinition sharedReportSetting = _idLookup.LookupSharedSetting(method2);
            result = ResolveSettingsMethod(sharedReportSetting, method2, method1, argc, true);
            break;
          case "ReportSettings":
            ReportSettingDefinition reportSetting = _idLookup.LookupReportSetting(method2);
            result = ResolveSettingsMethod(reportSetting, method2, method1, argc, false);
            break;
          default:
            result = ResolveMethodCall(method, argc);
            break;
        }
      }
      else
      {	// EXPR.IDENTIFIER(...)
        string lower = method2.ToLower(CultureInfo.InvariantCulture);
        switch (lower)
        {
          case "iif":
            if (argc.Length != 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_IffFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionIif(argc[0], argc[1], argc[2]);
            break;
          case "choose":
            {
              if (argc.Length <= 2)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChooseFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

              switch (argc[0].GetTypeCode())
              {
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                  break;
                default:
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChooseFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              result = new FunctionChoose(argc);
            }
            break;
          case "switch":
            {
              if (argc.Length <= 2)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SwitchFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              if (argc.Length % 2 != 0)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SwitchFunctionArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

              for (int x = 0; x < argc.Length; x += 2)
              {
                if (argc[x].GetTypeCode() != TypeCode.Boolean)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SwitchFunctionArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

              }
              result = new FunctionSwitch(argc);
            }
            break;
          case "format":
            if (argc.Length > 3 || argc.Length < 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FormatFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length == 1)
              result = new FunctionFormat(argc[0], new ConstantString(""), new ConstantBoolean(false));
            else
            {
              if (argc[1].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FormatFunctionSecondArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              IExpr arg3;
              if (argc.Length == 3)
              {
                if (argc[2].GetTypeCode() != TypeCode.Boolean)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FormatFunctionThirdArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                arg3 = argc[2];
              }
              else
              {
                arg3 = new ConstantBoolean(false);
              }
              result = new FunctionFormat(argc[0], argc[1], arg3);
            }
            break;
          case "applyunits":
            if (argc.Length < 3 || argc.Length > 5)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            switch (argc[0].GetTypeCode())
            {
              case TypeCode.Int16:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.Single:
              case TypeCode.Double:
              case TypeCode.Decimal:
                break;
              default:
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (argc[1].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionSecondArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[2].GetTypeCode() != TypeCode.Boolean)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionThirdArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 3)
            {
              if (argc[3].GetTypeCode() != TypeCode.Boolean)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionFourthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              if (argc.Length > 4)
              {
                if (argc[4].GetTypeCode() != TypeCode.String)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplyUnitsFunctionFifthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                result = new FunctionApplyUnits(argc[0], argc[1], argc[2], argc[3], argc[4]);
              }
              else
              {
                result = new FunctionApplyUnits(argc[0], argc[1], argc[2], argc[3], new ConstantString(""));
              }
            }
            else
            {
              result = new FunctionApplyUnits(argc[0], argc[1], argc[2], new ConstantBoolean(false), new ConstantString(""));
            }
            ApplyUnitsUsed = true;
            break;
          case "unitsstring":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UnitsStringFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            switch (argc[0].GetTypeCode())
            {
              case TypeCode.Int16:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.Single:
              case TypeCode.Double:
              case TypeCode.Decimal:
                break;
              default:
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UnitsStringFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (argc[1].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UnitsStringFunctionSecondArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 2)
            {
              if (argc[2].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UnitsStringFunctionThirdArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              result = new FunctionUnitsString(argc[0], argc[1], argc[2]);
            }
            else
            {
              result = new FunctionUnitsString(argc[0], argc[1], new ConstantString(""));
            }
            ApplyUnitsUsed = true;
            break;
          case "applylocalization":
            string es = string.Empty;
            if (argc.Length < 1 || argc.Length > 2)
            {
              es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_Error"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
              throw new ParserException(es);
            }
            if (argc[0].GetTypeCode() != TypeCode.String || !argc[0].IsConstant())
            {
              es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_FirstArgumentError"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
              throw new ParserException(es);
            }
            string value = argc[0].EvaluateString(null, null);
            string key;
            bool overrideKeyEntryAllowed;   // To add the same key to dictionary several name without error
            if (argc.Length > 1)
            {
              if (argc[1].GetTypeCode() != TypeCode.String || !argc[1].IsConstant())
              {
                es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_SecondArgumentError"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                throw new ParserException(es);
              }
              string keyInExpression = argc[1].EvaluateString(null, null);
              if (!LocalizationManager.MakeKey(this.Context, keyInExpression, out key, out overrideKeyEntryAllowed))
              {
                if (string.IsNullOrEmpty(this.Context) && keyInExpression.Length > 1)
                {
                  es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDL_ApplyLocalization_SharedKeyRequiredErrorFormat"), keyInExpression, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                }
                else
                {
                  es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_InvalidKey"), keyInExpression, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                }
                throw new ParserException(es);
              }
            }
            else
            {
              if (this.Context == null)
              {
                es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_KeyRequiredErrorFormat"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                throw new ParserException(es);
              }
              overrideKeyEntryAllowed = false;
              key = this.Context;
            }
            result = new FunctionApplyLocalization(key, value);
            if (_localizableTextDictionary != null)
            {
              if (_localizableTextDictionary.ContainsKey(key))
              {
                if (!overrideKeyEntryAllowed)
                {
                  es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ApplyLocalization_DuplicateKey"), key, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                  throw new ParserException(es);
                }
              }
              else
              {
                _localizableTextDictionary.Add(key, value);
              }
            }
            ApplyLocalizationUsed = true;
            break;
          case "alphanumerickey":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AlphanumericKeyFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_AlphanumericKeyFunctionArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionAlphanumericKey(argc[0]);
            break;
          case "contextsort":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ContextSortFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].GetTypeCode() != TypeCode.Object)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ContextSortFunctionArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 2)
              result = new FunctionContextSort(argc[0], argc[1], argc[2]);
            else if (argc.Length > 1)
              result = new FunctionContextSort(argc[0], argc[1]);
            break;
          case "contextfilter":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ContextFilterFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].GetTypeCode() != TypeCode.Object)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ContextFilterFunctionArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 2)
              result = new FunctionContextFilter(argc[0], argc[1], argc[2]);
            else if (argc.Length > 1)
              result = new FunctionContextFilter(argc[0], argc[1]);
            break;
          case "fields":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_FieldsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionFieldCollection(_idLookup.Fields, argc[0]);
            MatchCollectionFunctionProperty("RDLEngine_Parser_FieldsPropertyException");
            break;
          case "parentfields":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ParentFieldsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionParentFieldCollection(_idLookup.ParentFields, argc[0]);
            MatchCollectionFunctionProperty("RDLEngine_Parser_ParentFieldsPropertyException");
            break;
          case "scopedfields":
            if (argc.Length != 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ScopedFieldsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!(argc[0].IsConstant() || argc[0] is Identifier))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ScopedFieldsCollectionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            string scopeName = argc[0].EvaluateString(null, null);
            object scope_instance = null;
            if (scopeName != null)
            {
              if (scopeName.ToLower(CultureInfo.InvariantCulture) == Parser._currentScopeAliasName)
              {
                if (!this.IsParentFilter && !this.IsParentSortBy)
                {
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_CurrentScopeAliasInvalid"), scopeName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                }
                _currentScopeAliasUsed = true;
                // We should pass the current instance of Expression to the CurrentScopeAccessor.
                // The Expression instance will be used to obtain current row number for each group instance.
                // (We need it when there are nested groups sharing the same data source row.)
                scope_instance = new CurrentScopeAccessor(this._expression);

              }
              else
              {
                scope_instance = _idLookup.LookupScope(scopeName);
              }
            }

            DataSetDefn scopeDataSet;
            if (scope_instance != null && TryResolveScopeDataSet(scope_instance, out scopeDataSet) && scopeDataSet.Fields != null)
            {
              result = new FunctionFieldCollection(argc[1], scope_instance, scopeDataSet);
            }
            else
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScope"), scopeName));
            }

            MatchCollectionFunctionProperty("RDLEngine_Parser_ScopedFieldsPropertyException");
            break;
          case "parameters":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ParametersCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionParameterCollection(_idLookup.Parameters, argc[0]);
            MatchCollectionFunctionProperty("RDLEngine_Parser_ParametersPropertyException");
            break;
          case "sharedsettings":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SharedSettingsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionReportSettingCollection(_idLookup.SharedSettings, argc[0], true);
            MatchCollectionFunctionProperty("RDLEngine_Parser_SharedSettingsPropertyException");
            break;
          case "reportsettings":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportSettingsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionReportSettingCollection(_idLookup.ReportSettings, argc[0], false);
            MatchCollectionFunctionProperty("RDLEngine_Parser_ReportSettingsPropertyException");
            break;
          case "reportitems":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportItemsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionReportItemCollection(_idLookup.ReportItems, argc[0]);
            MatchCollectionFunctionProperty("RDLEngine_Parser_ReportItemsPropertyException");
            break;
          case "globals":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GlobalsCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].IsConstant())
            {
              string arg0 = argc[0].EvaluateString(null, null);
              arg0 = arg0.ToUpper(CultureInfo.InvariantCulture);
              if (arg0 == "PAGENUMBER" || arg0 == "TOTALPAGES")
              {
                this._containsPageNumberExpression = true;
              }
            }
            result = new FunctionGlobalCollection(_idLookup.Globals, argc[0]);
            break;
          case "user":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_UserCollectionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionUserCollection(_idLookup.User, argc[0]);
            break;
          case "sum":
            FunctionAggrSum sum =
                new FunctionAggrSum(_dataCache, argc[0], funcScope);
            sum.LevelCheck = isSimpleRelativeScope;
            result = sum;
            break;
          case "avg":
            FunctionAggrAvg avg =
                new FunctionAggrAvg(_dataCache, argc[0], funcScope);
            avg.LevelCheck = isSimpleRelativeScope;
            result = avg;
            break;
          case "min":
            FunctionAggrMin min =
                new FunctionAggrMin(_dataCache, argc[0], funcScope);
            min.LevelCheck = isSimpleRelativeScope;
            result = min;
            break;
          case "max":
            FunctionAggrMax max =
                new FunctionAggrMax(_dataCache, argc[0], funcScope);
            max.LevelCheck = isSimpleRelativeScope;
            result = max;
            break;
          case "mode":
            if (argc.Length < 1 || argc.Length > 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ModeArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrMode mode =
                new FunctionAggrMode(_dataCache, argc[0], null, funcScope);
            mode.LevelCheck = isSimpleRelativeScope;
            result = mode;
            break;
          case "modet":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ModeTArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            object obj = argc[1].Evaluate(null, null);

            FunctionAggrMode mode2 =
                new FunctionAggrMode(_dataCache, argc[0], obj, funcScope);
            mode2.LevelCheck = isSimpleRelativeScope;
            result = mode2;
            break;
          case "lookup":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookup lookup =
                new FunctionAggrLookup(argc[0], argc[1], false, funcScope);
            lookup.LevelCheck = isSimpleRelativeScope;
            result = lookup;
            break;
          case "lookupavg":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupAvgArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupAvg lavg =
                new FunctionAggrLookupAvg(argc[0], argc[1], funcScope);
            lavg.LevelCheck = isSimpleRelativeScope;
            result = lavg;
            break;
          case "lookupcount":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupCountArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupCount lcount =
                new FunctionAggrLookupCount(argc[0], argc[1], funcScope);
            lcount.LevelCheck = isSimpleRelativeScope;
            result = lcount;
            break;
          case "lookupcountdistinct":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupCountDistinctArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupCountDistinct lcountDist =
                new FunctionAggrLookupCountDistinct(argc[0], argc[1], funcScope);
            lcountDist.LevelCheck = isSimpleRelativeScope;
            result = lcountDist;
            break;
          case "lookupfirst":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupFirstArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookup lfirst =
                new FunctionAggrLookup(argc[0], argc[1], true, funcScope);
            lfirst.LevelCheck = isSimpleRelativeScope;
            result = lfirst;
            break;
          case "lookupmax":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupMaxArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            FunctionAggrLookupMax lmax =
                new FunctionAggrLookupMax(argc[0], argc[1], funcScope);
            lmax.LevelCheck = isSimpleRelativeScope;
            result = lmax;
            break;
          case "lookupmin":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupMinArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupMin lmin =
                new FunctionAggrLookupMin(argc[0], argc[1], funcScope);
            lmin.LevelCheck = isSimpleRelativeScope;
            result = lmin;
            break;
          case "lookupstdev":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupStdevArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupStdev lstdev =
                new FunctionAggrLookupStdev(argc[0], argc[1], funcScope);
            lstdev.LevelCheck = isSimpleRelativeScope;
            result = lstdev;
            break;
          case "lookupstdevp":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupStdevpArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupStdevp lstdevp =
                new FunctionAggrLookupStdevp(argc[0], argc[1], funcScope);
            lstdevp.LevelCheck = isSimpleRelativeScope;
            result = lstdevp;
            break;
          case "lookupsum":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupSumArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupSum lsum =
                new FunctionAggrLookupSum(argc[0], argc[1], funcScope);
            lsum.LevelCheck = isSimpleRelativeScope;
            result = lsum;
            break;
          case "lookupvar":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupVarArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupVar lvar =
                new FunctionAggrLookupVar(argc[0], argc[1], funcScope);
            lvar.LevelCheck = isSimpleRelativeScope;
            result = lvar;
            break;
          case "lookupvarp":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LookupVarpArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            FunctionAggrLookupVarp lvarp =
                new FunctionAggrLookupVarp(argc[0], argc[1], funcScope);
            lvarp.LevelCheck = isSimpleRelativeScope;
            result = lvarp;
            break;
          case "first":
            result = new FunctionAggrFirst(
                  _dataCache, argc[0], funcScope);
            break;
          case "last":
            result = new FunctionAggrLast(
                _dataCache, argc[0], funcScope);
            break;
          case "next":
            result = new FunctionAggrNext(
                _dataCache, argc[0], funcScope);
            break;
          case "previous":
            funcScope = ResolveAggrScope(argc, 2, out isSimpleRelativeScope);
            result = new FunctionAggrPrevious(
                _dataCache, argc[0], funcScope);
            break;
          case "level":
            result = new FunctionAggrLevel(funcScope);
            break;
          case "aggregate":
            FunctionAggrArray array = new FunctionAggrArray(_dataCache,
                                                        argc[0], funcScope);
            array.LevelCheck = isSimpleRelativeScope;
            result = array;
            break;
          case "count":
            FunctionAggrCount count = new FunctionAggrCount(_dataCache,
                                                                  argc[0], funcScope);
            count.LevelCheck = isSimpleRelativeScope;
            result = count;
            break;
          case "countrows":
            funcScope = ResolveAggrScope(argc, 1, out isSimpleRelativeScope);
            FunctionAggrCountRows countRows = new FunctionAggrCountRows(funcScope);
            countRows.LevelCheck = isSimpleRelativeScope;
            result = countRows;
            break;
          case "countdistinct":
            FunctionAggrCountDistinct countDistinct = new FunctionAggrCountDistinct(_dataCache,
                                                                  argc[0], funcScope);
            countDistinct.LevelCheck = isSimpleRelativeScope;
            result = countDistinct;
            break;
          case "rownumber":
            result = new FunctionAggrRowNumber(_dataCache, funcScope);
            break;
          case "rowrepeat":
            result = new FunctionAggrRowRepeat(_dataCache, funcScope);
            break;
          case "runningvalue":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_RunningValueArgumentsException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            string s = argc[1].EvaluateString(null, null);
            if (s == null)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_RunningValueInvalidArgument"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            switch (s.ToLower(CultureInfo.InvariantCulture))
            {
              case "sum":
                result = new FunctionAggrRvSum(_dataCache,
                                            argc[0], funcScope);
                break;
              case "avg":
                result = new FunctionAggrRvAvg(_dataCache,
                                            argc[0], funcScope);
                break;
              case "count":
                result = new FunctionAggrRvCount(_dataCache,
                                            argc[0], funcScope);
                break;
              case "max":
                result = new FunctionAggrRvMax(_dataCache,
                                            argc[0], funcScope);
                break;
              case "min":
                result = new FunctionAggrRvMin(_dataCache,
                                            argc[0], funcScope);
                break;
              case "stdev":
                result = new FunctionAggrRvStdev(_dataCache,
                                            argc[0], funcScope);
                break;
              case "stdevp":
                result = new FunctionAggrRvStdevp(_dataCache,
                                            argc[0], funcScope);
                break;
              case "var":
                result = new FunctionAggrRvVar(_dataCache,
                                            argc[0], funcScope);
                break;
              case "varp":
                result = new FunctionAggrRvVarp(_dataCache,
                                            argc[0], funcScope);
                break;
              default:
                throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                        EngineResourceHelper.GetResourceString("RDLEngine_Parser_RunningValueException"), s, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            break;
          case "stdev":
            FunctionAggrStdev stdev = new FunctionAggrStdev(_dataCache,
                                               argc[0], funcScope);
            stdev.LevelCheck = isSimpleRelativeScope;
            result = stdev;
            break;
          case "stdevp":
            FunctionAggrStdevp stdevp = new FunctionAggrStdevp(_dataCache,
                                                     argc[0], funcScope);
            stdevp.LevelCheck = isSimpleRelativeScope;
            result = stdevp;
            break;
          case "var":
            FunctionAggrVar var = new FunctionAggrVar(_dataCache,
                                                     argc[0], funcScope);
            var.LevelCheck = isSimpleRelativeScope;
            result = var;
            break;
          case "varp":
            FunctionAggrVarp varp = new FunctionAggrVarp(_dataCache,
                                                     argc[0], funcScope);
            varp.LevelCheck = isSimpleRelativeScope;
            result = varp;
            break;
          case "getdatasetdata":
            if (argc.Length < 1 || argc.Length > 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetDataSetDataFunctionException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String || !argc[0].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetDataSetDataFunctionFirstArgumentTypeException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            string whatToGet = argc[0].EvaluateString(null, null);
            if (!FunctionGetDataSetData.CheckWhatToGetValue(whatToGet))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetDataSetDataFunctionFirstArgumentException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            DataSetDefn dataSetDefn = this.DefineScopeDataSet(funcScope);
            if (dataSetDefn == null)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetDataSetDataNoScopeProvidedException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            result = new FunctionGetDataSetData(whatToGet, dataSetDefn);
            break;

          case "getschemevalue":
          case "getvalue":
            bool useSchemeValue = lower == "getschemevalue";

            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      (useSchemeValue
                                                          ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetSchemeValueFunctionException")
                                                          : EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetValueFunctionException")),
                                                        Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (!(argc[0].GetTypeCode() == TypeCode.String || argc[0].GetTypeCode() == TypeCode.Object))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                        (useSchemeValue
                                                          ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetSchemeValueFunctionFirstArgumentException")
                                                          : EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetValueFunctionFirstArgumentException")),
                                                        Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            RecordNamedValueReference(argc[0], useSchemeValue);
            result = new FunctionGetValue(argc[0], useSchemeValue);
            break;
          case "addschemevalue":
          case "addvalue":
            useSchemeValue = lower == "addschemevalue";
            if (argc.Length != 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                       (useSchemeValue
                                                         ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddSchemeValueFunctionException")
                                                         : EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddValueFunctionException")),
                                          Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            TypeCode tc = argc[0].GetTypeCode();
            if (!(tc == TypeCode.String || tc == TypeCode.Object))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                       (useSchemeValue
                                                         ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddSchemeValueFunctionFirstArgumentException")
                                                         : EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddValueFunctionFirstArgumentException")),
                                          Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!FunctionAddValue.IsValidValueTypeCode(argc[1].GetTypeCode()))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                       (useSchemeValue
                                                         ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddSchemeValueFunctionSecondArgumentException")
                                                         : EngineResourceHelper.GetResourceString("RDLEngine_Parser_AddValueFunctionSecondArgumentException")),
                                          Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            _setValueUsed = true;

            RecordNamedValueReference(argc[0], useSchemeValue);
            result = new FunctionAddValue(argc[0], argc[1], useSchemeValue);
            break;
          case "setschemevalue":
          case "setvalue":
            useSchemeValue = lower == "setschemevalue";

            if (argc.Length != 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      (useSchemeValue
                                                        ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetSchemeValueFunctionException")
                                                        : EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetValueFunctionException")),
                                                      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (!(argc[0].GetTypeCode() == TypeCode.String || argc[0].GetTypeCode() == TypeCode.Object))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                        (useSchemeValue
                                                          ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetSchemeValueFunctionFirstArgumentException")
                                                          : EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetValueFunctionFirstArgumentException")),
                                                        Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));


            _setValueUsed = true;

            RecordNamedValueReference(argc[0], useSchemeValue);
            result = new FunctionSetValue(argc[0], argc[1], useSchemeValue);
            break;
          case "setruntimesymbol":
            if (argc.Length < 3 || argc.Length > 4)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetRuntimeSymbolArgumentsException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!argc[0].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetRuntimeSymbolNameNotConstantException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!argc[1].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetRuntimeSymbolTypeNotConstantException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            string whereToFind = string.Empty;
            IExpr whereToFindExpression = null;
            if (argc.Length == 4)
            {
              whereToFindExpression = argc[3];
              whereToFind = argc[3].EvaluateString(null, null);
            }
            string symbolName = argc[0].EvaluateString(null, null);
            if (string.IsNullOrWhiteSpace(symbolName))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetRuntimeSymbolNameEmptyException"),
      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            RuntimeSymbolType symbolType;
            if (!Enum.TryParse(argc[1].EvaluateString(null, null), true, out symbolType))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SetRuntimeSymbolTypeNotValidException"),
      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            result = new FunctionSetRuntimeSymbol(symbolName, symbolType, argc[2], whereToFindExpression);
            string symbolKey = symbolName.ToUpperInvariant();
            _runtimeSymbols[symbolKey] = new RuntimeSymbol(symbolName, whereToFind, string.Empty, symbolType);
            break;

          case "hasschemevalue":
          case "hasvalue":
            useSchemeValue = (lower == "hasschemevalue");
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, useSchemeValue ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_HasSchemeValueFunctionException") : EngineResourceHelper.GetResourceString("RDLEngine_Parser_HasValueFunctionException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!(argc[0].GetTypeCode() == TypeCode.String || argc[0].GetTypeCode() == TypeCode.Object))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                        (useSchemeValue
                                                          ? EngineResourceHelper.GetResourceString("RDLEngine_Parser_HasSchemeValueFunctionFirstArgumentException")
                                                          : EngineResourceHelper.GetResourceString("RDLEngine_Parser_HasValueFunctionFirstArgumentException")),
                                                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            RecordNamedValueReference(argc[0], useSchemeValue);
            result = new FunctionHasValue(argc[0], useSchemeValue);
            break;
          case "logerror":
            if (argc.Length != 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LogErrorFunctionException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!(argc[0].GetTypeCode() == TypeCode.String || argc[0].GetTypeCode() == TypeCode.Object))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LogErrorFunctionFirstArgumentException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (!argc[1].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LogErrorFunctionSeverityNotConstantException"),
      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].GetTypeCode() != TypeCode.Int32)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LogErrorFunctionSeverityValueNotValidException"),
      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            int runtimeerrorSeverityLevel = argc[1].EvaluateInt32(null, null);
            if (runtimeerrorSeverityLevel < 0 || runtimeerrorSeverityLevel > 8)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_LogErrorFunctionSeverityValueNotValidException"),
      Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            result = new FunctionLogError(argc[0], runtimeerrorSeverityLevel);
            break;
          case "getassemblyversion":
            if (argc.Length > 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RdlEngine_Parser_GetAssemblyVersionFunctionException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (argc.Length == 0)
            {
              result = new FunctionGetAssemblyVersion(null);
            }
            else if (argc[0].GetTypeCode() == TypeCode.String || argc[0].GetTypeCode() == TypeCode.Object)
            {
              result = new FunctionGetAssemblyVersion(argc[0]);
            }
            else
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetAssemblyVersionFunctionFirstArgumentException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            break;

          case "getoutputunitsdata":
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetOutputUnitsData_Exception"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

            if (argc[0].GetTypeCode() != TypeCode.String || !argc[0].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetOutputUnitsData_ArgumentTypeError"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            string whatToReturn = argc[0].EvaluateString(null, null);
            if (!FunctionGetOutputUnitsData.CheckWhatToGetValue(whatToReturn))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetOutputUnitsData_ArgumentValueError"), whatToReturn,
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionGetOutputUnitsData(whatToReturn);
            break;

          case "applysuiteunits":
            if (argc.Length < 2 || argc.Length > 5)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            switch (argc[0].GetTypeCode())
            {
              case TypeCode.Int16:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.Single:
              case TypeCode.Double:
              case TypeCode.Decimal:
                break;
              default:
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (argc[1].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionSecondArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].IsConstant())
            {
              string tmp = argc[1].EvaluateString(null, null);
              if (!FunctionApplySuiteUnits.CheckExternalTypeName(tmp))
              {
                es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunction_ExternalTypeException"), tmp, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                throw new ParserException(es);
              }
            }
            if (argc.Length > 2)
            {
              if (argc[2].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionThirdArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              if (argc[2].IsConstant())
              {
                string tmp = argc[2].EvaluateString(null, null);
                if (!FunctionApplySuiteUnits.CheckDisplayModeName(tmp))
                {
                  es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunction_DisplayModeException"), tmp, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                  throw new ParserException(es);
                }
              }
              if (argc.Length > 3)
              {
                if (argc[3].GetTypeCode() != TypeCode.Boolean)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionFourthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                if (argc.Length > 4)
                {
                  if (argc[4].GetTypeCode() != TypeCode.String)
                    throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ApplySuiteUnitsFunctionFifthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                  result = new FunctionApplySuiteUnits(argc[0], argc[1], argc[2], argc[3], argc[4]);
                }
                else
                {
                  result = new FunctionApplySuiteUnits(argc[0], argc[1], argc[2], argc[3], new ConstantString(string.Empty));
                }
              }
              else
              {
                result = new FunctionApplySuiteUnits(argc[0], argc[1], argc[2], new ConstantBoolean(false), new ConstantString(string.Empty));
              }
            }
            else
            {
              result = new FunctionApplySuiteUnits(argc[0], argc[1], new ConstantString(string.Empty), new ConstantBoolean(false), new ConstantString(string.Empty));
            }
            ApplyUnitsUsed = true;
            break;
          case "suiteunitsstring":
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SuiteUnitsStringFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            switch (argc[0].GetTypeCode())
            {
              case TypeCode.Int16:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.Single:
              case TypeCode.Double:
              case TypeCode.Decimal:
                break;
              default:
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SuiteUnitsStringFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (argc[1].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SuiteUnitsStringFunctionSecondArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].IsConstant())
            {
              string tmp = argc[1].EvaluateString(null, null);
              if (!FunctionApplySuiteUnits.CheckExternalTypeName(tmp))
              {
                es = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SuiteUnitsStringFunction_ExternalTypeException"), tmp, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture));
                throw new ParserException(es);
              }
            }
            if (argc.Length > 2)
            {
              if (argc[2].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_SuiteUnitsStringFunctionThirdArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              result = new FunctionSuiteUnitsString(argc[0], argc[1], argc[2]);
            }
            else
            {
              result = new FunctionSuiteUnitsString(argc[0], argc[1], new ConstantString(""));
            }
            ApplyUnitsUsed = true;
            break;

          case "datediff":
            if (argc.Length < 3 || argc.Length > 5)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFirstArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].IsConstant() && !FunctionDateDiff.CheckDateInterval(argc[0].EvaluateString(null, null)))
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFirstArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (argc[1].GetTypeCode() != TypeCode.DateTime)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionSecondArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[2].GetTypeCode() != TypeCode.DateTime)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionThirdArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 3)
            {
              if (argc[3].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFourthArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              if (argc[3].IsConstant() && !FunctionDateDiff.CheckFirstDayOfWeek(argc[3].EvaluateString(null, null)))
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFourthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              if (argc.Length > 4)
              {
                if (argc[4].GetTypeCode() != TypeCode.String)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFifthArgumentTypeException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                if (argc[4].IsConstant() && !FunctionDateDiff.CheckFirstWeekOfYear(argc[4].EvaluateString(null, null)))
                {
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFifthArgumentException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                }
                result = new FunctionDateDiff(argc[0], argc[1], argc[2], argc[3], argc[4], _curToken.StartColumn);
              }
              else
              {
                result = new FunctionDateDiff(argc[0], argc[1], argc[2], argc[3], new ConstantString("Jan1"), _curToken.StartColumn);
              }
            }
            else
            {
              result = new FunctionDateDiff(argc[0], argc[1], argc[2], new ConstantString("Sunday"), new ConstantString("Jan1"), _curToken.StartColumn);
            }
            break;

          case "padl":
          case "padr":
            string fixedMethodName;
            bool isLeft = FunctionPad.GetFixedMethodName(method2, out fixedMethodName);
            if (argc.Length < 2 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_PadFunctionException"), fixedMethodName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_PadFunctionFirstArgumentTypeException"), fixedMethodName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[1].GetTypeCode() != TypeCode.Int32)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_PadFunctionSecondArgumentTypeException"), fixedMethodName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length > 2)
            {
              if (argc[2].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_PadFunctionThirdArgumentTypeException"), fixedMethodName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              result = new FunctionPad(argc[0], argc[1], argc[2], isLeft);
            }
            else
            {
              result = new FunctionPad(argc[0], argc[1], new ConstantString(" "), isLeft);
            }
            break;
          case "charttoken":
            Chart parentChart = _idLookup.DefaultAggregateScope as Chart;
            if (parentChart == null)
            {
              Matrix matrix = _idLookup.DefaultAggregateScope as Matrix;
              if (matrix != null)
                parentChart = matrix.ParentDataRegion as Chart;
            }
            if (parentChart == null)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChartTokenFunctionNoChartException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length != 1)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChartTokenFunctionNoNameException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String || !argc[0].IsConstant())
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChartTokenFunctionNotStringException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            string val = argc[0].EvaluateString(null, null);
            FunctionChartToken.Token tokenValue;
            if (!FunctionChartToken.TryParseToken(val, out tokenValue))
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ChartTokenFunctionBadStringException"), val,
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            result = new FunctionChartToken(parentChart, tokenValue);
            break;
          case "columnnumber":
            int indexArg = 0;
            if (argc.Length == 1)
            {
              if (!argc[0].IsConstant() || argc[0].GetTypeCode() != TypeCode.Int32)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColNumFunctionArgumentException"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              indexArg = argc[0].EvaluateInt32(null, null);
              if (indexArg < 0)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColNumFunctionArgumentException"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
            }
            else if (argc.Length > 1)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColNumFunctionTooManyArgsException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            int columnNumber;
            if (FunctionColumnNum.TryResolveColumn(this.ExpressionParent, indexArg, out columnNumber))
            {
              result = new FunctionColumnNum(columnNumber);
            }
            else
            {
              if (indexArg == 0)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColNumFunctionNoTableException"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              else
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColNumFunctionNoAncestorException"), indexArg, _curToken.StartColumn));
              }
            }
            break;
          case "columnkey":
            if (argc.Length < 1)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionMissingPropertyNameException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            else if (argc.Length > 2)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionTooManyArgsException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            if (!argc[0].IsConstant() || argc[0].GetTypeCode() != TypeCode.String)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionPropertyNameTypeException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            string propertyName = argc[0].EvaluateString(null, null);
            if (!DynamicColumnLookupKeys.IsValidPropertyName(propertyName))
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionBadPropertyNameException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            int offSet = 0;
            if (argc.Length == 2)
            {
              if (!argc[1].IsConstant() || argc[1].GetTypeCode() != TypeCode.Int32)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionOffsetException"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              offSet = argc[1].EvaluateInt32(null, null);
              if (offSet < 0)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionOffsetException"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
            }
            int columnNumberForLookupKey;
            if (FunctionColumnNum.TryResolveColumn(this.ExpressionParent, 0, out columnNumberForLookupKey))
            {
              if (offSet > 0 && offSet >= columnNumberForLookupKey)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionOffsetTooBigException"),
                    Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              result = new FunctionColumnKey(columnNumberForLookupKey, propertyName, offSet);
            }
            else
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_ColKeyFunctionNoTableException"),
                Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            }
            break;

          case "join":
            if (argc.Length < 1 || argc.Length > 2)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_JoinFunctionException"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc.Length == 1)
            {
              result = new FunctionJoin(argc[0]);
            }
            else if (argc.Length == 2)
            {
              result = new FunctionJoin(argc[0], argc[1]);
            }
            break;

          case "rsize":
            if (argc.Length < 1 || argc.Length > 3)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionExceptionFormat"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].GetTypeCode() != TypeCode.String)
              throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionFirstArgumentTypeExceptionFormat"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
            if (argc[0].IsConstant())
            {
              string arg1;
              if (!FunctionRSize.CheckSize(argc[0].EvaluateString(null, null), _expression, out arg1))
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionFirstArgumentExceptionFormat"), arg1,
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
            }
            if (argc.Length < 3)
            {
              bool isDynamic;
              _expression.GetRelativeDimension(out isDynamic);
              if (isDynamic)
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionCustomPropertyExceptionFormat"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
            }
            if (argc.Length > 1)
            {
              if (argc[1].GetTypeCode() != TypeCode.String)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionSecondArgumentTypeExceptionFormat"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              if (argc[1].IsConstant() && !FunctionRSize.CheckUnits(argc[1].EvaluateString(null, null)))
              {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionSecondArgumentExceptionFormat"),
                  Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
              }
              if (argc.Length > 2)
              {
                if (argc[2].GetTypeCode() != TypeCode.String)
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionThirdArgumentTypeExceptionFormat"),
                    Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                if (argc[2].IsConstant() && !FunctionRSize.CheckDimensionOverride(argc[2].EvaluateString(null, null)))
                {
                  throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionThirdArgumentExceptionFormat"),
                    Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
                }
                result = new FunctionRSize(_expression, argc[0], argc[1], argc[2], _curToken.StartColumn);
              }
              else
              {
                result = new FunctionRSize(_expression, argc[0], argc[1], null, _curToken.StartColumn);
              }
            }
            else
            {
              result = new FunctionRSize(_expression, argc[0], new ConstantString("pt"), null, _curToken.StartColumn);
            }
            break;
          default:
            result = ResolveMethodCall(method, argc);
            break;
        } //Matching '(' <ParamList> ')'
      }
      return true;
    }

    private static bool TryRetrieveAggregateFunction(string methodName, out AggregateFunctionDescriptor functionDescriptor)
    {
      string methodKey = methodName.ToUpper(CultureInfo.InvariantCulture);
      return _aggregateFuntions.TryGetValue(methodKey, out functionDescriptor);
    }

    private static bool IsAggregate(string method, bool isOnePart)
    {
      if (!isOnePart)
        return false;

      AggregateFunctionDescriptor functionDescriptor;
      return TryRetrieveAggregateFunction(method, out functionDescriptor);
    }

    private DataSetDefn DefineScopeDataSet(object scope)
    {
      DataSetDefn funcDataSet = null;
      if (scope == null)
      {
        funcDataSet = _idLookup.ScopeDataSet(null);
      }
      else
      {
        if (scope is CurrentScopeAccessor)
          scope = _idLookup.DefaultAggregateScope;
        funcDataSet = scope as DataSetDefn;
        if (funcDataSet == null)
        {
          DataRegion dr = scope as DataRegion;
          if (dr != null)
          {
            string dataSetName = dr.DataSetName;
            funcDataSet = _idLookup.ScopeDataSet(dataSetName);
          }
          else
          {
            Grouping group = scope as Grouping;
            if (group != null)
            {
              DataRegion dataRegion = group.DataRegionContainer;
              if (dataRegion != null)
              {
                string dataSetName = dataRegion.DataSetName;
                funcDataSet = _idLookup.ScopeDataSet(dataSetName);
              }
            }
          }
        }
      }
      return funcDataSet;
    }

    private void ResolveFields(string aggregateFunction, object scope, List<FunctionField> functionFields)
    {
      if (functionFields == null || functionFields.Count == 0)
        return;

      DataSetDefn funcDataSet = DefineScopeDataSet(scope);
      if (funcDataSet == null)
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_NoScopeException"), aggregateFunction));
      }

      foreach (FunctionField fld in functionFields)
      {
        Field field = funcDataSet.Fields == null ? null : funcDataSet.Fields[fld.Name];
        if (field == null)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DataSetFieldException"), fld.Name, funcDataSet.Name.Nm));
        }
        fld.Fld = field;
      }
    }

    private bool ValidateScope(ReportLink scope, string scopeName)
    {
      if (scope is DataSetDefn)
        return true;

      bool isValid = true;
      ReportLink defaultScope = _idLookup.DefaultAggregateScope as ReportLink;
      if (scope.Equals(defaultScope))
      { // Has the same data range; no need to validate
        return isValid;
      }
      else
      {
        isValid = false;
      }
      Grouping funcGroup = scope as Grouping;
      Grouping prevGroup = defaultScope as Grouping;
      if (funcGroup != null)
      {
        DataRegion funcTable = funcGroup.DataRegionContainer;
        DataRegion prevScope = null;
        bool checkOtherScope = false;
        if (prevGroup == null)
        {
          prevScope = defaultScope as DataRegion;
          checkOtherScope = true;
        }
        else
        {
          prevScope = prevGroup.DataRegionContainer;
          if (funcTable.Name.Nm == prevScope.Name.Nm)
          {
            Table t = funcTable as Table;
            if (t != null)
            {
              isValid = GetScopeParentIndex(t, funcGroup) < GetScopeParentIndex(t, prevGroup);
            }
            else
            {
              isValid = true;
            }
          }
          else
          {
            prevScope = prevScope.DataRegionContainer;
            checkOtherScope = true;
          }
        }
        if (checkOtherScope)
        {
          while (prevScope != null)
          {
            if (funcTable.Name.Nm == prevScope.Name.Nm)
            {
              isValid = true;
              break;
            }
            prevScope = prevScope.DataRegionContainer;
          }
        }
      }
      else if (scope is DataRegion)
      {
        ReportLink currentScope = _expressionParent;
        ReportLink funcParent = scope.ParentPageComponent;
        ReportLink curParent = currentScope.ParentPageComponent;
        Type tp1 = funcParent.GetType();
        Type tp2 = curParent.GetType();
        if (tp1 == tp2 || tp1 == typeof(Body))
        {
          Type tp = scope.GetType();
          bool ignoreParentTable = (tp == typeof(Chart) ||
                                      tp == typeof(Matrix));
          DataRegion parentTable = scope.DataRegionContainer;
          ReportLink curScopeParentTable = (parentTable == null) ?
                                              scope.ParentPageComponent.Parent :
                                              parentTable;
          while (currentScope != null)
          {
            if (currentScope.Equals(scope) ||
                (!ignoreParentTable && currentScope.Equals(curScopeParentTable)))
            {
              isValid = true;
              break;
            }
            currentScope = currentScope.Parent;
          }
        }
      }

      return isValid;
    }

    private static int GetScopeParentIndex(Table table, Grouping grouping)
    {
      TableGroup parentGrouping = grouping.Parent as TableGroup;
      if (parentGrouping != null)
      {
        return table.TableGroups.Items.IndexOf(parentGrouping);
      }
      else if (grouping.Parent is Details)
      {
        return int.MaxValue;
      }
      return -1;
    }

    private object ResolveAggrScope(IExpr[] args, int scopeArgumentPosition, out bool isSimple)
    {
      isSimple = true;
      object result;
      if (args.Length >= scopeArgumentPosition)
      {
        string scopeName = args[scopeArgumentPosition - 1].EvaluateString(null, null);
        if (scopeName == null)
          throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                  EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScope"),
                                                  args[scopeArgumentPosition - 1].GetType().Name));
        if (scopeName.ToLower(CultureInfo.InvariantCulture) == Parser._currentScopeAliasName)
        {
          if (this.IsParentFilter || this.IsParentSortBy)
          {
            _currentScopeAliasUsed = true;
            // We should pass the current instance of Expression to the CurrentScopeAccessor.
            // The Expression instance will be used to obtain current row number for each group instance.
            // (We need it when there are nested groups sharing the same data source row.)
            result = new CurrentScopeAccessor(this._expression);
            this.AddReferencedName(scopeName, ref _referencedScopeNames);
          }
          else
          {
            throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_CurrentScopeAliasInvalid"),
            scopeName, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
          }
        }
        else
        {
          result = _idLookup.LookupScope(scopeName);
          if (result == null)
          {
            Identifier id = args[scopeArgumentPosition-1] as Identifier;
            if (id == null || !id.IsNothing)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScope"),
                                                      scopeName));
            }
            result = _idLookup.NothingAggregateScope;
          }
          else
          {
            Grouping grouping = result as Grouping;
            if(grouping != null && !grouping.IsPopulated)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_InvalidScope"),
                                                      scopeName));
            }
            if (!ValidateScope(result as ReportLink, scopeName))
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                      EngineResourceHelper.GetResourceString("RDLEngine_Parser_ScopeReferenceException"),
                                                      scopeName));
            }
            this.AddReferencedName(scopeName, ref _referencedScopeNames);
          }
        }

        if (args.Length > scopeArgumentPosition)
        {
          IdentifierKey idKey = args[scopeArgumentPosition] as IdentifierKey;
          if (idKey == null)
          {
            throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                    EngineResourceHelper.GetResourceString("RDLEngine_Parser_IllegalScopeIdentifer"), Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));

          }
          if (idKey.Value == IdentifierKeyEnum.Recursive)
          {
            isSimple = false;
          }
        }
      }
      else
      {
        result = _idLookup.DefaultAggregateScope;
        if (result == null)
        { // Use query scope, when no scope in table or group
          result = _idLookup.ScopeDataSet(null);
        }
        this.ResolveDefaultScopeName(result);
      }

      return result;
    }

    void ResolveDefaultScopeName(object defaultScope)
    {
      string scopeName = null;
      switch (defaultScope)
      {
        case DataSetDefn dsd:
          if (dsd.Name != null) scopeName = dsd.Name.Nm;
          break;
        case DataRegion dr:
          if (dr.Name != null) scopeName = dr.Name.Nm;
          break;
        case Grouping g:
          if (g.Name != null) scopeName = g.Name.Nm;
          break;
        default:
          return;
      }
      this.AddReferencedName(scopeName, ref _referencedScopeNames);
    }

    private IExpr ResolveParametersMethod(string parameterName, string parameterFunction, IExpr[] args)
    {
      ReportParameter paramDef = _idLookup.LookupParameter(parameterName);
      if (paramDef == null)
        throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportParameterException"), parameterName));

      paramDef.IsReferenced = true;
      string methodName;
      int index1 = parameterFunction == null ? -1 : parameterFunction.IndexOf('.');
      if (index1 > 0)
      {
        methodName = parameterFunction.Substring(index1 + 1);
        parameterFunction = parameterFunction.Substring(0, index1);
      }
      else
        methodName = null;

      FunctionReportParameter result;
      if (parameterFunction == null || parameterFunction == "Value")
      {
        result = new FunctionReportParameter(paramDef);
      }
      else if (parameterFunction == "Label")
      {
        result = new FunctionReportParameterLabel(paramDef);
      }
      else if (parameterFunction == "Prompt")
      {
        result = new FunctionReportParameterPrompt(paramDef);
      }
      else
      {
        throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                EngineResourceHelper.GetResourceString("RDLEngine_Parser_ParameterException"), parameterName));
      }
      result.SetParameterMethod(methodName, args);

      return result;
    }

    private IExpr ResolveSettingsMethod(ReportSettingDefinition settingDefinition, string settingName, string settingsFunction, IExpr[] args, bool isSharedSetting)
    {
      if (settingDefinition == null)
      {
        string errorKey = isSharedSetting ? "RDLEngine_Parser_SharedSettingNotFound" : "RDLEngine_Parser_ReportSettingNotFound";
        throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(errorKey), settingName));
      }
      string methodName;
      int index1 = settingsFunction == null ? -1 : settingsFunction.IndexOf('.');
      if (index1 > 0)
      {
        methodName = settingsFunction.Substring(index1 + 1);
        settingsFunction = settingsFunction.Substring(0, index1);
      }
      else
      {
        methodName = null;
      }

      FunctionReportSetting.WhatToReturn whatToReturn;
      IExpr key = null;
      if (settingsFunction != null)
      {
        switch (settingsFunction)
        {
          case "Value":
            whatToReturn = FunctionReportSetting.WhatToReturn.Value;
            break;
          case "DisplayValue":
            whatToReturn = FunctionReportSetting.WhatToReturn.DiaplayValue;
            break;
          case "Prompt":
            whatToReturn = FunctionReportSetting.WhatToReturn.Prompt;
            break;
          case "Lookup":
            whatToReturn = FunctionReportSetting.WhatToReturn.Lookup;
            if (args == null || args.Length == 0)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                  EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportSettingLookup_MissingArgumentException"), settingName));
            }
            else if (args.Length > 1)
            {
              throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                  EngineResourceHelper.GetResourceString("RDLEngine_Parser_ReportSettingLookup_MultiArgumentsException"), settingName));
            }
            key = args[0];
            break;
          default:
            string errorKey = isSharedSetting ? "RDLEngine_Parser_SharedSettingException" : "RDLEngine_Parser_ReportSettingException";
            throw new ParserException(string.Format(CultureInfo.InvariantCulture,
                                                EngineResourceHelper.GetResourceString(errorKey), settingName));
        }
      }
      else
      {
        whatToReturn = FunctionReportSetting.WhatToReturn.Value;
      }

      settingDefinition.MarkAsReferenced();
      FunctionReportSetting result = new FunctionReportSetting(settingDefinition, whatToReturn, key);
      if (whatToReturn == FunctionReportSetting.WhatToReturn.Value)
      {
        if (!string.IsNullOrEmpty(methodName) || args != null)
        {
          // If methodName is not empty, we assume that single value setting contains non-overridable member.
          result.SetMultivalueMethod(methodName, args);
        }
      }
      return result;
    }

    private IExpr ResolveMethodCall(string methodName, IExpr[] args)
    {
      string className;
      string functionName;
      int index1 = methodName.LastIndexOf('.');
      if (index1 > 0)
      {
        className = methodName.Substring(0, index1);
        functionName = methodName.Substring(index1 + 1);
      }
      else
      {
        className = string.Empty;
        functionName = methodName;
      }

      #region Resolve types of arguments

      Type[] argTypes = new Type[args.Length];
      for (int i = 0; i < args.Length; i++)
      {
        Type type = null;
        FunctionField fret = args[i] as FunctionField;
        if (fret != null)
        {
          try
          {
            type = Type.GetType(fret.Fld.TypeName);
          }
          catch
          {
            // Do not throw an exception!
            // ... when we can not find the data type we still can check for the report-engine method !
          }
        }

        if (type == null)
        {
          type = XmlUtil.GetTypeFromTypeCode(args[i].GetTypeCode());
        }

        argTypes[i] = type;
      }

      #endregion

      Type methodType1 = null;
      bool isMethodCode = false;
      MethodInfo methodInfo0 = null;

      #region Check for Code-Method

      if (string.IsNullOrEmpty(className) || className.ToUpperInvariant() == "CODE")
      {
        methodType1 = _idLookup.CodeClassType;
        if (methodType1 != null)
        {
          methodInfo0 = methodType1.GetMethod(functionName);
          if (methodInfo0 == null)
          {
            // Fallback: Has no custom method with the given name
            methodType1 = null;
          }
          else
          {
            isMethodCode = true;
          }
        }
        if (!string.IsNullOrEmpty(className) && !isMethodCode)
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_CodeMethodException"), functionName));
        }
      }

      #endregion

      #region Check for Instances

      ReportClass instanceInst = null;
      if (methodType1 == null)
      {
        instanceInst = _idLookup.LookupInstance(className);
        if (instanceInst == null)
        {
          methodType1 = _idLookup.LookupType(className);
        }
        else
        {
          methodType1 = _idLookup.LookupType(instanceInst.ClassName);
        }
      }

      #endregion

      #region Check for hard-coded classes

      string methodClass = null;
      bool isCustomCode = false;
      if (methodType1 == null)
      {
        switch (className)
        {
          case "Math":
            methodClass = "System.Math";
            break;
          case "String":
            methodClass = "System.String";
            break;
          case "Convert":
            methodClass = "System.Convert";
            break;
          case "Financial":
            methodClass = typeof(Financial).FullName;
            break;
          default:
            isCustomCode = true;
            methodClass = typeof(VBFunctions).FullName;
            break;
        }
        if (methodClass != null)
        {
          methodType1 = Type.GetType(methodClass, false, true);
        }
      }

      #endregion

      if (methodType1 == null)
      {
        string message;
        if (className == null || className.Length == 0)
        {
          message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionNotKnown"), functionName);
        }
        else
        {
          message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ClassNotFound"), className);
        }
        throw new ParserException(message);
      }

      IExpr result = null;
      MethodInfo methodInfo;
      if (isMethodCode)
      {
        methodInfo = methodInfo0;
      }
      else
      {
        methodInfo = XmlUtil.GetMethod(methodType1, functionName, argTypes);
      }
      if (methodInfo == null)
      {
        string message;
        if (isCustomCode && instanceInst == null && !string.IsNullOrEmpty(className))
        {
          message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ClassNotFound"), instanceInst == null ? className : instanceInst.ClassName);
        } 
        else
        try
        {
          MethodInfo ignoreArgumentsMethodInfo = methodType1.GetMethod(functionName);
          if (ignoreArgumentsMethodInfo == null)
          {
            if (className == null || className.Length == 0)
            {
              message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionNotKnown"), functionName);
            }
            else
            {
              message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_MethodNotFound"), functionName, className);
            }
          }
          else
          {
            message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_MethodInvalidArguments"), functionName, ignoreArgumentsMethodInfo.ToString());
          }
        }
        catch (AmbiguousMatchException)
        {
          // This happens to calls to "int32.ToString('format')" because it overloads both "ToString()" and "ToString(string)"
          // We have to list all overloaded members...
          StringBuilder sb = new StringBuilder();
          foreach (MethodInfo item in methodType1.GetMethods()) {
            if (item.Name == functionName)
            {
              sb.AppendLine();
              sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", item.ToString()));
            }
          }
          message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_MethodInvalidArguments"), functionName, sb);
        }
        throw new ParserException(message);
      }
      Type retType = methodInfo.ReturnType;
      if (Nullable.GetUnderlyingType(retType) != null)
      {
        retType = Nullable.GetUnderlyingType(retType);
      }
      TypeCode tc = Type.GetTypeCode(retType);
      if (isMethodCode)
      {
        result = new FunctionCode(functionName, args, tc);
      }
      else if (methodClass != null)
      {
        result = new FunctionSystem(methodClass, functionName, args, tc);
      }
      else
      {
        if (instanceInst == null)
        {
          result = new FunctionCustomStatic(_idLookup.CodeModules, className, functionName, args, tc);
        }
        else
        {
          result = new FunctionCustomInstance(instanceInst, functionName, args, tc);
        }
      }

      return result;
    }

    private void MatchCollectionFunctionProperty(string errorMessageResourceKey)
    {
      if (_curToken.Type == TokenTypes.DOT)
      {
        _curToken = _tokens.Extract();
        if (_curToken.Type == TokenTypes.IDENTIFIER && _curToken.Value.ToLowerInvariant() == "value")
        {
          _curToken = _tokens.Extract();
        }
        else
        {
          throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(errorMessageResourceKey),
              _curToken.Value, Convert.ToString(_curToken.StartColumn, CultureInfo.InvariantCulture)));
        }
      }
    }

    private static void IndexAggregateFunction(string functionName, int scopeParamIndex)
    {
      AggregateFunctionDescriptor fi = new AggregateFunctionDescriptor(functionName, scopeParamIndex);
      _aggregateFuntions.Add(fi.MethodName, fi);
    }

    private void RecordNamedValueReference(IExpr expr, bool isSchemeValue)
    {
      // Any reference that is not constant is taken as-is.
      Identifier id = expr as Identifier;
      if ((id != null && !id.IsNothing) || expr.IsConstant())
      {
        // Names that evaluate to a zero-length string are not tracked,
        //  since they never map to a real named value.
        if (isSchemeValue)
        {
          this.AddReferencedName(expr.EvaluateString(null, null), ref _referencedSchemeNamedValues);
        }
        else
        {
          this.AddReferencedName(expr.EvaluateString(null, null), ref _referencedNamedValues);
        }
      }
    }

    private void AddReferencedName(string name, ref HashSet<string> nameCollection)
    {
      if (!string.IsNullOrEmpty(name))
      {
        if (nameCollection == null)
          nameCollection = new HashSet<string>();
        nameCollection.Add(name);
      }
    }

    private bool TryResolveOverrideScopeField(string fieldName, object scope, bool needsCurrentRow, out Field field)
    {
      field = null;
      if (scope == null)
        return false;

      DataSetDefn d;
      if (this.TryResolveScopeDataSet(scope, out d))
      {
        if (d.Fields != null)
        {
          field = d.Fields[fieldName];
        }
      }
      return (field != null);
    }

    private bool TryResolveScopeDataSet(object scope, out DataSetDefn dataSet)
    {
      dataSet = null;
      if (scope is CurrentScopeAccessor)
        scope = _idLookup.DefaultAggregateScope;

      switch (scope)
      {
        case DataSetDefn dsd: dataSet = dsd; break;
        case DataRegion dr: dataSet = _idLookup.ScopeDataSet(dr.DataSetName); break;
        case Grouping grp:
          if (grp.DataRegionContainer != null) dataSet = _idLookup.ScopeDataSet(grp.DataRegionContainer.DataSetName);
          break;
        default: break;
      }

      return (dataSet != null);
    }

    /// <summary>
    /// Splits an identifier such as "A.B!C" into its parts at '.' and '!'.
    /// </summary>
    private static bool TryCrackIdentifier(string id, out List<string> parts)
    {
      StringBuilder bld = new StringBuilder();
      parts = new List<string>(4);
      foreach (char ch in id)
      {
        if (ch == '.' || ch == '!')
        {
          if (bld.Length == 0)
            return false; // Error: two dots or things like that...

          parts.Add(bld.ToString());
          bld.Clear();
        }
        else if (ch == '_' || char.IsLetterOrDigit(ch))
        {
          bld.Append(ch);
        }
        else
        {
          return false; // Error: undefined character
        }
      }
      if (bld.Length > 0)
      {
        parts.Add(bld.ToString());
        return true;
      }
      else
      {
        return false; // Error: one dot too many ...
      }
    }
  }

}
