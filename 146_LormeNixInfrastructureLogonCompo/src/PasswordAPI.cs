using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.LogonComponent.Mi2000Password;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent 
{
    /// <summary>
    /// Class used for handling password
    /// </summary>
    public class PasswordAPI : Singleton<PasswordAPI>
    {
        /// <summary>  Protected constructor
        /// </summary>
        protected PasswordAPI()            
        {
        }

        /// <summary>Validates and changes the password for the given user. The given new password
        /// will be tested against the security settings.</summary>
        /// <param name="userId">The id of the user whose password is to be changed.</param>
        /// <param name="oldPassword">The old password. First security is to validate the user against the logon credentials.</param>
        /// <param name="newPassword">The new password to be assigned to the user.</param>
        /// <returns>Method returns the broken rules if the changing of the passwords was not successful.</returns>
        public IEnumerable<BrokenRule> ChangePassword(Guid userId, SecureString oldPassword, SecureString newPassword)
        {
            // Both passwords are required, and a null one throws instead of being returned as a
            // broken rule.
            if (oldPassword == null || newPassword == null)
            {
                throw new ArgumentException("Passwords cannot be null");
            }

            // Validate password
            SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
            // The new password has to be plain text here because the rule checks and the hash work
            // on a string.
            string newPasswordString = SecureStringHelper.ConvertToString(newPassword);
            var brokenRules = CheckUserPasswordCanBeChanged(userId, newPasswordString, securitySettings);

            // The stored password is only changed once the user lookup, the Active Directory check
            // and the password rules all pass. The old password is hashed and passed along so it
            // can be checked during the change itself.
            if (!brokenRules.Any())
            {
                return ChangeHashedPassword(userId, LogonHelper.GenerateHashCode(oldPassword), LogonHelper.GenerateHashCode(newPasswordString));
            }

            return brokenRules;
        }

        /// <summary>  Verifies the given passwords, validates the userid and changes the password of the given user.  </summary>
        /// <param name="userId">The id of the user whose password is to be changed.</param>
        /// <param name="newPasswordSecure">The new password to be assigned to the user.</param>
        /// <param name="newPasswordConfirmationSecure">The new password confirmement to the user.</param>
        /// <returns>Method returns the broken rules if the changing of the passwords was not successful.</returns>
        public IEnumerable<BrokenRule> ResetPassword(Guid userId, SecureString newPasswordSecure, SecureString newPasswordConfirmationSecure)
        {
            if (newPasswordSecure == null || newPasswordConfirmationSecure == null)
            {
                throw new ArgumentException("Passwords cannot be null");
            }

            // Validate password
            var brokenRules = PasswordBC.VerifyNewPasswordAndConfirmation(newPasswordSecure, newPasswordConfirmationSecure);

            // First the new password and its confirmation are checked, and only then the user and
            // the password rules. This order means the settings are only loaded when the two
            // entries pass that first check.
            if (brokenRules.Count() == 0)
            {
                // Validate password
                SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
                string newPassword = SecureStringHelper.ConvertToString(newPasswordSecure);
                brokenRules = CheckUserPasswordCanBeChanged(userId, newPassword, securitySettings);
            }

            if (brokenRules.Count() == 0)
            {
                // Unlike ChangePassword, no old password is involved. Only the hash of the new
                // password is sent.
                brokenRules = ResetPassword(userId, LogonHelper.GenerateHashCode(newPasswordSecure));
            }

            return brokenRules;
        }

        private IEnumerable<BrokenRule> CheckUserPasswordCanBeChanged(Guid userId, string newPassword, SecuritySettings securitySettings)
        {
            // Starts with no broken rules. Each branch below replaces this with its own result.
            var brokenRules = ValidationHelper.EmptyBrokenRules;

            // The user is loaded by id. A missing user produces a broken rule instead of an
            // exception.
            User user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>()
                .Get(userId, null, false);

            if (user == null)
            {
                brokenRules = ValidationHelper.CreateBrokenRule("Security_User_UserNotFound");
            }
            else if (UserBC.IsActiveDirectoryUser(user))
            {
                brokenRules = ValidationHelper.CreateBrokenRule("Security_Password_CannotChangePasswordSinceUsingActiveDirectory");
            }
            else
            {
                brokenRules = PasswordBC.ValidatePassword(user.UserName, newPassword, securitySettings);
            }

            return brokenRules;
        }

        private IEnumerable<BrokenRule> ResetPassword(Guid userId, string newPasswordHash)
        {
            // Both password writes go through the transaction manager as custom PasswordBC
            // functions. The broken rules they return are passed back to the caller unchanged.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<BrokenRule>, PasswordBC>(PasswordBC.CustomFunction.ResetPassword, userId, newPasswordHash);
        }

        private IEnumerable<BrokenRule> ChangeHashedPassword(Guid userId, string oldPasswordHash, string newPasswordHash)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<BrokenRule>, PasswordBC>(PasswordBC.CustomFunction.ChangePassword, userId, oldPasswordHash, newPasswordHash);
        }

        /// <summary>
        /// Checks if the user has changed the default password.
        /// </summary>
        /// <returns>Returns true if default password is replace or else it returns false.</returns>
        public bool CheckMi2000Password()
        {
            return Mi2000PasswordCheck.CheckPassword();
        }
    }
}
