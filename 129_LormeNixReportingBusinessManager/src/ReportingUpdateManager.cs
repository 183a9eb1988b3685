using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Management of events that notify when reporting entities have changed.
    /// </summary>
    public static class ReportingUpdateManager
    {
        /// <summary>
        /// Reporting entity change event handler definition.
        /// </summary>
        /// <param name="sender">The sender of the update event.</param>
        /// <param name="e">The information about the update entity.</param>
        public delegate void ReportingEntityChangedHandler(object sender, ReportingEntityChangedEventArgs e);

        /// <summary>
        /// Reporting entity change event.
        /// </summary>
        public static event ReportingEntityChangedHandler ReportingEntityChanged;

        /// <summary>
        /// Only these types cause notifications from OnReportingEntitesChanged; the single-entity
        /// notify methods do not check this set.
        /// </summary>
        private static HashSet<Type> _updatableType;

        /// <summary>
        /// Returns all of the current subscribers for the event.  Use this call to optimize the update process.
        /// This will allow one to not call Save Reporting Entity Xml... to determine what was updated.
        /// If there aren't any subscribers, this should return false.
        /// </summary>
        public static bool HasListeners
        {
            // Callers can check this first and skip the cost of working out what changed when no
            // one is listening.
            get { return ReportingEntityChanged != null; }
        }

        /// <summary>
        /// The constructor for the class.
        /// </summary>
        static ReportingUpdateManager()
        {
            // The set is filled once, in the static constructor, and never changed afterwards.
            _updatableType = new HashSet<Type>();
            _updatableType.Add(typeof(ReportDefinition));
            _updatableType.Add(typeof(ReportDefinitionCategory));
            _updatableType.Add(typeof(ReportBlock));
            _updatableType.Add(typeof(ReportBlockCategory));
            _updatableType.Add(typeof(OutputScheme));
            _updatableType.Add(typeof(SchemeCategory));
            _updatableType.Add(typeof(OutputTask));
            _updatableType.Add(typeof(ReportingOutputTaskGallery));
        }


        /// <summary>
        /// Notifies all listeners that a reporting entity has been created.
        /// </summary>
        /// <param name="sender">The entity creation event sender.</param>
        /// <param name="entity">The created entity.</param>
        public static void OnReportingEntityCreated(object sender, BaseEntity entity)
        {
            // A null entity is ignored quietly, because building the arguments needs its type and
            // Id.
            if (entity != null && ReportingEntityChanged != null)
            {
                // Make the posting here.
                ReportingEntityChangedEventArgs newUpdate = new ReportingEntityChangedEventArgs(ReportingEntityUpdateType.Added, entity);
                // Handlers run at once on the caller's thread; an exception from a handler goes
                // back to the caller and stops the handlers after it.
                ReportingEntityChanged(sender, newUpdate);
            }
        }

        /// <summary>
        /// Notifies all listeners that a reporting entity has been updated.
        /// </summary>
        /// <param name="sender">The entity update event sender.</param>
        /// <param name="entity">The updated entity.</param>
        public static void OnReportingEntityUpdated(object sender, BaseEntity entity)
        {
            if (entity != null && ReportingEntityChanged != null)
            {
                // Make the posting here.
                ReportingEntityChangedEventArgs newUpdate = new ReportingEntityChangedEventArgs(ReportingEntityUpdateType.Updated, entity);
                ReportingEntityChanged(sender, newUpdate);
            }
        }

        /// <summary>
        /// Notifies all listeners that a reporting entity has been updated.
        /// </summary>
        /// <param name="sender">The entity update event sender.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityId">The entity identifier.</param>
        public static void OnReportingEntityUpdated(object sender, Type entityType, Guid entityId)
        {
            // A null type is ignored quietly; in this overload the Id is not checked.
            if (entityType != null && ReportingEntityChanged != null)
            {
                // Make the posting here.
                ReportingEntityChangedEventArgs newUpdate = new ReportingEntityChangedEventArgs(ReportingEntityUpdateType.Updated, entityType, entityId);
                ReportingEntityChanged(sender, newUpdate);
            }
        }

        /// <summary>
        /// Notifies all listeners that a reporting entity has been deleted.
        /// </summary>
        /// <param name="sender">The entity delete event sender.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityId">The entity identifier.</param>
        public static void OnReportingEntityDeleted(object sender, Type entityType, Guid entityId)
        {
            // Check if an event has been posted.
            if (ReportingEntityChanged != null)
            {
                // Make the posting here.
                ReportingEntityChangedEventArgs newUpdate = new ReportingEntityChangedEventArgs(ReportingEntityUpdateType.Deleted, entityType, entityId);
                // Unlike the create and update methods, a null type is not checked here; the event
                // can carry it, and ToString on those arguments would then throw.
                ReportingEntityChanged(sender, newUpdate);
            }
        }


        /// <summary>
        /// Notifies all listeners that a reporting entity has been updated.
        /// </summary>
        /// <param name="changeType">Indicates that the change is type of update (deleted, inserted..)</param>
        /// <param name="sender">The entity update event sender.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityId">The entity identifier.</param>
        public static void OnReportingEntityChanged(ReportingEntityUpdateType changeType, object sender, Type entityType, Guid entityId)
        {
            // Check if an event has been posted.
            if (ReportingEntityChanged != null)
            {
                // Make the posting here.
                ReportingEntityChangedEventArgs newUpdate = new ReportingEntityChangedEventArgs(changeType, entityType, entityId);
                ReportingEntityChanged(sender, newUpdate);
            }
        }

        /// <summary>
        /// Notifies all listeners that a reporting entity has been updated.
        /// </summary>
        /// <param name="sender">The entity update event sender.</param>
        /// <param name="changes">The entities updated.</param>
        public static void OnReportingEntitesChanged(object sender, IEnumerable<ChangedEntity> changes)
        {
            // Ids are removed from duplicates across the whole batch. One notification per Id is
            // sent, taken from the first change that resolves to that Id.
            if (changes != null && ReportingEntityChanged != null)
            {
                // avoid firing two times the same events
                HashSet<Guid> processed = new HashSet<Guid>();

                foreach (ChangedEntity change in changes)
                {
                    ReportingEntityUpdateType changeType = ReportingEntityUpdateType.Added;
                    Type dataType;
                    Guid dataId = Guid.Empty;
                    IList<Guid> childsId = null;

                    // Status on the parent object indicates how the change is being performed.
                    // If a child is added or deleted, the parent object is reported as changed.
                    if (change.HasParent)
                    {
                        // A child being added or removed counts as an update of the parent, so the
                        // parent's type and Id are reported.
                        if (change.Status == ChangedStatus.Added || change.Status == ChangedStatus.Removed)
                        {
                            changeType = ReportingEntityUpdateType.Updated;
                            dataType = change.ParentType;
                            dataId = change.ParentId;
                        }
                        else
                        {
                            // For now, limit the change notification to change in list of output task gallery images
                            if (change.Status == ChangedStatus.Modified && change.ChildType == typeof(OutputTask))
                            {
                                // Modified OutputTask children are the only child changes that
                                // produce a notification: one event for each Id in ChildsId.
                                changeType = ReportingEntityUpdateType.Updated;
                                dataType = change.ChildType;
                                // dataId stays Guid.Empty in this branch, so only the first such
                                // change in a batch passes the processed check; any later ones are
                                // dropped.
                                childsId = change.ChildsId;
                            }
                            else
                            {
                                // Any other child change sends no notification.
                                continue;
                            }
                        }
                    }
                    else
                    {
                        switch (change.Status)
                        {
                            case ChangedStatus.Added:
                                changeType = ReportingEntityUpdateType.Added;
                                break;
                            case ChangedStatus.Modified:
                                changeType = ReportingEntityUpdateType.Updated;
                                break;
                            case ChangedStatus.Removed:
                                changeType = ReportingEntityUpdateType.Deleted;
                                break;
                            default:
                                // Statuses other than added, modified or deleted send no
                                // notification.
                                continue;
                        }

                        dataId = change.Entity.Id;
                        dataType = change.Entity.GetType();
                    }

                    // only call the event for the objects we do nedd to update
                    if (_updatableType.Contains(dataType))
                    {
                        // Avoid sending the same notification several times
                        if (processed.Add(dataId))
                        {
                            // A null childsId means a single notification for dataId; otherwise
                            // one is sent for each child Id.
                            if (childsId == null)
                            {
                                ReportingEntityChanged(sender, new ReportingEntityChangedEventArgs(changeType, dataType, dataId));
                            }
                            else
                            {
                                foreach (Guid id in childsId)
                                {
                                    ReportingEntityChanged(sender, new ReportingEntityChangedEventArgs(changeType, dataType, id));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
