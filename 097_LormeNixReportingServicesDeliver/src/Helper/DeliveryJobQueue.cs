using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.SystemHelper;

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
        /// The trailing separator does not affect the result of Path.Combine.
        /// </summary>
        private const string _relativePath = @"LormeNixBackgroundDeliveryService\";
        private const string _fileName = "DeliveryQueue.xml";
        private readonly string _fullPath;

        private const string _rootElementName = "DeliveryJobs";
        private const string _startedAttributeName = "Started";

        private bool _persistenceEnabled;

        private List<DeliveryJob> _jobs;
        private Dictionary<Guid, XmlNode> _idToNodeMap;
        private XmlDocument _xmlDocument;
        private XmlNode _rootElement;

        /// <summary>
        /// Creates a new instance of the job queue with persistence to disk (if possible)
        /// </summary>
        public DeliveryJobQueue()
        {
            _jobs = new List<DeliveryJob>();
            _idToNodeMap = new Dictionary<Guid, XmlNode>();
            // Make an attempt to get a valid location for the queue xml file
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // If no common application data folder is available, persistence stays off and the
            // queue is kept in memory only.
            if (!string.IsNullOrWhiteSpace(commonAppData))
            {
                var fullAppPath = Path.Combine(commonAppData, _relativePath);
                // First check if the directory already exists
                // Otherwise try to create it (write permissions on program data likely but not necessarily guaranteed)
                if (PathHelper.CheckDirectory(fullAppPath) ||
                    PathHelper.TryCreateDirectory(fullAppPath))
                {
                    _persistenceEnabled = true;
                    _fullPath = Path.Combine(fullAppPath, _fileName);
                    // Only called when the directory is usable; load failures inside it are
                    // handled there.
                    InitialiseXmlPersitence();
                }
            }
        } // proc

        /// <summary>
        /// Returns a copy of the collection of delivery jobs
        /// </summary>
        public List<DeliveryJob> Jobs
        {
            get
            {
                // A copy, so callers can iterate while the queue is changed elsewhere.
                lock (_jobs)
                {
                    return new List<DeliveryJob>(_jobs);
                }
            }
        } // prop

        /// <summary>
        /// See <see cref="List{T}.Count"/>
        /// </summary>
        public int Count
        {
            get { return _jobs.Count; }
        } // prop

        /// <summary>
        /// See <see cref="IList{T}.IsReadOnly"/>
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// See <see cref="List{T}.this[int]"/>
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DeliveryJob this[int index]
        {
            get { return _jobs[index]; }
            set
            {
                // Removing and then inserting writes the file twice and drops and re-adds the
                // change hook.
                lock (_jobs)
                {
                    RemoveAt(index);
                    Insert(index, value);
                }
            }
        } // prop

        /// <summary>
        /// See <see cref="List{T}.Add"/>
        /// </summary>
        public void Add(DeliveryJob job)
        {
            lock (_jobs)
            {
                // The XML is written before the list is updated, because InsertJobXml uses the
                // current count to decide whether to append.
                InsertJobXml(_jobs.Count, job);
                _jobs.Add(job);
            }
        } // mi
        
        /// <summary>
        /// See <see cref="List{T}.Insert"/>
        /// </summary>
        public void Insert(int index, DeliveryJob job)
        {
            lock (_jobs)
            {
                InsertJobXml(index, job);
                _jobs.Insert(index, job);
            }
        } // mi

        /// <summary>
        /// See <see cref="List{T}.Remove"/>
        /// </summary>
        public bool Remove(DeliveryJob job)
        {
            lock (_jobs)
            {
                var position = _jobs.IndexOf(job);
                if (position != -1)
                {
                    // RemoveAt takes the lock again; this is allowed because lock is re-entrant on
                    // the same thread.
                    RemoveAt(position);
                    return true;
                }
            }
            return false;
        } // mi

        /// <summary>
        /// See <see cref="List{T}.RemoveAt"/>
        /// </summary>
        public void RemoveAt(int index)
        {
            lock (_jobs)
            {
                var job = _jobs[index];
                // The job is taken out of the list before its node is removed; if the map lookup
                // then throws, the list and the document no longer match.
                _jobs.RemoveAt(index);
                RemoveJobXml(job);
            }
        } // mi

        /// <summary>
        /// See <see cref="List{T}.Clear"/>
        /// </summary>
        public void Clear()
        {
            lock (_jobs)
            {
                // The root can be null after a failed save, so the XML reset is skipped and only
                // the list is cleared.
                if (_persistenceEnabled && _rootElement != null)
                {
                    // Reset XML
                    _rootElement.RemoveAll();
                    _idToNodeMap.Clear();
                    // Remove hook
                    foreach (var job in _jobs)
                    {
                        ((Notifiable)job).PropertyChanged -= OnJobPropertyChanged;
                    }
                    Save();
                }
                _jobs.Clear();
            }
        } // mi

        /// <summary>
        /// See <see cref="List{T}.IndexOf"/>
        /// </summary>
        public int IndexOf(DeliveryJob job)
        {
            // Unlike Contains, this does not lock, so the result can be out of date under
            // concurrent changes.
            return _jobs.IndexOf(job);
        } // mi

        /// <summary>
        /// See <see cref="List{T}.Contains"/>
        /// </summary>
        public bool Contains(DeliveryJob job)
        {
            lock (_jobs)
            {
                return _jobs.Contains(job);
            }
        } // mi

        /// <summary>
        /// See <see cref="List{T}.CopyTo"/>
        /// </summary>
        public void CopyTo(DeliveryJob[] array, int arrayIndex)
        {
            lock (_jobs)
            {
                _jobs.CopyTo(array, arrayIndex);
            }
        } // mi

        /// <summary>
        /// See <see cref="List{T}.GetEnumerator"/>
        /// </summary>
        public IEnumerator<DeliveryJob> GetEnumerator()
        {
            // The enumerator runs over the live list, so a change to the queue during enumeration
            // makes it throw.
            return _jobs.GetEnumerator();
        } // mi

        /// <summary>
        /// See <see cref="List{T}.GetEnumerator"/>
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _jobs.GetEnumerator();
        } // mi

        /// <summary>
        /// Returns the started attribute value
        /// </summary>
        /// <returns>The started flag or true</returns>
        internal bool GetStartedAttribute()
        {
            // If persistence is off then always "Started"
            if (_persistenceEnabled)
            {
                // A missing or unparsable value falls back to true below.
                var attribute = _rootElement.Attributes[_startedAttributeName];
                if ((attribute != null) && 
                    bool.TryParse(attribute.InnerText, out var isStarted))
                {
                    return isStarted;
                }
            }
            // Default to started 
            return true;
        } // mi

        /// <summary>
        /// Updates the started attribute value
        /// </summary>
        /// <param name="isStarted">The started flag</param>
        internal void UpdateStartedAttribute(bool isStarted)
        {
            lock (_jobs)
            {
                if (_persistenceEnabled)
                {
                    var attribute = _rootElement.Attributes[_startedAttributeName];
                    if (attribute == null)
                    {
                        attribute = _xmlDocument.CreateAttribute(_startedAttributeName);
                        _rootElement.Attributes.Append(attribute);
                    }
                    // Written as True or False, which bool.TryParse reads back.
                    attribute.InnerText = isStarted.ToString();
                    Save();
                }
            }
        } // mi

        /// <summary>
        /// Loads (or creates) the backing xml store
        /// and populates the job queue
        /// </summary>
        private void InitialiseXmlPersitence()
        {
            lock (_jobs)
            {
                _xmlDocument = new XmlDocument();

                if (File.Exists(_fullPath))
                {
                    try
                    {
                        // The managers are fetched inside the try, so failing to get them also
                        // falls back to an empty queue.
                        var outputSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, BusinessEntities.Output.OutputScheme>();
                        var sharedImageManagerBC = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, BusinessEntities.ImageLibrary.SharedImage>();
                        // If this call fails then file is corrupt or has been tampered - will be caught by containing try/catch
                        _xmlDocument.Load(_fullPath);
                        _rootElement = _xmlDocument.DocumentElement;

                        foreach (XmlNode node in _rootElement.ChildNodes)
                        {
                            if (node.NodeType == XmlNodeType.Element)
                            {
                                ParseJobXml(outputSchemeManagerBC, sharedImageManagerBC, node);
                            }
                        }
                        // Status repair runs only after every node is loaded, so removing a
                        // cancelled job does not break the child node loop.
                        UpdateJobStatuses();
                        return;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Instance.ProcessException(ex);
                        // Clears any jobs that were partly loaded, and their map entries and
                        // hooks, so that nothing from the bad file is kept.
                        Clear();
                        if (!_persistenceEnabled)
                        {
                            return;
                        }
                        _xmlDocument.RemoveAll();
                    }
                }

                // This code is reached if the document fails to load or doesn't exist
                // Currently any other errors will propagate an exception and disable the service - may not be a good thing, but this shouldn't occur in field
                _rootElement = _xmlDocument.CreateElement(_rootElementName);
                _xmlDocument.AppendChild(_rootElement);
                // Writes a new empty document over a missing or corrupt file. If this save fails,
                // persistence is turned off.
                Save();
            }
        } // mi

        /// <summary>
        /// Writes the xml document to disk, turning off persistence if this fails
        /// </summary>
        private void Save()
        {
            if (_persistenceEnabled)
            {
                // If this fails, then turn off persistence
                try
                {
                    _xmlDocument.Save(_fullPath);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                    // Once turned off, persistence stays off for the life of the instance; the
                    // list keeps working in memory.
                    _persistenceEnabled = false;
                    // Remove hook
                    foreach (var job in _jobs)
                    {
                        ((Notifiable)job).PropertyChanged -= OnJobPropertyChanged;
                    }
                    _idToNodeMap.Clear();
                    // Unhooking and clearing here means no later event or list operation can reach
                    // the discarded document.
                    _rootElement.RemoveAll();
                    _rootElement = null;
                    _xmlDocument.RemoveAll();
                    _xmlDocument = null;
                }
            }
        } // mi
    } // cls
} // ns
