using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.ComposerModel.Helpers;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// Maps the names that each report block declares (code identifiers, class instances) to the
    /// names they take in the composed report, so that two blocks declaring the same name do not
    /// clash. The first block to declare a name keeps it; a later one gets a new unique name.
    /// Names compare as Visual Basic does, without regard to case.
    /// </summary>
    public class NameMapper
    {
        // Block key -> local name -> identifier under its global name.
        private readonly Dictionary<string, Dictionary<string, Identifier>> _blockMaps =
            new Dictionary<string, Dictionary<string, Identifier>>();

        // Global name -> identifier, in the order added.
        private readonly Dictionary<string, Identifier> _globalNames =
            new Dictionary<string, Identifier>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Identifier> _allMapped = new List<Identifier>();

        /// <summary>
        /// Builds the map of the names declared at the top level of each block's code, and tells
        /// whether any name is declared by more than one block.
        /// </summary>
        public static NameMapper CreateMap(Dictionary<string, string> blockToCodeMap, out bool nameClash)
        {
            var mapper = new NameMapper();
            nameClash = false;
            foreach (var block in blockToCodeMap)
            {
                foreach (Identifier declared in FindTopLevelDeclarations(block.Value))
                {
                    if (mapper.AddIdentifier(block.Key, declared))
                    {
                        nameClash = true;
                    }
                }
            }
            return mapper;
        }

        /// <summary>
        /// Adds a block's class instances. An instance of the same name and class as one already
        /// added is shared; one of the same name and another class gets a new name.
        /// </summary>
        public void AddRange(string blockKey, List<Identifier> identifiers)
        {
            if (identifiers == null)
            {
                return;
            }
            foreach (Identifier identifier in identifiers)
            {
                Identifier existing;
                if (_globalNames.TryGetValue(identifier.Name, out existing)
                    && string.Equals(existing.ClassName, identifier.ClassName, StringComparison.OrdinalIgnoreCase))
                {
                    GetBlockMap(blockKey)[identifier.Name] = existing;
                }
                else
                {
                    AddIdentifier(blockKey, identifier);
                }
            }
        }

        /// <summary>
        /// True when the block declares the name.
        /// </summary>
        public bool BlockContains(string name, string blockKey)
        {
            Dictionary<string, Identifier> map;
            return name != null && _blockMaps.TryGetValue(blockKey, out map) && map.ContainsKey(name);
        }

        /// <summary>
        /// The identifier, under its global name, that the block's name maps to.
        /// </summary>
        public Identifier GetIdentifier(string name, string blockKey)
        {
            return _blockMaps[blockKey][name];
        }

        /// <summary>
        /// Every identifier under its global name, each once, in the order added.
        /// </summary>
        public List<Identifier> GetAllMappedNames()
        {
            return new List<Identifier>(_allMapped);
        }

        /// <summary>
        /// The block's names and the global names they map to.
        /// </summary>
        public Dictionary<string, string> GetBlockMapping(string blockKey)
        {
            var mapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, Identifier> map;
            if (blockKey != null && _blockMaps.TryGetValue(blockKey, out map))
            {
                foreach (var entry in map)
                {
                    mapping[entry.Key] = entry.Value.Name;
                }
            }
            return mapping;
        }

        /// <summary>
        /// Maps a block's name to a global one; returns true when the name was taken already
        /// and a new one had to be made.
        /// </summary>
        private bool AddIdentifier(string blockKey, Identifier local)
        {
            Dictionary<string, Identifier> map = GetBlockMap(blockKey);
            if (map.ContainsKey(local.Name))
            {
                return false;
            }

            string globalName = local.Name;
            bool clash = _globalNames.ContainsKey(globalName);
            if (clash)
            {
                string baseName = local.Name + "_" + blockKey;
                globalName = baseName;
                for (int i = 1; _globalNames.ContainsKey(globalName); i++)
                {
                    globalName = baseName + i.ToString(CultureInfo.InvariantCulture);
                }
            }

            var global = new Identifier(globalName, local.Type) { ClassName = local.ClassName };
            map.Add(local.Name, global);
            _globalNames.Add(globalName, global);
            _allMapped.Add(global);
            return clash;
        }

        private Dictionary<string, Identifier> GetBlockMap(string blockKey)
        {
            Dictionary<string, Identifier> map;
            if (!_blockMaps.TryGetValue(blockKey, out map))
            {
                map = new Dictionary<string, Identifier>(StringComparer.OrdinalIgnoreCase);
                _blockMaps.Add(blockKey, map);
            }
            return map;
        }

        /// <summary>
        /// The names that the code declares outside every procedure and type: the name after
        /// ENUM, STRUCTURE, CLASS, SUB, FUNCTION, PROPERTY or DIM at the top level. Strings and
        /// comments are passed over; END closes what the opening word began.
        /// </summary>
        private static List<Identifier> FindTopLevelDeclarations(string code)
        {
            var found = new List<Identifier>();
            if (string.IsNullOrEmpty(code))
            {
                return found;
            }

            int depth = 0;
            foreach (string line in code.Split('\n'))
            {
                List<string> words = SplitWords(line);
                for (int i = 0; i < words.Count; i++)
                {
                    string word = words[i].ToUpperInvariant();
                    string previous = i > 0 ? words[i - 1].ToUpperInvariant() : string.Empty;
                    if (previous == "END" || previous == "EXIT")
                    {
                        if (previous == "END" && _scopeWords.ContainsKey(word) && depth > 0)
                        {
                            depth--;
                        }
                        continue;
                    }

                    IdentifierType type;
                    if (_scopeWords.TryGetValue(word, out type) || word == "DIM")
                    {
                        if (word == "DIM")
                        {
                            type = IdentifierType.Field;
                        }
                        if (depth == 0 && i + 1 < words.Count)
                        {
                            found.Add(new Identifier(words[i + 1], type));
                        }
                        if (word != "DIM")
                        {
                            depth++;
                        }
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// The words of a line of code, without its strings and its comment.
        /// </summary>
        private static List<string> SplitWords(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool inString = false;
            foreach (char c in line)
            {
                if (inString)
                {
                    inString = c != '"';
                    continue;
                }
                if (c == '"' || c == '\'' || !(char.IsLetterOrDigit(c) || c == '_'))
                {
                    if (current.Length > 0)
                    {
                        words.Add(current.ToString());
                        current.Clear();
                    }
                    if (c == '\'')
                    {
                        break;
                    }
                    inString = c == '"';
                    continue;
                }
                current.Append(c);
            }
            if (current.Length > 0)
            {
                words.Add(current.ToString());
            }
            return words;
        }

        private static readonly Dictionary<string, IdentifierType> _scopeWords = new Dictionary<string, IdentifierType>
        {
            { "ENUM", IdentifierType.Enum },
            { "STRUCTURE", IdentifierType.Structure },
            { "CLASS", IdentifierType.Class },
            { "SUB", IdentifierType.Method },
            { "FUNCTION", IdentifierType.Method },
            { "PROPERTY", IdentifierType.Property },
        };
    }
}
