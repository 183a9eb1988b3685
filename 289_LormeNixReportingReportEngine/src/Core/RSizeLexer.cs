/*
 * Splits size strings into typed tokens using a table-driven finite automaton built once in the
 * static constructor. Character patterns are expanded into sets of characters by testing every
 * UTF-16 code unit against them, and each state then gets a dictionary from character to next
 * state. A separate table marks which states can end a token and with what type. Tokenising
 * repeatedly takes the longest matching prefix, drops whitespace tokens, and stops after an EOF
 * token once the input is empty.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.ReportEngine.Core
{
    internal class RSizeLexer
    {
        /// <summary>
        /// Text given to the EOF token once the input has been fully consumed.
        /// </summary>
        private const string _endOfFileSymbol = "$";

        /// <summary>
        /// State numbers key both _transitionTable and _reducingStates. Every state listed here
        /// except the start state and the decimal-point state appears in _reducingStates, so
        /// reaching any other state records a possible token end.
        /// </summary>
        private const int _startStateNumber = 0;
        private const int _atSymbolAcceptStateNumber = 1;
        private const int _lParenAcceptStateNumber = 2;
        private const int _rParenAcceptStateNumber = 3;
        private const int _divideAcceptStateNumber = 4;
        private const int _plusAcceptStateNumber = 5;
        private const int _minusAcceptStateNumber = 6;
        private const int _starAcceptStateNumber = 7;
        /// <summary>
        /// States 8 to 11 follow a lone i, c, m or p that could start a unit name; they reduce to
        /// UnknownUnit, so 'p' on its own is a valid token of unknown unit.
        /// </summary>
        private const int _iCharacterFoundStateNumber = 8;
        private const int _cCharacterFoundStateNumber = 9;
        private const int _mCharacterFoundStateNumber = 10;
        private const int _pCharacterFoundStateNumber = 11;
        private const int _percentAcceptStateNumber = 12;
        private const int _integerAcceptStateNumber = 13;
        private const int _decimalPointFoundStateNumber = 14;
        private const int _integerAndPointAcceptStateNumber = 15;
        private const int _unknownUnitAcceptStateNumber = 16;
        private const int _whitespaceAcceptStateNumber = 17;
        private const int _inchesAcceptStateNumber = 18;
        private const int _centimetresAcceptStateNumber = 19;
        private const int _millimetresAcceptStateNumber = 20;
        private const int _pointsAcceptStateNumber = 21;
        private const int _picasAcceptStateNumber = 22;
        private const int _percentWidthAcceptStateNumber = 23;
        private const int _percentHeightAcceptStateNumber = 24;
        private const int _floatAcceptStateNumber = 25;
        private const int _percentPageAcceptStateNumber = 26;
        private const int _percentPageWidthAcceptStateNumber = 27;
        private const int _percentPageHeightAcceptStateNumber = 28;

        /// <summary>
        /// Each pattern is a regular expression for a single character; CalculateMatchSets matches
        /// them case-insensitively, so 'IN' lexes the same as 'in'.
        /// </summary>
        private const string _atSymbolPattern = "@";
        private const string _lParenPattern = @"\(";
        private const string _rParenPattern = @"\)";
        private const string _dividePattern = "/";
        private const string _plusPattern = @"\+";
        private const string _minusPattern = "-";
        private const string _starPattern = @"\*";
        private const string _decimalPointPattern = @"\.";
        private const string _percentPattern = "%";
        private const string _cCharPattern = "c";
        private const string _hCharPattern = "h";
        private const string _iCharPattern = "i";
        private const string _mCharPattern = "m";
        private const string _nCharPattern = "n";
        private const string _pCharPattern = "p";
        private const string _tCharPattern = "t";
        private const string _wCharPattern = "w";
        private const string _intFirstCharPattern = "[0-9]";
        /// <summary>
        /// The comma is accepted after the first digit, so '1,000' lexes as a single Number token.
        /// </summary>
        private const string _intSubsequentCharPattern = @"[0-9,]";
        /// <summary>
        /// Same text as _intFirstCharPattern, and only that string is in the match-set list.
        /// Lookups through this constant rely on the two being equal; otherwise
        /// CalculateStateTransitions throws KeyNotFoundException.
        /// </summary>
        private const string _decimalPlacesCharPattern = @"[0-9]";
        private const string _whitespacePattern = @"\s";
        private const string _unknownUnitCharPattern = "[a-z%]";
        /// <summary>
        /// The unknown-unit variants leave out the letters that have their own transition from the
        /// same state; for example, after 'i' every letter or % other than n leads to the
        /// unknown-unit state.
        /// </summary>
        private const string _unknownUnitWhere1stCharNot_C_I_M_Or_P_Pattern = "[abd-hj-lnoq-z]";
        private const string _unknownUnitWhere2ndCharNot_N_Pattern = "[a-mo-z%]";
        private const string _unknownUnitWhere2ndCharNot_M_Pattern = "[a-ln-z%]";
        private const string _unknownUnitWhere2ndCharNot_C_Or_T_Pattern = "[abd-su-z%]";
        private const string _unknownUnitWhere2ndCharNot_H_Or_P_Or_W_Pattern = "[a-gi-oq-vx-z%]";
        private const string _unknownUnitWhere3rdCharNot_H_Or_W_Pattern = "[a-gi-vx-z%]";

        /// <summary>
        /// Pairs a pattern, used as a key into the match sets, with the state reached on any
        /// character that pattern matches.
        /// </summary>
        private class Link
        {
            private readonly string _pattern;
            private readonly int _nextState;

            internal Link(string pattern, int nextState)
            {
                _pattern = pattern;
                _nextState = nextState;
            }

            internal string Pattern
            {
                get { return _pattern; }
            }

            internal int NextState
            {
                get { return _nextState; }
            }
        }

        /// <summary>
        /// Maps each state to the characters it accepts and the state each character leads to; a
        /// missing state or character ends the token.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<char, int>> _transitionTable;
        /// <summary>
        /// Reaching one of these states marks a possible token end of the given type; the longest
        /// such prefix wins.
        /// </summary>
        private static readonly Dictionary<int, RSizeTokenType> _reducingStates;

        private static RSizeLexer _instance;

        private RSizeLexer()
        {
        }

        static RSizeLexer()
        {
            _transitionTable = new Dictionary<int, Dictionary<char, int>>();
            _reducingStates = new Dictionary<int, RSizeTokenType>();

            // Every pattern used in a Link below must appear here, because
            // CalculateStateTransitions looks links up in this dictionary by pattern text.
            var matchSets = CalculateMatchSets(new[] { _atSymbolPattern,
                                                       _lParenPattern,
                                                       _rParenPattern,
                                                       _dividePattern,
                                                       _plusPattern,
                                                       _minusPattern,
                                                       _starPattern,
                                                       _decimalPointPattern,
                                                       _percentPattern,
                                                       _cCharPattern,
                                                       _hCharPattern,
                                                       _iCharPattern,
                                                       _mCharPattern,
                                                       _nCharPattern,
                                                       _pCharPattern,
                                                       _tCharPattern,
                                                       _wCharPattern,
                                                       _intFirstCharPattern,
                                                       _intSubsequentCharPattern,
                                                       _unknownUnitCharPattern,
                                                       _unknownUnitWhere2ndCharNot_C_Or_T_Pattern,
                                                       _unknownUnitWhere2ndCharNot_M_Pattern,
                                                       _unknownUnitWhere2ndCharNot_N_Pattern,
                                                       _unknownUnitWhere2ndCharNot_H_Or_P_Or_W_Pattern,
                                                       _unknownUnitWhere3rdCharNot_H_Or_W_Pattern,
                                                       _unknownUnitWhere1stCharNot_C_I_M_Or_P_Pattern,
                                                       _whitespacePattern
            });

            // Shared tables. After a decimal point, only decimal digits continue (into state 25);
            // after a unit, only letters or % continue (into the unknown-unit state).
            var integerTransitions = CalculateStateTransitions(matchSets, new Link(_decimalPlacesCharPattern, _floatAcceptStateNumber));
            var unknownTransitions = CalculateStateTransitions(matchSets, new Link(_unknownUnitCharPattern, _unknownUnitAcceptStateNumber));

            _transitionTable.Add(_startStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_atSymbolPattern, _atSymbolAcceptStateNumber),
                    new Link(_lParenPattern, _lParenAcceptStateNumber),
                    new Link(_rParenPattern, _rParenAcceptStateNumber),
                    new Link(_dividePattern, _divideAcceptStateNumber),
                    new Link(_plusPattern, _plusAcceptStateNumber),
                    new Link(_minusPattern, _minusAcceptStateNumber),
                    new Link(_starPattern, _starAcceptStateNumber),
                    new Link(_iCharPattern, _iCharacterFoundStateNumber),
                    new Link(_cCharPattern, _cCharacterFoundStateNumber),
                    new Link(_mCharPattern, _mCharacterFoundStateNumber),
                    new Link(_pCharPattern, _pCharacterFoundStateNumber),
                    new Link(_percentPattern, _percentAcceptStateNumber),
                    new Link(_intFirstCharPattern, _integerAcceptStateNumber),
                    new Link(_decimalPointPattern, _decimalPointFoundStateNumber),
                    new Link(_unknownUnitWhere1stCharNot_C_I_M_Or_P_Pattern, _unknownUnitAcceptStateNumber),
                    new Link(_whitespacePattern, _whitespaceAcceptStateNumber)));

            // A star followed by letters or % continues into the unknown-unit state, so '*px'
            // lexes as one UnknownUnit token rather than Star followed by a unit.
            _transitionTable.Add(_starAcceptStateNumber, unknownTransitions);

            _transitionTable.Add(_iCharacterFoundStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_nCharPattern, _inchesAcceptStateNumber),
                    new Link(_unknownUnitWhere2ndCharNot_N_Pattern, _unknownUnitAcceptStateNumber)));

            _transitionTable.Add(_cCharacterFoundStateNumber,
                CalculateStateTransitions(matchSets,
                   new Link(_mCharPattern, _centimetresAcceptStateNumber),
                   new Link(_unknownUnitWhere2ndCharNot_M_Pattern, _unknownUnitAcceptStateNumber)));

            _transitionTable.Add(_mCharacterFoundStateNumber,
                CalculateStateTransitions(matchSets,
                   new Link(_mCharPattern, _millimetresAcceptStateNumber),
                   new Link(_unknownUnitWhere2ndCharNot_M_Pattern, _unknownUnitAcceptStateNumber)));

            // After 'p', 't' gives Points and 'c' gives Picas; any other letter or % goes to the
            // unknown-unit state.
            _transitionTable.Add(_pCharacterFoundStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_tCharPattern, _pointsAcceptStateNumber),
                    new Link(_cCharPattern, _picasAcceptStateNumber),
                    new Link(_unknownUnitWhere2ndCharNot_C_Or_T_Pattern, _unknownUnitAcceptStateNumber)));

            // '%' alone is Percent; a following w, h or p gives PercentWidth, PercentHeight or
            // PercentPage, and the p form can be extended further below.
            _transitionTable.Add(_percentAcceptStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_wCharPattern, _percentWidthAcceptStateNumber),
                    new Link(_hCharPattern, _percentHeightAcceptStateNumber),
                    new Link(_unknownUnitWhere2ndCharNot_H_Or_P_Or_W_Pattern, _unknownUnitAcceptStateNumber),
                    new Link(_pCharPattern, _percentPageAcceptStateNumber)));

            // Digits and commas loop in state 13. A point moves to state 15, which still reduces
            // to Number, so '12.' is a complete number token.
            _transitionTable.Add(_integerAcceptStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_intSubsequentCharPattern, _integerAcceptStateNumber),
                    new Link(_decimalPointPattern, _integerAndPointAcceptStateNumber)));

            // The decimal-point state does not reduce, so '.5' becomes a Number only once a digit
            // follows, and a lone '.' yields no token.
            _transitionTable.Add(_decimalPointFoundStateNumber, integerTransitions);
            _transitionTable.Add(_integerAndPointAcceptStateNumber, integerTransitions);
            _transitionTable.Add(_unknownUnitAcceptStateNumber, unknownTransitions);

            _transitionTable.Add(_whitespaceAcceptStateNumber, CalculateStateTransitions(matchSets, new Link(_whitespacePattern, _whitespaceAcceptStateNumber)));

            // After a recognised unit, further letters turn it into an unknown unit, e.g. 'inx'
            // lexes as one UnknownUnit token.
            _transitionTable.Add(_inchesAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_centimetresAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_millimetresAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_pointsAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_picasAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_percentWidthAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_percentHeightAcceptStateNumber, unknownTransitions);
            // Further digits stay in state 25, but a second point has no transition and ends the
            // number, so '1.2.3' lexes '1.2' first and then '.3'.
            _transitionTable.Add(_floatAcceptStateNumber, integerTransitions);

            _transitionTable.Add(_percentPageAcceptStateNumber,
                CalculateStateTransitions(matchSets,
                    new Link(_wCharPattern, _percentPageWidthAcceptStateNumber),
                    new Link(_hCharPattern, _percentPageHeightAcceptStateNumber),
                    new Link(_unknownUnitWhere3rdCharNot_H_Or_W_Pattern, _unknownUnitAcceptStateNumber)));

            _transitionTable.Add(_percentPageWidthAcceptStateNumber, unknownTransitions);
            _transitionTable.Add(_percentPageHeightAcceptStateNumber, unknownTransitions);

            _reducingStates.Add(_atSymbolAcceptStateNumber, RSizeTokenType.AtSymbol);
            _reducingStates.Add(_lParenAcceptStateNumber, RSizeTokenType.LParen);
            _reducingStates.Add(_rParenAcceptStateNumber, RSizeTokenType.RParen);
            _reducingStates.Add(_divideAcceptStateNumber, RSizeTokenType.Divide);
            _reducingStates.Add(_plusAcceptStateNumber, RSizeTokenType.Plus);
            _reducingStates.Add(_minusAcceptStateNumber, RSizeTokenType.Minus);
            _reducingStates.Add(_starAcceptStateNumber, RSizeTokenType.Star);
            _reducingStates.Add(_iCharacterFoundStateNumber, RSizeTokenType.UnknownUnit);
            _reducingStates.Add(_cCharacterFoundStateNumber, RSizeTokenType.UnknownUnit);
            _reducingStates.Add(_mCharacterFoundStateNumber, RSizeTokenType.UnknownUnit);
            _reducingStates.Add(_pCharacterFoundStateNumber, RSizeTokenType.UnknownUnit);
            _reducingStates.Add(_percentAcceptStateNumber, RSizeTokenType.Percent);
            _reducingStates.Add(_integerAcceptStateNumber, RSizeTokenType.Number);
            _reducingStates.Add(_integerAndPointAcceptStateNumber, RSizeTokenType.Number);
            _reducingStates.Add(_unknownUnitAcceptStateNumber, RSizeTokenType.UnknownUnit);
            _reducingStates.Add(_whitespaceAcceptStateNumber, RSizeTokenType.Whitespace);
            _reducingStates.Add(_inchesAcceptStateNumber, RSizeTokenType.Inches);
            _reducingStates.Add(_centimetresAcceptStateNumber, RSizeTokenType.Centimetres);
            _reducingStates.Add(_millimetresAcceptStateNumber, RSizeTokenType.Millimetres);
            _reducingStates.Add(_pointsAcceptStateNumber, RSizeTokenType.Points);
            _reducingStates.Add(_picasAcceptStateNumber, RSizeTokenType.Picas);
            _reducingStates.Add(_percentWidthAcceptStateNumber, RSizeTokenType.PercentWidth);
            _reducingStates.Add(_percentHeightAcceptStateNumber, RSizeTokenType.PercentHeight);
            _reducingStates.Add(_floatAcceptStateNumber, RSizeTokenType.Number);
            _reducingStates.Add(_percentPageAcceptStateNumber, RSizeTokenType.PercentPage);
            _reducingStates.Add(_percentPageWidthAcceptStateNumber, RSizeTokenType.PercentPageWidth);
            _reducingStates.Add(_percentPageHeightAcceptStateNumber, RSizeTokenType.PercentPageHeight);
        }

        /// <summary>
        /// Created lazily on first access; the instance holds no state of its own, since every
        /// table is static.
        /// </summary>
        internal static RSizeLexer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RSizeLexer();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Whitespace tokens are dropped and the final EOF token is kept, so a successful list
        /// always ends with EOF. On a character that starts no token the method returns false, and
        /// the list holds only the tokens read so far.
        /// </summary>
        internal bool TryTokenise(string input, out List<RSizeToken> tokens)
        {
            RSizeToken temp;
            tokens = new List<RSizeToken>();
            do
            {
                if (!TryGetNextToken(ref input, out temp))
                {
                    return false;
                }
                if (temp.TokenType != RSizeTokenType.Whitespace)
                {
                    tokens.Add(temp);
                }
            } while (temp.TokenType != RSizeTokenType.EOF);
            return true;
        }

        /// <summary>
        /// Longest match: the loop walks through states until no transition exists, remembering the
        /// last length at which a reducing state was reached, and the token is cut there. Example:
        /// '12.5in' reaches Number at lengths 1, 2, 3 and 4, then 'i' has no transition from state
        /// 25, so the token is '12.5' and 'in' is left in the input.
        /// </summary>
        internal bool TryGetNextToken(ref string input, out RSizeToken token)
        {
            int state = _startStateNumber;
            RSizeTokenType? tokenType = null;
            var tokenLength = 0;
            var nextState = 0;

            for (var i=0; i<input.Length; i++)
            {
                nextState = GetNextState(state, input[i]);
                if (nextState == -1)
                {
                    break;
                }
                if (_reducingStates.TryGetValue(nextState, out var newToken))
                {
                    tokenType = newToken;
                    tokenLength = i + 1;
                }
                state = nextState;
            }
            // The input is shortened past the token through the ref parameter, which is how
            // successive calls move forward.
            if (tokenType.HasValue)
            {
                token = new RSizeToken(tokenType.Value, input.Substring(0, tokenLength));
                input = input.Substring(tokenLength);
                return true;
            }

            // EOF is returned only when nothing remains. A non-empty remainder whose first
            // character starts no token, such as '#' or a lone '.', returns false with a null
            // token.
            if (string.IsNullOrEmpty(input))
            {
                token = new RSizeToken(RSizeTokenType.EOF, _endOfFileSymbol);
                return true;
            }

            token = null;
            return false;
        }

        /// <summary>
        /// Skips whitespace tokens and returns the first other token, which is EOF at the end of
        /// the input; false means a token could not be read.
        /// </summary>
        public bool TryGetNonWhitespaceToken(ref string input, out RSizeToken token)
        {
            token = null;
            while (TryGetNextToken(ref input, out token)
                && token.TokenType == RSizeTokenType.Whitespace)
            { }
            return token != null;
        }

        private int GetNextState(int state, char character)
        {
            // -1 marks a dead end. The states reached after @, parentheses, /, + and - have no
            // table entry at all, so they always end the token after one character.
            if (_transitionTable.TryGetValue(state, out var dict) && dict.TryGetValue(character, out var result))
            {
                return result;
            }
            return -1;
        }

        /// <summary>
        /// Called once from the static constructor. Each of the 65536 UTF-16 code units is first
        /// tested against the union of all patterns, and only the matching ones are then tested
        /// against each pattern individually, giving the set of characters every pattern accepts.
        /// </summary>
        private static Dictionary<string, HashSet<char>> CalculateMatchSets(string[] patterns)
        {
            // IgnoreCase makes letter patterns include their upper-case forms, which is how unit
            // names become case-insensitive.
            const RegexOptions regexOptions = RegexOptions.IgnoreCase;
            Regex unionRegex = new Regex(string.Join("|", patterns), regexOptions);
            List<Regex> regexes = new List<Regex>();
            for (int i = 0; i < patterns.Length; i++)
            {
                regexes.Add(new Regex(patterns[i], regexOptions));
            }
            var result = new Dictionary<string, HashSet<char>>();
            foreach (var pattern in patterns)
            {
                result[pattern] = new HashSet<char>();
            }

            char character = (char)0;
            do
            {
                var characterString = character.ToString();
                if (unionRegex.IsMatch(characterString))
                {
                    for (int i = 0; i < regexes.Count; i++)
                    {
                        if (regexes[i].IsMatch(characterString))
                        {
                            result[patterns[i]].Add(character);
                        }
                    }
                }
                // The char counter wraps from 0xFFFF back to 0, which ends the loop after every
                // code unit has been tried exactly once.
                character = (char)((ushort)character + 1);
            } while ((ushort)character != 0);

            return result;
        }

        /// <summary>
        /// Each character goes to the first link whose pattern matches it. Later links cannot
        /// overwrite it because the consumed set rejects repeats, which also keeps Dictionary.Add
        /// from throwing on a duplicate key.
        /// </summary>
        private static Dictionary<char, int> CalculateStateTransitions(Dictionary<string, HashSet<char>> matchSets, params Link[] transitions)
        {
            var result = new Dictionary<char, int>();
            var consumed = new HashSet<char>();
            foreach (var link in transitions)
            {
                foreach (var character in matchSets[link.Pattern])
                {
                    if (consumed.Add(character))
                    {
                        result.Add(character, link.NextState);
                    }
                }
            }
            return result;
        }
    }
}
