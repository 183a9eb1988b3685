using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
   /// <summary>
   /// The SettingsManager provides access to the settings repository.
   /// It offers means to add and retrieve settings of different data
   /// formats.
   /// </summary>
    public static class SettingsManagerBC
    {
      /// <summary>
      /// Retrieves data for a particular settings id from settings repository using
      /// the default system owner id.
      /// (note: This function has been ported from the Java version of TM2; it
      /// uses completely different storage concepts, i.e. readonly data are mixed
      /// with user specific data; using settingsBC directly is preferred)
      /// </summary>
      /// <typeparam name="T"> type of settings to be retrieved </typeparam>
      /// <param name="settingsId"> identifier of the settings to retrieve</param>
      /// <returns> return data of the settings</returns>
      public static T GetLormeNix<T>(Guid settingsId)
      {
         // This uses the shared default transaction manager rather than one built from a
         // caller-supplied context, so it always reads through the default data context.
         MemoryBlob memoryBlob = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<MemoryBlob, SettingsBC>(SettingsBC.CustomFunction.GetLormeNixSettings, settingsId);
         // The blob is turned back into T by the serialization helper, so T must match the type
         // that was serialized into the blob.
         return SerializationHelper.ToObject<T>(memoryBlob);
      }

      /// <summary>
      /// Retrieves data for a particular settings id from settings repository
      /// </summary>
      /// <typeparam name="T"> type of settings to be retrieved </typeparam>
      /// <param name="context"> the data context where to retrieve the settings from</param>
      /// <param name="settingsId"> identifier of the settings to retrieve</param>
      /// <param name="ownerId"> identifier of the user for which to return the settings</param>
      /// <returns> return data of the settings</returns>
      public static T Get<T>(IDataContext context, Guid settingsId, Guid? ownerId = null, bool useHierarchy = true)
      {
         // A new manager is created per call, bound to the given context; if that context is an
         // open transaction scope, the read takes part in it.
         TransactionManager tsm = new TransactionManager(context);
         MemoryBlob MemoryBlob = tsm.ExecuteMethodInNonEntityBC<MemoryBlob, SettingsBC>(SettingsBC.CustomFunction.GetSettings, settingsId, ownerId, useHierarchy);
         return SerializationHelper.ToObject<T>(MemoryBlob);
      }

      /// <summary>
      /// Retrieves data for a particular settings id from settings repository
      /// </summary>
      /// <typeparam name="T"> type of settings to be retrieved </typeparam>
      /// <param name="settingsId"> identifier of the settings to retrieve</param>
      /// <param name="ownerId"> identifier of the user for which to return the settings</param>
      /// <returns> return data of the settings</returns>
      public static T Get<T>(Guid settingsId, Guid? ownerId = null, bool useHierarchy = true)
      {
         return Get<T>(DataContextBuilder.DefaultContext, settingsId, ownerId, useHierarchy);
      }

      /// <summary>
      /// Retrieves data for a particular settings id from the settings repository.
      /// </summary>
      /// <param name="settingsId">identifier of the settings to retrieve</param>
      /// <param name="ownerId">identifier of the user for which to return the settings</param>
      /// <param name="serializer">used to serialize the data object to Xml</param>
      /// <returns>Returns the data object.</returns>
      public static object Get( Guid settingsId, Guid? ownerId, XmlSerializer serializer )
      {
         return Get( DataContextBuilder.DefaultContext, settingsId, ownerId, serializer );
      }

      /// <summary>
      /// Retrieves data for a particular settings id from the settings repository.
      /// </summary>
      /// <param name="context">the data context to use</param>
      /// <param name="settingsId">identifier of the settings to retrieve</param>
      /// <param name="ownerId">identifier of the user for which to return the settings</param>
      /// <param name="serializer">used to serialize the data object to Xml</param>
      /// <returns>Returns the data object.</returns>
      public static object Get( IDataContext context, Guid settingsId, Guid? ownerId, XmlSerializer serializer )
      {
         object ret = null;

         // Only the first returned row is used; if nothing is found, the method returns null
         // instead of throwing.
         SettingsData data = Get( context, new[] { settingsId }, ownerId ).FirstOrDefault();
         // Binary-stored settings are skipped here and also yield null, because this overload can
         // only deserialize XML through the given serializer.
         if( data != null && data.StorageMode == SettingStorageMode.Xml )
         {
            ret = SerializationHelper.StringToObject( serializer, data.Xml );
         }

         return ret;
      }

      /// <summary>
      /// Retrieves data for a particular settings id from the settings repository.
      /// </summary>
      /// <param name="settingsId">identifier of the settings to retrieve</param>
      /// <param name="useHierarchy">If true, the hierarchical tree will be searched</param>
      /// <param name="ownerIds">identifiers of the users for which to return the settings</param>
      /// <returns>Returns the settings data.</returns>
      public static IEnumerable<SettingsData> Get( Guid settingsId, bool useHierarchy = true, params Guid?[] ownerIds )
      {
         return Get( new[] {settingsId}, useHierarchy, ownerIds );
      }

      /// <summary>
      /// Retrieves data for some particular settings ids from the settings repository.
      /// </summary>
      /// <param name="settingsIds">identifiers of the settings to retrieve</param>
      /// <param name="useHierarchy">If true, the hierarchical tree will be searched</param>
      /// <param name="ownerIds">identifiers of the users for which to return the settings</param>
      /// <returns>Returns the settings data.</returns>
      public static IEnumerable<SettingsData> Get( IEnumerable<Guid> settingsIds, bool useHierarchy = true, params Guid?[] ownerIds )
      {
         return Get( DataContextBuilder.DefaultContext, settingsIds, ownerIds );
      }

      /// <summary>
      /// Retrieves data for some particular settings ids from the settings repository.
      /// </summary>
      /// <param name="context">the data context to use</param>
      /// <param name="settingsIds">identifiers of the settings to retrieve</param>
      /// <param name="ownerIds">identifiers of the users for which to return the settings</param>
      /// <returns>Returns the settings data.</returns>
      public static IEnumerable<SettingsData> Get( IDataContext context, IEnumerable<Guid> settingsIds, params Guid?[] ownerIds )
      {
         // The ids are passed on unchanged to the business component, so null is rejected here
         // before any connection is opened.
         if( settingsIds == null )
         {
            throw new ArgumentNullException( "settingsIds" );
         }

         if( ownerIds == null )
         {
            // A null owner list becomes an array with a single null entry, so the lookup still
            // runs once, for the null owner, instead of receiving no owners at all.
            ownerIds = new Guid?[1];
         }

         TransactionManager tsm = new TransactionManager( context );

         // The result is whatever sequence the business component returns.
         return tsm.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>( SettingsBC.CustomFunction.GetMultipleSettings, settingsIds , ownerIds );
      }

      public static SqlBinary GetTimestamp( IDataContext context, Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId )
      {
         TransactionManager tsm = new TransactionManager( context );

         // The timestamp is returned as raw bytes and identifies the stored row version for this
         // settings id, owner type and owner.
         return tsm.ExecuteMethodInNonEntityBC<SqlBinary, SettingsBC>( SettingsBC.CustomFunction.GetTimestamp, settingsId, ownerType, ownerId );
      }

      public static IEnumerable<Guid> GetSettingsIds()
      {
         return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<Guid>, SettingsBC>(SettingsBC.CustomFunction.GetSettingsIds);
      }

      public static IEnumerable<Guid> GetOwnerIdsForSettingsId(Guid settingsId, SettingsOwnerType ownerType)
      {
         return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<Guid>, SettingsBC>(SettingsBC.CustomFunction.GetOwnerIdsForSettingsId, settingsId, ownerType);
      }

      public static IEnumerable<SettingsData> GetSettingsById(Guid settingsId)
      {
         return GetSettingsById(DataContextBuilder.DefaultContext, settingsId);
      }

      public static IEnumerable<SettingsData> GetSettingsById(IDataContext context, Guid settingsId)
      {
         TransactionManager tsm = new TransactionManager(context);
         return tsm.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>(SettingsBC.CustomFunction.GetSettingsById, settingsId);
      }

      public static IEnumerable<SettingsData> GetSettingsByOwnerType(Guid settingsId, SettingsOwnerType ownerType)
      {
         return GetSettingsByOwnerType(DataContextBuilder.DefaultContext, settingsId, ownerType);
      }

      public static IEnumerable<SettingsData> GetSettingsByOwnerType(IDataContext context, Guid settingsId, SettingsOwnerType ownerType)
      {
         TransactionManager tsm = new TransactionManager(context);
         return tsm.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>(SettingsBC.CustomFunction.GetSettingsByIDAndOwnerType, settingsId, ownerType);
      }


      public static IEnumerable<SettingsData> GetSettingsByOwnerIds(IEnumerable<Guid> settingsIds, IEnumerable<Guid> ownerIds)
      {
         TransactionManager tsm = new TransactionManager(DataContextBuilder.DefaultContext);
         return tsm.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>(SettingsBC.CustomFunction.GetSettingsByOwnerIds, settingsIds, ownerIds);
      }

      /// <summary>
      /// Updates specifc settings in the settings repository.
      /// Will throw an exception if the settings data for the given settings id and user id
      /// do not exist.
      /// </summary>
      /// <typeparam name="T">type of settings to be updated</typeparam>
      /// <param name="settingsId"> identifier of the settings to update</param>
      /// <param name="ownerType"> owner type</param>
      /// <param name="ownerId"> owner identifier</param>
      /// <param name="data"> settings to update the repository with</param>
      public static void Update<T>(Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, T data)
      {
         Update(DataContextBuilder.DefaultContext, settingsId, ownerType, ownerId, data);
      }

      /// <summary>
      /// Updates specifc settings in the settings repository.
      /// Will throw an exception if the settings data for the given settings id and user id
      /// do not exist.
      /// </summary>
      /// <typeparam name="T">type of settings to be updated</typeparam>
      /// <param name="context">the data context where to update the settings </param>
      /// <param name="settingsId"> identifier of the settings to update</param>
      /// <param name="ownerType"> owner type</param>
      /// <param name="ownerId"> owner identifier</param>
      /// <param name="data"> settings to update the repository with</param>
      public static void Update<T>(IDataContext context, Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, T data)
      {
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }

         // Null data is refused here, because there is no type name or blob to store. The XML
         // overload accepts null instead.
         if (data == null)
         {
            throw new ArgumentNullException("data");
         }

         // Typed updates are always stored in binary mode. The full type name is stored next to
         // the blob to record what was serialized.
         MemoryBlob memoryBlob = SerializationHelper.ToBlob(data);
         var type = data.GetType().FullName;
         Update(context, settingsId, ownerType, ownerId, type, SettingStorageMode.Binary, null, memoryBlob, null);
      }

      /// <summary>
      /// Updates specifc settings in the settings repository for the system owner id.
      /// Will throw an exception if the settings data for the given settings id and user id
      /// do not exist.
      /// </summary>
      /// <typeparam name="T">type of settings to be updated</typeparam>
      /// <param name="settingsId"> identifier of the settings to update</param>
      /// <param name="data"> settings to update the repository with</param>
      public static void Update<T>(Guid settingsId, T data)
      {
         Update(settingsId, SettingsOwnerType.System, null, data);
      }

      /// <summary>
      /// Updates specifc settings in the settings repository.
      /// Will throw an exception if the settings data for the given settings id and user id
      /// do not exist.
      /// </summary>
      /// <param name="settingsId">identifier of the settings to update</param>
      /// <param name="ownerType">owner type</param>
      /// <param name="ownerId">owner identifier</param>
      /// <param name="data">settings to update the repository with</param>
      /// <param name="serializer">used to serialize the data object to Xml</param>
      public static void Update( Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, object data, XmlSerializer serializer )
      {
         Update(DataContextBuilder.DefaultContext, settingsId, ownerType, ownerId, data, serializer);
      }

      /// <summary>
      /// Updates specifc settings in the settings repository.
      /// Will throw an exception if the settings data for the given settings id and user id
      /// do not exist.
      /// </summary>
      /// <param name="context">data context to use</param>
      /// <param name="settingsId">identifier of the settings to update</param>
      /// <param name="ownerType">owner type</param>
      /// <param name="ownerId">owner identifier</param>
      /// <param name="data">settings to update the repository with</param>
      /// <param name="serializer">used to serialize the data object to Xml</param>
      public static void Update( IDataContext context, Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, object data, XmlSerializer serializer )
      {
         // With null data, the row is written with an empty type, an empty XML string and an unset
         // storage mode.
         string xml = string.Empty;
         var dataType = string.Empty;
         var mode = SettingStorageMode.None;

         if (data != null)
         {
            dataType = data.GetType().FullName;
            mode = SettingStorageMode.Xml;
            // The third argument passes false to the serialization helper.
            xml = SerializationHelper.ObjectToString(serializer, data, false);
         }

         Update(context, settingsId, ownerType, ownerId, dataType, mode, xml, null, null);
      }

      public static void UpdateXmlSettings(Guid settingsId, SettingsOwnerType ownerType, string query, string value)
      {
         // Rows returned for the owner type are filtered again on their own owner type, so only
         // rows whose owner type matches exactly are modified.
         var settings = GetSettingsByOwnerType(settingsId, ownerType).Where(s => s.OwnerType == ownerType);
         UpdateXmlSettings(settings, query, value);
      }

      public static void UpdateXmlSettings(Guid settingsId, IEnumerable<Guid> ownerIds, string query, string value)
      {
         var settingsIds = new[] { settingsId };
         var ownerSettings = new List<SettingsData>();
         // Each owner is queried separately, and the results are collected into one list before
         // any row is changed.
         foreach (var ownerId in ownerIds)
         {
            // Passing a single owner id fills the params array with that one value.
            ownerSettings.AddRange(Get(DataContextBuilder.DefaultContext, settingsIds, ownerId));
         }

         UpdateXmlSettings(ownerSettings, query, value);
      }

      public static void UpdateXmlSettings(IEnumerable<SettingsData> settings, string query, string value)
      {
         foreach (var system in settings)
         {
            // The whole batch stops at the first non-XML row. Rows before it have already been
            // changed in memory but are not yet written, because the update call only comes after
            // the loop.
            if (system.StorageMode != SettingStorageMode.Xml)
            {
               throw new InvalidOperationException(String.Format("The settings data for settings id '{0}' and ", system.SettingsId) +
                                                   String.Format("user id '{0}' is not in Xml format.", system.OwnerId));
            }
            // The new value replaces whatever the query matches in the XML text. The modified
            // string is stored back on the same object, which the update below then writes.
            system.Xml = XmlUtilities.ReplaceValueInXmlString(system.Xml, query, value);
         }
         // The same sequence is enumerated a second time here. A lazily evaluated query would
         // therefore be evaluated again, and the changes made in the loop above would not reach
         // the rows that get written.
         Update(settings);
      }

      public static void Update(SettingsData setting)
      {
         Update(DataContextBuilder.DefaultContext, setting, true);
      }

      public static void Update(IDataContext context, SettingsData setting, bool assumeCurrentVersion)
      {
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }

         if (setting == null)
         {
            throw new ArgumentNullException("setting");
         }

         // A null version asks the update to skip the version check and overwrite whatever is
         // stored. Otherwise the version read earlier with the setting is passed, so the update
         // compares against it.
         string dataVersion = assumeCurrentVersion ? null : setting.DataVersionString;
         Update(context, setting.SettingsId, setting.OwnerType, setting.OwnerId, setting.DataType,
                setting.StorageMode, setting.Xml, setting.Blob, dataVersion);
      }

      public static void Update(IEnumerable<SettingsData> settings)
      {
         Update(DataContextBuilder.DefaultContext, settings, true);
      }

      public static void Update(IDataContext context, IEnumerable<SettingsData> settings, bool assumeCurrentVersion)
      {
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }

         if (settings == null)
         {
            throw new ArgumentNullException("settings");
         }

         // Each row runs in its own call. Unless the context is a transaction scope, rows written
         // before a failure stay written.
         foreach (var setting in settings)
         {
            Update(context, setting, assumeCurrentVersion);
         }
      }

      private static void Update(IDataContext context, Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, 
                                 string dataType, SettingStorageMode mode, string xml, MemoryBlob blob, string dataVersion)
      {
         TransactionManager tsm = new TransactionManager(context);

         // Every public update path ends here. Exactly one of xml or blob carries the payload,
         // depending on the mode.
         tsm.ExecuteMethodInNonEntityBC<object, SettingsBC>(SettingsBC.CustomFunction.UpdateSettings, settingsId, ownerType, ownerId, dataType,
                                                            mode, xml, blob, dataVersion);
      }

      /// <summary>
      /// Deletes settings from the repository.
      /// </summary>
      /// <param name="context">The data context where the settings should be deleted</param>
      /// <param name="settingsId"> identifier of the settings to delete</param>
      /// <param name="ownerId"> identifier of the user for which to delete the data</param>
      public static void Delete(IDataContext context, Guid settingsId, Guid? ownerId = null)
      {
         TransactionManager tsm = new TransactionManager(context);

         // Delete existing settings row with the information given
         tsm.ExecuteMethodInNonEntityBC<object, SettingsBC>(SettingsBC.CustomFunction.DeleteSettings, settingsId, ownerId);
      }

      /// <summary>
      /// Deletes settings from the repository.
      /// </summary>
      /// <param name="settingsId"> identifier of the settings to delete</param>
      /// <param name="ownerId"> identifier of the user for which to delete the data</param>
      public static void Delete(Guid settingsId, Guid? ownerId = null)
      {
         Delete(DataContextBuilder.DefaultContext, settingsId, ownerId);
      }
   }
}
