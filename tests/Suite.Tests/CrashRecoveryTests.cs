using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daldaren.Exceptions;
using Daldaren.ServiceManager;
using LormeNix.DisplayProperties.LormeNixRecoverableException;
using Xunit;
using LS = Daldaren.LocalizedStrings.Strings;
using LSId = Daldaren.LocalizedStrings.Strings.ID;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324 (ServiceManager.dll): the crash recovery of the service manager.
    /// </summary>
    public class CrashRecoveryTests
    {
        // The SqlException a database call gives where no server listens (a closed local port).
        private static SqlException NoServer()
        {
            using (var connection = new SqlConnection("Data Source=127.0.0.1,1;Initial Catalog=Structure;Connect Timeout=3"))
            {
                return Assert.ThrowsAny<SqlException>(() => connection.Open());
            }
        }

        // The handler as the service manager's portal makes it (its constructor is internal).
        private static ExceptionRecoveryHandler Handler()
        {
            return (ExceptionRecoveryHandler)Activator.CreateInstance(typeof(ExceptionRecoveryHandler),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);
        }

        [Fact]
        public void AWrappedSqlExceptionShowsTheDatabaseMessageAndOffersARelaunch()
        {
            var handler = Handler();
            var crash = new InvalidOperationException("saving the job", NoServer());
            var shown = new List<string>();
            ExceptionRecoveryResult result;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                result = handler.GetRecoveryResult(crash, false);
            }

            Assert.Equal(new[] { LS.Text(LSId.TitleSqlException) }, shown);
            // The SQL problem forces a close: no job reload, the relaunch is offered.
            Assert.True(result.CloseApplication);
            Assert.Equal(LS.Text(LSId.RelaunchApplication), result.IRSendButtonText);
            Assert.NotNull(result.RecoveryAction);
        }

        // A job in an invalid state is offered for reload, unless the crash ends the program or its
        // original exception forces a close.
        [Fact]
        public void AJobStateExceptionOffersAReloadOnlyWhenNothingForcesAClose()
        {
            // A job open in a portal and read from its file (a job no portal holds is not reloaded).
            var job = new Job { Name = "House", FullPath = typeof(Job).Assembly.Location };
            Assert.True(Handler().GetRecoveryResult(new InvalidObjectStateException(new InvalidOperationException(), job), false).CloseApplication);
            job.JobPortals.Add(new JobPortal("UI"));
            var reload = Handler().GetRecoveryResult(new InvalidObjectStateException(new InvalidOperationException(), job), false);

            Assert.False(reload.CloseApplication);
            Assert.True(reload.ShowIncidentReport);
            Assert.Equal(string.Format(LS.Text(LSId.Format_JobReload), "House"), reload.IRSendButtonText);

            var terminating = Handler().GetRecoveryResult(new InvalidObjectStateException(new InvalidOperationException(), job), true);
            var fatal = Handler().GetRecoveryResult(new InvalidObjectStateException(new System.IO.IOException(), job), false);
            Assert.True(terminating.CloseApplication);
            Assert.True(fatal.CloseApplication);
            Assert.Equal(LS.Text(LSId.RelaunchApplication), fatal.IRSendButtonText);
        }
    }
}
