using System.Collections.Generic;
using System.Data;

namespace LormeNix.EngineeringProperties.Builder.Interfaces
{
    /// <summary>
    /// Builds stored items from linked tables, where one row can apply to many materials.
    /// </summary>
    public interface IBlobBuilderFromMultiReferencePlugin<T>
    {
        IEnumerable<T> CreateItems(DataSet dataSet);
    }
}
