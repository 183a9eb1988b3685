using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.SortEngine.Shared;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Context passed to the sort engine; this tab fills only the id and context type.
    /// </summary>
    public class SortSessionContext : ISortSessionContext
    {
        private string _id;
        private Type _contextType;
        private Type _idType;
        private Guid _parentContextId;
        private Guid _contextId;

        public SortSessionContext() { }

        public SortSessionContext(Guid id, Type type)
        {
            // The Guid is kept as a string because Id is a string in the interface.
            _id = id.ToString();
            // Type tells the engine what kind of object the id belongs to, such as Facility here;
            // IdType, ParentContextId and ContextId keep their defaults unless set.
            _contextType = type;
        }
        
        /// <summary>
        /// Allows the context to determine what objects the ids represent.
        /// </summary>
        /// <value>The type of the id.</value>
        public Type IdType { get { return _idType; } set { _idType = value; } }

        /// <summary>
        /// Gets or sets the type of the context. Used when we need to know if the context Type is a Dock or Inspector
        /// </summary>
        /// <value>The type of the context.</value>
        public Type ContextType { get { return _contextType; } set { _contextType = value; } }

        /// <summary>
        /// Gets the id. Saving to database happens at this level
        /// </summary>
        /// <value>The id.</value>
        public string Id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// The id of the context container. Our context application will provide this
        /// id. For dock if this is a line dock it would be the id of the facility. For
        /// the production application it is the line id since our locations are uniquely identified for production.
        /// </summary>
        public Guid ParentContextId { get { return _parentContextId; } set { _parentContextId = value; } }

        /// <summary>
        /// The context id of the id. The application controlling which inspector is loaded
        /// will provide this value.
        /// </summary>
        public Guid ContextId { get { return _contextId; } set { _contextId = value; } }
    }
}
