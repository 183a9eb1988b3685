using System.Collections.Generic;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// A path from an RDL object's own element to a name in it, e.g. "\DataSet.Name" (the Name
    /// attribute of DataSet) or "\DataSet\Query\DataSourceName" (the text of that element), and
    /// the slot of the object's symbol arrays that holds the value found there.
    /// </summary>
    internal class MappingSymbolPath
    {
        private readonly string[] _elements;

        public MappingSymbolPath(string path, int subtitutionIndex, bool requiresSubstitution)
        {
            string[] parts = path.TrimStart('\\').Split('\\');
            string last = parts[parts.Length - 1];
            int dot = last.IndexOf('.');
            if (dot >= 0)
            {
                Attribute = last.Substring(dot + 1);
                parts[parts.Length - 1] = last.Substring(0, dot);
            }
            _elements = parts;
            SubtitutionIndex = subtitutionIndex;
            RequiresSubstitution = requiresSubstitution;
        }

        /// <summary>
        /// The attribute that holds the value, or null when the value is the element's text.
        /// </summary>
        public string Attribute { get; private set; }

        public bool IsAttribute
        {
            get { return Attribute != null; }
        }

        /// <summary>
        /// The slot of GlobalSymbolValues and LocalSymbolValues that the value goes to.
        /// </summary>
        public int SubtitutionIndex { get; private set; }

        /// <summary>
        /// True when the value is replaced by a placeholder, to be given a global value later.
        /// </summary>
        public bool RequiresSubstitution { get; private set; }

        /// <summary>
        /// True when the open elements, from the object's own element down, are this path.
        /// </summary>
        public bool IsMatching(List<string> elementStack)
        {
            if (elementStack.Count != _elements.Length)
            {
                return false;
            }
            for (int i = 0; i < _elements.Length; i++)
            {
                if (elementStack[i] != _elements[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
