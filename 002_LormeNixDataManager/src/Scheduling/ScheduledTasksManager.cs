using LormeNix.Foundation.Utilities;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DBAdmin;
using LormeNix.DataManager.Properties;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Helpers;
using Action = System.Action;
using Task = System.Threading.Tasks.Task;

namespace LormeNix.DataManager.Scheduling
{
    /// <summary>
    /// Provides persistence for <see cref="ScheduledTasks"/> that contain <see cref="ScheduledTask"/>.
    /// This class is a singleton and can be accessed with <see cref="Instance"/>.
    /// </summary>
    public class ScheduledTasksManager
    {
        #region Constructor

        /// <summary>
        /// The constructor upgrades before loading, so a legacy file is converted and written to
        /// the new file that Load then reads.
        /// </summary>
        private ScheduledTasksManager()
        {
            _configurationFile =
                Path.Combine(DataManagerSettings.ConfigurationDirectory, "scheduled-tasks.xml");

            this.UpgradeConfiguration();
            this.Load();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Created eagerly during type initialization, so any failure in upgrade or load surfaces
        /// as a TypeInitializationException on first access to Instance.
        /// </summary>
        private static ScheduledTasksManager _instance = new ScheduledTasksManager();
        private ScheduledTasks _config;
        private readonly string _configurationFile;
        /// <summary>
        /// Relative folder path under the Task Scheduler root; every registered task path is this
        /// folder joined with the task name.
        /// </summary>
        private const string _taskDirectory = "LormeNix\\DataManager";
        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static ScheduledTasksManager Instance
        {
            get { return _instance; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether a scheduled task exists under the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the task to check for.</param>
        /// <returns></returns>
        public bool ContainsSchedule(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            return _config.GetTask(name) != null;
        }

        /// <summary>
        /// Gets the path to the task under the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the task to get the path for.</param>
        /// <returns>The task path if a task is found; otherwise, <c>null</c></returns>
        public string GetTaskPath(string name)
        {
            return this.ContainsSchedule(name) ? Path.Combine(_taskDirectory, name) : null;
        }

        /// <summary>
        /// Gets a clone of the <see cref="ScheduledTask"/> with the specified <paramref name="name"/>.
        /// </summary>
        /// <typeparam name="T">The concrete type of task to return.</typeparam>
        /// <param name="name">The name of the task.</param>
        /// <returns>The requested task is a matching one was found; otherwise, <c>null</c>.</returns>
        public T Get<T>(string name) where T : ScheduledTask
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            var task = _config.GetTask(name);

            // Returns null both when no task has this name and when the saved task is not a T. A
            // clone is returned so callers can edit it without touching the saved config.
            return task is T specificTask ? (T)specificTask.Clone() : null;
        }

        /// <summary>
        /// Gets clones of all <see cref="ScheduledTask">ScheduledTasks</see>.
        /// </summary>
        /// <returns>Clones of all scheduled tasks.</returns>
        public IEnumerable<ScheduledTask> Get()
        {
            // Sorted case-insensitively by the current culture, so "alpha" and "Beta" list as
            // alpha, Beta.
            return _config.Tasks.Select(t => (ScheduledTask) t.Clone()).OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Updates the specified <paramref name="task"/>, adding it if it doesn't already exist.
        /// </summary>
        /// <param name="task">The task to add.</param>
        /// <param name="password">The password to use when saving the scheduled task.</param>
        /// <returns>
        /// <c>true</c> if the task was added or updated <paramref name="task"/> was added or updated; otherwise, <c>false</c>.
        /// </returns>
        public bool Update(ScheduledTask task, string password = null)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            // Task Scheduler is updated first; if registration fails or the password prompt is
            // cancelled, nothing is written to the scripts or the XML file.
            if (!this.SaveTasks(task, password))
                return false;

            this.SaveScripts(task);

            // A clone is stored so later edits to the caller's object do not change saved state
            // until Update is called again.
            var taskClone = (ScheduledTask) task.Clone();

            // Delete then add replaces any earlier entry with the same name, keeping names unique
            // in the config.
            _config.DeleteTask(taskClone.Name);
            _config.AddTask(taskClone);

            this.Save(_config);

            return true;
        }

        /// <summary>
        /// Resets the specified <paramref name="task"/> to the last saved values.
        /// </summary>
        /// <param name="task">The task to reset</param>
        /// <returns>
        /// <c>true</c> if <paramref name="task"/> was successfully reset; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">task</exception>
        public bool Reset(ScheduledTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            var savedTask = _config.GetTask(task.Name);

            // Make sure the task has previously been saved and that its types are the same
            if (savedTask?.GetType() != task.GetType()) 
                return false;

            task.CopyFrom(savedTask);

            return true;
        }

        /// <summary>
        /// Deletes the scheduled task with the specified <paramref name="taskName"/>.
        /// </summary>
        /// <param name="taskName">The name of the task to delete.</param>
        /// <returns>
        /// <c>true</c> if the task was deleted; otherwise, <c>false</c>.
        /// </returns>
        public bool Delete(string taskName)
        {
            if (string.IsNullOrEmpty(taskName))
                throw new ArgumentNullException(nameof(taskName));

            // If the script folder cannot be removed, the scheduler entry and config entry are
            // kept so the three stay consistent.
            if (!this.DeleteScripts(taskName)) 
                return false;

            this.DeleteTasks(taskName);

            // The file is rewritten only when an entry was actually removed.
            if (_config.DeleteTask(taskName))
            {
                this.Save(_config);
            }

            return true;
        }

        /// <summary>
        /// Runs the specified task once according to its task folder path.
        /// </summary>
        /// <param name="taskName">The name of the task to run.</param>
        /// <returns>A task that represents the asynchronous run task operation.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="taskName" /> is <c>null</c>.</exception>
        public Task Run(string taskName)
        {
            if (string.IsNullOrWhiteSpace(taskName))
                throw new ArgumentNullException(nameof(taskName));

            // Runs on a thread-pool thread and blocks there until the scheduled run leaves the
            // Running state.
            return Task.Run(delegate
            {
                using var ts = new TaskService();
                
                // An unknown name gives a null path; the lookup then finds no task and nothing
                // runs.
                string taskPath = Instance.GetTaskPath(taskName);
                using var instance = ts.GetTask(taskPath);
                if (instance is not null)
                {
                    using var running = instance.Run();
                    try
                    {
                        // Since the task is async, the state may not be immediately updated
                        // meaning it will look as though it completed successfully.
                        System.Threading.Thread.Sleep(1000);

                        // Polls without delay until the state changes, so this loop spins for the
                        // whole run.
                        do
                        {
                            running.Refresh();
                        } while (running.State == TaskState.Running);
                    }
                    catch (Exception ex)
                    {
                        // 0x8004130B (SCHED_E_TASK_NOT_RUNNING) is raised when a task has already finished.
                        // We can just ignore it. Otherwise, rethrow the exception.
                        if (ex.HResult != unchecked((int) 0x8004130B))
                            throw;
                    }

                    // If the last task result contains an error,
                    // display it to the user.
                    int err = running.LastTaskResult;
                    // A nonzero last result is shown from the background thread; the message
                    // includes the code and task path.
                    if (err != 0)
                    {
                        MessageBoxEx.ShowErrorMessage(
                            string.Format(Resources.ScheduledTaskFailed, err, taskPath));
                    }
                }
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Upgrade operations in preparation for newly released features.
        /// This method is called before <see cref="Load"/>, so the config variable 
        /// cannot be considered valid (as it has not yet been loaded).
        /// </summary>
        private void UpgradeConfiguration()
        {
            // Legacy file from before general tasks; it is read with overrides that map the old
            // ScheduledBackups root and ScheduledBackup elements onto ScheduledTasks.
            string oldConfigurationFile = Path.Combine(DataManagerSettings.ConfigurationDirectory, "scheduled-backups.xml");
            if (!File.Exists(oldConfigurationFile))
                return;

            XmlAttributeOverrides overrides = new XmlAttributeOverrides();

            XmlAttributes attrs = new XmlAttributes();
            attrs.XmlElements.Add(new XmlElementAttribute("ScheduledBackup", typeof(ScheduledBackup)));
            overrides.Add(typeof(ScheduledTasks), "Tasks", attrs);

            var serializer = new XmlSerializer(typeof(ScheduledTasks), overrides, null, new XmlRootAttribute("ScheduledBackups"), null);
            ScheduledTasks backupConfig;

            using (var stream = File.OpenRead(oldConfigurationFile))
            {
                backupConfig = (ScheduledTasks) serializer.Deserialize(stream);
            }

            foreach (ScheduledTask task in backupConfig.Tasks)
            {
                this.SaveScripts(task);
            }

            // Writes to the new file before deleting the old one, so an interruption leaves the
            // legacy file to be upgraded again.
            this.Save(backupConfig);

            File.Delete(oldConfigurationFile);
        }

        /// <summary>
        /// Load the config file and verify with the task scheduler.
        /// </summary>
        private void Load()
        {
            if (File.Exists(_configurationFile))
            {
                var serializer = new XmlSerializer(typeof(ScheduledTasks));
                using (var stream = File.OpenRead(_configurationFile))
                {
                    _config = (ScheduledTasks) serializer.Deserialize(stream);
                }
            }
            else
            {
                _config = new ScheduledTasks();
            }

            // Removals are collected and applied after the loop, because changing Tasks while
            // enumerating it would throw.
            var couldNotBeFound = new List<ScheduledTask>();
            var needsSave = new List<ScheduledTask>();

            using (var ts = new TaskService())
            {
                // Verify that each config task is in the task scheduler
                foreach (var task in _config.Tasks)
                {
                    string taskPath = Path.Combine(_taskDirectory, task.Name);
                    using var tsTask = ts.GetTask(taskPath);
                    if (tsTask is not null)
                    {
                        // If the trigger in the config file is different from the one in Task Scheduler,
                        // update the Task Scheduler. This can happen if someone upgrades a user's state file.
                        if (!task.Trigger.IsEquivalentTo(tsTask.Definition.Triggers.FirstOrDefault()))
                        {
                            needsSave.Add(task);
                        }

                        // Refresh UserId and canRun from the task scheduler.
                        task.UserId = tsTask.Definition.Principal.UserId;
                        // Only tasks found in Task Scheduler are marked runnable on load.
                        task.CanRun = true;
                    }
                    else if (task.Databases.Any())
                    {
                        // (If databases aren't present, this may be a backup task created in <= 2.3.1)
                        // The task is not in Task Scheduler, so mark it to be
                        // removed from the config file.
                        couldNotBeFound.Add(task);
                    }
                }
                
                // Delete tasks that couldn't be found in Task Scheduler
                foreach (ScheduledTask task in couldNotBeFound)
                {
                    _config.Tasks.Remove(task);
                }

                // Delete scheduled tasks in the application's task folder that are not in the config file
                var taskFolder = ts.GetFolder(_taskDirectory);
                // GetFolder can give null when the application's folder was never created, so
                // there is nothing to prune.
                if (taskFolder != null)
                {
                    using var tasks = taskFolder.GetTasks();
                    foreach (Microsoft.Win32.TaskScheduler.Task task in tasks)
                    {
                        if (_config.GetTask(task.Name) == null)
                        {
                            // Removes scheduler entries with no config entry, so the config file
                            // is the source of truth.
                            taskFolder.DeleteTask(task.Name, false);
                        }
                    }
                }
            }

            // Delete batch/xml files that do not have a corresponding config task
            if (Directory.Exists(DataManagerSettings.ConfigurationDirectory))
            {
                var directories = Directory.GetDirectories(DataManagerSettings.ConfigurationDirectory);
                foreach (string dir in directories)
                {
                    // Every subfolder of the configuration directory is treated as a task script
                    // folder; one whose name matches no task is deleted recursively.
                    if (_config.GetTask(Path.GetFileName(dir)) == null)
                    {
                        // The config task with the name of this directory
                        // doesn't exist, delete the directory
                        Directory.Delete(dir, true);
                    }
                }
            }

            // Save seceduled task batch and xml scripts for backup scheduled tasks that are missing.
            // This is necessary for previous versions of the state file which did not save scripts in a secure location.
            foreach (var task in _config.Tasks)
            {
                if (task.Databases.Any() && !Directory.Exists(Path.Combine(DataManagerSettings.ConfigurationDirectory, task.Name)))
                {
                    this.SaveScripts(task);
                }
            }
            
            // The file is saved only when tasks were dropped; refreshed UserId and CanRun values
            // are not persisted here.
            if (couldNotBeFound.Any())
            {
                this.Save(_config);
            }

            foreach (var task in needsSave)
            {
                // Re-registers changed triggers with a null password, which shows the password
                // prompt during load.
                this.SaveTasks(task, null);
            }
        }

        private string GetScriptDirectory(ScheduledTask task)
        {
            return Path.Combine(DataManagerSettings.ConfigurationDirectory, task.Name);
        }

        private string GetBatchFileName(ScheduledTask task)
        {
            return task.Name + ".bat";
        }

        /// <summary>
        /// Returns true when a batch file was written; tasks without databases get their script
        /// folder removed instead.
        /// </summary>
        private bool SaveScripts(ScheduledTask task)
        {
            if (task.Databases.Any())
            {
                string scriptDirectory = this.GetScriptDirectory(task);
                if (!Directory.Exists(scriptDirectory))
                {
                    Directory.CreateDirectory(scriptDirectory);
                }

                string batchFile = Path.Combine(scriptDirectory, this.GetBatchFileName(task));
                
                // Overwrites any existing batch file, so it always matches the current task.
                using (var writer = new StreamWriter(batchFile))
                {
                    writer.Write(task.BatchScriptString());
                }

                return true;
            }

            this.DeleteScripts(task.Name);
            
            return false;
        }

        /// <summary>
        /// Adds or updates the task in Windows Task Scheduler.
        /// </summary>
        /// <param name="configTask">The configuration task.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        /// <c>true</c> if the task was added or updated successfully; otherwise, <c>false</c>.
        /// </returns>
        private bool SaveTasks(ScheduledTask configTask, string password)
        {
            if (configTask.Databases.Any())
            {
                using var ts = new TaskService();
                string taskPath = Path.Combine(_taskDirectory, configTask.Name);
                using var task = ts.GetTask(taskPath);
                // Reuses the existing definition so an update keeps what isn't reset below;
                // otherwise a new one is built.
                var definition = task is not null ? task.Definition : ts.NewTask();
                try
                {
                    // Triggers and actions are cleared before being refilled so an update replaces
                    // them rather than adding to them.
                    definition.Triggers.Clear();
                    definition.Triggers.AddRange(configTask.Trigger.CreateTriggers());

                    definition.Actions.Clear();
                    // The action runs the batch file by name with the script folder as working
                    // directory, so the relative name resolves there.
                    definition.Actions.Add(new ExecAction(this.GetBatchFileName(configTask), null, this.GetScriptDirectory(configTask)));

                    definition.Settings.AllowDemandStart = true;
                    definition.Settings.StartWhenAvailable = true;
                    // Up to 3 restarts, one minute apart, after a failed run.
                    definition.Settings.RestartCount = 3;
                    definition.Settings.RestartInterval = new TimeSpan(0, 1, 0);

                    // Password logon lets the task run when the user is not logged on, which is
                    // why a password is needed to register.
                    definition.Principal.LogonType = TaskLogonType.Password;
                    if (string.IsNullOrWhiteSpace(configTask.UserId))
                    {
                        configTask.UserId = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                    }

                    definition.Principal.UserId = configTask.UserId;

                    // Check if password was provided, eg: cmdlet
                    if (password is null)
                    {
                        // prompt user for password
                        var dialog = new PasswordPromptDialog
                                     {
                                         Owner = System.Windows.Application.Current.MainWindow,
                                         ViewModel = new PasswordPromptViewModel(definition.Principal.UserId)
                                     };

                        // The dialog registers the task itself, so it closes with true only after
                        // registration succeeds with the entered credentials.
                        dialog.ViewModel.ExecuteMethod = () => RegisterTaskDefinition(ts, taskPath, definition, dialog.ViewModel.UserId, dialog.ViewModel.Password);
                        configTask.CanRun = dialog.ShowDialog() == true;

                        if (configTask.CanRun)
                        {
                            // The user may have changed the account in the dialog; the account
                            // that registered is kept.
                            configTask.UserId = dialog.ViewModel.UserId;
                        }
                    }
                    else
                    {
                        configTask.CanRun = RegisterTaskDefinition(ts, taskPath, definition, definition.Principal.UserId, password);
                    }

                    return configTask.CanRun;
                }
                finally
                {
                    definition?.Dispose();
                }
            }

            // A task with no databases has no batch file to run, so any scheduler entry is removed
            // and the task counts as saved but not runnable.
            this.DeleteTasks(configTask.Name);

            configTask.CanRun = false;

            return true;
        }

        /// <summary>
        /// Registers the task and shows any error to the user; returns false on failure instead of
        /// throwing.
        /// </summary>
        private static bool RegisterTaskDefinition(TaskService ts, string taskPath, TaskDefinition definition, string userId, string password)
        {
            try
            {
                ts.RootFolder.RegisterTaskDefinition(taskPath, definition,
                                                     TaskCreation.CreateOrUpdate,
                                                     userId, password,
                                                     definition.Principal.LogonType);
            }
            catch (Exception ex)
            {
                string detailedError;

                // Get a more friendly error message for known issues
                switch ((uint) ex.HResult)
                {
                    // ERROR_LOGON_FAILURE ERROR_NONE_MAPPED
                    // Unknown user name or bad password
                    case 0x8007052E or 0x80070534:
                        detailedError = Resources.Validation_PasswordIsInvalid;
                        break;
                    default:
                        // Other errors use the system message for the HRESULT.
                        detailedError = new System.ComponentModel.Win32Exception(ex.HResult).Message;
                        break;
                }

                MessageBoxEx.ShowErrorMessage(detailedError);
                return false;
            }
            return true;
        }

        private bool DeleteScripts(string taskName)
        {
            var batchDir = Path.Combine(DataManagerSettings.ConfigurationDirectory, taskName);

            // Task might not have a batch script (only had export types selected)
            if (Directory.Exists(batchDir))
            {
                try
                {
                    Directory.Delete(batchDir, true);
                }
                catch (Exception ex)
                {
                    // The exception is handed on and false returned, so callers stop before
                    // changing the scheduler or config.
                    DataManagerBC.Instance.HandleException(ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the task in Windows Task Scheduler with the specified <paramref name="taskName"/>.
        /// </summary>
        /// <param name="taskName">Name of the task to delete.</param>
        private void DeleteTasks(string taskName)
        {
            using (var ts = new TaskService())
            {
                TaskFolder taskFolder = ts.GetFolder(_taskDirectory);
                if (taskFolder != null)
                {
                    // The false argument makes a missing task not an error.
                    taskFolder.DeleteTask(taskName, false);
                }
            }
        }

        private void Save(ScheduledTasks config)
        {
            // Stamps the current schema version on every save, including a config upgraded from
            // the legacy file.
            config.SchemaVersion = ScheduledTasks.CurrentSchemaVersion;

            if (!Directory.Exists(DataManagerSettings.ConfigurationDirectory))
            {
                Directory.CreateDirectory(DataManagerSettings.ConfigurationDirectory);
            }

            var serializer = new XmlSerializer(typeof(ScheduledTasks));
            // The target is always the new configuration file, even when saving the upgraded
            // legacy config.
            using (var writer = new StreamWriter(_configurationFile))
            {
                serializer.Serialize(writer, config);
            }
        }

        #endregion
    }
}
