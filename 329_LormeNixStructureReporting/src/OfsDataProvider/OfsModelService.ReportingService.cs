/*
 * Holds a model service that either wraps a supplied job portal or builds one lazily from an OFS
 * file path through ModelCreator, caching it in _portalWrapper. A FileSystemWatcher watches the
 * file's folder, and any Changed event drops the cached wrapper and resets the creator's job
 * cache, so the next JobPortal read rebuilds the model. Setting OfsFileName to a different path
 * also drops the cache and re-aims the watcher. Reads and writes of the wrapper and file name are
 * serialized by locking on the instance.
 */
using System;
using System.IO;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public class OfsModelService : ReportingServiceBase
    {
        JobPortalWrapper _portalWrapper;
        private string _ofsFileName;
        private Guid? _structureID;

        public Guid? StructureID 
        { 
            get
            { 
                return _structureID; 
            }
            set 
            { 
                _structureID = value; 
            }
        }
        public IModelCreator ModelCreator { get; set; }

        /// <summary>
        /// True only while a file name is set and no wrapper is cached, so it turns false once
        /// JobPortal has built a model and true again after the cache is dropped.
        /// </summary>
        public bool IsDynamic => _ofsFileName != null && _portalWrapper == null;

        public string OfsFileName
        {
            get
            {
                return _ofsFileName;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(OfsFileName));
                }
                bool changed = false;

                // OFS file must be persistant in case files are changed.
                if (_ofsFileName != value)
                {
                    // With a wrapper present, the cache is kept when the new path equals the
                    // loaded job's FullPath, so setting the path the model already came from
                    // forces no rebuild.
                    if (_portalWrapper != null)
                    {
                        if (JobPortal.Job.FullPath != value)
                        {
                            changed = true;
                        }
                    }
                    else
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    lock (this)
                    {
                        _portalWrapper = null;
                    }
                }

                // The watcher is re-aimed on every set, even when the cache was kept.
                lock (this)
                {
                    _ofsFileName = value;
                    SetupWatcher(_ofsFileName);
                }

            }
        }

        private OfsModelService()
            : base("OfsModel")
        {
            ModelCreator = new ModelCreator();
        }

        public OfsModelService(JobPortalWrapper portalWrapper) : this()
        {
            if (portalWrapper == null)
            {
                throw new ArgumentNullException(nameof(portalWrapper));
            }

            _portalWrapper = portalWrapper;
            // Here the watcher follows the portal's own file name, while _ofsFileName stays null.
            SetupWatcher(((IJobInformationProvider)_portalWrapper.JobPortal).FullName);
        }

        /// <summary>
        /// We can only initialize lazily, because the core reporting system creates this service
        /// on app startup, at which time we won't yet have the OFS file location. In particular,
        /// this means our service objects is not eligible for provisioning before the model has
        /// been established.
        /// </summary>
        public IJobPortalEx JobPortal
        {
            get
            {
                lock (this)
                {
                    if (_portalWrapper == null)
                    {
                        // StructureID is copied into the creator before GetModel so the model is
                        // built for that structure; with no file name there is nothing to build
                        // from, so null is returned.
                        if (!string.IsNullOrEmpty(_ofsFileName))
                        {
                            _portalWrapper = new JobPortalWrapper();
                            ModelCreator.StructureID = this.StructureID;
                            _portalWrapper.JobPortal = ModelCreator.GetModel(_ofsFileName);
                        }
                        else
                        {
                            return null;
                        }
                    }

                    return _portalWrapper.JobPortal;
                }
            }
        }

        public OfsModelService(string ofsFileName) : this()
        {
            if (ofsFileName == null)
            {
                throw new ArgumentNullException(nameof(ofsFileName));
            }

            _ofsFileName = ofsFileName;
            SetupWatcher(_ofsFileName);
        }

        public override void Reset()
        {
        }

        FileSystemWatcher _watcher;

        private void SetupWatcher(string path)
        {
            // The handler is attached only once; on later calls events are paused while the path
            // and filter change.
            if (_watcher == null)
            {
                _watcher = new FileSystemWatcher();
                _watcher.Changed += new FileSystemEventHandler(FileChanged);
            }
            else
            {
                _watcher.EnableRaisingEvents = false;
            }

            // A path that does not exist leaves the watcher disabled.
            if (File.Exists(path))
            {
                _watcher.Path = Path.GetDirectoryName(path);
                // For a file "job.ofs" the filter is "*job.ofs.tmp", so only matching temporary
                // files raise events.
                _watcher.Filter = "*" + Path.GetFileName(path) + ".tmp";
                _watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

                _watcher.EnableRaisingEvents = true;
            }
        }

        private void FileChanged(object sender, FileSystemEventArgs e)
        {
            // Runs on a watcher thread; the lock keeps it from clearing the wrapper while
            // JobPortal is building or returning it.
            lock (this)
            {
                _portalWrapper = null;
                if (!string.IsNullOrEmpty(_ofsFileName))
                {
                    ModelCreator.ResetJobCache(_ofsFileName);
                }
            }
        }
    }
}
