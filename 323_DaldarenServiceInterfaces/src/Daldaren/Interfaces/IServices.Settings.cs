using System;
using LormeNix.DisplayProperties;

// Part 323 compiles IServices (325 keeps its file out of Shared.dll), so its added members stand here.
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>The program's setting of the type (its defaults when none is registered).</summary>
        T GetProgramSetting<T>() where T : PropertiesBase;

        /// <summary>Makes the setting the program's own, kept when the program closes.</summary>
        void SetProgramSetting<T>(T setting) where T : PropertiesBase;

        /// <summary>
        /// The suite's shipped defaults of the setting whose storage ID is given (null for an ID no
        /// setting type has).
        /// </summary>
        PropertiesBase GetLormeNixDefaults(Guid settingTypeID);

        /// <summary>Raised when a job has been opened, with the first view router on it.</summary>
        event JobOpenedHandler JobOpened;
    }
}

// The main program's asks of the service manager about its open jobs, their autosave copies and
// its idle time (part 020's file commands, main frame and autosave window call them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>The autosave copy of a job file.</summary>
        string GetAutoSaveJobPath(string jobName);

        /// <summary>The folder holding a job's autosave backups.</summary>
        string AutoSaveBackupFolders(Daldaren.ServiceInterfaces.IJobPortal jobPortal);

        /// <summary>Writes the job's autosave copy; false when it could not be written.</summary>
        bool SaveJobBackup(Daldaren.ServiceInterfaces.IJobPortalEx jobPortal);

        /// <summary>Whether the job's file exists or a job of that file is open.</summary>
        bool JobExists(string jobPath);

        /// <summary>The number of jobs open.</summary>
        int NumberOfOpenedJobs { get; }

        /// <summary>The files of the jobs the program of appID has open.</summary>
        string[] GetOpenedJobPaths(string appID);

        /// <summary>Whether a job file can be written there: its folder exists (made when asked).</summary>
        bool CheckPath(string path, bool createDirectory);

        /// <summary>The program tells whether it is idle.</summary>
        void SetIdle(bool isIdle);

        /// <summary>The whole seconds the program has been idle; 0 while it is busy.</summary>
        int GetIdleTime();

        /// <summary>The user mode the program runs in.</summary>
        LormeNix.Settings.UserMode CurrentUserMode { get; set; }

        /// <summary>Whether the program runs as the viewer application.</summary>
        bool IsViewerApplication { get; }
    }
}
