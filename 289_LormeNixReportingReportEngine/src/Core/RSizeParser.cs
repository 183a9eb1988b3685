using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>Singleton class to parse an RSizeExpression from a string.</summary>
    internal class RSizeParser
    {
        #region Constructors

        /// <summary> Static constructor that initializes the RSizeParser's context free grammar.</summary>
        static RSizeParser()
        {
            // The whole grammar, both tables and the state count are built here once per process;
            // a grammar that SLR(1) cannot handle makes AddAction throw, so the type fails to
            // initialise and every later use of RSizeParser throws TypeInitializationException.
            _stateCount = 0;

            // Constructor builds context free grammar with regards to the definition of the grammar.
            List<Production> productions = new List<Production>();
            // Production 0 must stay first: BuildLR0StateMachine seeds state 0 from
            // _productions[0], and accept is only recognised for a CompleteSentence item followed
            // by EOF.
            productions.Add(new Production(RSizeStructureType.CompleteSentence, RSizeStructureType.Sentence, RSizeTokenType.EOF));
            // Arithmetic is only allowed after a leading '@'; without it a sentence is a single
            // size, a negated size or a column width, so "1in+2cm" is rejected while "@1in+2cm" is
            // accepted.
            productions.Add(new Production(RSizeStructureType.Sentence, RSizeTokenType.AtSymbol, RSizeStructureType.Expression));
            productions.Add(new Production(RSizeStructureType.Sentence, RSizeStructureType.RSize));
            productions.Add(new Production(RSizeStructureType.Sentence, RSizeTokenType.Minus, RSizeStructureType.RSize));
            productions.Add(new Production(RSizeStructureType.Sentence, RSizeStructureType.ColumnSize));
            // Left recursion here and in Term makes '+' and '-' left associative and lets '*' and
            // '/' bind tighter; for example "@1in-2in-3in" groups as (1in-2in)-3in.
            productions.Add(new Production(RSizeStructureType.Expression, RSizeStructureType.Expression, RSizeTokenType.Plus, RSizeStructureType.Term));
            productions.Add(new Production(RSizeStructureType.Expression, RSizeStructureType.Expression, RSizeTokenType.Minus, RSizeStructureType.Term));
            productions.Add(new Production(RSizeStructureType.Expression, RSizeStructureType.Term));
            productions.Add(new Production(RSizeStructureType.Term, RSizeStructureType.Term, RSizeTokenType.Star, RSizeStructureType.Factor));
            productions.Add(new Production(RSizeStructureType.Term, RSizeStructureType.Term, RSizeTokenType.Divide, RSizeStructureType.Factor));
            productions.Add(new Production(RSizeStructureType.Term, RSizeStructureType.Factor));
            productions.Add(new Production(RSizeStructureType.Factor, RSizeTokenType.LParen, RSizeStructureType.Expression, RSizeTokenType.RParen));
            productions.Add(new Production(RSizeStructureType.Factor, RSizeStructureType.RSize));
            // A bare Number is a Factor only inside an '@' expression, so "@2*3cm" is valid while
            // a lone "2" matches no Sentence and is rejected.
            productions.Add(new Production(RSizeStructureType.Factor, RSizeTokenType.Number));
            productions.Add(new Production(RSizeStructureType.RSize, RSizeTokenType.Number, RSizeStructureType.Unit));
            // A trailing Star marks a proportional column width, such as "3*"; a lone "*" is taken
            // as a weight of 1 by RecogniseStructure.
            productions.Add(new Production(RSizeStructureType.ColumnSize, RSizeTokenType.Number, RSizeTokenType.Star));
            productions.Add(new Production(RSizeStructureType.ColumnSize, RSizeTokenType.Star));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Inches));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Centimetres));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Millimetres));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Points));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Picas));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.Percent));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.PercentWidth));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.PercentHeight));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.PercentPage));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.PercentPageWidth));
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.PercentPageHeight));
            // UnknownUnit is still accepted by the grammar, so an unrecognised unit parses into an
            // RSizeValue rather than failing here.
            productions.Add(new Production(RSizeStructureType.Unit, RSizeTokenType.UnknownUnit));
            _productions = productions;

            // Identify terminal and non-terminal symbols
            _terminalSymbols = new HashSet<RSizeTokenType>(GetEnumValuesList<RSizeTokenType>());
            // Whitespace is dropped from the terminals because the lexer call used by Parse skips
            // it, so no state has an action on it.
            _terminalSymbols.Remove(RSizeTokenType.Whitespace);
            _nonTerminalSymbols = new HashSet<RSizeStructureType>(GetEnumValuesList<RSizeStructureType>());

            // Build LR(0) item sets and transition table.
            Dictionary<HashSet<Position>, int> states = BuildLR0StateMachine();
            // _stateCount must be set before BuildSLR1ActionTable runs, because AddAction rejects
            // any state number at or above it.
            _stateCount = states.Count;

            // Build SLR(1) parse table.
            BuildSLR1ActionTable(states);
        }

        /// <summary>Private constructor, use the singleton instance.</summary>
        private RSizeParser()
        {
        }

        #endregion 

        /// <summary>Gets the singleton RSizeParser instance.</summary>
        public static RSizeParser Instance
        {
            get
            {
                // Lazy creation without a lock, so two threads can each create an instance; the
                // instance holds no fields and all parse state is static and read-only after the
                // static constructor.
                if (_instance == null)
                {
                    _instance = new RSizeParser();
                }
                return _instance;
            }
        }

        /// <summary>Tries to parse an RSizeExpression from the specified string.
        /// The expression parsed from the string can be attained via the 'expression' parameter.</summary>
        /// <param name="input">The string to parse.</param>
        /// <param name="expression">The RSizeExpression parsed from the string.</param>
        /// <returns>Returns true if an RSizeExpression was successfully parsed from the string.</returns>
        internal bool Parse(string input, out RSizeExpression expression)
        {
            expression = null;
            RSizeToken token = null;

            // Null, empty, or text whose first token cannot be read returns false with expression
            // left null.
            if (string.IsNullOrEmpty(input) || RSizeLexer.Instance.TryGetNonWhitespaceToken(ref input, out token) == false)
            {
                return false;
            }

            Action action = null;
            Stack<object> structures = new Stack<object>();
            Stack<int> states = new Stack<int>(new int[] { 0 });
            // action starts as null, so the null-conditional checks keep the first pass going; the
            // loop ends only on Accept or Error.
            while (action?.Type != ActionType.Accept && action?.Type != ActionType.Error)
            {
                // A state/token pair missing from the table yields an Error action, so unexpected
                // input ends the loop and Parse returns false.
                action = GetAction(states.Peek(), token.TokenType);
                switch (action.Type)
                {
                    case ActionType.Shift:
                        // Move to state after shifting symbol.
                        states.Push(action.Index);
                        // Add terminal symbol token as semantic structure.
                        structures.Push(token);
                        // Read next terminal symbol token.
                        if (RSizeLexer.Instance.TryGetNonWhitespaceToken(ref input, out token) == false)
                        {
                            // A lexer failure after a shift ends the parse at once, even when the
                            // tokens read so far were valid.
                            return false;
                        }
                        break;

                    case ActionType.Reduce:
                        // Reduce actions index _productions by position, so reordering the list
                        // changes which rule each built table entry refers to.
                        Production productionBeingReduced = _productions[action.Index];
                        // Pop states from production length.
                        for (int i = 0; i < productionBeingReduced.Length; ++i)
                        {
                            // One state is popped per body symbol, which returns to the state that
                            // was current before the production began.
                            states.Pop();
                        }
                        // Move to state after reducing production.
                        states.Push(_transitionTable[states.Peek()][productionBeingReduced.Head]);
                        // Recognise semantic structure from matching terminal symbols and non-terminal symbols already on the stack.
                        if (RecogniseStructure(productionBeingReduced, structures) == false)
                        {
                            // The semantic check can reject input that the grammar accepted, such
                            // as a "-" before something that is not an RSizeValue.
                            return false;
                        }
                        break;
                }
            }

            if (structures.Count > 0)
            {
                // After CompleteSentence is reduced the single remaining entry is the finished
                // expression; if a non-expression were left, the cast yields null.
                expression = structures.Pop() as RSizeExpression;
            }
            return action?.Type == ActionType.Accept;
        }

        /// <summary>Attempts to reduce a production into a semantic structure and pops the production from the stack if its reduced.</summary>
        /// <param name="production">The production to be reduced into a semantic structure.</param>
        /// <param name="semanticStructures">The stack of semantic structures.</param>
        /// <returns>Returns true if the production was found to be valid and successfully reduced into a semantic structure.</returns>
        private bool RecogniseStructure(Production production, Stack<object> semanticStructures)
        {
            // Each case pops the body's structures in reverse order, because the last body symbol
            // sits on top of the stack.
            RSizeStructureType head = production.Head;

            switch (head)
            {
                case RSizeStructureType.CompleteSentence:
                    if (production.Length == 2)
                    {
                        // Should be on top of stack, discard because if EOF token was missing, the entire expression would not have been parsed.
                        RSizeToken tokType = semanticStructures.Pop() as RSizeToken; // TokenType.EOF
                        if (tokType == null || tokType.TokenType != RSizeTokenType.EOF)
                        {
                            return false;
                        }

                        // Should be next on the stack.
                        RSizeExpression expression = semanticStructures.Pop() as RSizeExpression; // Sentence
                        if (expression != null)
                        {
                            // Put expression back onto stack, ready to be returned by the parser.
                            semanticStructures.Push(expression);
                            return true;
                        }
                    }
                    return false;

                case RSizeStructureType.Sentence:
                    if (production.Length == 2)
                    {
                        // Should be on top of the stack.
                        RSizeExpression expression = semanticStructures.Pop() as RSizeExpression; // Expression, RSize
                        if (expression != null)
                        {
                            // Next on the stack should be one of the following:
                            //  - Optional Minus TokenType
                            //  - AtSymbol TokenType
                            RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                            if (tokType != null)
                            {
                                switch (tokType.TokenType)
                                {
                                    case RSizeTokenType.AtSymbol: // AtSymbol
                                                                  // Add expression to stack.
                                        semanticStructures.Push(expression);
                                        return true;

                                    case RSizeTokenType.Minus: // Optional Minus
                                                               // Negate RSizeValue for the rule Minus RSizeStructureType.RSize.
                                        RSizeValue value = expression as RSizeValue;
                                        if (value != null)
                                        {
                                            // A leading '-' is applied only to a plain RSize, by
                                            // replacing the value with its negation rather than
                                            // building an arithmetic node.
                                            RSizeValue negatedValue = value.Negate();
                                            semanticStructures.Push(negatedValue);
                                            return true;
                                        }
                                        // break falls through to return false, so a minus before
                                        // anything other than an RSizeValue fails the parse.
                                        break;
                                }
                                return false;
                            }
                        }
                    }
                    else if (production.Length == 1) // RSizeStructureType.RSize, RSizeStructureType.ColumnSize
                    {
                        // Peek rather than Pop, because a single-symbol rule leaves its value in
                        // place for the next reduction.
                        if (semanticStructures.Peek() is RSizeValue)
                        {
                            // Matches a single RSizeValue.
                            return true;
                        }
                    }
                    return false;

                case RSizeStructureType.Expression:
                    if (production.Length == 3)
                    {
                        // Should be on top of the stack.
                        RSizeExpression term = semanticStructures.Pop() as RSizeExpression; // Term
                        if (term != null)
                        {
                            // Next on the stack should be:
                            //  - Either a Plus or Minus TokenType
                            RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                            if ((tokType != null) && (tokType.TokenType == RSizeTokenType.Plus || tokType.TokenType == RSizeTokenType.Minus))
                            {
                                // Next on the stack should be:
                                //  - Another 'Expression'
                                RSizeExpression expression = semanticStructures.Pop() as RSizeExpression; // Expression
                                if (expression != null)
                                {
                                    // The operator token is kept in the node, so '+' and '-' share
                                    // one node type; the left operand is the earlier Expression.
                                    semanticStructures.Push(new RSizeArithmeticExpression(expression, tokType, term));
                                    return true;
                                }
                            }
                        }
                    }
                    else if (production.Length == 1 && semanticStructures.Peek() is RSizeExpression)
                    {
                        // Matches a single RSizeExpression (such as Term)
                        return true;
                    }
                    return false;

                case RSizeStructureType.Term:
                    if (production.Length == 3)
                    {
                        // Should be on top of the stack.
                        RSizeExpression factor = semanticStructures.Pop() as RSizeExpression; // Factor
                        if (factor != null)
                        {
                            // Next on the stack should be:
                            //  - Either a Star or Divide TokenType
                            RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                            if ((tokType != null) && (tokType.TokenType == RSizeTokenType.Star || tokType.TokenType == RSizeTokenType.Divide))
                            {
                                // Next on the stack should be:
                                //  - Another 'Term'
                                RSizeExpression term = semanticStructures.Pop() as RSizeExpression; // Term
                                if (term != null)
                                {
                                    // Term and factor are taken in source order so '/' keeps its
                                    // left/right meaning.
                                    semanticStructures.Push(new RSizeArithmeticExpression(term, tokType, factor));
                                    return true;
                                }
                            }
                        }
                    }
                    else if (production.Length == 1 && semanticStructures.Peek() is RSizeExpression)
                    {
                        // Matches a single RSizeExpression (such as Factor)
                        return true;
                    }
                    return false;

                case RSizeStructureType.Factor:
                    if (production.Length == 3)
                    {
                        // Should be on top of the stack.
                        RSizeToken tokType = semanticStructures.Pop() as RSizeToken; // RParen
                        if (tokType != null && tokType.TokenType == RSizeTokenType.RParen)
                        {
                            // Next on the stack should be:
                            //  - Expression
                            RSizeExpression expression = semanticStructures.Pop() as RSizeExpression; // Expression
                            if (expression != null)
                            {
                                // Final on the stack should be:
                                //  - LParen TokenType
                                RSizeToken finalTokenType = semanticStructures.Pop() as RSizeToken;
                                if (finalTokenType != null && finalTokenType.TokenType == RSizeTokenType.LParen)
                                {
                                    // Add expression to stack.
                                    semanticStructures.Push(expression);
                                    return true;
                                }
                            }
                        }
                    }
                    else if (production.Length == 1 && production[0].Equals(RSizeTokenType.Number))
                    {
                        RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                        if (tokType != null && tokType.TokenType == RSizeTokenType.Number)
                        {
                            // A bare number becomes a unitless RSizeConstant, which is valid only
                            // as a factor in arithmetic.
                            semanticStructures.Push(new RSizeConstant(tokType));
                            return true;
                        }
                    }
                    else if (production.Length == 1 && production[0].Equals(RSizeStructureType.RSize) && semanticStructures.Peek() is RSizeValue)
                    {
                        // Matches a single RSizeValue (such as RSizeStructureType.RSize).
                        return true;
                    }
                    return false;

                case RSizeStructureType.RSize:
                    // Unit reductions leave the unit token on the stack, so here it is on top with
                    // the Number below it.
                    RSizeToken unitsToken = semanticStructures.Pop() as RSizeToken;
                    if (unitsToken != null)
                    {
                        RSizeUnit unit;
                        // RSize.IsUnitsToken is tested on its own, so UnknownUnit is accepted here
                        // explicitly to match the grammar.
                        if (RSize.IsUnitsToken(unitsToken.TokenType, out unit) || unitsToken.TokenType == RSizeTokenType.UnknownUnit)
                        {
                            // Next on the stack should be:
                            //  - Number Constant
                            RSizeToken tokNumber = semanticStructures.Pop() as RSizeToken;
                            if (tokNumber != null && tokNumber.TokenType == RSizeTokenType.Number)
                            {
                                semanticStructures.Push(new RSizeValue(tokNumber, unitsToken));
                                return true;
                            }
                        }
                    }
                    return false;

                case RSizeStructureType.ColumnSize:
                    if (production.Length == 2)
                    {
                        RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                        if (tokType != null && tokType.TokenType == RSizeTokenType.Star)
                        {
                            RSizeToken tokNumber = semanticStructures.Pop() as RSizeToken;
                            if (tokNumber != null && tokNumber.TokenType == RSizeTokenType.Number)
                            {
                                // The Star token stands in as the unit, so a column weight is an
                                // RSizeValue carrying that token; "3*" gives 3 with Star.
                                semanticStructures.Push(new RSizeValue(tokNumber, tokType));
                                return true;
                            }
                        }
                    }
                    else if (production.Length == 1)
                    {
                        RSizeToken tokType = semanticStructures.Pop() as RSizeToken;
                        if (tokType != null && tokType.TokenType == RSizeTokenType.Star)
                        {
                            // A lone "*" is given a synthetic Number token with text "1", so "*"
                            // and "1*" produce equal values.
                            semanticStructures.Push(new RSizeValue(new RSizeToken(RSizeTokenType.Number, "1"), tokType));
                            return true;
                        }
                    }

                    return false;

                case RSizeStructureType.Unit:
                    // Peek, not Pop: the RSize reduction that follows reads the unit token
                    // together with its Number.
                    RSizeToken unitToken = semanticStructures.Peek() as RSizeToken;
                    if (unitToken != null)
                    {
                        RSizeUnit unit;
                        if (RSize.IsUnitsToken(unitToken.TokenType, out unit) || unitToken.TokenType == RSizeTokenType.UnknownUnit)
                        {
                            // Leave on stack ready to obtain following number constant.
                            return true;
                        }
                    }
                    return false;
            }
            // Reached only for a head none of the cases above handle, which fails the parse.
            return false;
        }

        /// <summary>Builds the LR(0) state machine which defines the transition table and the parsing states.</summary>
        /// <returns>Returns a dictionary mapping a set of parsing positions to their respective state.</returns>
        private static Dictionary<HashSet<Position>, int> BuildLR0StateMachine()
        {
            // The table is rebuilt here; AddStateTransition writes into it and
            // BuildSLR1ActionTable later reads shift targets from it.
            _transitionTable = new Dictionary<int, Dictionary<object, int>>();

            // Item sets are keys compared by content through SetComparer, so an equal set reached
            // by another path maps to the existing state number.
            Dictionary<HashSet<Position>, int> states = new Dictionary<HashSet<Position>, int>(new SetComparer<Position>());
            // New states are collected apart from states because a dictionary cannot be changed
            // while it is being enumerated.
            Dictionary<HashSet<Position>, int> newStates = new Dictionary<HashSet<Position>, int>(new SetComparer<Position>());

            // Create (S' → •S, S) item set and calculate its closure.
            HashSet<Position> initialState = new HashSet<Position>() { new Position(_productions[0], 0) };
            initialState = Closure(initialState);

            // Add initial item set and label it with state 0.
            states.Add(initialState, 0);
            int nextState = 1;

            // Create subsequent item sets and repeat until no new item sets are created.
            bool added;
            do
            {
                added = false;
                foreach (KeyValuePair<HashSet<Position>, int> state in states)
                {
                    foreach (Position parsingPosition in state.Key)
                    {
                        // No state is built past EOF; the accept action for that position is added
                        // in BuildSLR1ActionTable instead.
                        if (parsingPosition.IsComplete == false && (parsingPosition.NextSymbol.Equals(RSizeTokenType.EOF) == false))
                        {
                            // Calculate, item set for next symbol after parsing position.
                            HashSet<Position> nextState_positions = GoTo(state.Key, parsingPosition.NextSymbol);
                            // Both dictionaries are searched so a set found twice in one pass
                            // keeps a single number.
                            if (states.TryGetValue(nextState_positions, out int next) == false && newStates.TryGetValue(nextState_positions, out next) == false)
                            {
                                // Add new state.
                                newStates.Add(nextState_positions, nextState);
                                next = nextState;
                                ++nextState;
                                added = true;
                            }

                            // Add transition.
                            added |= AddStateTransition(state.Value, parsingPosition.NextSymbol, next);
                        }
                    }
                }

                // Add new states.
                foreach (KeyValuePair<HashSet<Position>, int> state in newStates)
                {
                    // No parsing position for the state exist as its new.
                    states.Add(state.Key, state.Value);
                }
                newStates.Clear();

            } while (added);

            // State numbers run from 0 up without gaps, which AddAction's range check relies on.
            return states;
        }

        /// <summary>Adds a transition from the specified source state and the symbol to the next state.</summary>
        /// <param name="state">The source state.</param>
        /// <param name="symbol">The symbol that transition from state.</param>
        /// <param name="nextState">The next state after the transition.</param>
        /// <returns>Returns true if the transition was added, false if it already existed.</returns>
        private static bool AddStateTransition(int state, object symbol, int nextState)
        {
            Dictionary<object, int> possibleTransitions;
            if (_transitionTable.TryGetValue(state, out possibleTransitions) == false)
            {
                // State doesn't exist, add to transition table.
                possibleTransitions = new Dictionary<object, int>();
                _transitionTable.Add(state, possibleTransitions);
            }

            int existingState;
            if (possibleTransitions.TryGetValue(symbol, out existingState))
            {
                // Two targets for one state and symbol would mean the machine is not
                // deterministic, so construction stops with an exception.
                if (existingState != nextState)
                {
                    throw new InvalidOperationException(string.Format("Tried to add transition '{0}' which conflicts with existing transition '{1}'.", BuildTransitionText(state, symbol, nextState), BuildTransitionText(state, symbol, existingState)));
                }
                // Returning false for a transition already present lets the do/while in
                // BuildLR0StateMachine reach a fixed point.
                return false;
            }

            // Transition doesn't exist, add to list.
            possibleTransitions.Add(symbol, nextState);
            return true;
        }

        /// <summary>Applies the GOTO operation to an item set of the specified symbol.
        /// The result of the GOTO operation (a valid item set) can then be extended via the CLOSURE operation.</summary>
        /// <param name="state">The existing item set (represents a state).</param>
        /// <param name="nextSymbol">The next symbol (terminal or non-terminal) from the item set (state).</param>
        /// <returns>Returns an extended item set after the GOTO and CLOSURE operations.</returns>
        private static HashSet<Position> GoTo(HashSet<Position> state, object nextSymbol)
        {
            HashSet<Position> newState = new HashSet<Position>();
            foreach (Position parsingPosition in state)
            {
                // Positions are advanced only over the given symbol; other items in the set do not
                // carry into the new state.
                if (parsingPosition.IsComplete == false && nextSymbol.Equals(parsingPosition.NextSymbol))
                {
                    // Item has same incomplete symbol, moves parsing position forward 1, then add to new item set.
                    newState.Add(new Position(parsingPosition.Production, parsingPosition.Progress + 1));
                }
            }
            return Closure(newState);
        }

        /// <summary>Applies the CLOSURE operation that expands an item set to include the correct productions based off the closure of the set.</summary>
        /// <param name="parsingPositions">The existing item set to expand.</param>
        /// <returns>Returns an expanded item set after the CLOSURE operation.</returns>
        private static HashSet<Position> Closure(HashSet<Position> parsingPositions)
        {
            // Works on a copy, so the caller's set is left unchanged.
            HashSet<Position> parsePositions = new HashSet<Position>(parsingPositions);
            HashSet<Position> additions = new HashSet<Position>();
            bool added;
            do
            {
                added = false;
                foreach (Position parsingPossibility in parsePositions)
                {
                    if (parsingPossibility.IsComplete == false)
                    {
                        object nextSymbol = parsingPossibility.NextSymbol;
                        // Only a non-terminal after the dot adds items, because only
                        // RSizeStructureType values head productions.
                        if (nextSymbol is RSizeStructureType) // Closure is only needed for structures because thats where productions can begin
                        {
                            RSizeStructureType nextStructure = (RSizeStructureType)nextSymbol;
                            foreach (Production structureProduction in _productions)
                            {
                                if (structureProduction.Head == nextStructure)
                                {
                                    Position parsingPosition = new Position(structureProduction, 0);
                                    // Checking both sets keeps each item once and lets the loop
                                    // end when a pass adds nothing.
                                    if (parsePositions.Contains(parsingPosition) == false && additions.Contains(parsingPosition) == false)
                                    {
                                        additions.Add(parsingPosition); // Add once, so we dont iterate collection whilst changing it.
                                        added = true;
                                    }
                                }
                            }
                        }
                    }
                }
                parsePositions.UnionWith(additions);
                additions.Clear();

            } while (added);
            return parsePositions;
        }

        /// <summary>Constructs an SLR(1) parsing table populated by actions the parser uses to switch between states.
        /// Action types include Accepting, Shifting, Reducing or resolving an error in the parsers state.</summary>
        /// <param name="states">The defined states that were built via the transition table.</param>
        private static void BuildSLR1ActionTable(Dictionary<HashSet<Position>, int> states)
        {
            // Calculate follow sets for each structure
            Dictionary<object, HashSet<object>> follow = CalculateFollowSets();

            _actionTable = new Dictionary<int, Dictionary<RSizeTokenType, Action>>();
            // For each state, populate with actions.
            foreach (KeyValuePair<HashSet<Position>, int> state in states)
            {
                HashSet<Position> parsingPositions = state.Key;
                int stateNumber = state.Value;

                foreach (Position parsingPosition in parsingPositions)
                {
                    if (parsingPosition.IsComplete == false)
                    {
                        object nextSymbol = parsingPosition.NextSymbol;
                        if (nextSymbol is RSizeTokenType) // Check if terminal symbol, nextSymbol could be null or structure, not terminal symbol
                        {
                            RSizeTokenType nextTerminal = (RSizeTokenType)nextSymbol;
                            // If item is an accepting item and next symbol is EOF, add accept action.
                            if (parsingPosition.Progress + 1 == parsingPosition.Production.Length && nextTerminal == RSizeTokenType.EOF && parsingPosition.Production.Head == RSizeStructureType.CompleteSentence)
                            {
                                AddAction(stateNumber, nextTerminal, new Action(ActionType.Accept, -1));
                            }
                            else
                            {
                                // Item is in the format [P → α•tβ]. Where t is a terminal node (accept or another token). Add shift action to next state.
                                AddAction(stateNumber, nextTerminal, new Action(ActionType.Shift, _transitionTable[stateNumber][nextTerminal]));
                            }
                        }
                    }
                    else if (parsingPosition.Production.Head != RSizeStructureType.CompleteSentence)
                    {
                        // Item is a complete item and is not accepting (complete sentence). Get the follow set based off the next symbol. Create reduce mapped to rule.
                        foreach (object nextSymbol in follow[parsingPosition.Production.Head])
                        {
                            // Follow sets built here also hold non-terminals, from FIRST of
                            // non-terminals, and only terminals can be table columns.
                            if (nextSymbol is RSizeTokenType) // Follow sets contain both terminal and non-terminal structures
                            {
                                RSizeTokenType nextTerminal = (RSizeTokenType)nextSymbol;
                                // IndexOf uses Production.Equals, so two productions with the same
                                // head and body would share the lower index.
                                AddAction(stateNumber, nextTerminal, new Action(ActionType.Reduce, _productions.IndexOf(parsingPosition.Production)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary> The FIRST function operates on a grammar symbols and
        /// produces the set of terminals that begin strings derived from those grammar symbols.</summary>
        /// <returns>Returns a dictionary of symbols mapped to their respective first sets.</returns>
        private static Dictionary<object, HashSet<object>> CalculateFirstSets()
        {
            Dictionary<object, HashSet<object>> firstSets = new Dictionary<object, HashSet<object>>();

            foreach (RSizeTokenType terminalSymbol in _terminalSymbols)
            {
                firstSets[terminalSymbol] = new HashSet<object>() { terminalSymbol };
            }
            foreach (RSizeStructureType structureSymbol in _nonTerminalSymbols)
            {
                firstSets[structureSymbol] = new HashSet<object>();
            }

            bool changed;
            do
            {
                changed = false;
                // For each production P ::= α, place the symbols first set into the productions head first set.
                foreach (Production production in _productions)
                {
                    // Only the first body symbol is used; this is enough because no production has
                    // an empty body, so no symbol derives nothing.
                    foreach (object possibleSymbol in firstSets[production[0]])
                    {
                        // Add returns true only for a new element, so the loop stops once no FIRST
                        // set grows.
                        changed |= firstSets[production.Head].Add(possibleSymbol);
                    }
                }
            } while (changed);
            return firstSets;
        }

        /// <summary> Calculates the follow set for each symbol in the grammar.</summary>
        /// <returns>Returns a dictionary of symbols mapped to their respective follow sets.</returns>
        private static Dictionary<object, HashSet<object>> CalculateFollowSets()
        {
            Dictionary<object, HashSet<object>> firstSets = CalculateFirstSets();
            Dictionary<object, HashSet<object>> followSets = new Dictionary<object, HashSet<object>>();

            foreach (RSizeTokenType terminalSymbol in _terminalSymbols)
            {
                followSets[terminalSymbol] = new HashSet<object>();
            }
            foreach (RSizeStructureType structureSymbol in _nonTerminalSymbols)
            {
                followSets[structureSymbol] = new HashSet<object>();
            }

            bool changed;
            do
            {
                changed = false;
                // For each production P ::= α, propagate follow sets through the production body.
                foreach (Production production in _productions)
                {
                    // Add the follow set of the head to the follow set of the last symbol.
                    foreach (object item in followSets[production.Head])
                    {
                        // The head's FOLLOW passes to the last body symbol, so a terminal at the
                        // end of a rule also gets a follow set.
                        changed |= followSets[production[production.Length - 1]].Add(item);
                    }
                    for (int i = 0; i < production.Length - 1; ++i)
                    {
                        // With no empty productions, FIRST of the symbol right after gives its
                        // whole contribution.
                        foreach (object item in firstSets[production[i + 1]])
                        {
                            changed |= followSets[production[i]].Add(item);
                        }
                    }
                }
            } while (changed);
            return followSets;
        }

        /// <summary>Adds an action to the action table (to be used by the context free grammar to resolve a parse give a state and next symbol.</summary>
        /// <param name="state">The source state.</param>
        /// <param name="symbol">The symbol that causes a transition from the source state.</param>
        /// <param name="action">The action to take.</param>
        private static void AddAction(int state, RSizeTokenType symbol, Action action)
        {
            // A state at or above _stateCount was never built, so this stops table entries for
            // missing states.
            if (state >= _stateCount)
            {
                throw new ArgumentException(string.Format("RSizeParser: State '{0}' does not exist, the maximum state is '{1}'.", state, _stateCount - 1));
            }

            Dictionary<RSizeTokenType, Action> actionRow;
            if (_actionTable.TryGetValue(state, out actionRow) == false)
            {
                actionRow = new Dictionary<RSizeTokenType, Action>();
                _actionTable[state] = actionRow;
            }

            Action existingAction;
            if (actionRow.TryGetValue(symbol, out existingAction))
            {
                // The same action repeated is allowed because several items in one state can give
                // the same entry; a different action is a shift/reduce or reduce/reduce conflict.
                if (existingAction.Equals(action) == false)
                {
                    throw new ArgumentException("RSizeParser: The grammar defined by the productions cannot be parsed by an SLR(1) parser, a more powerful parser is needed.");
                }
            }
            else
            {
                actionRow.Add(symbol, action);
            }
        }

        /// <summary> Builds the text for displaying the transition information.</summary>
        /// <param name="state">The state the transition is from.</param>
        /// <param name="symbol">The symbol one takes to transition.</param>
        /// <param name="nextState">The resulting state after the transition.</param>
        /// <returns>Returns string of the transition to be displayed.</returns>
        private static string BuildTransitionText(int state, object symbol, int nextState)
        {
            return string.Format("({0}, {1}) => {2}", state, symbol, nextState);
        }

        /// <summary> Retrieves a list of enum values for the specified type.</summary>
        /// <typeparam name="T">The enum type (RSizeTokenType, RSizeStructureType).</typeparam>
        /// <returns>Returns a list of enumerations.</returns>
        private static List<T> GetEnumValuesList<T>() where T : struct, IComparable, IConvertible, IFormattable
        {
            Array enumArray = Enum.GetValues(typeof(T));
            List<T> enumList = new List<T>(enumArray.Length);
            // The foreach casts each boxed value to T, which holds because the array comes from
            // Enum.GetValues(typeof(T)).
            foreach (T enm in enumArray)
            {
                enumList.Add(enm);
            }
            return enumList;
        }

        /// <summary> Gets the next action that should be taken to parse the RSize string.</summary>
        /// <param name="state">The current state.</param>
        /// <param name="symbol">The symbol at the current position in the string being parsed.</param>
        /// <returns>Returns the next action to take to parse the RSize string.</returns>
        private static Action GetAction(int state, RSizeTokenType symbol)
        {
            Dictionary<RSizeTokenType, Action> actionRow;
            Action action;
            if (_actionTable.TryGetValue(state, out actionRow) && actionRow.TryGetValue(symbol, out action))
            {
                return action;
            }
            // A new Error action is returned rather than thrown, so Parse ends its loop and
            // returns false on bad input.
            return new Action(ActionType.Error, -1);
        }

        #region Private classes

        /// <summary>Private class representing a production in the context free grammar.
        /// Contains its head RSizeStructureType and the structures that make up its body (production steps).</summary>
        private class Production
        {
            private readonly RSizeStructureType _head;
            private readonly object[] _body;

            /// <summary>Constructor for new production.</summary>
            /// <param name="head">The head which represents the LHS of the production being defined.</param>
            /// <param name="body">The body which represents the RHS of the production, i.e. the combination of structures and tokens that make up the production.</param>
            internal Production(RSizeStructureType head, params object[] body)
            {
                _head = head;
                // The params array is kept by reference, not copied.
                _body = body;
            }

            /// <summary>Gets the production head.</summary>
            internal RSizeStructureType Head
            {
                get { return _head; }
            }

            /// <summary>Gets the length of the production (number of structures and tokens that make up the body).</summary>
            internal int Length
            {
                get { return _body.Length; }
            }

            /// <summary>Provides index access to the production body item at the specified position.</summary>
            /// <param name="index">The body item index.</param>
            /// <returns>Returns the production body item at the specified position.</returns>
            /// <exception cref="System.IndexOutOfRangeException">
            /// The specified index is invalid for this production.
            /// </exception>
            internal object this[int index]
            {
                get { return _body[index]; }
            }

            /// <summary> Determines whether the specified object is equal to the current Production object.</summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>Returns true if object is the same type as Production and is equal to the current Production object.</returns>
            public override bool Equals(object obj)
            {
                Production production = obj as Production;
                if (production != null && _head == production._head && _body.Length == production._body.Length)
                {
                    for (int i = 0; i < _body.Length; ++i)
                    {
                        // Body items are enum values of two different types, so a token and a
                        // structure with the same number are not equal.
                        if (_body[i].Equals(production._body[i]) == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }

            /// <summary>Gets the production's hash code, since an overriding Equals also requires an overriding GetHashCode.</summary>
            /// <returns>Returns the production's hash code.</returns>
            public override int GetHashCode()
            {
                int hashCode = _head.GetHashCode();
                foreach (var item in _body)
                {
                    // XOR ignores order, so bodies with the same symbols in another order collide;
                    // Equals still tells them apart.
                    hashCode ^= item.GetHashCode();
                }
                return hashCode;
            }

            /// <summary> Formats the production to a string.</summary>
            /// <returns>Returns a string representing the production in the format 'Head ::= Tokens'.</returns>
            public override string ToString()
            {
                return string.Format("{0} ::= {1}", _head, string.Join(" ", _body));
            }
        }

        /// <summary>Private class representing a position in a production in the context free grammar.</summary>
        private class Position
        {
            private readonly Production _production;
            private readonly int _progress;

            /// <summary>Constructor for new postion.</summary>
            /// <param name="production">The production of this parsing position.</param>
            /// <param name="progress">The progress down the production.</param>
            internal Position(Production production, int progress)
            {
                _production = production;
                _progress = progress;
            }

            /// <summary>Gets the production for this position.</summary>
            internal Production Production
            {
                get { return _production; }
            }

            /// <summary>Gets the progress through the production for this position.</summary>
            internal int Progress
            {
                get { return _progress; }
            }

            /// <summary>Gets whether this position represents a complete item, i.e. has all necessary structures and tokens.</summary>
            internal bool IsComplete
            {
                // Progress runs from 0 to Length; at Length the item is complete and NextSymbol is
                // null.
                get { return _production.Length == _progress; }
            }

            /// <summary>Gets the next valid token/structure for this position in the production.</summary>
            internal object NextSymbol
            {
                get
                {
                    if (IsComplete)
                    {
                        return null;
                    }
                    return _production[_progress];
                }
            }

            /// <summary> Determines whether the specified object is equal to the current Position object.</summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>Returns true if object is the same type as Position and is equal to the current Position object.</returns>
            public override bool Equals(object obj)
            {
                Position position = obj as Position;
                return position != null && _production.Equals(position._production) && _progress == position._progress;
            }

            /// <summary>Gets the postion's hash code, since an overriding Equals also requires an overriding GetHashCode.</summary>
            /// <returns>Returns the postion's hash code.</returns>
            public override int GetHashCode()
            {
                return _production.GetHashCode() ^ _progress.GetHashCode();
            }

            /// <summary> Formats the position to a string.</summary>
            /// <returns>Returns a string representing the position in the format 'Head ::= Tokens' somewhere with the • symbol.</returns>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("{0} ::= ", _production.Head);

                // Clamped so a progress beyond the body cannot index past its end when formatting.
                int progress = Math.Min(_progress, _production.Length);
                // Add parsed steps in the production.
                for (int i = 0; i < progress; ++i)
                {
                    stringBuilder.AppendFormat("{0} ", _production[i]);
                }

                stringBuilder.Append("• "); // Current position.

                // Add remaining steps in the production.
                for (int i = progress; i < _production.Length; ++i)
                {
                    stringBuilder.AppendFormat("{0} ", _production[i]);
                }

                return stringBuilder.ToString().TrimEnd();
            }
        }

        /// <summary>Private class representing an action in the parse table.
        /// Contains the type of action and the index of the production or state it refers to.</summary>
        private class Action
        {
            private readonly ActionType _actionType;
            private readonly int _index;

            /// <summary>Constructor for new action.</summary>
            /// <param name="actionType">The type of action to take.</param>
            /// <param name="index">The index of the production or the state (representing the way to take).</param>
            internal Action(ActionType actionType, int index)
            {
                _actionType = actionType;
                // For Shift the index is a state, for Reduce a production index, and for Accept
                // and Error it is -1.
                _index = index;
            }

            /// <summary>Gets the type of action.</summary>
            internal ActionType Type
            {
                get { return _actionType; }
            }

            /// <summary>Gets the index of the production or the state (representing the next state).</summary>
            internal int Index
            {
                get { return _index; }
            }

            /// <summary> Determines whether the specified object is equal to the current Action object.</summary>
            /// <param name="obj">The object to compare with the current object. </param>
            /// <returns>Returns true if object is the same type as Action and is equal to the current Action object.</returns>
            public override bool Equals(object obj)
            {
                Action action = obj as Action;
                return action != null && _actionType == action._actionType && _index == action._index;
            }

            /// <summary>Gets the Actions's hash code, since an overriding Equals also requires an overriding GetHashCode.</summary>
            /// <returns>Returns the Actions's hash code.</returns>
            public override int GetHashCode()
            {
                return _actionType.GetHashCode() ^ _index.GetHashCode();
            }
        }

        /// <summary>Private class for comparing sets of objects.
        /// Sets are equal only if they contain the same elements.</summary>
        private class SetComparer<T> : IEqualityComparer<HashSet<T>>
        {

            /// <summary> Determines whether the specified sets are equal.</summary>
            /// <param name="firstSet">The first set to compare to.</param>
            /// <param name="secondSet">The second set to compare to.</param>
            /// <returns>Returns true if the specified sets are equal.</returns>
            public bool Equals(HashSet<T> firstSet, HashSet<T> secondSet)
            {
                // Order is ignored, so two item sets with the same positions count as one state.
                return firstSet.SetEquals(secondSet);
            }

            /// <summary> Returns a hash code for the specified set object.</summary>
            /// <param name="obj">The set object.</param>
            /// <returns>Returns a hash code for the specified set object.</returns>
            public int GetHashCode(HashSet<T> obj)
            {
                // XOR-ed the elements' hash codes.
                int hashCode = 0;
                foreach (T t in obj)
                {
                    // XOR gives the same hash for any order of elements, in line with SetEquals.
                    hashCode ^= t.GetHashCode();
                }
                return hashCode;
            }
        }

        /// <summary>Private enum representing the action to take, to switch states and continue to recognise strings.</summary>
        private enum ActionType
        {
            /// <summary>Shift the next token onto the stack.</summary>
            Shift,
            /// <summary>Apply the production at the specified index.</summary>
            Reduce,
            /// <summary>Accept the string.</summary>
            Accept,
            /// <summary>The string could not be parsed.</summary>
            Error
        }

        #endregion

        #region Member Variables

        private static RSizeParser _instance;
        private static readonly int _stateCount;
        private static Dictionary<int, Dictionary<object, int>> _transitionTable;
        private static Dictionary<int, Dictionary<RSizeTokenType, Action>> _actionTable;
        private static readonly HashSet<RSizeTokenType> _terminalSymbols;
        private static readonly HashSet<RSizeStructureType> _nonTerminalSymbols;
        private static readonly List<Production> _productions;

        #endregion
    }
}
