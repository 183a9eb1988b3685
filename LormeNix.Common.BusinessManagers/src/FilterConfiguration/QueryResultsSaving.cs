using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The properties of one business object of a query that a save handler takes on: the
    /// handler saves the edited cells of these properties.
    /// </summary>
    public sealed class ClaimedProperties
    {
        public ClaimedProperties(Guid businessObjectId, IEnumerable<BusinessPropertyMetadata> properties)
        {
            BusinessObjectId = businessObjectId;
            Properties = (properties ?? throw new ArgumentNullException(nameof(properties))).ToList();
        }

        public Guid BusinessObjectId { get; }

        public IReadOnlyList<BusinessPropertyMetadata> Properties { get; }

        /// <summary>
        /// Whether the property is one of these (the same property, of the same item of dynamic data).
        /// </summary>
        public bool Contains(BusinessPropertyMetadata property)
        {
            return property != null && Properties.Any(p => p.Id == property.Id && (p.DynamicId ?? string.Empty) == (property.DynamicId ?? string.Empty));
        }
    }

    /// <summary>
    /// Picks, from the properties a query selects, those a save handler takes on: the editable
    /// properties of its business objects, one <see cref="ClaimedProperties"/> for each of those
    /// objects the query reads (in the order of the query's properties).
    /// </summary>
    public class QueryResultsPropertySelector
    {
        private readonly Guid[] _businessObjectIds;

        public QueryResultsPropertySelector(params Guid[] businessObjectIds)
        {
            _businessObjectIds = businessObjectIds ?? new Guid[0];
        }

        public virtual IEnumerable<ClaimedProperties> Select(IEnumerable<BusinessPropertyMetadata> properties)
        {
            return (properties ?? Enumerable.Empty<BusinessPropertyMetadata>())
                .Where(p => p != null && p.IsEditable && _businessObjectIds.Contains(p.BusinessObjectMetadataId))
                .GroupBy(p => p.BusinessObjectMetadataId)
                .Select(g => new ClaimedProperties(g.Key, g))
                .ToList();
        }
    }

    /// <summary>
    /// The edited cells of one result row that a save handler saves: the row, and the columns of
    /// its claimed properties that changed. The handler reports a cell it could not save as the
    /// row's column error.
    /// </summary>
    public sealed class ClaimedChanges
    {
        public ClaimedChanges(IEditDataTableContext context, ClaimedProperties claimedProperties, DataRow row, IEnumerable<DataColumn> columns)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            ClaimedProperties = claimedProperties ?? throw new ArgumentNullException(nameof(claimedProperties));
            Row = row ?? throw new ArgumentNullException(nameof(row));
            Columns = (columns ?? throw new ArgumentNullException(nameof(columns))).ToList();
        }

        public IEditDataTableContext Context { get; }

        public ClaimedProperties ClaimedProperties { get; }

        public DataRow Row { get; }

        public IReadOnlyList<DataColumn> Columns { get; }
    }
}
