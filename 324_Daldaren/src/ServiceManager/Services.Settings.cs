using Daldaren.ServiceInterfaces;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System;
using Daldaren.Interfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// The program setting of the type: the one held, else the one stored when the program last
        /// closed (SaveCachedProgramSettings), else the defaults; one not yet held is kept from then
        /// on, to be saved on close.
        /// </summary>
        public T GetProgramSetting<T>() where T : PropertiesBase
        {
            if (ProgramSettings.GetProperties().Any(held => held.GetType() == typeof(T)))
                return ProgramSettings.GetProgramSetting<T>();
            var stored = new Daldaren.EntityManager.LormenixSuiteUserSettingStorage(typeof(T).FullName, Guid.Empty, DataCategory.ProgramSettings);
            stored.LoadData();
            T setting = stored.GetCollapsedDataList().Select(loaded => loaded.Properties).OfType<T>().FirstOrDefault() ?? ProgramSettings.GetProgramSetting<T>();
            SetProgramSetting(setting);
            return setting;
        }

        public void SetProgramSetting<T>(T setting) where T : PropertiesBase
        {
            ProgramSettings.AddProgramSetting(typeof(T), setting, true);
        }

        /// <summary>
        /// A new setting of the type the ID names, at its defaults: a display setting's own
        /// properties, or the setting itself.
        /// </summary>
        public PropertiesBase GetLormeNixDefaults(Guid settingTypeID)
        {
            Type type = RuntimeSettingTypes.GetSettingType(settingTypeID);
            if (type == null)
                return null;
            object instance = Activator.CreateInstance(type);
            PropertiesBase properties = instance is DisplayPropertiesBase display ? display.GetBaseProperties() : instance as PropertiesBase;
            properties?.InitializeDefaultValues();
            return properties;
        }

        public event JobOpenedHandler JobOpened;

        /// <summary>Tells the listeners that a job has been opened.</summary>
        protected void OnJobOpened(IViewRouter viewRouter)
        {
            JobOpened?.Invoke(viewRouter);
        }
    }
}

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The jobs the services opened or made (by file, with the program that has each), the jobs'
    /// autosave folders, and the program's idle time.
    /// </summary>
    public partial class Services
    {
        private readonly List<(string AppID, IViewRouter ViewRouter)> openedJobs = new List<(string, IViewRouter)>();
        private readonly Stopwatch idleClock = new Stopwatch();

        /// <summary>
        /// A job the program opened or made is counted open until it is closed, under its portal's
        /// file name (the view router's FullName, which a Save As changes).
        /// </summary>
        private void AddOpenedJob(string appID, IViewRouter viewRouter)
        {
            if (string.IsNullOrEmpty(viewRouter?.FullName))
                return;
            RemoveOpenedJob(viewRouter.FullName);
            openedJobs.Add((appID, viewRouter));
        }

        private void RemoveOpenedJob(string fileName)
        {
            openedJobs.RemoveAll(job => SameFile(job.ViewRouter.FullName, fileName));
        }

        private static bool SameFile(string first, string second)
        {
            if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
                return false;
            return string.Equals(FullPath(first), FullPath(second), StringComparison.OrdinalIgnoreCase);
        }

        private static string FullPath(string fileName)
        {
            try
            {
                return Path.GetFullPath(fileName);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return fileName;
            }
        }

        /// <summary>
        /// The folder of the jobs' autosave backups: the autosave folder, where each job's backups are
        /// the ".sav" files named after it (part 020's restore window lists them by the job's name).
        /// </summary>
        public string AutoSaveBackupFolders(IJobPortal jobPortal)
        {
            return autoSaveFolder;
        }

        /// <summary>
        /// Writes the job, as saved for a backup, to its autosave copy (GetAutoSaveJobPath); false when
        /// the job has no file name or the copy cannot be written.
        /// </summary>
        public bool SaveJobBackup(IJobPortalEx jobPortal)
        {
            if (string.IsNullOrEmpty(jobPortal?.FullName))
                return false;
            try
            {
                Directory.CreateDirectory(autoSaveFolder);
                File.WriteAllBytes(GetAutoSaveJobPath(jobPortal.FullName), jobPortal.CreateJobByteArray(JobSaveType.Backup));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the job's file exists or a job of that file is open (the program's start, print
        /// session and seals run ask it of a file before they open it; a new job asks it before it is made).
        /// </summary>
        public bool JobExists(string jobPath)
        {
            return (!string.IsNullOrEmpty(jobPath) && File.Exists(jobPath)) || openedJobs.Any(job => SameFile(job.ViewRouter.FullName, jobPath));
        }

        public int NumberOfOpenedJobs => openedJobs.Count;

        /// <summary>The files of the jobs the program of appID has open (all programs' for a null id).</summary>
        public string[] GetOpenedJobPaths(string appID)
        {
            return openedJobs.Where(job => appID == null || job.AppID == appID).Select(job => job.ViewRouter.FullName).ToArray();
        }

        /// <summary>
        /// A job file can be written where its folder exists; with createDirectory the folder is made
        /// when it is missing. False for a path with no folder or one that cannot be made.
        /// </summary>
        public bool CheckPath(string path, bool createDirectory)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            string folder;
            try
            {
                folder = Path.GetDirectoryName(FullPath(path));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PathTooLongException)
            {
                return false;
            }
            if (string.IsNullOrEmpty(folder))
                return false;
            if (Directory.Exists(folder))
                return true;
            if (!createDirectory)
                return false;
            try
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>The idle clock runs while the program is idle and starts again from 0 when it becomes idle.</summary>
        public void SetIdle(bool isIdle)
        {
            if (!isIdle)
                idleClock.Reset();
            else if (!idleClock.IsRunning)
                idleClock.Start();
        }

        public int GetIdleTime()
        {
            return (int)(idleClock.ElapsedMilliseconds / 1000);
        }

        /// <summary>The application's user mode (the application settings hold it).</summary>
        public LormeNix.Settings.UserMode CurrentUserMode
        {
            get { return LormeNix.Settings.ApplicationModeSettings.CurrentUserMode; }
            set { LormeNix.Settings.ApplicationSettings.SetCurrentUserMode(value); }
        }

        /// <summary>Whether the program runs as the viewer application (the application settings say so).</summary>
        public bool IsViewerApplication => LormeNix.Settings.ApplicationSettings.IsViewerApplication;
    }
}
