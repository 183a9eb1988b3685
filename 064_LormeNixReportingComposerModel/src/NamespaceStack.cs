using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// The scopes open at a point of report code (SUB, FUNCTION, IF, FOR, ...), each with the
    /// names declared in it, so that local names are told apart from the block's global ones.
    /// Names compare as Visual Basic does, without regard to case.
    /// </summary>
    internal class NamespaceStack
    {
        private readonly Stack<KeyValuePair<string, HashSet<string>>> _scopes = new Stack<KeyValuePair<string, HashSet<string>>>();

        /// <summary>
        /// True at the top level of the code, outside every scope.
        /// </summary>
        public bool IsEmpty
        {
            get { return _scopes.Count == 0; }
        }

        public void PushNamespace(string kind)
        {
            _scopes.Push(new KeyValuePair<string, HashSet<string>>(kind, new HashSet<string>(StringComparer.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Closes the innermost scope, which must be of the kind given: a closing word that does
        /// not match the open scope means the code's nesting is not understood.
        /// </summary>
        public void PopNamespace(string kind)
        {
            if (_scopes.Count == 0 || !string.Equals(_scopes.Peek().Key, kind, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "End of {0} does not match the open scope {1}.", kind, _scopes.Count == 0 ? "(none)" : _scopes.Peek().Key));
            }
            _scopes.Pop();
        }

        /// <summary>
        /// Declares a name in the innermost scope.
        /// </summary>
        public void AddName(string name)
        {
            if (_scopes.Count > 0)
            {
                _scopes.Peek().Value.Add(name);
            }
        }

        /// <summary>
        /// True when the name is declared in any open scope.
        /// </summary>
        public bool Contains(string name)
        {
            foreach (var scope in _scopes)
            {
                if (scope.Value.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
