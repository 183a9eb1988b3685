using System;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.DataAccess;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Xunit;

namespace Suite.Tests
{
    // Part 146 (LormeNix.Infrastructure.LogonComponent): passwords, security settings, logon and
    // the suite registrar. No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, which fails on a closed loopback port. The logon
    // window (WPF) does not run under Mono.
    public sealed class LogonComponentTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        // As the component's initializer joins the controllers.
        static LogonComponentTests()
        {
            DACFactory.Instance.AddFactories(new SecurityDACFactory(), new LogonComponentDACFactory());
            BCFactory.Instance.AddFactories(new SecurityBCFactory(), new LogonComponentBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new LogonComponentNonEntityBCFactory(), new SecurityNonEntityBCFactory());
        }

        // Passwords ------------------------------------------------------------------------------

        [Fact]
        public void APasswordBreakingFormatRulesGivesOneInvalidFormatRuleAndAWrongConfirmationIsRefused()
        {
            var settings = new SecuritySettings { PasswordMinimumNumberOfCharacters = 8, PasswordRequiredUpperCaseAlphabeticalCharacters = 1 };

            var rule = Assert.Single(PasswordBC.ValidatePassword("ann", "ann1", settings));

            Assert.Equal(PasswordBC.Security_Password_InvalidFormat, rule.MessageOrMessageID);
            Assert.Equal("Password must be greater than or equal to 8 characters, Password must not contain Logon Name or User Name, "
                         + "Password must include at least 1 upper case letters.", Assert.Single(rule.MessageDetails));
            var confirmation = Assert.Single(PasswordBC.VerifyNewPasswordAndConfirmation("Ann12345", "Ann12346"));
            Assert.Equal(PasswordBC.Security_Password_ConfirmPasswordIncorrect, confirmation.MessageOrMessageID);
        }

        [Fact]
        public void PasswordRulesCountCharactersRepeatsAndTheUserName()
        {
            PasswordBC.GetPasswordStatistics("aaB1!!!x", out int repeat, out int upper, out int lower, out int numbers, out int others);
            Assert.Equal(new[] { 3, 1, 3, 1, 3 }, new[] { repeat, upper, lower, numbers, others });

            var settings = new SecuritySettings { PasswordMinimumNumberOfCharacters = 8, PasswordRequiredUpperCaseAlphabeticalCharacters = 1, PasswordConsecutiveRepeatingCharacters = 2 };
            Assert.Empty(PasswordBC.ValidatePassword("ann", "Xyz12345", settings));
            Assert.Equal("Password must not contain three or more identical consecutive characters.",
                Assert.Single(Assert.Single(PasswordBC.ValidatePassword("ann", "Xyyy1234", settings)).MessageDetails));
            // The user name is matched in any case, unless the settings allow it.
            Assert.Single(PasswordBC.ValidatePassword("ann", "XANN1234", settings));
            settings.PasswordCanContainUserNameIndicator = true;
            Assert.Empty(PasswordBC.ValidatePassword("ann", "XANN1234", settings));

            // A differing confirmation is refused before the format rules; none may be missing.
            var confirmation = Assert.Single(PasswordBC.ValidatePassword("ann", "x", "y", settings));
            Assert.Equal(PasswordBC.Security_Password_ConfirmPasswordIncorrect, confirmation.MessageOrMessageID);
            Assert.Empty(PasswordBC.VerifyNewPasswordAndConfirmation("Xyz12345", "Xyz12345"));
            Assert.Throws<ArgumentException>(() => PasswordBC.VerifyNewPasswordAndConfirmation("Xyz12345", (string)null));
        }

        // Security settings ----------------------------------------------------------------------

        [Fact]
        public void NewSettingsAreUnsecuredAndWindowsModeRespectsPermissions()
        {
            var settings = new SecuritySettings();
            Assert.Equal(SecurityMode.Unsecured, settings.SecurityMode);
            Assert.True(settings.EmployeeUnsecuredMode);
            Assert.False(settings.EmployeeRespectPermission);

            settings.SecurityMode = SecurityMode.Windows;

            Assert.Equal(SecurityMode.Windows, settings.SecurityMode);
            Assert.False(settings.EmployeeUnsecuredMode);
            Assert.True(settings.EmployeeUseWindowsAuthenticationIndicator);
            Assert.True(settings.EmployeeRespectPermission);
        }

