/*
 * Answers logon questions through one dispatch entry point: a caller passes a CustomFunction value
 * and an object array, and ExecuteNonEntityBCMethod checks the argument types and routes the call
 * to a private method. Password authentication and the logon-eligibility check both read the most
 * recent security settings and share the maintenance-mode test. Database lookups go through a
 * LogonDAC that is rebuilt whenever DataContext is set, so it works against the current context.
 * The user, failed-logon, security-settings, password and permission-privilege components are
 * fetched from that same context on each call.
 */
using System;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic.ACL;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic.ACL.Validation;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic.Validation;
using LormeNix.Infrastructure.LogonComponent.ManagerBC;
using LormeNix.Infrastructure.PluginHost.Resource;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>
    /// Declares no members; all of its behaviour comes from NonEntityBCFactoryBase.
    /// </summary>
    public class LogonComponentNonEntityBCFactory :
        NonEntityBCFactoryBase
    {
    }

    [NonEntityBC]
    public class LogonBC : BaseNonEntityBC
    {
        /// <summary>
        /// Replaced by ResetDAC at construction and on every DataContext assignment.
        /// </summary>
        private LogonDAC _dac;

        #region Constructors

        public LogonBC()
        {
            // LogonDAC throws ArgumentNullException for a null context, so construction relies on
            // the inherited DataContext already being non-null.
            ResetDAC();
        }

        #endregion

        #region Overriden methods

        private void ResetDAC()
        {
            _dac = new LogonDAC(DataContext);
        }

        public override IDataContext DataContext
        {
            set
            {
                // The base is assigned first so that ResetDAC reads the new context; in the other
                // order the DAC would keep the old one.
                base.DataContext = value;
                ResetDAC();
            }
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects enum types other than CustomFunction before the cast below.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            var command = (CustomFunction)customFunction;
            object retVal = null;
            switch (command)
            {
                case CustomFunction.AuthenticateNonDomainUsernameAndPassword:
                    // Each case checks the parameters against the listed types before the casts
                    // index into the array.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, string, string, bool>
                                (command, parameters);
                    // The User found during authentication is discarded; the caller gets only the
                    // LogonResult.
                    retVal = AuthenticateNonDomainUsernameAndPassword
                        ((string)parameters[0], (string)parameters[1], (bool)parameters[2], out var _);
                    break;
                case CustomFunction.CanUserLogon:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, User, bool>
                                (command, parameters);
                    retVal = CanUserLogon((User)parameters[0], (bool)parameters[1]);
                    break;
                case CustomFunction.FindHomeFacilityId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>
                        (command, parameters);
                    retVal = FindHomeFacilityId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetEmployeeIdByUserId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>
                        (command, parameters);
                    retVal = GetEmployeeIdByUserId((Guid)parameters[0]);
                    break;
                default:
                    // Unlisted enum values end here, and retVal is still null for them.
                    ParameterVerifier.VerifyNotImplementedFunction(command, this);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// The steps run in a fixed order and the first failure sets the reason: unknown user,
        /// locked account, wrong password, then maintenance mode. The lock is checked before the
        /// password, so a locked account is refused even with the right password. On success the
        /// result carries the user id, and the user is also handed back through the out parameter.
        /// </summary>
        private LogonResult AuthenticateNonDomainUsernameAndPassword(string username, string password, bool isLightWeight, out User user)
        {
            var userBC = BCHelper.GetBC<BusinessLogic.UserBC, User>(DataContext);
            user = userBC.GetNonDomainUserAndLastPassword(username);
            if (user == null)
            {
                // An unknown user gets the same message as a wrong password.
                return new LogonResult {LogonDeniedReason = Resource.Login_InvalidUserNamePassword};
            }

            var failedLogon = NonEntityBCMapper.Instance.GetNonEntityBC(DataContext, typeof(BusinessLogic.FailedLogonBC).Name) as BusinessLogic.FailedLogonBC;
            if (failedLogon.IsAccountLockedDueToFailingLoginMultipleTimes(user.Id))
            {
                return new LogonResult { LogonDeniedReason = Resource.Login_AccountLocked };
            }

            // The comparison is ordinal and ignores case, against the password loaded together
            // with the user.
            if (!password.Equals(user.Password, StringComparison.OrdinalIgnoreCase))
            {
                var result = new LogonResult { LogonDeniedReason = Resource.Login_InvalidUserNamePassword };
                // Light-weight checks do not record the failure. When recording reports that this
                // attempt locks the account, the reason becomes locked instead of invalid
                // password.
                if (!isLightWeight && failedLogon.RecordFailedLogon(user))
                {
                    result.LogonDeniedReason = Resource.Login_AccountLocked;
                }
                return result;
            }

            var settingsBC = BCHelper.GetBC<BusinessLogic.SecuritySettingsBC, SecuritySettings>(DataContext);
            settingsBC.GetMostRecent();
            if (IsBlockedByMaintenanceMode(user, settingsBC.GetMostRecent()))
            {
                return new LogonResult { LogonDeniedReason = Resource.Login_MaintenanceMode };
            }

            return new LogonResult
            {
                LogonSuccessful = true,
                UserId = user.Id
            };
        }

        /// <summary>
        /// Builds one result in two independent passes: first the days until the password expires,
        /// then whether logon is allowed. Active Directory users are refused at once when Windows
        /// authentication is off; otherwise they skip the expiry pass.
        /// </summary>
        private LogonResult CanUserLogon(User user, bool isLightWeight)
        {
            LogonResult result = new LogonResult();
            var securitySettings = BCHelper.GetBC<BusinessLogic.SecuritySettingsBC, SecuritySettings>(DataContext).GetMostRecent();
            if (BusinessLogic.UserBC.IsActiveDirectoryUser(user))
            {
                if (!securitySettings.EmployeeUseWindowsAuthenticationIndicator)
                {
                    result.LogonDeniedReason = Resource.Login_ActiveDirectoryUsersNotAllowed; //activeDirectoryUsersNotAllowed
                    return result;
                }
            }
            else if (user.RequiresPasswordChange)
            {
                // Zero means a password change is due now.
                result.NumberOfDaysBeforePasswordExpires = 0;
            }
            else if (user.PasswordNeverExpires)
            {
                // A password that never expires reports ten days past the warning window; with 14
                // warning days this gives 24.
                result.NumberOfDaysBeforePasswordExpires = securitySettings.EmployeeWarningDaysFromExpiration + 10;
            }
            else if (securitySettings.EmployeePasswordExpiresAfterDays > 0)
            {
                // This branch is reached only when the expiry period is positive; with zero or
                // less, NumberOfDaysBeforePasswordExpires keeps its default.
                var passwordBC = new BusinessLogic.PasswordBC { DataContext = DataContext };
                result.NumberOfDaysBeforePasswordExpires = passwordBC.GetNumberOfDaysBeforePasswordNeedsToBeChanged(user.Id, securitySettings.EmployeePasswordExpiresAfterDays);
            }

            // Denial reasons are tried in this order and the first match wins. The inactivity
            // query is skipped for light-weight checks or when the lock setting is zero or less.
            if (!user.IsActive)
            {
                result.LogonDeniedReason = Resource.Login_InactiveAccount; //logonDeniedInactive
            }
            else if (!isLightWeight && securitySettings.EmployeeLockAfterInactivityDays > 0 && IsInactivityLocked(user.Id, securitySettings.EmployeeLockAfterInactivityDays))
            {
                result.LogonDeniedReason = Resource.Login_AccountLocked;  //logonDeniedIsInactivityLocked
            }
            else if (IsBlockedByMaintenanceMode(user, securitySettings))
            {
                result.LogonDeniedReason = Resource.Login_MaintenanceMode;
            }
            else
            {
                result.LogonSuccessful = true;
            }

            return result;
        }

        /// <summary>
        /// Returns true only when a maintenance start time is set, that time has passed in UTC, and
        /// the user holds no privilege for the system permission. For example, with a start of
        /// 10:00 UTC and the time now 10:05, a user whose privileges include SystemPermissionId
        /// passes and any other user is blocked; at 09:55 nobody is blocked.
        /// </summary>
        private bool IsBlockedByMaintenanceMode(User user, SecuritySettings securitySettings)
        {
            if (securitySettings.TimeToEnterMaintenanceMode == null) return false;
            if (securitySettings.TimeToEnterMaintenanceMode.Value >= DateTime.UtcNow) return false;

            var userPermissionPrivilegeBC = (UserPermissionPrivilegeBC)BCHelper.GetBC<UserPermissionPrivilegeBC, UserPermissionPrivilege>(DataContext);
            // Privileges are loaded by both the user's id and the user's database id.
            var items = userPermissionPrivilegeBC.GetByParent(typeof(User), user.Id, user.DatabaseId);

            var isSystemAdministrator = false;
            foreach (UserPermissionPrivilege item in items)
            {
                // The loop stops at the first privilege for the system permission.
                if (item.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId)
                {
                    isSystemAdministrator = true;
                    break;
                }
            }
            return !isSystemAdministrator;
        }

        /// <summary>
        /// Delegates to the DAC's day-difference query against the last login date.
        /// </summary>
        private bool IsInactivityLocked(Guid userId, int daysOfInactivityToBeLocked)
        {
            return _dac.IsInactivityLocked(userId, daysOfInactivityToBeLocked);
        }

        /// <summary>
        /// Null when the user has no matching employee row, or when the query fails and the
        /// exception handler does not throw.
        /// </summary>
        private Guid? FindHomeFacilityId(Guid userId)
        {
            return _dac.FindHomeFacilityId(userId);
        }

        // The employee record of the user's personnel (the management metadata API, part 153,
        // asks whether that employee may edit a tracking point); null where there is none.
        private Guid? GetEmployeeIdByUserId(Guid userId)
        {
            return _dac.GetEmployeeIdByUserId(userId);
        }

        #endregion

        /// <summary>
        /// Values are fixed explicitly, and ExecuteNonEntityBCMethod accepts only members of this
        /// enum.
        /// </summary>
        public enum CustomFunction
        {
            AuthenticateNonDomainUsernameAndPassword = 0,
            CanUserLogon = 1,
            FindHomeFacilityId = 2,
            GetEmployeeIdByUserId = 3,
        }
    }
}
