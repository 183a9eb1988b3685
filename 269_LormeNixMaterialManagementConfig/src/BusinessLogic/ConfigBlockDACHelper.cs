/*
 * Runs the costing-material copy and delete stored procedures against the database built from the
 * data context. Each method builds a stored-procedure command, adds the block ids and a
 * return-value parameter, executes it without a result set, and reads the return code afterwards.
 * A return code of 0 means success and any other value gives false. Exceptions are handed to
 * ExceptionHelper and then rethrown, so callers get either a boolean outcome or the original
 * error.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;

namespace LormeNix.MaterialManagement.ConfigurationBlocks.BusinessLogic
{
   internal static class ConfigBlockDACHelper
   {
      #region Constants

      /// <summary>
      /// Schema-qualified procedure names, passed to CreateCommand with the flag marking the
      /// command as a stored procedure.
      /// </summary>
      private static readonly string CopyCostingMaterialsSproc = @"[LormeNix].[ConfigBlock_CopyCostingMaterials]";
      private static readonly string DeleteCostingMaterialsSproc = @"[LormeNix].[ConfigBlock_DelCostingMaterials]";

      #endregion

      #region Methods for copying MMS’s specific items from source block to the destination block

      public static bool ConfigBlock_CopyCostingMaterials(IDataContext context, Guid targetBlocksID,
              Guid sourceBlocksID)
      {
         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(context);

            using (DbCommand spCmd = DACHelper.CreateCommand(database, CopyCostingMaterialsSproc, true))
            {
                // The source block goes in @BlocksID and the target in @NewBlocksID; swapping the
                // method arguments would copy in the opposite direction.
                DACHelper.AddCommandParameter(spCmd, "@BlocksID", DbType.Guid,
                                             sourceBlocksID);
                DACHelper.AddCommandParameter(spCmd, "@NewBlocksID", DbType.Guid,
                                             targetBlocksID);

                // This parameter receives the procedure's RETURN code instead of sending a value,
                // so it is added with no value.
                DACHelper.AddCommandParameter(spCmd, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;


               DACHelper.ExecuteNonQuery(context, database, spCmd);

               // The return code can be read only after ExecuteNonQuery has run; before that the
               // parameter holds no value.
               int returnValue = (int)database.GetParameterValue(spCmd, "@ReturnValue");

               return (returnValue == 0);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            // The bare throw rethrows the same exception with its original stack trace after it
            // has been processed.
            throw;
         }
      }

      #endregion

      #region Methods for removing MMS’s specific items from destination block before creation of a new block using block in parent organization as source

      public static bool ConfigBlock_DeleteCostingMaterials(IDataContext context, Guid blocksID)
      {
          try
          {
              Database database = DatabaseFactoryWrapper.CreateDatabase(context);

              using (DbCommand spCmd = DACHelper.CreateCommand(database, DeleteCostingMaterialsSproc, true))
              {

                  DACHelper.AddCommandParameter(spCmd, "@BlocksID", DbType.Guid,
                                               blocksID);

                  // As in the copy method, this captures the delete procedure's RETURN code for
                  // the success check below.
                  DACHelper.AddCommandParameter(spCmd, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;


                  DACHelper.ExecuteNonQuery(context, database, spCmd);

                  int returnValue = (int)database.GetParameterValue(spCmd, "@ReturnValue");

                  return (returnValue == 0);
              }
          }
          catch (Exception ex)
          {
              // Errors are processed and rethrown, so a database failure never shows up as a false
              // return.
              ExceptionHelper.Instance.ProcessException(ex);
              throw;
          }
      }


      #endregion
   }
}
