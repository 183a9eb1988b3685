/*
 * WorkAssignment is a cacheable entity for a task with a name, detail, note, dates, and type,
 * priority and status ids, plus a link to an associated object by database id and kind.
 * Assigned-from, assigned-to and created-by are each kept as a list of user ids but exposed
 * publicly as a single nullable id. Internal list properties let other code in the assembly read
 * or fill those lists directly. Clone copies the lists so clones stay independent, and
 * ConvertAssociatedObjectTypeToString turns an associated object kind into a resource string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.Resources;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    /// <summary>
    /// A work assignment is an activity within the application that requires
    /// an action to be performed.
    /// </summary>
    [Serializable]
    public class WorkAssignment : CacheableEntity
    {
        /// <summary>
        /// Each list holds zero or one id when filled through the public properties, and the
        /// single-id getters depend on that.
        /// </summary>
        private List<Guid> _assignedFromIds;
        private List<Guid> _assignedToIds;
        private long? _associatedObjectDbId;
        private WorkAssignmentAssociatedObjectType _associatedObjectType;
        private List<Guid> _createdByIds;
        private DateTime? _createdDate;
        private string _detail;
        private DateTime? _dueDate;
        private string _name;
        private string _note;
        private Guid? _priorityId;
        private Guid? _statusId;
        private Guid? _typeId;
        private DateTime? _updatedDate;

        /// <summary>
        /// IsCompleted compares StatusId against this value, and IsDiscussion compares TypeId
        /// against TypeDiscussion.
        /// </summary>
        public static readonly Guid StatusCompleted = new Guid("23CBA637-6194-4682-ACE6-E03E915C7C24");
        public static readonly Guid TypeDiscussion = new Guid("7D9D3CD6-1E0D-4104-9D25-E639A85C7752");


        /// <summary>
        /// Creates the three id lists, which every other member assumes are non-null; the full
        /// constructor chains here for that reason.
        /// </summary>
        public WorkAssignment()
        {
            _assignedFromIds = new List<Guid>();
            _assignedToIds = new List<Guid>();
            _createdByIds = new List<Guid>();
        }

        /// <summary>
        /// Writes the inherited _id and _databaseId fields directly. The assigned-from, assigned-to
        /// and created-by lists start empty and are filled separately.
        /// </summary>
        public WorkAssignment(Guid id, string name, long databaseId, string detail, string note, Guid? typeId, DateTime? dueDate,
                              Guid? priorityId, Guid? statusId, DateTime? updatedDate, long? associatedObjectDbId,
                              WorkAssignmentAssociatedObjectType associatedObjectType, DateTime? createdDate, System.Data.SqlTypes.SqlBinary timeStamp)
            : this()
        {
            _id = id;
            _associatedObjectDbId = associatedObjectDbId;
            _associatedObjectType = associatedObjectType;
            _createdDate = createdDate;
            _detail = detail;
            _dueDate = dueDate;
            _name = name;
            _note = note;
            _priorityId = priorityId;
            _databaseId = databaseId;
            _statusId = statusId;
            _typeId = typeId;
            _updatedDate = updatedDate;
            TimeStamp = timeStamp;
        }

        public Guid? AssignedFromId
        {
            // Returns null for an empty list and the single id otherwise. Single throws
            // InvalidOperationException if more than one id was added through the internal list.
            get { return _assignedFromIds.Any() ? (Guid?) _assignedFromIds.Single() : null; }
            set
            {
                // The setter replaces rather than appends: it clears the list, adds the value if
                // there is one, and raises notification even when the value is unchanged.
                _assignedFromIds.Clear();

                if (value.HasValue)
                {
                    _assignedFromIds.Add(value.Value);
                }

                OnPropertyChanged("AssignedFromId");
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy, so changes made through it show up in AssignedFromId
        /// without any notification.
        /// </summary>
        internal IList<Guid> AssignedFromIds
        {
            get { return _assignedFromIds; }
        }

        public Guid? AssignedToId
        {
            get { return _assignedToIds.Any() ? (Guid?) _assignedToIds.Single() : null; }
            set
            {
                _assignedToIds.Clear();

                if (value.HasValue)
                {
                    _assignedToIds.Add(value.Value);
                }

                OnPropertyChanged("AssignedToId");
            }
        }

        internal IList<Guid> AssignedToIds
        {
            get { return _assignedToIds; }
        }

        public long? AssociatedObjectDbId
        {
            get { return _associatedObjectDbId; }
            set { Set(ref _associatedObjectDbId, value, "AssociatedObjectDbId"); }
        }

        public WorkAssignmentAssociatedObjectType AssociatedObjectType
        {
            get { return _associatedObjectType; }
            set { Set(ref _associatedObjectType, value, "AssociatedObjectType"); }
        }

        public Guid? CreatedById
        {
            get { return _createdByIds.Any() ? (Guid?) _createdByIds.Single() : null; }
            set
            {
                _createdByIds.Clear();

                if (value.HasValue)
                {
                    _createdByIds.Add(value.Value);
                }

                OnPropertyChanged("CreatedById");
            }
        }

        internal IList<Guid> CreatedByIds
        {
            get { return _createdByIds; }
        }

        public DateTime? CreatedDate
        {
            get { return _createdDate; }
            set { Set(ref _createdDate, value, "CreatedDate"); }
        }

        public string Detail
        {
            get { return _detail; }
            set { Set(ref _detail, value, "Detail"); }
        }

        public DateTime? DueDate
        {
            get { return _dueDate; }
            set { Set(ref _dueDate, value, "DueDate"); }
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, "Name"); }
        }

        public string Note
        {
            get { return _note; }
            set { Set(ref _note, value, "Note"); }
        }

        public Guid? PriorityId
        {
            get { return _priorityId; }
            // Guid.Empty is stored as null, so an empty id from a caller and a missing id look the
            // same. StatusId and TypeId do the same.
            set { Set(ref _priorityId, value == Guid.Empty ? (Guid?) null : value, "PriorityId"); }
        }

        public Guid? StatusId
        {
            get { return _statusId; }
            set { Set(ref _statusId, value == Guid.Empty ? (Guid?) null : value, "StatusId"); }
        }

        public Guid? TypeId
        {
            get { return _typeId; }
            set { Set(ref _typeId, value == Guid.Empty ? (Guid?) null : value, "TypeId"); }
        }

        public DateTime? UpdatedDate
        {
            get { return _updatedDate; }
            set { Set(ref _updatedDate, value, "UpdatedDate"); }
        }

        /// <summary>
        /// Returns false when StatusId is null, since null never equals the completed status id.
        /// </summary>
        public bool IsCompleted
        {
            get { return StatusId == StatusCompleted; }
        }

        public bool IsDiscussion
        {
            get { return TypeId == TypeDiscussion; }
        }

        /// <summary>
        /// The clone gets new lists holding the same ids, so setting AssignedToId or another
        /// single-id property on either object never changes the other object's list.
        /// </summary>
        public override object Clone()
        {
            var clone = (WorkAssignment) base.Clone();

            clone._assignedFromIds = new List<Guid>(_assignedFromIds);
            clone._assignedToIds = new List<Guid>(_assignedToIds);
            clone._createdByIds = new List<Guid>(_createdByIds);

            return clone;
        }

        /// <summary>
        /// Only Project, OrderTransaction and Structure map to resource strings. Every other kind,
        /// None included, gives an empty string.
        /// </summary>
        public static string ConvertAssociatedObjectTypeToString(WorkAssignmentAssociatedObjectType type)
        {
            var value = string.Empty;
            switch (type)
            {
                case WorkAssignmentAssociatedObjectType.Project:
                    {
                        value = Resource.Project;
                        break;
                    }
                case WorkAssignmentAssociatedObjectType.OrderTransaction:
                    {
                        value = Resource.OrderTransaction;
                        break;
                    }
                case WorkAssignmentAssociatedObjectType.Structure:
                    {
                        value = Resource.Structure;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return value;
        }
    }
}
