using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Public reporting entity update event arguments.
    /// </summary>
    public class ReportingEntityChangedEventArgs : System.EventArgs
    {
        //Initialize the private data to trap entity information.
        private ReportingEntityUpdateType _action;
        /// <summary>
        /// Fields are set only in the constructor, so an event's contents do not change after it is
        /// raised.
        /// </summary>
        private Type _entityType;
        private Guid _entityId;

        /// <summary>
        /// The type of update affected the entity.
        /// </summary>
        public ReportingEntityUpdateType Action
        {
            // Read-only, so every listener sees the same values.
            get { return _action; }
        }

        /// <summary>
        /// The type of entity that was updated.
        /// </summary>
        public Type EntityType
        {
            get { return _entityType; }
        }

        /// <summary>
        /// The identifier of the entity that was updated.
        /// </summary>
        public Guid EntityId
        {
            get { return _entityId; }
        }

        /// <summary>
        /// Constructor using the base entity to set the message up.
        /// </summary>
        /// <param name="action">the action that triggered this notification</param>
        /// <param name="updatedEntity">the entity that generated this notification</param>
        public ReportingEntityChangedEventArgs(ReportingEntityUpdateType action, BaseEntity updatedEntity) :
            this(action, updatedEntity.GetType(), updatedEntity.Id)
        {
        }

        /// <summary>
        /// Constructor that initializes the member variables.
        /// </summary>
        /// <param name="action">The update entity action.</param>
        /// <param name="entityDataType">The updated entity type.</param>
        /// <param name="entityId">The updated entity identifier.</param>
        public ReportingEntityChangedEventArgs(ReportingEntityUpdateType action, Type entityDataType, Guid entityId)
        {
            _action = action;
            _entityType = entityDataType;
            _entityId = entityId;
        }

        /// <summary>
        /// ToString method information.
        /// </summary>
        /// <returns>typename, GUID & UpdateAction</returns>
        public override string ToString()
        {
            // Throws if the type passed in was null, since Name is read without a check;
            // OnReportingEntityDeleted and OnReportingEntityChanged do not reject a null type.
            return string.Format("{0} [{1}] : {2}", _entityType.Name, _entityId, _action);
        }
    }
}
