using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.NameUpdateHelpers
{
    /// <summary>
    /// Keeps a name made of several columns unique on import, and rewrites the records that refer
    /// to a renamed record by that name.
    /// </summary>
    public interface IComplexNameUpdateHelper
    {
        /// <summary>The columns that make up the name, in the order their values are given.</summary>
        string[] FieldNames { get; }

        ComplexNameDescriptor ExtractComplexNameData(IList<string> fieldValues);

        ComplexNameDescriptor UpdateNameFields(string newName, ComplexNameDescriptor data);

        bool TryUpdateReferences(SqlIdentifier tableId, string fieldName, string currentValue, ComplexNameDescriptor updatedName, out string updatedValue);
    }
}
