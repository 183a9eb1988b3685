/*
 * Tracks failed logons per user and decides whether the account is locked. The lockout threshold
 * and unlock window come from the most recent security settings. Callers reach it through
 * ExecuteNonEntityBCMethod, which checks the enum and parameter types and then dispatches to
 * clear, check or record. Recording first reads the lock state, then has the data-access object
 * store the failure, reads the lock state again, and on a new lock may queue a notification email
 * to administrators. The data-access object is rebuilt whenever DataContext is assigned, so
 * queries follow the context set most recently.
 */
using System;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.DataAccess;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
    [NonEntityBC]
    public class FailedLogonBC : BaseNonEntityBC
    {
        #region Enumerations

        /// <summary>
        /// Defines customfunctions that should be implemented by this <c>NonEntityBusinessLogic</c>
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Dispatched with parameters[0] cast to a Guid user id; ClearFailedLogons returns no
            /// value, so the dispatcher yields null.
            /// </summary>
            ClearFailedLogons,
            IsAccountLockedDueToFailingLoginMultipleTimes,
            /// <summary>
            /// Dispatched with parameters[0] cast to a User and yields a boxed bool.
            /// </summary>
            RecordFailedLogon
        }

        #endregion 

        #region Member Variables

        /// <summary>
        /// Every lock query and failure write goes through this object, which is built from the
        /// context current at construction or at the last DataContext assignment.
        /// </summary>
        private FailedLogonDAC _dac;

        #endregion
        #region Constructors

        public FailedLogonBC()
        {
            ResetDAC();
        }

        #endregion

        #region Properties

        private void ResetDAC()
        {
            _dac = new FailedLogonDAC(DataContext);
        }

        public override IDataContext DataContext
        {
            set
            {
                // The base value must be stored before ResetDAC reads DataContext; otherwise the
                // new data-access object would wrap the old context.
                base.DataContext = value;
                ResetDAC();
            }
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Returns true when the account is locked after this call, whether it was already locked
        /// or this failure locked it. Returns false when lockout is disabled or the count is still
        /// below the threshold.
        /// </summary>
        internal bool RecordFailedLogon(User user)
        {
            SecuritySettings securityApplicationSettings = BCHelper.GetBC<SecuritySettingsBC, SecuritySettings>(DataContext).GetMostRecent();

            var numberOfFailedLogInAttemptsBeforeLocking = securityApplicationSettings.EmployeeNumberOfFailedLogInAttemptsBeforeLocking;

            // A threshold of zero disables lockout, so nothing is recorded and the method returns
            // false.
            if (numberOfFailedLogInAttemptsBeforeLocking == 0)
            {
                return false;
            }

            var minutesBeforeUnlocking = securityApplicationSettings.EmployeeMinutesBeforeUnlocking;

            // Zero minutes is turned into Int32.MaxValue, which serves as a window with no
            // automatic unlock.
            if (minutesBeforeUnlocking == 0)
            {
                minutesBeforeUnlocking = Int32.MaxValue;
            }

            // An account that is already locked skips both the write and the email and falls
            // through to return true.
            if (!IsAccountLockedDueToFailingLoginMultipleTimes(user.Id, minutesBeforeUnlocking, numberOfFailedLogInAttemptsBeforeLocking))
            {
                var newlyLocked = _dac.RecordFailedLogon(user.Id, minutesBeforeUnlocking, numberOfFailedLogInAttemptsBeforeLocking);

                // Reads the lock state again after the write. If the failure was stored but the
                // account is still unlocked, the method returns false.
                if (!IsAccountLockedDueToFailingLoginMultipleTimes(user.Id, minutesBeforeUnlocking, numberOfFailedLogInAttemptsBeforeLocking))
                    return false;

                // An email goes out only when the data-access object reports a new lock and the
                // settings ask for administrator notification.
                if (newlyLocked && securityApplicationSettings.EmployeeSendNotificationToAdministrationWhenAnAccountIsLocked)
                {
                    var content = string.Format(LormeNix.Infrastructure.Resources.Resource.Login_LockedEmailContent, user.UserName, user.FullName);
                    var emailHelper = new NotificationEmailHelper(DataContext);
                    // True marks the body as HTML. The send is queued on the thread pool, so this
                    // call does not wait for delivery.
                    emailHelper.SendNotificationEmail(true, LormeNix.Infrastructure.Resources.Resource.Login_LockEmailSubject, content);
                }
            }

            return true;
        }

        /// <summary>
        /// Repeats the zero-threshold guard so that the data-access object is never queried when
        /// lockout is off.
        /// </summary>
        private bool IsAccountLockedDueToFailingLoginMultipleTimes(Guid userId, int minutesBeforeUnlocking, int numberOfFailedLogInAttemptsBeforeLocking)
        {
            if (numberOfFailedLogInAttemptsBeforeLocking == 0)
            {
                return false;
            }

            return _dac.IsAccountLockedDueToFailingLoginMultipleTimes(userId, minutesBeforeUnlocking, numberOfFailedLogInAttemptsBeforeLocking);
        }

        /// <summary>
        /// Loads the settings itself and applies the same zero rules as RecordFailedLogon before it
        /// delegates to the private overload.
        /// </summary>
        internal bool IsAccountLockedDueToFailingLoginMultipleTimes(Guid userId)
        {
            SecuritySettings securityApplicationSettings = BCHelper.GetBC<SecuritySettingsBC, SecuritySettings>(DataContext).GetMostRecent();
            var numberOfFailedLogInAttemptsBeforeLocking = securityApplicationSettings.EmployeeNumberOfFailedLogInAttemptsBeforeLocking;

            if (numberOfFailedLogInAttemptsBeforeLocking == 0)
            {
                return false;
            }

            var minutesBeforeUnlocking = securityApplicationSettings.EmployeeMinutesBeforeUnlocking;

            if (minutesBeforeUnlocking == 0)
            {
                minutesBeforeUnlocking = Int32.MaxValue;
            }

            return IsAccountLockedDueToFailingLoginMultipleTimes(userId, minutesBeforeUnlocking, numberOfFailedLogInAttemptsBeforeLocking);
        }




        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects an enum of the wrong type before the cast below can fail.
            BC.ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction convertedCustomFunction = (CustomFunction)customFunction;
            object retValue = null;
            switch (convertedCustomFunction)
            {
                case CustomFunction.ClearFailedLogons:
                    BC.ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(convertedCustomFunction, parameters);
                    ClearFailedLogons((Guid)parameters[0]);
                    break;
                case CustomFunction.IsAccountLockedDueToFailingLoginMultipleTimes:
                    BC.ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(convertedCustomFunction, parameters);
                    retValue = IsAccountLockedDueToFailingLoginMultipleTimes((Guid) parameters[0]);
                    break;
                case CustomFunction.RecordFailedLogon:
                    BC.ParameterVerifier.VerifyParametersEnum<CustomFunction, User>(convertedCustomFunction, parameters);
                    retValue = RecordFailedLogon((User) parameters[0]);
                    break;
                default:
                    BC.ParameterVerifier.VerifyNotImplementedFunction(convertedCustomFunction, this);
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Removes the user's stored failures without reading any settings.
        /// </summary>
        internal void ClearFailedLogons(Guid userId)
        {
            _dac.ClearLogonFail(userId);
        }

        #endregion
    }
}