        [Fact]
        public void TheModeFollowsItsFlagsAndNoneChangesNothing()
        {
            var settings = new SecuritySettings { SecurityMode = SecurityMode.Classic };
            Assert.False(settings.EmployeeUseWindowsAuthenticationIndicator);
            Assert.True(settings.EmployeeRespectPermission);

            var changes = 0;
            settings.PropertyChanged += (sender, e) => changes += e.PropertyName == nameof(SecuritySettings.SecurityMode) ? 1 : 0;
            settings.SecurityMode = SecurityMode.None;
            Assert.Equal(SecurityMode.Classic, settings.SecurityMode);
            Assert.Equal(0, changes);

            // The unsecured flag wins over the Windows one.
            settings.EmployeeUseWindowsAuthenticationIndicator = true;
            settings.EmployeeUnsecuredMode = true;
            Assert.Equal(SecurityMode.Unsecured, settings.SecurityMode);
            Assert.Equal(2, changes);
        }

        // Logon ----------------------------------------------------------------------------------

        [Fact]
        public void ALocalUsersLogonReadsTheUserAndPasswordFromTheServerAndNeedsThreeArguments()
        {
            var logon = (INonEntityBC)NonEntityBCMapper.Instance.GetNonEntityBC(DataContextBuilder.Create(Unreachable), nameof(LogonBC));
            var authenticate = LogonBC.CustomFunction.AuthenticateNonDomainUsernameAndPassword;

            Assert.Throws<ArgumentException>(() => logon.ExecuteNonEntityBCMethod(authenticate, "ann", LogonHelper.GenerateHashCode("secret")));

            // Get_NonDomainUserInformationAndPasswordByUsername is the first server call.
            var error = Assert.Throws<DatabaseNotFoundException>(() => logon.ExecuteNonEntityBCMethod(authenticate, "ann", LogonHelper.GenerateHashCode("secret"), false));
            Assert.IsAssignableFrom<System.Data.SqlClient.SqlException>(error.InnerException);
            Assert.Contains("UserDAC.GetNonDomainUserAndLastPassword", error.StackTrace);
        }

        // Suite registrar ------------------------------------------------------------------------

        // A program of its own: the registrar keeps its mutex and shared memory in statics.
        public sealed class RegistrarProgram : MarshalByRefObject
        {
            public string[] Run(Guid user, Guid other)
            {
                var result = new System.Collections.Generic.List<string>();
                result.Add(SuiteRegistrar.Register(user) + " " + SuiteRegistrar.GetCurrentUserInfo(out var registered) + " " + (registered == user));
                result.Add(SuiteRegistrar.Register(other) + " " + SuiteRegistrar.IsAnotherInstanceRegistered(user) + " " + SuiteRegistrar.IsAnotherInstanceRegistered(other));
                result.Add(SuiteRegistrar.UnRegister(user) + " " + SuiteRegistrar.GetCurrentUserInfo(out registered) + " " + registered);
                return result.ToArray();
            }
        }

        [Fact]
        public void ARegisteredUserIsTheCurrentOneUntilUnregistered()
        {
            AppDomain domain = AppDomain.CreateDomain("registrar", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (RegistrarProgram)domain.CreateInstanceAndUnwrap(typeof(RegistrarProgram).Assembly.FullName, typeof(RegistrarProgram).FullName);
                Guid user = Guid.NewGuid(), other = Guid.NewGuid();

                // Another user is not registered over the first; this process counts as an
                // instance of the first.
                Assert.Equal(new[] { "True True True", "False True False", "True False " + Guid.Empty }, program.Run(user, other));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void ARegistrationRecordReadsBackAndADamagedOneReadsAsNone()
        {
            var info = new SuiteRegistrationInfo(Guid.NewGuid());
            info.Register();
            var stream = new MemoryStream();
            info.Write(new BinaryWriter(stream));

            stream.Position = 0;
            var read = SuiteRegistrationInfo.Read(new BinaryReader(stream));
            Assert.Equal(info.UserId, read.UserId);
            Assert.Equal(1, read.NumberOfInstancesRegistered());

            // A fresh block is zeros; a negative count can only come from a damaged one.
            Assert.Null(SuiteRegistrationInfo.Read(new BinaryReader(new MemoryStream(new byte[32]))));
            var bytes = stream.ToArray();
            BitConverter.GetBytes(-1).CopyTo(bytes, 20);
            Assert.Null(SuiteRegistrationInfo.Read(new BinaryReader(new MemoryStream(bytes))));
        }
    }
}
