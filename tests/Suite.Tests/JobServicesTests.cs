using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.Remoting;
using Daldaren.UI;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the tests of jobs made by part 324's job engine share: the program's services as the
    /// start gets them (fresh ones: another test may have made some), and a folder for the job files.
    /// </summary>
    public abstract class JobServicesTests : IDisposable
    {
        protected readonly string folder;

        protected readonly IServices services;

        // The job file's reader and writer read their settings from the suite's database, which
        // can't be had here; a standalone engineering run keeps them local, as the job file tests do.
        private readonly bool standalone = ApplicationSettings.IsStandaloneEngineering;

        protected JobServicesTests()
        {
            folder = Path.Combine(Path.GetTempPath(), GetType().Name, Guid.NewGuid().ToString("N"));
            ApplicationSettings.IsStandaloneEngineering = true;
            Directory.CreateDirectory(folder);
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
        }

        // The main window as the start makes it (behind the licence), its handlers given to the services.
        protected void WithMainWindow(Action<ApplicationFrame> use)
        {
            const BindingFlags hidden = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
            FieldInfo programServices = typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetField("services", hidden);
            FieldInfo mainWindow = typeof(ApplicationFrame).GetField("_singleton", hidden);
            mainWindow.SetValue(null, null);
            programServices.SetValue(null, services);
            ApplicationFrame frame = ApplicationFrame.Instance;
            // Its one-time start-up steps are taken as done: they start the process's message listener,
            // which lives as long as the process and would rob the one the integration tests keep.
            typeof(ApplicationFrame).GetField("_oneTimeCommandsDone", hidden).SetValue(frame, true);
            ReportingItsThreadsExceptions(() =>
            {
                services.UIServices.AddLocalCommandHandlers(frame.Handlers, new AsyncExecutor());
                frame.SubscribeToAppPortal();
                frame.Show();
                Application.DoEvents();
                use(frame);
            }, () =>
            {
                // A job left unsaved by a failed step is not saved.
                ClosingDialogs(frame.Close, DialogResult.No);
                mainWindow.SetValue(null, null);
                programServices.SetValue(null, null);
            });
        }

        // Runs a window's steps, then closes it. An exception on the window's thread fails the test at
        // once, naming it: the start's handler would close the program, and Mono's own calls
        // Application.Exit, whose closing of the window asks in a modal box (Save Job) that nothing
        // answers. One raised while the window closes fails the test once it is closed.
        internal static void ReportingItsThreadsExceptions(Action use, Action close)
        {
            Exception raised = null;
            bool closing = false;
            System.Threading.ThreadExceptionEventHandler fail = (sender, e) =>
            {
                raised = raised ?? e.Exception;
                if (!closing)
                    throw new Xunit.Sdk.XunitException("The window's thread raised " + e.Exception);
            };
            Application.ThreadException += fail;
            try
            {
                use();
            }
            finally
            {
                closing = true;
                try
                {
                    close();
                }
                finally
                {
                    Application.ThreadException -= fail;
                }
            }
            Assert.True(raised == null, "The window's thread raised " + raised);
        }

        // The file command of the id, started by the window with the file name a dialog would give
        // (none for a window command).
        protected void StartFileCommand(ApplicationFrame frame, Guid id, string fileName = null)
        {
            Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(id, frame.ActiveViewRouter, out Command command));
            if (fileName != null)
                command.Parameters.Push("FileName", fileName);
            frame.StartCommand(command);
        }

        // Runs the action, answering each dialog it shows; gives the dialogs' titles.
        internal static List<string> ClosingDialogs(Action action, DialogResult answer)
        {
            var shown = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        shown.Add(form.Text);
                        form.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        public void Dispose()
        {
            services.ShutDown();
            ApplicationSettings.IsStandaloneEngineering = standalone;
            Directory.Delete(folder, true);
        }
    }
}
