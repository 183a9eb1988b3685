using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// How far a user may edit a business object shown in a result row: not, partly or fully.
    /// </summary>
    public enum BusinessObjectPermission
    {
        None,
        Partial,
        Full,
    }

    /// <summary>
    /// The result table whose rows are being edited.
    /// </summary>
    public sealed class EditDataTableContext : IEditDataTableContext
    {
        public EditDataTableContext(DataTable table)
        {
            Table = table ?? throw new ArgumentNullException(nameof(table));
        }

        public DataTable Table { get; }
    }

    /// <summary>
    /// A request to edit one cell of a result row: the business object the column's property
    /// belongs to, in that row. The second form names the business object, the user and the
    /// property without a result table (the management integration, part 153, and the scheduling
    /// screens, part 183, ask for one cell of a business object that way).
    /// </summary>
    public sealed class EditBusinessObjectRequest
    {
        private readonly EntityKey _entityKey;
        private readonly BusinessPropertyMetadata _property;

        public EditBusinessObjectRequest(EditDataTableContext context, DataRow row, DataColumn column)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            Row = row ?? throw new ArgumentNullException(nameof(row));
            Column = column ?? throw new ArgumentNullException(nameof(column));
        }

        /// <summary>
        /// A request for the property of the business object that the key names, asked for the user
        /// at a facility (Guid.Empty: none). The scheduling screens hand in the row's facility; the
        /// management integration hands in the user's employee id in that place.
        /// </summary>
        public EditBusinessObjectRequest(EntityKey entityKey, Guid userId, Guid facilityId, BusinessPropertyMetadata property)
        {
            _entityKey = entityKey;
            _property = property ?? throw new ArgumentNullException(nameof(property));
            UserId = userId;
            FacilityId = facilityId;
        }

        public EditDataTableContext Context { get; }

        public DataRow Row { get; }

        public DataColumn Column { get; }

        /// <summary>
        /// The user the request is asked for; null where the request comes from a result table
        /// (the current user's).
        /// </summary>
        public Guid? UserId { get; }

        /// <summary>
        /// The facility the request is asked at; Guid.Empty where none is given.
        /// </summary>
        public Guid FacilityId { get; }

        public BusinessPropertyMetadata Property => _property ?? DataTableUtilities.GetPropertyMetadata(Column);

        public EntityKey EntityKey => Column == null ? _entityKey : DataTableUtilities.GetEntityKey(Row, Column);
    }

    /// <summary>
    /// Decides how far a cell of an editable result may be edited.
    /// </summary>
    public interface IEditBusinessObjectPermission
    {
        BusinessObjectPermission CanEdit(EditBusinessObjectRequest request);
    }

    /// <summary>
    /// A cell may be edited where its property is editable and its row holds the key of the
    /// property's business object.
    /// </summary>
    public sealed class DefaultBusinessObjectPermission : IEditBusinessObjectPermission
    {
        public BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var key = request.EntityKey;
            return request.Property != null && request.Property.IsEditable && key != null && key != EntityKey.NullValue
                ? BusinessObjectPermission.Full
                : BusinessObjectPermission.None;
        }
    }

    /// <summary>
    /// The permission all the registered permissions allow: the least of theirs.
    /// </summary>
    public sealed class ComposingBusinessObjectPermission : IEditBusinessObjectPermission
    {
        private readonly IEnumerable<IEditBusinessObjectPermission> _permissions;

        public ComposingBusinessObjectPermission(IEnumerable<IEditBusinessObjectPermission> permissions)
        {
            _permissions = permissions ?? throw new ArgumentNullException(nameof(permissions));
        }

        public BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            var permissions = _permissions.Where(p => !(p is ComposingBusinessObjectPermission)).Select(p => p.CanEdit(request)).ToList();
            return permissions.Any() ? permissions.Min() : BusinessObjectPermission.None;
        }
    }

    /// <summary>
    /// The editing of a result grid's rows, which the editable gadgets resolve.
    /// </summary>
    public partial interface IEditableQueryResultsManager
    {
    }

    public sealed partial class EditableQueryResultsManager : IEditableQueryResultsManager
    {
    }

    /// <summary>
    /// A saver of edited result rows, registered for the editable gadgets.
    /// </summary>
    public interface IQueryResultsSaveHandler
    {
        /// <summary>
        /// Picks the properties of a query whose cells this handler saves.
        /// </summary>
        QueryResultsPropertySelector PropertySelector { get; }

        /// <summary>
        /// Saves the changed cells; a cell that could not be saved gets the reason as its row's
        /// column error (an empty column error: saved). silentMode is handed on to the managers
        /// that take it; recostRequested asks for the costs of the object to be worked out again
        /// where a change moves them.
        /// </summary>
        void SaveChanges(IEditDataTableContext context, IEnumerable<ClaimedChanges> changes, bool silentMode, bool recostRequested);
    }

    /// <summary>
    /// A handler of a changed result column, registered for the editable gadgets.
    /// </summary>
    public interface IColumnChangeHandler
    {
    }

    /// <summary>
    /// What an edit of a result row is recorded against in the audit trail.
    /// </summary>
    public interface IAuditTargetProvider
    {
    }

    public sealed class BusinessObjectMetadataAuditTargetProvider : IAuditTargetProvider
    {
    }

    /// <summary>
    /// The audit names of the business objects, one shared map.
    /// </summary>
    public sealed class BusinessObjectMetadataAuditMapper
    {
        public static BusinessObjectMetadataAuditMapper Default { get; } = new BusinessObjectMetadataAuditMapper();
    }

    /// <summary>
    /// The values an editable result cell offers.
    /// </summary>
    public interface IEditableBusinessPropertyLookupValuesProvider
    {
        object GetLookupValues(BusinessPropertyMetadata property);
    }

    /// <summary>
    /// The lookup values of the metadata (see <see cref="BusinessPropertyLookupValuesProvider"/>);
    /// <see cref="Factory"/> makes the provider the program registered.
    /// </summary>
    public class DefaultEditableLookupValuesProvider : IEditableBusinessPropertyLookupValuesProvider
    {
        public static Func<DefaultEditableLookupValuesProvider> Factory { get; set; } = () => new DefaultEditableLookupValuesProvider();

        public virtual object GetLookupValues(BusinessPropertyMetadata property)
        {
            return BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(property);
        }

        private static DefaultEditableLookupValuesProvider _instance;

        /// <summary>
        /// The provider <see cref="Factory"/> makes, made at first use (the management integration's
        /// editable API, part 153, asks it for a cell's values).
        /// </summary>
        public static DefaultEditableLookupValuesProvider Instance
        {
            get { return _instance ?? (_instance = Factory()); }
        }

        /// <summary>
        /// The values a cell of a result row may take: the lookup values of the business property its
        /// column shows, as a table; null where the column shows none or its values are not a table.
        /// </summary>
        public DataTable GetBusinessPropertyValues(DataRow row, DataColumn column)
        {
            BusinessPropertyMetadata property = column?.GetPropertyMetadata();
            return property == null ? null : GetLookupValues(property) as DataTable;
        }
    }

    /// <summary>
    /// The lookup values of user-defined field values: those of the field's own lookup.
    /// </summary>
    public sealed class UserDefinedFieldLookupValuesProvider : DefaultEditableLookupValuesProvider
    {
        public override object GetLookupValues(BusinessPropertyMetadata property)
        {
            return property != null && property.Id == BusinessEntities.Metadata.UserDefinedFieldBusinessPropertyValue ? base.GetLookupValues(property) : null;
        }
    }
}

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The contract of the result table being edited, as the management integration's editable API
    /// (part 153) holds it; <see cref="EditDataTableContext"/> implements it.
    /// </summary>
    public interface IEditDataTableContext
    {
        DataTable Table { get; }
    }
}
