using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which library template an opening was made from: the template's label and the name of the
    /// opening library that holds it (the opening's report shows both).
    /// </summary>
    [Serializable]
    public sealed class OpeningTemplateReference
    {
        public OpeningTemplateReference(string label, string libraryName)
        {
            Label = label ?? string.Empty;
            LibraryName = libraryName ?? string.Empty;
        }

        public string Label { get; }

        public string LibraryName { get; }
    }
}
