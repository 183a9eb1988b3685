using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// NOTE: This BC does not follow the same publication methodology as most backend infrastructure and must be used with Care!!
	/// The inheritance is broken in this class. This is a special BC that is used exclusively via an interface from other BCs.
	/// It has no knowledge of the entity structures, such as Standard, Project, Device, etc...
	/// </summary>
	[NonEntityBC]
	public class SettingsBC : BaseNonEntityBC
	{
		#region Member Variables

		/// <summary>
		/// Rebuilt whenever DataContext is assigned, so the DAC never keeps an earlier context.
		/// </summary>
		private SettingsDAC _dac;

		#endregion

		#region Constructors and Overrides

		public SettingsBC()
		{

			// Builds the DAC from whatever DataContext the base class holds at construction time.
			ResetDAC();
		}

		private void ResetDAC()
		{
			_dac = new SettingsDAC(DataContext);
		}

		public override IDataContext DataContext
		{
			set
			{
				base.DataContext = value;
				// Order matters. The base must store the new context before ResetDAC reads it
				// back.
				ResetDAC();
			}
		}

		#endregion

		public void CopySettingsBlock(Guid sourceBlockId, Guid targetBlockId)
		{
			_dac.CopySettingsBlock(sourceBlockId, targetBlockId);
		}

		/// <summary>
		/// Gets by the specfied Id
		/// </summary>
		/// <param name="settingsId"></param>
		/// <param name="ownerId"></param> 
		/// <param name="useHierarchy">True, will get the settings from the right most owner until settings are found. False, only return settings for the specified owner owner- regardless of if it was found.</param>
		/// <returns>null if not found</returns>
		private MemoryBlob Get(Guid settingsId, Guid? ownerId, bool useHierarchy = true)
		{
			return _dac.Get(settingsId, ownerId, useHierarchy);
		}

		/// <summary>
		/// Get LormeNix installed product settings that are supplied by System Admin/Technical Support
		/// </summary>
		/// <param name="settingsId"></param>
		/// <returns></returns>
		private MemoryBlob GetLormeNix(Guid settingsId)
		{
			return _dac.GetLormeNix(settingsId);
		}

		/// <summary>
		/// Gets multiple settings at once. The order is preserved. If a setting is not found a null will be in the collection.
		/// </summary>
		/// <param name="settingsIds"></param>
		/// <param name="ownerIds"></param>
		/// <returns></returns>
		private IEnumerable<SettingsData> Get(IEnumerable<Guid> settingsIds, IEnumerable<Guid?> ownerIds)
		{
			return _dac.Get(settingsIds, ownerIds);
		}

		/// <summary>
		/// Saves the settings
		/// </summary>
		/// <param name="settingsId"></param>
		/// <param name="ownerType">Sys/Product/User/Owner</param>
		/// <param name="ownerId"></param>
		/// <param name="dataType">Class of ownerType e.g. "Foo.Bar"</param>
		/// <param name="mode">How settings was save</param>
		/// <param name="xml">Data if using xml</param>
		/// <param name="blob">Data if using memory blob</param>
		/// <param name="dataVersion">Version of serialized data</param>
		private void Update(Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, string dataType, SettingStorageMode mode, string xml, MemoryBlob blob, string dataVersion)
		{
			// Callers can't write vendor-owned rows through UpdateSettings. LormeNix ownership is
			// downgraded to System, and only UpdateLormeNix writes LormeNix rows.
			if (ownerType == SettingsOwnerType.LormeNix)
			{
				ownerType = SettingsOwnerType.System;
			}
			_dac.Update(settingsId, ownerType, ownerId, dataType, mode, xml, blob, dataVersion);
		}

		/// <summary>
		/// Serializes data into a MemoryBlob and stores it with no owner id and no data version.
		/// The data type is recorded as the full CLR name of T.
		/// </summary>
		internal void UpdateLormeNix<T>(Guid settingsId, T data)
		{
			MemoryBlob blob = SerializationHelper.ToBlob(data);
			_dac.Update(settingsId, SettingsOwnerType.LormeNix, default(Guid?), typeof(T).FullName, SettingStorageMode.Binary, null, blob,  null);
		}

		private void Delete(Guid? settingsId, Guid? ownerId)
		{
			// Deletes only System-owned rows. A null settingsId or ownerId is passed through to
			// the DAC unchanged.
			_dac.Delete(settingsId, SettingsOwnerType.System, ownerId);
		}

		/// <summary>
		/// gets the timestamp for the setting
		/// </summary>
		/// <param name="settingsId"></param>
		/// <param name="ownerType"></param>
		/// <param name="ownerId"></param>
		/// <returns></returns>
		private SqlBinary GetTimestamp(Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId)
		{
			return _dac.GetTimestamp(settingsId, ownerType, ownerId);
		}

		internal void DeleteLormeNix(Guid settingsId)
		{
			_dac.Delete(settingsId, SettingsOwnerType.LormeNix, null);
		}

		private IEnumerable<Guid> GetSettingsIds()
		{
			return _dac.GetSettingsIds();
		}

		private IEnumerable<SettingsData> GetSettingsById(Guid settingsId)
		{
			return _dac.GetSettingsById(settingsId);
		}

		private IEnumerable<SettingsData> GetSettingsByIDAndOwnerType(Guid settingsId, SettingsOwnerType ownerType)
		{
			// Wraps the single id in an array because the DAC takes a batch of ids.
			return _dac.GetSettingsByIDAndOwnerType(new[] {settingsId}, ownerType);
		}

		private IEnumerable<Guid> GetOwnerIdsForSettingsId(Guid settingsId, SettingsOwnerType ownerType)
		{
			return _dac.GetOwnerIdsForSettingsId(new[] { settingsId }, ownerType);
		}

		private IEnumerable<SettingsData> GetSettingsByOwnerIds(IEnumerable<Guid> settingsIds, IEnumerable<Guid> ownerIds)
		{
			return _dac.GetSettingsByOwnerIds(settingsIds, ownerIds);
		}
		
		#region ISupportsCustomFunctions

		/// <summary>
		/// Argument shapes are fixed per member, in the order checked in ExecuteNonEntityBCMethod.
		/// GetSettingsIgnoreHierarchy has no case, so it reaches the not-implemented default.
		/// </summary>
		public enum CustomFunction
		{
			GetSettings,
			GetLormeNixSettings,
			GetMultipleSettings,
			UpdateSettings,
			DeleteSettings,
			GetTimestamp,
			GetSettingsIds,
			GetOwnerIdsForSettingsId,
			GetSettingsById,
			GetSettingsByIDAndOwnerType,
			GetSettingsIgnoreHierarchy,
			GetSettingsByOwnerIds,
		}

		/// <summary>
		/// Single entry point for settings operations. The flow is: check the enum, check the
		/// argument count and types, then unbox and dispatch. Update and Delete return null.
		/// </summary>
		public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
		{
			//verifier will throw exceptions if any problems are found
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			var enumFunction = (CustomFunction) customFunction;

			object result = null;
			switch (enumFunction)
			{
				case CustomFunction.GetSettings: //Guid settingsid, Guid ownerid, bool usehierachy
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid?, bool>(enumFunction, parameters);
					// The checker lets a null through, so a null in slot 0 or 2 throws
					// NullReferenceException when unboxed to Guid or bool.
					result = Get((Guid)parameters[0], (Guid?)parameters[1], (bool)parameters[2]);
					break;
				case CustomFunction.GetLormeNixSettings: //Guid settingsId
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(enumFunction, parameters);
					result = GetLormeNix((Guid)parameters[0]);
					break;
				case CustomFunction.GetMultipleSettings: //IEnumerable<Guid> settingsIds, IEnumerable<Guid?> ownerIds
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>, IEnumerable<Guid?>>(enumFunction, parameters);
					result = Get((IEnumerable<Guid>)parameters[0], (IEnumerable<Guid?>)parameters[1]);
					break;
			    case CustomFunction.UpdateSettings: //Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, string dataType, SettingStorageMode mode, string xml, MemoryBlob blob, string dataVersion
			        // Eight arguments exceed the generic overloads, so this uses the type-array
			        // form. A null in slot 0, 1 or 4 passes the check but fails to unbox.
			        ParameterVerifier.VerifyParametersEnum(enumFunction, parameters, typeof(Guid), typeof(SettingsOwnerType), typeof(Guid?), typeof(string), typeof(SettingStorageMode), typeof(string), typeof(MemoryBlob), typeof(string));
			        Update((Guid)parameters[0], (SettingsOwnerType)parameters[1], (Guid?)parameters[2], (string)parameters[3], (SettingStorageMode)parameters[4], (string)parameters[5], (MemoryBlob)parameters[6], (string)parameters[7]);
			        break;
			    case CustomFunction.DeleteSettings: //Guid settingsId, Guid ownerId, 
					// Both ids are nullable here, unlike GetSettings, so nulls pass the check and
					// are forwarded as they are.
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid?, Guid?>(enumFunction, parameters);
					Delete((Guid?)parameters[0], (Guid?)parameters[1]);
					break;
				case CustomFunction.GetTimestamp: //settingsId, SettingsOwnerType ownerType, ownerId 
					ParameterVerifier.VerifyParametersEnum(enumFunction, parameters, typeof(Guid), typeof(SettingsOwnerType), typeof(Guid?));
					result = GetTimestamp((Guid)parameters[0], (SettingsOwnerType)parameters[1], (Guid?)parameters[2]);
					break;
				case CustomFunction.GetSettingsIds:
					ParameterVerifier.VerifyNoParameters(enumFunction, parameters);
					result = GetSettingsIds();
					break;
				case CustomFunction.GetOwnerIdsForSettingsId: //Guid settingsId, SettingsOwnerType ownerType
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, SettingsOwnerType>(enumFunction, parameters);
					result = GetOwnerIdsForSettingsId((Guid) parameters[0], (SettingsOwnerType) parameters[1]);
					break;
				case CustomFunction.GetSettingsById: //settingsId
					ParameterVerifier.VerifyParametersEnum(enumFunction, parameters, typeof(Guid));
					result = GetSettingsById((Guid)parameters[0]);
					break;
				case CustomFunction.GetSettingsByIDAndOwnerType: //settingsId, ownerType
					ParameterVerifier.VerifyParametersEnum< CustomFunction,Guid, SettingsOwnerType>(enumFunction, parameters);
					result = GetSettingsByIDAndOwnerType((Guid) parameters[0], (SettingsOwnerType) parameters[1]);
					break;
				case CustomFunction.GetSettingsByOwnerIds:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>, IEnumerable<Guid>>(enumFunction, parameters);
					result = GetSettingsByOwnerIds((IEnumerable<Guid>)parameters[0], (IEnumerable<Guid>)parameters[1]);
					break;
				default:
					ParameterVerifier.VerifyNotImplementedFunction(enumFunction, this);
					break;
			}
			return result;
		}

		#endregion
	}
}
