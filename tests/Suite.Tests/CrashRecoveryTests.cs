using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daldaren.Exceptions;
using Xunit;
using LS = Daldaren.LocalizedStrings.Strings;
using LSId = Daldaren.LocalizedStrings.Strings.ID;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324 (ServiceManager.dll; issue 63): the crash recovery of the service manager.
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

        [Fact]
        public void AWrappedSqlExceptionShowsTheDatabaseMessageAndOffersARelaunch()
        {
            // The handler is made by the service manager's portal (its constructor is internal).
            var handler = (ExceptionRecoveryHandler)Activator.CreateInstance(typeof(ExceptionRecoveryHandler),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);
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
    }
}
