using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Security.Internal;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using static LormeNix.Infrastructure.Entity.DataContextBuilder;

namespace LormeNix.Infrastructure.LogonComponent.BusinessManagers
{
   public class SecuritySettingsManagerBC : RootEntityManagerBC<SecuritySettings,SecuritySettingsManagerBC>
   {
      protected override bool Realize(SecuritySettings entity)
      {
         return true;
      }

      public static SecuritySettings GetSecuritySettingsForSystem()
      {
         return GetSecuritySettingsForSystem(DefaultContext);
      }

      /// <summary>
      /// This method provides the System with SecuritySettings instance. System should always 
      /// call this method instead of GetByAlienId.
      /// </summary>
      /// <returns></returns>
      public static SecuritySettings GetSecuritySettingsForSystem(IDataContext context)
      {
         return new TransactionManager(context).ExecuteCustomFunction<SecuritySettings, SecuritySettings>(
                  SecuritySettingsBC.CustomFunction.GetMostRecent
               );
      }

      /// <param name="original">Original entity</param>
      /// <param name="modified">Entity with new settings values.</param>
      public IList<ChangedEntity> GetChangesInSecuritySettings(SecuritySettings original, SecuritySettings modified)
      {
         return ManagerBCHelper.GetChanges(original, modified, Cache);
      }

      /// <summary>
      /// Gets the email content for new account creation.
      /// </summary>
      /// <param name="username"></param>
      /// <param name="domainName"></param>
      public static string GetUserAccountCreationEmailContent(string username, string domainName)
      {
         ADEntry entry = ActiveDirectoryHelper.GetUserADEntry(username, domainName);
         string userFullName = LormeNix.Infrastructure.Resources.Resource.Login_DefaultUserFullname;
         if(entry != null)
         {
            userFullName = entry.Name;
         }
         return string.Format(LormeNix.Infrastructure.Resources.Resource.Login_UserAccountCreated, username, userFullName);
      }

      /// <summary>
      /// Save changes to this entity and modified users entities. 
      /// </summary>
      /// <param name="entity"></param>
      /// <param name="modifiedUsers"></param>
      /// <param name="isPasswordUserName"></param>
      /// <returns></returns>
      public List<BrokenRule> AuthenticationSystemChangedUpdate(BaseEntity entity, IEnumerable<User> modifiedUsers,
         bool isPasswordUserName)
      {
         if (entity == null)
         {
            throw new ArgumentNullException(nameof(entity));
         }

         if (modifiedUsers == null)
         {
            throw new ArgumentNullException(nameof(modifiedUsers));
         }

         ChangedEntity[] allChanges = GetChanges(entity, modifiedUsers);

         if (isPasswordUserName)
         {
            IEnumerable<Guid> modifiedUsersId = modifiedUsers.Select(user => user.UserId).ToArray();
            return UpdateChangesInternal(allChanges, nameof(AuthenticationSwitcherBC),
               AuthenticationSwitcherBC.CustomFunction.CreatePasswordAsUserNameForMultipleUsers, modifiedUsersId);
         }

         return UpdateChangesInternal(allChanges);
      }

      /// <summary>
      /// Save changes to this entity and modified users entities, setting the new password for the modified users. 
      /// </summary>
      /// <param name="entity"></param>
      /// <param name="modifiedUsers"></param>
      /// <param name="password"></param>
      /// <returns></returns>
      public List<BrokenRule> AuthenticationSystemChangedUpdate(BaseEntity entity, IEnumerable<User> modifiedUsers,
         SecureString password)
      {
         if (entity == null)
         {
            throw new ArgumentNullException(nameof(entity));
         }
         if (modifiedUsers == null)
         {
            throw new ArgumentNullException(nameof(modifiedUsers));
         }
         if (password == null)
         {
            throw new ArgumentNullException(nameof(password));
         }

         ChangedEntity[] allChanges = GetChanges(entity, modifiedUsers);

         IEnumerable<Guid> modifiedUsersId = modifiedUsers.Select(user => user.UserId).ToArray();

         return UpdateChangesInternal(allChanges, nameof(AuthenticationSwitcherBC),
            AuthenticationSwitcherBC.CustomFunction.CreatePasswordForMultipleUsers, modifiedUsersId, password);
      }

      private ChangedEntity[] GetChanges(BaseEntity entity, IEnumerable<User> modifiedUsers)
      {
         List<ChangedEntity> allChanges = new List<ChangedEntity>();
         UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
         allChanges.AddRange(GetChanges(entity));

         foreach (User user in modifiedUsers)
         {
            allChanges.AddRange(userManagerBC.GetChanges(user));
         }

         return allChanges.ToArray();
      }
   }
}
