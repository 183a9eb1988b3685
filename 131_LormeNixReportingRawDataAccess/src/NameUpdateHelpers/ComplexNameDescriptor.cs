namespace LormeNix.Reporting.RawDataAccess.NameUpdateHelpers
{
    /// <summary>
    /// A record's name as one of its column groups holds it: the name, the text compared for
    /// uniqueness, the column values, and, after a rename, the name it had before.
    /// </summary>
    public class ComplexNameDescriptor
    {
        public ComplexNameDescriptor(IComplexNameUpdateHelper creatingNameUpdateHelper, string name, string comparableName, string[] fieldValues, string previousName)
        {
            CreatingNameUpdateHelper = creatingNameUpdateHelper;
            Name = name;
            ComparableName = comparableName;
            FieldValues = fieldValues;
            PreviousName = previousName;
        }

        public IComplexNameUpdateHelper CreatingNameUpdateHelper { get; }

        public string Name { get; }

        public string ComparableName { get; }

        public string[] FieldValues { get; }

        public string PreviousName { get; }

        /// <summary>
        /// The comparable name the record would have under another name.
        /// </summary>
        public string BuildUpdatedComparableName(string newName)
        {
            return CreatingNameUpdateHelper.UpdateNameFields(newName, this).ComparableName;
        }
    }
}
