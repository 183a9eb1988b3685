using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    /// <summary>
    /// Implements IList&lt;DeliveryJob&gt; (a generic <see cref="List{T}"/>) and provides disk persistence for the backing list.
    /// Persistence is XML based (<see cref="XmlDocument"/>) and supports: 
    /// <list type="bullet">
    /// <item>writing delivery job data to disk</item>
    /// <item>reading (bootstrapping) a delivery job list from disk</item>
    /// <item>state (status and associated data) preservation between delivery service runs/restarts, including the ability to fix job statuses.</item>
    /// </list>
    /// The disk location (%programdata%\LormeNixBackgroundDeliveryService\DeliveryQueue.xml) is hardcoded to support the typical use-case.
    /// The bootstrap routine handles disk access problems gracefully - persistence will silently be turned off for the session.
    /// The XML document is not validation against any schema (there isn't one).
    /// Notifiable is relied upon to get delivery job changes.
    /// Persistence is performed by updating the XML document and writing to disk.
    /// Note that changing the attributes of the root 'DeliveryJobs' element will cause the entire document to be reserialised to disk (it is considered static and not worth optimising).
    /// </summary>
    public partial class DeliveryJobQueue : IList<DeliveryJob>
    {
        /// <summary>
        /// Loads the job queue from the delivery service XML file on disk
        /// </summary>
        /// <param name="osmbc">The output scheme manager</param>
        /// <param name="simbc">The shared image manager</param>
        /// <param name="node">A delivery job xml node</param>
        private void ParseJobXml(OutputSchemeManagerBC osmbc, SharedImageManagerBC simbc, XmlNode node)
        {
            // The job is rebuilt from its saved XML node, so the node and the job describe the
            // same state when they are paired in the map below.
            var job = new DeliveryJob(node);
            // Deferred jobs keep their saved scheme and only reload the shared image; the scheme
            // refresh and validation below runs only for jobs that are not deferred.
            if (job.DeferDelivery)
            {
                if (job.Scheme.SharedImageId.HasValue)
                {
                    job.Scheme.SharedImage = simbc.Get(job.Scheme.SharedImageId.Value, includeChildren: false);
                }
            }
            else
            {
                // This may mark the job as failed instead of throwing, so the job is still added
                // to the queue and its failure is kept on disk.
                InitialiseAndValidateScheme(osmbc, simbc, job);
            }
            // Map and list are filled in document order, so list position and element position
            // match, which InsertJobXml and GetNodeAt rely on. A duplicate job id in the file
            // makes Add throw, and the whole load is discarded by the caller's catch.
            _idToNodeMap.Add(job.Id, node);
            // Added directly to the backing list rather than through Add, because the node already
            // exists in the document and must not be inserted or saved again.
            _jobs.Add(job);

            // Also add job status change hook
            ((Notifiable)job).PropertyChanged += OnJobPropertyChanged;
        } // mi

        /// <summary>
        /// Reloads a non-wrapper scheme from the manager and compares its reports with the saved
        /// ones; a wrapper scheme is kept as saved and only gets its shared image reloaded.
        /// </summary>
        private static void InitialiseAndValidateScheme(OutputSchemeManagerBC osmbc, SharedImageManagerBC simbc,
            DeliveryJob job)
        {
            // Assume that the scheme(s) may have changed in the database and load them fresh, validating any retrieved nodes            
            var refreshedScheme = job.Scheme;
            if (!OutputSchemeBC.IsReportWrapper(job.Scheme))
            {
                // The database copy replaces the saved scheme, but the saved delivery definition
                // is carried over so that the delivery settings chosen when the job was queued
                // still apply.
                refreshedScheme = osmbc.Get(job.Scheme.Id, includeChildren: false);
                refreshedScheme.DeliveryDefinition = job.Scheme.DeliveryDefinition;
                bool invalidatedScheme = true;
                // A different number of reports already means the layout changed, so the
                // comparison only runs when the counts are equal.
                if (job.Scheme.SortedOutputReports.Count == refreshedScheme.SortedOutputReports.Count)
                {
                    invalidatedScheme = false;
                    // Reports are compared by position in sorted order, so a reordering with the
                    // same ids also counts as a change.
                    for (var i = 0; i < refreshedScheme.SortedOutputReports.Count; i++)
                    {
                        var previousOutputReport = job.Scheme.SortedOutputReports[i];
                        var refreshedOutputReport = refreshedScheme.SortedOutputReports[i];
                        // Both the report id and its definition id must match; a report that now
                        // points to another definition invalidates the job.
                        if (refreshedOutputReport.Id != previousOutputReport.Id ||
                            refreshedOutputReport.ReportDefinitionId != previousOutputReport.ReportDefinitionId)
                        {
                            invalidatedScheme = true;
                            break;
                        }
                        // Copies each saved per-report delivery definition onto the refreshed
                        // report, matching the scheme-level copy above.
                        refreshedOutputReport.DeliveryDefinition = previousOutputReport.DeliveryDefinition;
                    }
                }
                if (invalidatedScheme)
                {
                    // Cannot proceed with this job set to failed status with a clear error message
                    job.ErrorMessage = ReportingResourceHelper.GetResourceString("JobPersistence_SchemeDefinitionChangedError");
                    // SafeSetStatus is used so the status change does not trigger a save while the
                    // queue is still loading. The job keeps its old scheme and is not decoded.
                    job.SafeSetStatus(DeliveryStatus.Failed);
                    return;
                }
            }
            else if (refreshedScheme.SharedImageId.HasValue)
            {
                refreshedScheme.SharedImage = simbc.Get(refreshedScheme.SharedImageId.Value, includeChildren: false);
            }

            // In both cases decode the scheme using back-compatible method (uses base class internally)
            // Replace with fetched (current) delivery definition
            DeliveryService.DecodeScheme(refreshedScheme);
            // The job is switched to the refreshed scheme only after it has been decoded.
            job.Scheme = refreshedScheme;

        } // mi

        /// <summary>
        /// Updates job statuses after bootstrap:
        /// <list type="bullet">
        /// <item>jobs in final state are unchanged</item>
        /// <item>jobs awaiting delivery are unchanged</item>
        /// <item>any job in-progress is set to pending to commence after resume</item>
        /// <item>any cancelled job is removed</item>
        /// </list>
        /// The <see cref="DeliveryJob.Status"/> property is updated using <see cref="DeliveryJob.SafeSetStatus"/> to prevent redundant save.
        /// </summary>
        private void UpdateJobStatuses()
        {
            // Iterates backwards because RemoveAt shifts later items, so a forward loop would skip
            // the job after each one removed.
            for (var i = _jobs.Count - 1; i >= 0; i--)
            {
                var job = _jobs[i];
                switch (job.Status)
                {
                    case DeliveryStatus.Pending:
                        break;

                    case DeliveryStatus.Failed:
                        break;

                    case DeliveryStatus.Delivering:
                        // A delivery that was interrupted is queued again from the start.
                        job.SafeSetStatus(DeliveryStatus.Pending);
                        break;

                    case DeliveryStatus.InProgress:
                    case DeliveryStatus.Paused:
                        job.SafeSetStatus(DeliveryStatus.Pending);
                        break;

                    case DeliveryStatus.Cancelled:
                        // This goes through the public RemoveAt, so the job's node is also removed
                        // from the document and the file is saved.
                        RemoveAt(i);
                        break;
                }
            }
        } // mi

        /// <summary>
        /// Inserts a new XML node into the <see cref="XmlDocument"/>
        /// and adds it to the mapping dictionary before calling <see cref="Save"/>
        /// </summary>
        /// <param name="index">The index of the job in the queue and the position to insert the node at</param>
        /// <param name="job">The job to convert to an XmlNode</param>
        private void InsertJobXml(int index, DeliveryJob job)
        {
            // Nothing is done for XML persistence if disabled outside of clearing the state
            if (_persistenceEnabled)
            {
                var node = job.ToXmlNode(_xmlDocument);

                // Runs before the job is added to the list, so a count equal to index means the
                // node goes at the end.
                if (_jobs.Count == index)
                {
                    _rootElement.AppendChild(node);
                }
                else
                {
                    // The list and the element nodes are in the same order, so the element
                    // currently at index is the one the new node must go in front of.
                    var positionNode = GetNodeAt(index);
                    _rootElement.InsertBefore(node, positionNode);
                }

                // Add throws on a duplicate id; this happens before the job goes into the list, so
                // the list is left unchanged.
                _idToNodeMap.Add(job.Id, node);

                // Also add job status change hook
                ((Notifiable)job).PropertyChanged += OnJobPropertyChanged;
                Save();
            }

        } // mi

        /// <summary>
        /// Removes the associated XML node from the <see cref="XmlDocument"/>
        /// and deletes it from the mapping dictionary before calling <see cref="Save"/>.
        /// </summary>
        /// <param name="job">The delivery job to remove</param>
        private void RemoveJobXml(DeliveryJob job)
        {
            // Nothing is done for XML persistence if disabled outside of clearing the state
            if (_persistenceEnabled)
            {
                // Throws if the job is not in the map. The job has already been taken out of the
                // list by the caller at that point.
                var node = _idToNodeMap[job.Id];
                _idToNodeMap.Remove(job.Id);

                _rootElement.RemoveChild(node);

                // Also remove job status change hook
                ((Notifiable)job).PropertyChanged -= OnJobPropertyChanged;

                Save();
            }
        } // mi

        /// <summary>
        /// Replaces an XML node in the <see cref="XmlDocument"/>
        /// and replaces it in the mapping dictionary before calling <see cref="Save"/>.
        /// </summary>
        /// <param name="job">The delivery job to update</param>
        private void ReplaceJobXml(DeliveryJob job)
        {
            // Nothing is done for XML persistence if disabled outside of clearing the state
            if (_persistenceEnabled)
            {
                var existingNode = _idToNodeMap[job.Id];

                var newNode = job.ToXmlNode(_xmlDocument);

                // The node is replaced in place, so the job's position in the document is kept.
                _rootElement.ReplaceChild(newNode, existingNode);
                _idToNodeMap[job.Id] = newNode;

                Save();
            } 
        } // mi

        /// <summary>
        /// Returns the XmlNode at the supplied position.
        /// This is the Nth element node.
        /// Text node types are ignored.
        /// </summary>
        /// <param name="index">The required ordinal position</param>
        /// <returns>The node or null</returns>
        private XmlNode GetNodeAt(int index)
        {
            // Only element nodes are counted, so whitespace or comment nodes in a hand-edited file
            // do not move positions.
            var elementCount = 0;
            foreach (XmlNode childNode in _rootElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    if (elementCount == index)
                    {
                        return childNode;
                    }
                    elementCount++;
                }
            }
            // A null reference node makes InsertBefore append at the end.
            return null; // Should never happen
        } // mi

        /// <summary>
        /// Updates the XML backing store if the source DeliveryJob Status, ErrorMessage, KeepInQueueOnFailure, Instructions, OutputContext or PendingStagedFiles properties change.
        /// </summary>
        /// <param name="sender">The delivery job</param>
        /// <param name="e">The event args</param>
        private void OnJobPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Locks the same object as the list operations, so changes made on a worker thread are
            // not written at the same time as an insert or remove.
            lock (_jobs)
            {
                var job = sender as DeliveryJob;
                // Only these properties are stored in the node; other property changes do not
                // cause a disk write.
                if ((job != null) &&
                    (e.PropertyName == nameof(DeliveryJob.Status) ||
                     e.PropertyName == nameof(DeliveryJob.ErrorMessage) ||
                     e.PropertyName == nameof(DeliveryJob.KeepInQueueOnFailure) ||
                     e.PropertyName == nameof(DeliveryJob.Instructions) ||
                     e.PropertyName == nameof(DeliveryJob.OutputContext) ||
                     e.PropertyName == nameof(DeliveryJob.PendingStagedFiles)))
                {
                    if (_idToNodeMap.ContainsKey(job.Id))
                    {
                        ReplaceJobXml(job);
                    }
                    else
                    {
                        // Important that the _idToNodeMap still contains all jobs - should never occur
                        // This is a fail-safe to stop this from happening
                        ((Notifiable)job).PropertyChanged -= OnJobPropertyChanged;
                    }
                }
            }
        } // mi
    } // cls
} // ns
