/*
 * Stores configuration objects as rows of one GlobalSetting table. The non-generic
 * GlobalSettingsBC works on raw GlobalSetting rows and offers custom functions to read a row by id
 * and to read or write a row whose Xml is one serialized string. GlobalSettingsBC<TSetting>
 * serializes a TSetting into a GlobalSetting that reuses the setting's Id and TimeStamp, and reads
 * back the row keyed by typeof(TSetting).GUID. Every read and write goes through the non-generic
 * controller obtained from BCHelper for the same DataContext, with conversion in both directions.
 */
using System; using LormeNix.Foundation.Core;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.DateTimeExtensions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Foundation.Utilities.Runtime;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// This class is used to maintain global setting as entities.
    /// </summary>
    public partial class GlobalSettingsBC : RootEntityBC<GlobalSetting>
    {
        public enum CustomFunction
        {
            GetMostRecentSetting,
            GetStringSetting,
            SetStringSetting
        }

        /// <summary>
        /// The Enum is unboxed to this class's CustomFunction, so an enum of another type throws
        /// InvalidCastException here, before the typed overload's check runs.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            object result = null;
            // The switch has no default branch, so a value outside the three cases returns null.
            switch (customFunction)
            {
                case CustomFunction.GetMostRecentSetting:
                    // Expects a single Guid, the id of the GlobalSetting row.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customFunction, parameters);
                    result = GetMostRecentSetting((Guid)parameters[0]);
                    break;
                case CustomFunction.GetStringSetting:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customFunction, parameters);
                    result = GetStringSetting((Guid)parameters[0]);
                    break;
                case CustomFunction.SetStringSetting:
                    // Expects the row id, the setting name and the string value, in that order.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, string, string>(customFunction, parameters);
                    SetStringSetting((Guid)parameters[0], (string)parameters[1], (string)parameters[2]);
                    break;
            }

            return result;
        }

        private GlobalSetting GetMostRecentSetting(Guid id)
        {
            return this.DAC.Get(id);
        }

        private string GetStringSetting(Guid id)
        {
            GlobalSetting setting = GetMostRecentSetting(id);
            // When no row exists for the id, the result is null rather than an exception.
            if (setting == null)
                return null;
            
            // The Xml column holds the string as SetStringSetting serialized it, so it is read
            // back as a string.
            return SerializationHelper.StringToObject<string>(setting.Xml);
        }

        private void SetStringSetting(Guid id, string settingName, string value)
        {
            // The row is built fresh from the arguments rather than loaded, and it always goes to
            // DAC.Update, never to Insert.
            GlobalSetting settings = new GlobalSetting(id);
            settings.Name = settingName;
            settings.Xml = SerializationHelper.ObjectToString(value, false);
            
            this.DAC.Update(settings);
        }
    }

    /// <summary>
    /// This is a base class that is used to maintain global setting as entities.
    /// </summary>
    /// <typeparam name="TSetting">Type that is used for this Global Setting entity</typeparam>
    public abstract class GlobalSettingsBC<TSetting> :
        BaseBC,
        IRootEntityBC 
        where TSetting: BaseEntity, ICacheable
    {
        /// <summary>
        /// Filled in the constructor. It only affects the call that first creates the shared
        /// serializer; later calls reuse that serializer.
        /// </summary>
        private XmlAttributeOverrides _attrOverrides;

        // One serializer per setting type, built once from the overrides and then reused.
        private static XmlSerializer _serializer;
        /// <summary>
        /// Static fields of a generic class are separate for each closed type, so each TSetting has
        /// its own serializer and its own lock.
        /// </summary>
        private static readonly object _serializerLock = new object();

        /// <summary>
        /// The lock makes concurrent first callers build a single serializer. Everyone after them
        /// gets the stored one.
        /// </summary>
        private XmlSerializer GetSerializer()
        {
            lock (_serializerLock)
            {
                if (_serializer == null)
                    _serializer = new XmlSerializer(typeof(TSetting), _attrOverrides);
                return _serializer;
            }
        }
        
        public GlobalSettingsBC()
        {
            _attrOverrides = new XmlAttributeOverrides();
            
            XmlAttributes xmlIgnore = new XmlAttributes();
            xmlIgnore.XmlIgnore = true;

            // Id, HasChildChanged and TimeStamp of BaseEntity are kept out of the XML.
            // ConvertToGlobalSetting copies Id and TimeStamp onto the GlobalSetting row instead.
            _attrOverrides.Add(typeof(BaseEntity), "Id", xmlIgnore);
            _attrOverrides.Add(typeof(BaseEntity), "HasChildChanged", xmlIgnore);
            _attrOverrides.Add(typeof(BaseEntity), "TimeStamp", xmlIgnore);
        }

        /// <summary>
        /// Becomes GlobalSetting.Name on every save. By default it is the type name, for example
        /// DbVersionSettings for that setting type.
        /// </summary>
        protected virtual string SettingDescription
        {
            get { return typeof(TSetting).Name; }
        }

        /// <summary>
		/// This method extracts the corresponding setting object from the GlobalSetting given to this method.
		/// </summary>
		/// <param name="setting">Object that has all the data</param>
		protected virtual TSetting ConvertFromGlobalSetting(GlobalSetting setting)
		{
            // A null row gives a null setting (the return below); otherwise the Xml is
            // deserialized with the shared serializer.
            if (setting != null)
            {
                // The serializer is reused, because a serializer made with overrides is not
                // cached by the framework.
                return (TSetting)SerializationHelper.StringToObject(GetSerializer(), setting.Xml);
            }
		    return null;
		}

        /// <summary>
        /// This method is used to retrieve the global settings/configurations object for this setting.
        /// </summary>
        /// <returns>Setting object</returns>
        public virtual TSetting GetMostRecent()
        {
            // The row is looked up by the GUID of the TSetting type, so each setting type reads
            // one fixed row.
            GlobalSetting setting = (GlobalSetting)
                BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(base.DataContext).
                    ExecuteCustomFunction(GlobalSettingsBC.CustomFunction.GetMostRecentSetting, typeof(TSetting).GUID);

            return ConvertFromGlobalSetting(setting);
        }

        #region Not supported IEntityBC methods
        /// <summary>
        /// These hooks return empty arrays, so inserts, updates and deletes add no follow-up broken
        /// rules.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            return new BrokenRule[] { };
        }

        protected override IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity entity)
        {
            return new BrokenRule[] { };
        }

        protected override IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity entity)
        {
            return new BrokenRule[] { };
        }

        public Guid[] GetIdsByParent(Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            // Whatever parent is given, the only id reported is the type's GUID.
            return new Guid[] { typeof(TSetting).GUID };
        }

        /// <summary>
        /// The id and databaseId arguments are not used; the lookup always uses
        /// typeof(TSetting).GUID.
        /// </summary>
        public virtual BaseEntity Get(Guid id, long? databaseId = null)
        {
            GlobalSetting settings = (GlobalSetting)BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(base.DataContext).
                Get(typeof(TSetting).GUID);
            return ConvertFromGlobalSetting(settings);
        }

        public System.Collections.IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            // Always a one-element list; the element is null when no row exists.
            return new List<TSetting>() { (TSetting)Get(typeof(TSetting).GUID) } ;
        }

        /// <summary>
        /// Settings are not created from a parent or moved, so this and
        /// GetReferencedEntitiesForMoving return null unless overridden.
        /// </summary>
        public virtual BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            return null;
        }

        public virtual List<object> GetReferencedEntitiesForMoving(BaseEntity entityBeingMoved, BaseEntity newLocation)
        {
            return null;
        }

        public bool IsEntityUnique(BaseEntity entity)
        {
            // The entity goes to the GlobalSettingsBC uniqueness check as given, without
            // conversion to a GlobalSetting.
            return BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(this.DataContext).IsEntityUnique(entity);
        }

        public virtual object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The base version ignores every function and returns null; subclasses that offer
            // functions override it.
            return null;
        }

        public GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
        {
            GetUpdateInformationResponse response =
                BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(this.DataContext).GetUpdateInformation(request);

            // A null response, or one with no UpdatedEntityInfo, is returned unchanged.
            if (response != null && response.UpdatedEntityInfo != null)
            {
                for (int i = 0; i < response.UpdatedEntityInfo.Length; i++)
                {
                    var globalSetting = (GlobalSetting) response.UpdatedEntityInfo[i].UpdatedEntity;
                    // Each entry is replaced in place: the GlobalSetting becomes the typed
                    // TSetting, or null when the entry's entity was null.
                    response.UpdatedEntityInfo[i].UpdatedEntity = ConvertFromGlobalSetting(globalSetting);
                }
            }

            return response;
        }
        #endregion Not supported IEntityBC methods

        #region Saved as GlobalSetting rows
        public List<BrokenRule> Insert(BaseEntity entity)
        {
            // Inserts without a parent: a null parent type and Guid.Empty as parent id.
            return Insert(entity, null, Guid.Empty);
        }

        public List<BrokenRule> Insert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            // The lambda carries the parent arguments through to the non-generic Insert.
            return SaveAsGlobalSetting(entity, (bc, setting) => bc.Insert(setting, parentType, parentId, parentDatabaseId));
        }

        public List<BrokenRule> Update(BaseEntity entity)
        {
            return SaveAsGlobalSetting(entity, (bc, setting) => bc.Update(setting));
        }

        public List<BrokenRule> Delete(BaseEntity entity)
        {
            return SaveAsGlobalSetting(entity, (bc, setting) => bc.Delete(setting));
        }

        public IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            // Each row from the reader is converted to TSetting. ToList runs the conversion now
            // rather than on later enumeration.
            return BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(this.DataContext).CreateEntities(dataReader)
                .Select(setting => (BaseEntity)ConvertFromGlobalSetting((GlobalSetting)setting)).ToList();
        }

        /// <summary>
        /// The setting is saved as its GlobalSetting row, whose new TimeStamp it takes back.
        /// </summary>
        private List<BrokenRule> SaveAsGlobalSetting(BaseEntity entity, Func<GlobalSettingsBC, GlobalSetting, List<BrokenRule>> save)
        {
            // The cast throws InvalidCastException when entity is not a TSetting.
            GlobalSetting globalSetting = ConvertToGlobalSetting((TSetting)entity);
            List<BrokenRule> brokenRules = save(BCHelper.GetBC<GlobalSettingsBC, GlobalSetting>(this.DataContext), globalSetting);
            // This runs even when brokenRules is not empty, so the caller's entity gets the row's
            // TimeStamp after every save attempt.
            entity.TimeStamp = globalSetting.TimeStamp;
            return brokenRules;
        }
        #endregion Saved as GlobalSetting rows

		/// <summary>
		/// This method converts the given setting to object to the generic global setting that way it can be saved
		/// and conceputally all of them were stores as records in the same table
		/// </summary>
		/// <param name="settings">Setting that is given</param>
        /// <returns>GlobalSetting object that has all the neccessary data</returns>
		private GlobalSetting ConvertToGlobalSetting(TSetting settings)
		{
		    // The setting's Id and TimeStamp go on the row itself; the serializer overrides leave
		    // them out of Xml, so they are not stored twice.
		    GlobalSetting globalSetting = new GlobalSetting(settings.Id);	                         
            globalSetting.Name = SettingDescription;
            globalSetting.TimeStamp = settings.TimeStamp;
            globalSetting.Xml = SerializationHelper.ObjectToString(GetSerializer(), settings, false);
            return globalSetting;
        }
    }
}
