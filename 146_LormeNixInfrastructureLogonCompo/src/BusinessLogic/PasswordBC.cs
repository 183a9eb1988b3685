using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Infrastructure.LogonComponent.DataAccess;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Foundation.Validation;
using System.Text;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
    /// <summary>
    /// This class deals with password related business logic for LormeNix applications.
    /// </summary>                
    [NonEntityBC]
    public class PasswordBC : BaseNonEntityBC
    {
        #region BC Custom Functions
        public enum CustomFunction
        {
            ChangePassword,
            ResetPassword,
            GetLatestPasswordCreationDateByUserId
        }
        #endregion

        PasswordDAC _dac;
        #region Constructors

        public PasswordBC()
        {
            ResetDAC();
        }

        private void ResetDAC()
        {
            _dac = new PasswordDAC(DataContext);
        }

        #endregion

        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                ResetDAC();
            }
        }

        #region Public Static Variables
        /// <summary>
        /// Implies that an attempt is made on the Password entity that has the Source = ActiveDirectory.
        /// </summary>
        public const string Security_Password_CannotChangePasswordSinceUsingActiveDirectory = "Security_Password_CannotChangePasswordSinceUsingActiveDirectory";
        /// <summary>
        /// Implies that the current password provided does not match the stored one.
        /// </summary>
        public const string Security_Password_IncorrectCurrentPasswordProvided = "Security_Password_IncorrectCurrentPasswordProvided";
        /// <summary>
        /// This assumes that we are not able to find an instance of user entity to actually perform
        /// the change/creation of password against.
        /// </summary>
        public const string Security_User_UserNotFound = "Security_User_UserNotFound";
        /// <summary>
        /// This implies that the new password and the confirm new password do not match.
        /// </summary>
        public const string Security_Password_ConfirmPasswordIncorrect = "Security_Password_ConfirmPasswordIncorrect";
        /// <summary>
        /// This implies that a new password has been specified that violates a rule about password formatting.
        /// </summary>
        public const string Security_Password_InvalidFormat = "Security_Password_InvalidFormat_FormattedMessage";

        #region PasswordRuleCheck Broken rules
        /// <summary>
        /// New password length is less than the configured security setting for min length password.
        /// </summary>
        public const string Security_Password_BrokenRule_MinimumCharacterNumber = "Security_Password_BrokenRule_MinimumCharacterNumber";
        /// <summary>
        /// New password length is greater than the configured security setting for max length password.
        /// </summary>
        public const string Security_Password_BrokenRule_MaximumCharacterNumber = "Security_Password_BrokenRule_MaximumCharacterNumber";
        /// <summary>
        /// New password contains user name when the security setting does not allow it.
        /// </summary>
        public const string Security_Password_BrokenRule_CanNotContainUserName = "Security_Password_BrokenRule_CanNotContainUserName";
        /// <summary>
        /// New password contains more than allowed consequitive repeting characters.
        /// </summary>
        public const string Security_Password_BrokenRule_ConsecutiveRepeatingCharacters = "Security_Password_BrokenRule_ConsecutiveRepeatingCharacters";
        /// <summary>
        /// New password contains less than the configured security setting for min uppercase letters.
        /// </summary>
        public const string Security_Password_BrokenRule_UpperCaseLetters = "Security_Password_BrokenRule_UpperCaseLetters";
        /// <summary>
        /// New password contains less than the configured security setting for min lowercase letters.
        /// </summary>
        public const string Security_Password_BrokenRule_LowerCaseLetters = "Security_Password_BrokenRule_LowerCaseLetters";
        /// <summary>
        /// New password contains less than the configured security setting for min numerical characters.
        /// </summary>
        public const string Security_Password_BrokenRule_NumericalCharacters = "Security_Password_BrokenRule_NumericalCharacters";
        /// <summary>
        /// New password contains less than the configured security setting for min special characters.
        /// </summary>
        public const string Security_Password_BrokenRule_SpecialCharacters = "Security_Password_BrokenRule_SpecialCharacters";
        #endregion

        /// <summary>
        /// This implies that the new password provided contains duplicates prior passwords within the prescribed amount of date cited in Password Settings
        /// </summary>
        public const string Security_Password_DuplicatesPriorPasswords = "Security_Password_DuplicateWithPrevious";
        #endregion
        #region Public Static Methods

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction currentCustomFunction = (CustomFunction)customFunction;
            object returnValue = null;
            switch (currentCustomFunction)
            {
                case CustomFunction.ChangePassword:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, string, string>(
                        currentCustomFunction, parameters);
                    returnValue = ChangePassword(
                        (Guid)parameters[0],
                        (string)parameters[1],
                        (string)parameters[2]);
                    break;
                case CustomFunction.ResetPassword:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, string>(
                        currentCustomFunction, parameters);
                    returnValue = ResetPassword(
                        (Guid)parameters[0],
                        (string)parameters[1]);
                    break;
                case CustomFunction.GetLatestPasswordCreationDateByUserId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(
                        currentCustomFunction, parameters);
                    returnValue = GetLatestPasswordCreationDateByUserId((Guid)parameters[0]);
                    break;
            }
            return returnValue;
        }

        private DateTime? GetLatestPasswordCreationDateByUserId(Guid userId)
        {
            return _dac.GetLatestPasswordCreatedDate(userId);
        }
        #endregion

        #region Public Instance Methods
        internal IEnumerable<BrokenRule> CreateBlankPasswordForUser(Guid userId)
        {
            string passwordHash = LogonHelper.GenerateHashCode(new SecureString());
            _dac.CreateNewPassword(userId, passwordHash, true);
            return ValidationHelper.EmptyBrokenRules;
        }


        private IEnumerable<BrokenRule> ResetPassword(Guid userId, string newPasswordHash)
        {
            if (newPasswordHash == null)
            {
                throw new ArgumentException("New Password provided can't be null");
            }
            var brokenRule = CheckUserPasswordCanBeChanged(userId);
            if (brokenRule.Count() > 0)
            {
                return brokenRule;
            }
            _dac.CreateNewPassword(userId, newPasswordHash, false);
            return ValidationHelper.EmptyBrokenRules;
        }

        private IEnumerable<BrokenRule> ChangePassword(Guid userId, string oldPasswordHash, string newPasswordHash)
        {
            if (oldPasswordHash == null || newPasswordHash == null)
            {
                throw new ArgumentException("Passwords provided can't be null");
            }
            IEnumerable<BrokenRule> brokenRules = VerifyPasswords(userId, oldPasswordHash, newPasswordHash);
            if (brokenRules.Count() > 0)
            {
                return brokenRules;
            }
            _dac.CreateNewPassword(userId, newPasswordHash, false);
            return ValidationHelper.EmptyBrokenRules;
        }

        private IEnumerable<BrokenRule> CheckUserPasswordCanBeChanged(Guid userId)
        {
            User currentUser = (User)((UserBC)BCMapper.Instance.GetBC(DataContext, typeof(User).Name)).Get(userId);
            if (currentUser == null)
            {
                return ValidationHelper.CreateBrokenRule(Security_User_UserNotFound);
            }
            if (UserBC.IsActiveDirectoryUser(currentUser))
            {
                return ValidationHelper.CreateBrokenRule(Security_Password_CannotChangePasswordSinceUsingActiveDirectory);
            }
            return ValidationHelper.EmptyBrokenRules;
        }

        private IEnumerable<BrokenRule> VerifyPasswords(Guid userId, string oldPasswordHash, string newPasswordHash)
        {
            SecuritySettings securitySettings = BCHelper.GetBC<SecuritySettingsBC, SecuritySettings>(DataContext).GetMostRecent();
            var brokenRules = CheckUserPasswordCanBeChanged(userId);
            if (brokenRules.Count() > 0)
            {
                return brokenRules;
            }
            //checking current password to make sure the user knows the correct one
            string currentPassword = _dac.GetCurrentPassword(userId);
            if (!oldPasswordHash.Equals(currentPassword, StringComparison.OrdinalIgnoreCase))
            {
                return ValidationHelper.CreateBrokenRule(Security_Password_IncorrectCurrentPasswordProvided);
            }

            //Checking for duplication with the new password with prior password In the number of days with the same password
            int daysBeforeReuse = securitySettings.EmployeeNumberOfDaysBeforeAPasswordCanBeReused;
            if (daysBeforeReuse > 0)
            {
                if (_dac.HasNewPasswordBeenUsedRecently(userId, newPasswordHash, daysBeforeReuse))
                {
                    return ValidationHelper.CreateBrokenRule(Security_Password_DuplicatesPriorPasswords);
                }
            }

            //Checking for duplication with the new password within number of prior passwords
            int passwordHistoryToCheck = securitySettings.EmployeeNumberOfPreviousPasswordsForReuse;
            if (passwordHistoryToCheck > 0)
            {
                if (_dac.HasNewPasswordBeenUsedBefore(userId, newPasswordHash, passwordHistoryToCheck))
                {
                    return ValidationHelper.CreateBrokenRule(Security_Password_DuplicatesPriorPasswords);
                }
            }

            return ValidationHelper.EmptyBrokenRules;
        }

        public static IEnumerable<BrokenRule> VerifyNewPasswordAndConfirmation(SecureString newPassword, SecureString newPasswordConfirmation)
        {
            if (newPassword == null || newPasswordConfirmation == null)
            {
                throw new ArgumentException("New password or confirmation password can't be null");
            }
            return VerifyNewPasswordAndConfirmation(SecureStringHelper.ConvertToString(newPassword), SecureStringHelper.ConvertToString(newPasswordConfirmation));
        }

        public static IEnumerable<BrokenRule> VerifyNewPasswordAndConfirmation(string newPassword, string newPasswordConfirmation)
        {
            if (newPassword == null || newPasswordConfirmation == null)
            {
                throw new ArgumentException("New password or confirmation password can't be null");
            }
            if (!string.Equals(newPassword, newPasswordConfirmation, StringComparison.Ordinal))
            {
                return ValidationHelper.CreateBrokenRule(Security_Password_ConfirmPasswordIncorrect);
            }
            return ValidationHelper.EmptyBrokenRules;
        }

        public static IEnumerable<BrokenRule> ValidatePassword(string userName, string newPassword, string confirmNewPassword, SecuritySettings securitySettings)
        {
            if (newPassword.CompareTo(confirmNewPassword) != 0)
            {
                return ValidationHelper.CreateBrokenRule(Security_Password_ConfirmPasswordIncorrect);
            }

            return ValidatePassword(userName, newPassword, securitySettings);
        }


        /// <summary>
        /// This method checks the supplied user name/password to see valid authorization data is made.
        /// </summary>
        /// <param name="username">User Identification.</param>
        /// <param name="newPassword">The password specified.</param>
        /// <returns>The message validation results.</returns>
        public static IEnumerable<BrokenRule> ValidatePassword(string username, string newPassword, SecuritySettings securitySettings)
        {
            var brokenRulesList = new List<BrokenRule>();
            if (newPassword.Length < securitySettings.PasswordMinimumNumberOfCharacters)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordMinimumNumberOfCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_MinimumCharacterNumber, ruleMessageDetails));
            }

            if (newPassword.Length > securitySettings.PasswordMaximumNumberOfCharacters)
            {
                var ruleMessageDetails = new[] { securitySettings.PasswordMaximumNumberOfCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_MaximumCharacterNumber, ruleMessageDetails));
            }

            if (username != null
                && !securitySettings.PasswordCanContainUserNameIndicator
                && newPassword.ToLower().Contains(username.ToLower()))
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordMinimumNumberOfCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_CanNotContainUserName));
            }

            int maxRepeatCharacter, upperCharCount, lowerCharCount, numberCharCount, metaCharCount;
            GetPasswordStatistics(newPassword, out maxRepeatCharacter, out upperCharCount, out lowerCharCount, out numberCharCount, out metaCharCount);

            int passwordSettingsMaxRepeatCharacter = securitySettings.PasswordConsecutiveRepeatingCharacters;
            if (passwordSettingsMaxRepeatCharacter > 0 && maxRepeatCharacter > passwordSettingsMaxRepeatCharacter)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordConsecutiveRepeatingCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_ConsecutiveRepeatingCharacters, ruleMessageDetails));
            }

            if (upperCharCount < securitySettings.PasswordRequiredUpperCaseAlphabeticalCharacters)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordRequiredUpperCaseAlphabeticalCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_UpperCaseLetters, ruleMessageDetails));
            }

            if (lowerCharCount < securitySettings.PasswordRequiredLowerCaseAlphabeticalCharacters)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordRequiredLowerCaseAlphabeticalCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_LowerCaseLetters, ruleMessageDetails));
            }

            if (numberCharCount < securitySettings.PasswordRequiredNumerals)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordRequiredNumerals.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_NumericalCharacters, ruleMessageDetails));
            }

            if (metaCharCount < securitySettings.PasswordRequiredSpecialCharacters)
            {
                string[] ruleMessageDetails = new[] { securitySettings.PasswordRequiredSpecialCharacters.ToString() };
                brokenRulesList.Add(new BrokenRule(Security_Password_BrokenRule_SpecialCharacters, ruleMessageDetails));
            }

            if (brokenRulesList.Count > 0)
            {
                return GenerateInvalidPasswordBrokenRules(brokenRulesList);
            }

            return ValidationHelper.EmptyBrokenRules;
        }

        public static void GetPasswordStatistics(String password,
            out int maxRepeatCharacter, out int upperCharCount, out int lowerCharCount, out int numberCharCount, out int metaCharCount)
        {
            maxRepeatCharacter = 0;
            int currentRepeatCharacter = 0;
            char currChar = '\0';
            upperCharCount = 0;
            lowerCharCount = 0;
            numberCharCount = 0;
            metaCharCount = 0;

            for (int i = 0; i < password.Length; i++)
            {
                char c = password[i];
                if (Char.IsUpper(c))
                {
                    upperCharCount++;
                }
                else if (Char.IsLower(c))
                {
                    lowerCharCount++;
                }
                else if (Char.IsNumber(c))
                {
                    numberCharCount++;
                }
                else
                    metaCharCount++;

                if (c == currChar)
                {
                    currentRepeatCharacter++;
                }
                else
                {
                    currentRepeatCharacter = 1;
                    currChar = c;
                }

                if (currentRepeatCharacter > maxRepeatCharacter)
                {
                    maxRepeatCharacter = currentRepeatCharacter;
                }
            }
        }

        #region Password Expiration
        /// <summary>
        /// This method determines if the user needs to change their password or not based on the number of days prescribed in the comapny module.
        /// </summary>                
        /// <param name="userId">User id.</param>
        /// <param name="validPasswordAge">Valid password age.</param>
        /// <returns>Returns true if the user needs to change their password.</returns>
        internal bool DoesUserHaveToChangePassword(Guid userId, int validPasswordAge)
        {
            DateTime? latestPasswordCreationDate = _dac.GetLatestPasswordCreatedDate(userId);
            bool isDayDateDifferenceGreater = true;
            if (latestPasswordCreationDate.HasValue)
            {
                // The reason that we are not using the day time value span from the day time difference values, 
                // is due to the fact that set back from 2015/06/26 12:00:07.900 and 24 hours back would be 
                // 2015/06/25 12:00:07.873 which means that user will still be able to log in for some seconds 
                // thereafter.
                DateTime now = DateTime.Now;
                isDayDateDifferenceGreater = (now - latestPasswordCreationDate.Value).TotalHours > validPasswordAge * 24;
            }
            return isDayDateDifferenceGreater;
        }

        /// <summary>
        /// This method determines number of days to the password ages more based on Latest Password Createdate and Valid password age.
        /// </summary>                
        /// <param name="userId">User id.</param>
        /// <param name="validPasswordAge">Valid password age.</param>
        /// <returns>The number of days that user has before the password must change. Returns zero when no password has been recorded for the user.</returns>

        internal int GetNumberOfDaysBeforePasswordNeedsToBeChanged(Guid userId, int validPasswordAge)
        {
            // This method determines the number of days to wit a user would have to change their (valid) password
            DateTime? latestPasswordCreationDate = _dac.GetLatestPasswordCreatedDate(userId);
            int numberOfDaysBeforePasswordNeedsToBeChanged = 0;

            // When there is no password row for the user, zero is returned
            if (latestPasswordCreationDate.HasValue)
            {
                TimeSpan timeSinceLastPasswordCreation = DateTime.Now - latestPasswordCreationDate.Value;
                timeSinceLastPasswordCreation = new TimeSpan(validPasswordAge, 0, 0, 0) - timeSinceLastPasswordCreation;

                numberOfDaysBeforePasswordNeedsToBeChanged = Convert.ToInt32(Math.Ceiling(timeSinceLastPasswordCreation.TotalDays));
            }

            return numberOfDaysBeforePasswordNeedsToBeChanged;
        }
        #endregion
        #endregion

        #region private Methods

        private static IEnumerable<BrokenRule> GenerateInvalidPasswordBrokenRules(IEnumerable<BrokenRule> errors)
        {
            var combinedErrorMessageComponents = new StringBuilder();
            foreach (BrokenRule invalidPasswordErrors in errors)
            {
                string format = GlobalResources.GetString(invalidPasswordErrors.MessageOrMessageID);
                string errorMessage = invalidPasswordErrors.MessageDetails == null ? format : string.Format(format, invalidPasswordErrors.MessageDetails.ToArray());
                combinedErrorMessageComponents.AppendFormat("{0}, ", errorMessage);
            }

            string combinedErrorMessage = combinedErrorMessageComponents.ToString();
            return new List<BrokenRule>
                       {
                           new BrokenRule(Security_Password_InvalidFormat, new[]
                                                                      {
                                                                          combinedErrorMessage.TrimEnd(new[] {',', ' '}) + "."
                                                                      })
                       };
        }
        #endregion
    }
}
