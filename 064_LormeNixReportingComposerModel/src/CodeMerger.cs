/*
 * Collects the VB code of several report blocks under unique keys and joins it into one piece of
 * code, renaming clashing names where the user agrees. AddBlockCodeItems cleans each block name
 * into a key, stores the code and referenced modules under it, and clears the cached output.
 * GetOutput asks NameMapper.CreateMap for an identifier map over all blocks. If it reports a clash
 * and the user answers Yes, each block is tokenised and rewritten, with a NamespaceStack tracking
 * local scopes so that only top-level names are swapped for their mapped names. Otherwise, or if
 * rewriting throws, blocks are copied verbatim between start and end marker lines.
 */
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// Stores code from report blocks, as well as a name map of all identifiers in the code, to prepare report code
    /// for clash-free composition. Stored code/map is output as single merged piece of code with any name clashes fixed.
    /// </summary>
    /// <remarks>
    /// This class is intended to be used when a custom report contains code from multiple report blocks.
    /// Code from each report block can be stored within this class, which will track which report block
    /// the code belongs to. At any point, the Output property can be checked to merge all report block code,
    /// which will also check for clashes and provide a new map for the merged code if one exists.
    /// </remarks>
    public class CodeMerger
    {
        /// <summary>
        /// Initialises a new instance of the CodeMerger class.
        /// </summary>
        public CodeMerger()
        {
            // Holds the cleaned, unique block keys; both output paths emit blocks in the order
            // this set enumerates them.
            _codeKeys = new HashSet<string>();

            _codeBuilder = new StringBuilder();
            _blockToCodeMap = new Dictionary<string, string>();
            _referencedModulesMap = new Dictionary<string, HashSet<string>>();
            // Filled per block by AddBlockCodeItems, whereas _identifierMap is only built by
            // GetOutput, so IdentifierMap stays null until output is first generated.
            _classInstancesMap = new NameMapper();
        }

        /// <summary>
        /// Gets the full code output of all added report blocks, generating it on first access.
        /// </summary>
        public string Output
        {
            get
            {
                // _output is null on first access and again after every AddBlockCodeItems call, so
                // new blocks force a rebuild.
                if (null == _output)
                {
                    // GetOutput assigns _output itself, so its return value is not needed here.
                    GetOutput();
                }

                return _output;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether merged code is being used in conjunction 
        /// with the current instance.
        /// </summary>
        /// <remarks>
        /// This can be useful for some post-composition processes that may need to be performed
        /// differently depending upon whether merged code is used.
        /// </remarks>
        public bool MergedCode
        {
            // Only GetOutput sets this, to true, and only when renamed code was produced; nothing
            // in this class resets it to false.
            get { return _mergedCode; }
            set { _mergedCode = value; }
        }

        /// <summary>
        /// Gets the name map representing identifiers found in the added code.
        /// </summary>
        public NameMapper IdentifierMap
        {
            // Null until GetOutput has run at least once.
            get { return _identifierMap; }
        }

        /// <summary>
        /// Gets the name map representing class instances found in the added code.
        /// </summary>
        public NameMapper ClassInstanceMap
        {
            get { return _classInstancesMap; }
        }

        /// <summary>
        /// Adds a report's block code to this instance, for merging into a full report file.
        /// </summary>
        /// <param name="blockName">The name of the report block the code came from.</param>
        /// <param name="code">The code from the report block.</param>
        /// <param name="referencedModules">A list of VB modules that are referenced by this report block.</param>
        /// <returns>A 'block key' similar to a report block name, which is guaranteed not to clash with any previously added block key.</returns>
        public string AddBlockCodeItems(string blockName, string code, List<string> referencedModules, List<Identifier> classInstances)
        {
            // The cleaned name keeps only letters, digits and underscores, and drops leading
            // characters until the first letter or underscore; for example "2nd Sales-Block"
            // becomes "ndSalesBlock". A name with no usable characters gives an empty key.
            string codeBlockName = RemoveIllegalCharacters(blockName);
            // A repeated key gets a numeric suffix, so a second "Sales" becomes "Sales1" and a
            // third becomes "Sales2".
            if (_codeKeys.Contains(codeBlockName))
            {
                codeBlockName = GenerateUniqueCodeKey(codeBlockName);
            }
            _codeKeys.Add(codeBlockName);
            // Invalidates the cached merged code so the next Output read includes this block.
            _output = null;

            // The key is unique by construction, so Dictionary.Add cannot hit a duplicate here.
            _blockToCodeMap.Add(codeBlockName, code);
            _referencedModulesMap.Add(codeBlockName, new HashSet<string>(referencedModules));
            _classInstancesMap.AddRange(codeBlockName, classInstances);

            return codeBlockName;
        }

        /// <summary>
        /// Gets the complete code output for the added report blocks.
        /// </summary>
        /// <returns>The complete report code.</returns>
        public string GetOutput()
        {
            try
            {
                // Cleared so that repeated calls, including rebuilds after new blocks, do not pile
                // up earlier output.
                _codeBuilder.Clear();
                var nameClash = false;
                // CreateMap sees every block's code at once and reports through nameClash whether
                // any name is used by more than one block.
                _identifierMap = NameMapper.CreateMap(_blockToCodeMap, out nameClash);

                MessageBoxResult result = MessageBoxResult.None;
                // The user is asked only when there is a clash; answering No leads to the verbatim
                // path below, just as when there is no clash.
                if (nameClash)
                {
                    result = MessageBox.Show(
                        ReportingResourceHelper.GetResourceString("ComposerModel_CodeHasClashesMessage"),
                        ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                        MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }

                if (nameClash && result == MessageBoxResult.Yes)
                {
                    foreach (var key in _codeKeys)
                    {
                        // Blocks with null or empty code produce no marker lines at all.
                        if (!string.IsNullOrEmpty(_blockToCodeMap[key]))
                        {
                            _codeBuilder.AppendLine(
                                string.Format(CultureInfo.InvariantCulture,
                                    ReportingResourceHelper.GetResourceString("CodeMerger_StartOfBlockFormat"),
                                    key));
                            _codeBuilder.AppendLine();

                            // Writes the tokenised, renamed code straight into _codeBuilder
                            // between the marker lines.
                            BuildCodeWithUpdatedNames(key, _blockToCodeMap[key]);

                            _codeBuilder.AppendLine();
                            _codeBuilder.AppendLine();
                            _codeBuilder.AppendLine(
                                string.Format(CultureInfo.InvariantCulture,
                                    ReportingResourceHelper.GetResourceString("CodeMerger_EndOfBlockFormat"),
                                    key));
                            _codeBuilder.AppendLine();
                        }
                    }
                    MergedCode = true;
                }
                else
                {
                    AppendBlocks();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the unmapped-identifier and unknown-keyword exceptions
                // thrown while rewriting, ends here. The partial renamed output is discarded and
                // the verbatim blocks are used instead, so MergedCode is not set.
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                MessageBox.Show(
                    ReportingResourceHelper.GetResourceString("ComposerModel_CodeMergeFailedMessage"),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                _codeBuilder.Clear();
                AppendBlocks();
            }

            _output = _codeBuilder.ToString();
            // Strips the line breaks after the last end marker, so the output ends with that
            // marker's text.
            _output = _output.TrimEnd(new[] { '\r', '\n' });
            return _output;
        }

        /// <summary>
        /// Returns the union of every block's referenced modules, with duplicates across blocks
        /// removed; the order follows HashSet enumeration.
        /// </summary>
        public List<string> GetReferencedModules()
        {
            var mergedModuleCollection = new HashSet<string>();

            foreach (string blockName in _referencedModulesMap.Keys)
            {
                foreach (string module in _referencedModulesMap[blockName])
                {
                    mergedModuleCollection.Add(module);
                }
            }

            return new List<string>(mergedModuleCollection);
        }

        private string RemoveIllegalCharacters(string blockName)
        {
            StringBuilder builder = new StringBuilder();
            var isFirst = true;
            // Each character is tested in turn; the first accepted character must be a letter or
            // underscore, and later ones may also be digits, so the key is a valid identifier
            // unless it is empty.
            foreach (char c in blockName)
            {
                if (isFirst)
                {
                    if (c == '_' || char.IsLetter(c))
                    {
                        isFirst = false;
                        builder.Append(c);
                    }
                }
                else
                {
                    if ( c  == '_' || char.IsLetterOrDigit(c))
                    {
                        builder.Append(c);
                    }
                }
            }
            return builder.ToString();
        }

        private string GenerateUniqueCodeKey(string blockName)
        {
            // Suffixes start at 1 and rise until a free key is found, so existing keys such as
            // "Sales1" are skipped as well.
            int i = 1;
            var codeKey = blockName + i++;
            while (_codeKeys.Contains(codeKey))
            {
                codeKey = blockName + i++;
            }
            return codeKey;
        }

        /// <summary>
        /// Verbatim path: each non-empty block is wrapped in start and end markers formatted with
        /// its key, with blank lines between.
        /// </summary>
        private void AppendBlocks()
        {
            foreach (string key in _codeKeys)
            {
                if (!string.IsNullOrEmpty(_blockToCodeMap[key]))
                {
                    _codeBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                                    ReportingResourceHelper.GetResourceString("CodeMerger_StartOfBlockFormat"), key));
                    _codeBuilder.AppendLine();

                    // AppendLine adds a line break after the code, and the following AppendLine
                    // adds a blank line before the end marker.
                    _codeBuilder.AppendLine(_blockToCodeMap[key]);

                    _codeBuilder.AppendLine();
                    _codeBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                                    ReportingResourceHelper.GetResourceString("CodeMerger_EndOfBlockFormat"), key));
                    _codeBuilder.AppendLine();
                }
            }
        }

        private void BuildCodeWithUpdatedNames(string blockKey, string code)
        {
            // The context records names declared inside scopes (locals, parameters, members) so
            // they are left unrenamed; when it is empty the code is at top level and declarations
            // must be in the identifier map.
            var context = new NamespaceStack();
            var tokens = Tokenise(code);
            while (tokens.Count > 0)
            {
                string token = tokens.Peek();
                string upperToken = token.ToUpperInvariant();
                // Exit is tested before the keyword lists because the word after it, such as Sub
                // or For, would otherwise be handled as a new declaration or loop.
                if (upperToken == "EXIT")
                {
                    // The word after Exit names the block being left and opens no scope.
                    AppendNext(tokens);
                    if (tokens.Count > 0)
                    {
                        AppendNext(tokens);
                    }
                }
                else if (_declarators.Contains(upperToken))
                {
                    HandleDeclaration(token, tokens, blockKey, context);
                }
                else if (_controlFlowKeywords.Contains(upperToken))
                {
                    HandleControlFlowKeyword(token, tokens, blockKey, context);
                }
                else if (_closingKeywords.Contains(upperToken))
                {
                    HandleClosingKeyword(token, tokens, blockKey, context);
                }
                else if (token == "\"")
                {
                    HandleString(tokens);
                }
                else if (token == "'")
                {
                    HandleComments(tokens);
                }
                else
                {
                    // Any other token, including the empty tokens left by repeated spaces, is
                    // renamed if it is a mapped top-level name for this block.
                    UpdatePotentialReference(tokens, blockKey, context);
                }
            }
            // Append leaves a space after each ordinary token, so the last one is trimmed.
            RemoveTrailingSpace();
        }

        private void HandleDeclaration(string current, Queue<string> tokens, string blockKey, NamespaceStack context)
        {
            // Appends the declaring keyword itself, so the next token is the declared name.
            AppendNext(tokens);

            if (context.IsEmpty)
            {
                // At top level the declared name must be in the map for this block and is replaced
                // by the map's name for it. For example, in "Function Total(", "Total" is looked
                // up.
                if (_identifierMap.BlockContains(tokens.Peek(), blockKey))
                {
                    var identifer = _identifierMap.GetIdentifier(tokens.Peek(), blockKey);
                    Append(identifer.Name);
                    tokens.Dequeue();
                }
                else if (current.ToUpperInvariant() != "OPERATOR")
                {
                    // Only Operator may lack a mapped name at top level; any other unmapped
                    // top-level declaration throws, and GetOutput falls back to verbatim output.
                    throw new Exception(string.Format(CultureInfo.InvariantCulture,
                            ReportingResourceHelper.GetResourceString("CodeMerger_UnmappedIdentifierExceptionFormat"),
                            tokens.Peek()));
                }
            }
            else
            {
                // Inside a scope the declared name becomes local, unless the keyword ends the line
                // as in a bare "Get" or "Set".
                if (!_newLines.Contains(tokens.Peek()))
                {
                    context.AddName(tokens.Peek());
                    AppendNext(tokens);
                }
            }

            switch (current.ToUpperInvariant())
            {
                case "ENUM":
                case "STRUCTURE":
                case "CLASS":
                case "PROPERTY":
                case "GET":
                case "SET":
                    // The rest of the header line is processed before the scope is pushed, so
                    // names inside the scope become local while the header is handled in the
                    // enclosing scope.
                    ProcessToNewLine(tokens, blockKey, context);
                    context.PushNamespace(current.ToUpperInvariant());
                    break;
                case "OPERATOR":
                case "SUB":
                case "FUNCTION":
                    // The scope is pushed before the parameter list, so parameter names land in
                    // this scope and are not renamed inside the body.
                    context.PushNamespace(current.ToUpperInvariant());
                    ProcessToTerminator(tokens, "(", blockKey, context);
                    // A Sub with no parentheses, such as "Sub Init" at the end of its line, skips
                    // parameter parsing.
                    if (!_newLines.Contains(tokens.Peek()))
                    {
                        AppendNext(tokens);    // "("
                        // The closing ")" is not consumed here; ProcessToNewLine appends it with
                        // the return type. In "ByVal x As Integer", "ByVal" is appended raw, "x"
                        // becomes local because "As" follows it, and "Integer" goes through
                        // reference renaming.
                        while (tokens.Peek() != ")")
                        {
                            string parameter = tokens.Dequeue();
                            if (tokens.Peek().ToUpperInvariant() == "AS")
                            {
                                context.AddName(parameter);
                                Append(parameter);
                                AppendNext(tokens);    // "As"
                                UpdatePotentialReference(tokens, blockKey, context);
                            }
                            else
                            {   // Operators are Widening or Narrowing, eg "As Widening Operator BankAccount"
                                Append(parameter);
                            }
                        }
                    }
                    // Handles ")" and anything after it, such as "As Integer", up to the line
                    // break.
                    ProcessToNewLine(tokens, blockKey, context);
                    break;
                case "DIM":
                    // Dim names are handled above, so this only processes the type or initialiser
                    // on the same line.
                    ProcessToNewLine(tokens, blockKey, context);
                    break;
                default:
                    throw new Exception(string.Format(CultureInfo.InvariantCulture,
                            ReportingResourceHelper.GetResourceString("CodeMerger_UnknownDeclaratorExceptionFormat"),
                            current));
            }
        }

        private void HandleControlFlowKeyword(string current, Queue<string> tokens, string blockKey, NamespaceStack context)
        {
            switch (current.ToUpperInvariant())
            {
                case "IF":
                case "WHILE":
                    {
                        // Appends If or While, processes the condition, and then opens the scope
                        // closed by End If or End While.
                        AppendNext(tokens);
                        ProcessToNewLine(tokens, blockKey, context);
                        context.PushNamespace(current.ToUpperInvariant());
                    }
                    break;
                case "FOR":
                    // FOR is pushed first so that a loop variable declared with As belongs to the
                    // loop scope and is removed by Next.
                    context.PushNamespace(current.ToUpperInvariant());
                    AppendNext(tokens);
                    var isForEach = false;
                    if (tokens.Peek().ToUpperInvariant() == "EACH")
                    {
                        AppendNext(tokens);
                        isForEach = true;
                    }
                    // The loop variable is taken raw so it can be classified below rather than
                    // renamed blindly.
                    var value = tokens.Dequeue();
                    if (isForEach)
                    {
                        if (tokens.Peek().ToUpperInvariant() == "AS")
                        {
                            context.AddName(value);
                            Append(value);
                            AppendNext(tokens);
                        }
                        else
                        {   // Enumerable must be declared outside the for loop, so deal with it.
                            UpdatePotentialReference(value, blockKey, context);
                        }
                    }
                    else
                    {
                        if (tokens.Peek().ToUpperInvariant() == "AS")
                        {
                            context.AddName(value);
                            Append(value);
                            AppendNext(tokens);
                        }
                        else if (context.Contains(value))
                        {
                            Append(value);
                        }
                        else if (_identifierMap.BlockContains(value, blockKey))
                        {
                            var identifier = _identifierMap.GetIdentifier(value, blockKey);
                            Append(identifier.Name);
                        }
                        else
                        {
                            context.AddName(value);
                            Append(value);
                        }
                    }
                    ProcessToNewLine(tokens, blockKey, context);
                    break;
                case "DO":
                    // Appends "Do"; if a While or Until condition follows, it is consumed here so
                    // those words are not dispatched as keywords of their own.
                    AppendNext(tokens);
                    // For "Do While x", the condition is read here, so only the DO scope is
                    // pushed.
                    if (!_newLines.Contains(tokens.Peek()))
                    {
                        AppendNext(tokens); // "While" or "Until"
                        ProcessToNewLine(tokens, blockKey, context);
                        context.PushNamespace(current.ToUpperInvariant());
                    }
                    else
                    {
                        ProcessToNewLine(tokens, blockKey, context);
                        context.PushNamespace(current.ToUpperInvariant());
                    }
                    break;
                default:
                    throw new Exception(string.Format(CultureInfo.InvariantCulture,
                            ReportingResourceHelper.GetResourceString("CodeMerger_UnknownControlFlowExceptionFormat"),
                            current));
            }
        }

        private void HandleClosingKeyword(string current, Queue<string> tokens, string blockKey, NamespaceStack context)
        {
            switch (current.ToUpperInvariant())
            {
                case "ELSE":
                    {
                        // Else ends the If branch and starts another.
                        AppendNext(tokens); // "Else"
                        context.PopNamespace("IF");
                        // The "\r" check is needed because Tokenise splits CRLF into separate "\r"
                        // and "\n" tokens. A bare Else reopens the IF scope; "Else If" leaves that
                        // to the following If token.
                        if (_newLines.Contains(tokens.Peek()) || tokens.Peek() == "\r")
                        {
                            context.PushNamespace("IF");
                        }
                    }
                    break;
                case "NEXT":
                    AppendNext(tokens);
                    // An optional loop variable after Next, as in "Next i", goes through reference
                    // renaming before the FOR scope is closed.
                    if (!_newLines.Contains(tokens.Peek()))
                    {
                        UpdatePotentialReference(tokens, blockKey, context);
                    }
                    context.PopNamespace("FOR");
                    break;
                case "LOOP":
                    {
                        AppendNext(tokens);
                        context.PopNamespace("DO");
                        // A trailing "Loop While x" or "Loop Until x" condition is processed after
                        // the DO scope is closed, so it is read in the enclosing scope.
                        var nextKeyword = tokens.Peek().ToUpperInvariant();
                        if (nextKeyword == "WHILE" || nextKeyword == "UNTIL")
                        {
                            AppendNext(tokens);
                            ProcessToNewLine(tokens, blockKey, context);
                        }
                    }
                    break;
                case "END":
                    AppendNext(tokens); // "End"
                    // The word after End, uppercased, names the scope to close; "End Sub" pops SUB
                    // and "End If" pops IF.
                    context.PopNamespace(tokens.Peek().ToUpperInvariant());
                    AppendNext(tokens); // "End X"
                    break;
                default:
                    throw new Exception(string.Format(CultureInfo.InvariantCulture,
                            ReportingResourceHelper.GetResourceString("CodeMerger_UnknownClosingKeywordFormat"),
                            current));
            }
        }

        private void HandleString(Queue<string> tokens)
        {
            // Appends the opening quote; everything up to the matching closing quote is copied
            // without renaming.
            AppendNext(tokens);
            while (tokens.Count > 0)
            {
                if (tokens.Peek() == "\"")
                {
                    string token = tokens.Dequeue();
                    // A doubled quote is VB's escaped quote, so both are appended and scanning
                    // continues; in "say ""hi""" the inner pairs do not end the string.
                    if (tokens.Count > 0 && tokens.Peek() == "\"")
                    {
                        Append(token);
                        AppendNext(tokens);
                    }
                    else
                    {
                        Append(token);
                        break;
                    }
                }
                else
                {
                    AppendNext(tokens);
                }
            }
        }

        private void HandleComments(Queue<string> tokens)
        {
            // Copies the apostrophe and the rest of the line without renaming, and stops before
            // the line break so the main loop appends it.
            AppendNext(tokens);
            while (tokens.Count > 0 && !_newLines.Contains(tokens.Peek()))
            {
                AppendNext(tokens);
            }
        }

        private void ProcessToNewLine(Queue<string> tokens, string blockKey, NamespaceStack context)
        {
            // Stops at a line break without consuming it; string literals inside the line are
            // copied untouched rather than renamed.
            while (tokens.Count > 0 && !_newLines.Contains(tokens.Peek()))
            {
                if (tokens.Peek() == "\"")
                {
                    HandleString(tokens);
                }
                else
                {
                    UpdatePotentialReference(tokens, blockKey, context);
                }
            }
        }

        private void ProcessToTerminator(Queue<string> tokens, string terminator, string blockKey, NamespaceStack context)
        {
            // Stops before the terminator or a line break and leaves it in the queue for the
            // caller.
            while (tokens.Count > 0 && (tokens.Peek() != terminator && !_newLines.Contains(tokens.Peek())))
            {
                UpdatePotentialReference(tokens, blockKey, context);
            }
        }

        private void UpdatePotentialReference(Queue<string> tokens, string blockKey, NamespaceStack context)
        {
            UpdatePotentialReference(tokens.Dequeue(), blockKey, context);
        }

        private void UpdatePotentialReference(string potentialIdentifier, string blockKey, NamespaceStack context)
        {
            // A name declared in an enclosing local scope shadows a top-level name of the same
            // spelling, so only names that are not local and are mapped for this block are
            // replaced.
            if (!context.Contains(potentialIdentifier) && _identifierMap.BlockContains(potentialIdentifier, blockKey))
            {
                var mappedIdentifier = _identifierMap.GetIdentifier(potentialIdentifier, blockKey);
                Append(mappedIdentifier.Name);
            }
            else
            {
                Append(potentialIdentifier);
            }
        }

        private void AppendNext(Queue<string> tokens)
        {
            Append(tokens.Dequeue());
        }

        private void Append(string codeString)
        {
            // Operators and line breaks replace the last character, expected to be the space the
            // previous Append added, so "Foo", "(", "a", ")" rebuild as "Foo(a)" rather than "Foo
            // ( a )".
            if (_operators.Contains(codeString) || _newLines.Contains(codeString))
            {
                _codeBuilder.Remove(_codeBuilder.Length - 1, 1);
                _codeBuilder.Append(codeString);
            }
            else
            {
                _codeBuilder.Append(codeString);
                _codeBuilder.Append(' ');
            }
        }

        private void RemoveTrailingSpace()
        {
            // Assumes the builder is non-empty, which holds because a start marker is always
            // appended before the block code.
            if (_codeBuilder[_codeBuilder.Length - 1] == ' ')
            {
                _codeBuilder.Remove(_codeBuilder.Length - 1, 1);
            }
        }

        private static Queue<string> Tokenise(string code)
        {
            var source = code;
            // Every operator is padded with spaces so it becomes a token of its own; quotes and
            // apostrophes among them let the main loop detect strings and comments.
            foreach (string operatorString in _operators)
            {
                source = source.Replace(operatorString, " " + operatorString + " ");
            }
            // Because "\r\n" is padded first and "\n" is then padded again inside it, CRLF ends up
            // as separate "\r" and "\n" tokens.
            foreach (string newLine in _newLines)
            {
                source = source.Replace(newLine, " " + newLine + " ");
            }
            // Splitting with StringSplitOptions.None keeps empty tokens between adjacent spaces;
            // each one is appended as a single space, which roughly preserves the original
            // spacing.
            return new Queue<string>(source.Split(new[] { " " }, StringSplitOptions.None));
        }

        /// <summary>
        /// Keyword lists are compared with uppercased tokens, so keyword matching ignores case,
        /// while operators and line breaks must match exactly.
        /// </summary>
        private static List<string> _operators;
        private static List<string> _declarators;
        private static List<string> _controlFlowKeywords;
        private static List<string> _closingKeywords;
        private static List<string> _newLines;

        private StringBuilder _codeBuilder;
        private HashSet<string> _codeKeys;
        private Dictionary<string, string> _blockToCodeMap;
        private Dictionary<string, HashSet<string>> _referencedModulesMap;

        private NameMapper _identifierMap;
        private NameMapper _classInstancesMap;

        private string _output;
        private bool _mergedCode;

        static CodeMerger()
        {
            _operators = new List<string>();
            _operators.AddRange(new[]
            {
                ",", ".", "(", ")", "[", "]",
                "*", "+", "-", "/", "\\", "<", ">", "=",
                "%", "&", "@", "!", "#", "$",
                "\"", "'"
            });

            _newLines = new List<string>();
            _newLines.AddRange(new[]
            {
                "\r\n", "\n"
            });

            // Each declarator here needs a matching case in HandleDeclaration; Get and Set open
            // scopes just as Property does.
            _declarators = new List<string>();
            _declarators.AddRange(new[]
            {
                "ENUM", "STRUCTURE", "CLASS", "OPERATOR",
                "SUB", "FUNCTION", "PROPERTY", "GET", "SET", "DIM"
            });

            // While is listed for "While ... End While"; in "Do While" and "Loop While" the word
            // is consumed by the Do and Loop handling before it reaches this dispatch.
            _controlFlowKeywords = new List<string>();
            _controlFlowKeywords.AddRange(new[]
            {
                "IF", "FOR", "DO", "WHILE"
            });

            _closingKeywords = new List<string>();
            // Each closing keyword must have a case in HandleClosingKeyword, where it pops the
            // scope opened by its declarator or control-flow keyword.
            _closingKeywords.AddRange(new[]
            {
                "END", "LOOP", "NEXT", "ELSE"
            });
        }
    }
}
