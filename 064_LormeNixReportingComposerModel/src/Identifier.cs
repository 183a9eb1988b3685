using LormeNix.Reporting.ComposerModel.Helpers;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// A name declared in report code (or a class instance of the report), with what kind of
    /// name it is; for a class instance, the class it is an instance of.
    /// </summary>
    public class Identifier
    {
        public Identifier(string name, IdentifierType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public IdentifierType Type { get; private set; }

        /// <summary>
        /// The class of a <see cref="IdentifierType.ClassInstance"/>.
        /// </summary>
        public string ClassName { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
