/*
 * Reads, saves and deletes per-user UI control customizations through named stored procedures,
 * keyed by container, control, parent, user and an optional dependent entity. Each read returns
 * one row per attribute value, and UpdateCustomizationControls folds those rows into
 * CustomizationControl objects, each holding a list of CustomizationAttributeValue. Saving
 * reverses this by running the save procedure once per attribute value. The RootEntityDAC
 * overrides return empty strings or null and add no parameters, so the public methods build and
 * run their own commands. Every public method passes a failure to ExceptionHelper and then
 * rethrows it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Utilities;
using System.Linq;

namespace LormeNix.Common.DataAccess.ControlSettings
{
   public sealed class CustomizationControlDAC : RootEntityDAC<CustomizationControl>
   {
      #region private stored procedures
      private const string _idColumnName = @"";
      private const string _selectSql = @"";
      private const string _selectControlsSql = @"";
      private const string _deleteStoredProcedureSql = @"";
      private const string _updateSql = @"";
      private const string _insertSql = @"";
      private const string _getByContainerAndUserIDStoredProc = @"[LormeNix].[Get_UIControlSettingAttributes]";
      private const string _saveCustomizationControlStoredProc = @"[LormeNix].[Save_UIControlSettingAttributes]";
      /// <summary>
      /// Read procedure used by GetControlsByContainerAndUserWithDependentEntities, which also goes
      /// through GetControls with the same two parameters.
      /// </summary>
      private const string _getByContainerAndUserIdWithDependentEntitiesStoredProc = @"[LormeNix].[Get_UIControlSettingAttributesWithDependentEntities]";
      private const string _getByContainerAndUserIdAndDependentEntityIdStoredProc = @"[LormeNix].[Get_UIControlSettingAttributesByDependentEntity]";
      private const string _deleteControlsByContainerAndUserAndDependentEntityStoredProc = @"[LormeNix].[Del_UIControlSettingAttributes]";
      private const string _deleteUIControlAttributesByUsersIdEntityStoredProc = @"[LormeNix].[Del_UIControlAttributesByUsersId]";
      private const string _deleteControlsByContainerAndUserStoredProc = @"[LormeNix].[Del_UIControlSettingAttributesForDependentEntity]";
      private const string _getIsControlCustomizedForUserStoredProc = @"[LormeNix].[Get_IsControlCustomizedForUser]";
      #endregion

      #region Private Properties

      protected override string DeleteStoredProcedureName
      {
         get { return ""; }
      }

      protected override CustomizationControl CreateEntity(TypedDataReader dataReader)
      {
         return null;
      }

      protected override string GetIdColumnName()
      {
         return "";
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         return "";
      }

      protected override string GetEntityQueryStatement()
      {
         return "";
      }

      protected override string GetUpdateStatement()
      {
         return "";
      }

      protected override string GetInsertStatement()
      {
         return "";
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {

      }

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {

      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CustomizationControl entity)
      {

      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CustomizationControl entity)
      {

      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {

      }

      #endregion

      #region Public API
      /// <summary>
      /// Returns the controls for one container and user as built by GetControls; when no rows come
      /// back the result is an empty array, not null.
      /// </summary>
      public CustomizationControl[] GetControlsByContainerAndUser(string container, Guid userID)
      {
         return GetControls(container, userID, _getByContainerAndUserIDStoredProc);
      }

      public CustomizationControl[] GetControlsByContainerAndUserWithDependentEntities(string container, Guid userID)
      {
         return GetControls(container, userID, _getByContainerAndUserIdWithDependentEntitiesStoredProc);
      }

      public CustomizationControl[] GetByContainerAndUserIdAndDependentEntityId(string container, Guid userID, Guid dependentEntityId)
      {
         List<CustomizationControl> controls = new List<CustomizationControl>();

         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getByContainerAndUserIdAndDependentEntityIdStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Container", DbType.String, container);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userID);
               DACHelper.AddCommandParameter(dbCommand, "@DependentEntityId", DbType.Guid, dependentEntityId);

               //passing false for disposeDataReader, since it will be disposed by wrapping DBCommand when its disposed
               using (TypedDataReader dr = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dr.Read())
                  {
                     // Each row carries one attribute value, and rows for the same control are
                     // merged into a single list entry.
                     UpdateCustomizationControls(dr, controls);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // The helper processes the exception first, and the bare throw then rethrows it with
            // its original stack trace.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return controls.ToArray();
      }


      /// <summary>
      /// Shared by the two read methods, which differ only in the procedure name. The list keeps
      /// controls in the order they first appear in the rows.
      /// </summary>
      private CustomizationControl[] GetControls(string container, Guid userID, string sproc)
      {
         List<CustomizationControl> controls = new List<CustomizationControl>();

         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, sproc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Container", DbType.String, container);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userID);

               //passing false for disposeDataReader, since it will be disposed by wrapping DBCommand when its disposed
               using (TypedDataReader dr = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dr.Read())
                  {
                     UpdateCustomizationControls(dr, controls);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return controls.ToArray();
      }

      /// <summary>
      /// The parameters are declared once without values and reused for every control and
      /// attribute, and SaveCustomizationControl sets their values before each execution. The
      /// method returns true on success and rethrows any failure, so it never returns false.
      /// </summary>
      public bool SaveCustomizationControls(IEnumerable<CustomizationControl> controls)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _saveCustomizationControlStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Container", DbType.String);
               DACHelper.AddCommandParameter(dbCommand, "@Control", DbType.String);
               DACHelper.AddCommandParameter(dbCommand, "@Parent", DbType.String);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid);
               DACHelper.AddCommandParameter(dbCommand, "@DependentEntityId", DbType.Guid);
               DACHelper.AddCommandParameter(dbCommand, "@ItemValue", DbType.String);
               DACHelper.AddCommandParameter(dbCommand, "@Attribute", DbType.String);

               foreach (CustomizationControl control in controls)
               {
                  // A control with no attribute values makes no database call at all.
                  SaveCustomizationControl(db, dbCommand, control);
               }
            }

            return true;
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      private void SaveCustomizationControl(Database db, DbCommand dbCommand, CustomizationControl control)
      {
         db.SetParameterValue(dbCommand, "@Container", control.Container);
         db.SetParameterValue(dbCommand, "@Control", control.Control);
         db.SetParameterValue(dbCommand, "@Parent", control.Parent);
         db.SetParameterValue(dbCommand, "@UsersId", control.UserID);
         // A missing dependent entity is sent as Guid.Empty, and UpdateCustomizationControls maps
         // Guid.Empty back to null when reading.
         db.SetParameterValue(dbCommand, "@DependentEntityId", control.DependentEntityID.HasValue ? control.DependentEntityID.Value : Guid.Empty);
         // The loop below overwrites both values before any execution.
         db.SetParameterValue(dbCommand, "@ItemValue", string.Empty);
         db.SetParameterValue(dbCommand, "@Attribute", string.Empty);

         // The procedure runs once per attribute. For example, a control with three attribute
         // values executes it three times with the same container, control, parent, user and
         // dependent entity, changing only @ItemValue and @Attribute.
         foreach (CustomizationAttributeValue attr in control.AttributeValues)
         {
            db.SetParameterValue(dbCommand, "@ItemValue", attr.Value);
            db.SetParameterValue(dbCommand, "@Attribute", attr.Attribute);

            ExecuteNonQuery(db, dbCommand);
         }
      }

      /// <summary>
      /// Removes the stored settings for one container and user; it returns true or rethrows, never
      /// false.
      /// </summary>
      public bool DeleteControlsByContainerAndUser(string container, Guid userId)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteControlsByContainerAndUserStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Container", DbType.String, container);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);

               this.ExecuteNonQuery(db, dbCommand);

               return true;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      public bool DeleteControlsByContainerAndUserAndDependentEntity(string container, Guid userId, Guid dependentEntityId)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteControlsByContainerAndUserAndDependentEntityStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Container", DbType.String, container);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);
               DACHelper.AddCommandParameter(dbCommand, "@DependentEntityId", DbType.Guid, dependentEntityId);

               this.ExecuteNonQuery(db, dbCommand);

               return true;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Passes only the user id, so no container or dependent entity filter is applied on this
      /// side.
      /// </summary>
      public bool DeleteControlAttributesByUserIdEntity(Guid userId)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteUIControlAttributesByUsersIdEntityStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);

               this.ExecuteNonQuery(db, dbCommand);

               return true;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Returns true when the procedure yields at least one row; the row contents are never read,
      /// and an empty result leaves the value false.
      /// </summary>
      public bool GetIsControlCustomizedForUser(string control, Guid userId)
      {
         try
         {
            Database db = CreateDatabase();
            bool value = false;

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getIsControlCustomizedForUserStoredProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Control", DbType.String, control);
               DACHelper.AddCommandParameter(dbCommand, "@UserId", DbType.Guid, userId);

               //passing false for disposeDataReader, since it will be disposed by wrapping DBCommand when its disposed
               using (TypedDataReader dr = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  // The loop drains every row, although the first row alone decides the result.
                  while (dr.Read())
                  {
                     value = true;
                  }
               }

               return value;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
      #endregion

      #region private methods
      /// <summary>
      /// Folds one attribute row into the list. It uses IsSameControl to find the control with the
      /// same container, parent, control, user and dependent entity, creates and appends one if
      /// none matches, then adds the row's attribute value to it. Because the search is linear,
      /// reading n rows can cost up to n scans of the growing list.
      /// </summary>
      private void UpdateCustomizationControls(TypedDataReader dataReader, List<CustomizationControl> controls)
      {
         string container = dataReader.GetString("Container");
         string control = dataReader.GetString("Control");
         string parent = dataReader.GetString("Parent");
         Guid userID = dataReader.GetGuid("UsersId");
         Guid? dependentEntityID = dataReader.GetGuid("DependentEntityID");
         
			// Guid.Empty in the row is treated as no dependent entity, matching how
			// SaveCustomizationControl sends Guid.Empty for a null one. Such rows are then
			// compared in IsSameControl with a null dependent entity.
			if (dependentEntityID.Value == Guid.Empty)
				dependentEntityID = null;


         CustomizationControl c = controls.FirstOrDefault(ctrl =>
         {
            return ctrl.IsSameControl(container, parent, control, userID, dependentEntityID);
         });

         if (c == null)
         {
            // Ids come from Guid.NewGuid on each read, so the same stored control gets a different
            // Id every time it is loaded; the same holds for its attribute values.
            c = new CustomizationControl(Guid.NewGuid(), container, control, parent, userID, dependentEntityID);
            controls.Add(c);
         }

         // The Attribute column must hold a name of the AttributeType enum. Enum.Parse throws on
         // any other text, and that exception reaches the caller's catch, ending the whole read.
         CustomizationAttributeValue.AttributeType attr = (CustomizationAttributeValue.AttributeType)Enum.Parse(typeof(CustomizationAttributeValue.AttributeType), dataReader.GetString("Attribute"));
         string val = dataReader.GetString("ItemValue");

         CustomizationAttributeValue aValue = new CustomizationAttributeValue(Guid.NewGuid(), attr, val);
         c.AttributeValues.Add(aValue);
      }
      #endregion
   }
}
