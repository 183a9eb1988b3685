/*
 * Decides whether the current caller may update or delete reporting entities that are not user
 * defined, and builds the broken rules that report a refusal. One process-wide SecurityContext
 * holds a LormeNix-user flag and an import mode counter. InitialiseLormeNixOwnership replaces that
 * context, SuspendLormeNixOwnershipChecks swaps in a LormeNix-user context until disposed, and
 * EnterImportMode raises the counter until disposed. ValidateUpdate looks up the cached stored
 * copy of an entity and asks RequiresUpdateValidation whether the ownership pair needs checking.
 * If it does, ValidateUpdate compares the persisted fields by reflection, skipping the ignored
 * names, while ValidateDelete looks only at ownership and the user flag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessLogic
{
	/// <summary>
	/// Adds nothing to BaseBCFactory; its only member is a parameterless constructor that calls the
	/// base one.
	/// </summary>
	public class ReportingBCFactory : BaseBCFactory
	{
		public ReportingBCFactory ()
			: base () { }
	}

	/// <summary>
	/// A singleton class encapsulating the concept of the broad context within which the current action is taking place.
	/// </summary>
	public class SecurityContext
	{
		#region Static Data

		#region Static Interface

		/// <summary>
		/// Field names passed as fieldsToIgnore so that toggling only the active flag of an owned
		/// entity is not treated as a change; the set is static and shared, so ReportingSettingsBC
		/// copies it before adding to it.
		/// </summary>
		public static readonly HashSet<String> VisibilityFields = new HashSet<string>(new string[] { 
			"_isActive",
		});

		/// <summary>
		/// Created lazily by Instance with the flag false, and replaced outright by
		/// InitialiseLormeNixOwnership and the suppressor, so a caller holding an earlier reference
		/// keeps using the earlier context.
		/// </summary>
		private static SecurityContext _instance;

		/// <summary>
		/// Built on first use by RequiresSpecialisedNamedResource and holds names as returned by
		/// GetEntityTypeName, not raw class names.
		/// </summary>
		private static HashSet<String> _specialisedMessageLormeNixOwnedEntityTypeNames;

		#endregion Static Interface

		#region Static Helper Methods

		/// <summary>
		/// Set while a suppressor is alive so that a nested SuspendLormeNixOwnershipChecks call
		/// returns null instead of stacking a second swap.
		/// </summary>
		private static bool _isLormeNixOwnershipSuspended = false;

		/// <summary>
		/// Disposable scope that installs a LormeNix-user context on construction and puts the
		/// prior context back on dispose.
		/// </summary>
		private class LormeNixOwnershipSuppressor : BaseDisposable
		{
			private bool _wasLormeNixUser = false;

			private SecurityContext _previousContext;

			internal LormeNixOwnershipSuppressor ()
			{
				// The prior user flag is captured before the context is replaced, because
				// InitialiseLormeNixOwnership builds a new instance and drops the old one.
				_previousContext = SecurityContext.Instance;
				_wasLormeNixUser = _previousContext.IsLormeNixUser;
				SecurityContext.InitialiseLormeNixOwnership (true);
			}

			protected override void DisposeOfManagedResources ()
			{
				// Restoring puts back the prior instance, so an outer import mode scope stays in
				// effect; import mode entered on the instance used during suspension does not carry over.
				SecurityContext._instance = _previousContext;
				// Clearing the flag lets a later SuspendLormeNixOwnershipChecks call create a
				// fresh suppressor.
				SecurityContext._isLormeNixOwnershipSuspended = false;
			}
		}

		#endregion Static Helper Methods

		#endregion Static Data

		#region Static Logic

		#region Public

		/// <summary>
		/// Returns the current context, creating one with the LormeNix-user flag false when no
		/// initialisation has run yet.
		/// </summary>
		public static SecurityContext Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SecurityContext (false);
				}
				return _instance;
			}
		}

		public bool IsLormeNixUser
		{
			get { return _isLormeNixUser; }
		}

		/// <summary>
		/// True while at least one ImportModeSelector from this instance is undisposed; two nested
		/// scopes give a count of 2 and the context stays importing until both are disposed.
		/// </summary>
		public bool IsImporting
		{
			get { return _isImporting > 0; }
		}

		/// <summary>
		/// This is the only way to initialise Security Context
		/// </summary>
		/// <param name="isLormeNixUser"></param>
		public static void InitialiseLormeNixOwnership (bool isLormeNixUser)
		{
			// A fresh instance starts with an import count of zero, so any import scope on the
			// replaced instance no longer affects callers of Instance.
			_instance = new SecurityContext (isLormeNixUser);
		}

		/// <summary>
		/// Returns null when a suspension is already active, so only the outermost using block
		/// restores the context; a using statement accepts a null resource without error.
		/// </summary>
		public static IDisposable SuspendLormeNixOwnershipChecks ()
		{
			IDisposable returnValue = null;

			if (!_isLormeNixOwnershipSuspended)
			{
				_isLormeNixOwnershipSuspended = true;
				returnValue = new LormeNixOwnershipSuppressor ();
			}

			return returnValue;
		}

		/// <summary>
		/// Yields at most one broken rule, and an empty list means the update is allowed.
		/// </summary>
		public List<BrokenRule> ValidateUpdate (BaseEntity entity, String name, HashSet<String> fieldsToIgnore)
		{
			List<BrokenRule> returnValue = new List<BrokenRule> ();

			if (!AllowUpdate (entity, fieldsToIgnore))
			{
				returnValue.Add (CreateUpdateBrokenRule (entity, name));
			}
			return returnValue;
		}

		/// <summary>
		/// Maps an entity to the name used in resource IDs: a ReportParameterDefinition that is not
		/// a parameter definition becomes ReportSettingDefinition, a ReportTranslation with a block
		/// ID becomes BlockTranslation, and anything else keeps its runtime class name.
		/// </summary>
		private static String GetEntityTypeName (BaseEntity entity)
		{
			String returnValue = entity.GetType ().Name;
			ReportParameterDefinition reportParameterDefinition = entity as ReportParameterDefinition;

			if (reportParameterDefinition != null)
			{
				if (!reportParameterDefinition.IsParameterDefinition)
				{
					returnValue = "ReportSettingDefinition";
				}
			}

			ReportTranslation reportTranslation = entity as ReportTranslation;

			if (reportTranslation != null)
			{
				if (reportTranslation.ReportBlockId.HasValue)
				{
					returnValue = "BlockTranslation";
				}
			}

			return returnValue;
		}

		/// <summary>
		/// For example, BlockTranslation gets the resource
		/// LormeNixOwnedEntity_CannotUpdateNamed_BlockTranslation, while ReportSettingDefinition,
		/// which is not in the set, falls back to the generic named resource.
		/// </summary>
		private static bool RequiresSpecialisedNamedResource (String entityTypeName)
		{
			if (_specialisedMessageLormeNixOwnedEntityTypeNames == null)
			{
				_specialisedMessageLormeNixOwnedEntityTypeNames = new HashSet<String> ();
				_specialisedMessageLormeNixOwnedEntityTypeNames.Add ("ReportParameterDefinition");
				_specialisedMessageLormeNixOwnedEntityTypeNames.Add ("BlockTranslation");
				_specialisedMessageLormeNixOwnedEntityTypeNames.Add ("ReportTranslation");
			}

			return _specialisedMessageLormeNixOwnedEntityTypeNames.Contains (entityTypeName);
		}

		/// <summary>
		/// The unnamed resource is chosen when name is null or empty and is always type specific;
		/// for example, a ReportingSettings entity with a null name gets
		/// LormeNixOwnedEntity_CannotUpdate_ReportingSettings. The rule is attached to
		/// IsUserDefined and carries name as its only message argument.
		/// </summary>
		public static BrokenRule CreateUpdateBrokenRule (BaseEntity entity, String name)
		{
			String entityTypeName = GetEntityTypeName (entity);
			String[] messageArgs = new String[] { name };

			String unNamedResourceId = "LormeNixOwnedEntity_CannotUpdate_" + entityTypeName;
			String namedResourceId;

			if (RequiresSpecialisedNamedResource (entityTypeName))
			{
				namedResourceId = "LormeNixOwnedEntity_CannotUpdateNamed_" + entityTypeName;
			}
			else
			{
				namedResourceId = "LormeNixOwnedEntity_CannotUpdateNamed_Generic";
			}

			String resourceId = String.IsNullOrEmpty (name) ? unNamedResourceId : namedResourceId;

			return new BrokenRule (entity, "IsUserDefined", resourceId, messageArgs);
		}

		/// <summary>
		/// Chooses the resource the same way as CreateUpdateBrokenRule, with CannotDelete in place
		/// of CannotUpdate.
		/// </summary>
		public List<BrokenRule> ValidateDelete (BaseEntity entity, String name)
		{
			List<BrokenRule> returnValue = new List<BrokenRule> ();

			if (!AllowDelete (entity))
			{
				String entityTypeName = GetEntityTypeName (entity);
				String[] messageArgs = new String[] { name };

				String unNamedResourceId = "LormeNixOwnedEntity_CannotDelete_" + entityTypeName;
				String namedResourceId;

				if (RequiresSpecialisedNamedResource (entityTypeName))
				{
					namedResourceId = "LormeNixOwnedEntity_CannotDeleteNamed_" + entityTypeName;
				}
				else
				{
					namedResourceId = "LormeNixOwnedEntity_CannotDeleteNamed_Generic";
				}

				String resourceId = String.IsNullOrEmpty (name) ? unNamedResourceId : namedResourceId;

				returnValue.Add (new BrokenRule (entity, "IsUserDefined", resourceId, messageArgs));
			}

			return returnValue;
		}

		/// <summary>
		/// Checks whether the fields are present on the entities, then compares their values.
		/// </summary>
		/// <param name="original"></param>
		/// <param name="modified"></param>
		/// <param name="fieldsToIgnore"></param>
		public static bool AreFieldsEqual (Object original, Object modified, HashSet<String> fieldsToIgnore)
		{
			bool returnValue = true;

			Type originalType = original.GetType ();
			// Walks up from the runtime type, stopping before BaseEntity (or Object for
			// non-entities), so fields declared on BaseEntity itself are never compared. The walk
			// is needed because GetFields on a derived type does not return a base class's private
			// fields. modified is read with the original's FieldInfo, so it must be of the
			// original's type or a subclass.
			Type baseType = typeof (BaseEntity).IsAssignableFrom (originalType) ? typeof (BaseEntity) : typeof (Object);

			while (returnValue && originalType != baseType)
			{
				FieldInfo[] fieldInfos = originalType.GetFields (BindingFlags.Instance | BindingFlags.NonPublic);

				foreach (FieldInfo fieldInfo in fieldInfos)
				{
					if (fieldsToIgnore == null || !fieldsToIgnore.Contains (fieldInfo.Name))
					{
						if (IsDatabaseField (fieldInfo))
						{
							Object originalValue = fieldInfo.GetValue (original);
							Object modifiedValue = fieldInfo.GetValue (modified);

							// The qualifier counts nulls: 1 means exactly one side is null, so the
							// values differ, and 2 means both are null, which leaves the result
							// unchanged.
							int qualifier = 0;
							if (originalValue == null) { ++qualifier; }
							if (modifiedValue == null) { ++qualifier; }

							if (qualifier == 1)
							{
								returnValue = false;
							}
							else if (qualifier == 0)
							{
								// Reference equality settles identical objects at once; byte
								// arrays need the element loop below because arrays otherwise
								// compare by reference.
								if (originalValue == modifiedValue)
								{
									returnValue = true;
								}
								else if (originalValue is byte[])
								{
									Byte[] aa = originalValue as Byte[];
									Byte[] bb = modifiedValue as Byte[];

									// For example, {1,2,3} against {1,2,4} have equal lengths,
									// then differ at index 2, giving false.
									if (aa.Length != bb.Length)
									{
										returnValue = false;
									}
									else
									{
#pragma warning disable DRDL0001
										int count = aa.Length;
										for (int i = 0; i < count; ++i)
										{
											if (aa[i] != bb[i])
											{
												returnValue = false;
												break;
											}
										}
#pragma warning restore DRDL0001
									}
								}
								else
								{
									// All other values use their own Equals, so boxed value types
									// such as Guid or Int32 compare by value.
									returnValue = originalValue.Equals (modifiedValue);
								}
							}
						}
					}

					// Stops at the first mismatch; the while condition also tests the result, so
					// no further base types are visited.
					if (!returnValue)
					{
						break;
					}
				}
				originalType = originalType.BaseType;
			}

			return returnValue;
		}

		#endregion Public

		#endregion Static Logic

		#region Instance Data

		#region Instance Interface

		public bool RequiresUpdateValidation (BaseEntity original, BaseEntity update)
		{
			bool returnValue;

			// A LormeNix user may change anything, so no check is needed.
			if (_isLormeNixUser)
			{
				returnValue = false;
			}
			else
			{
				// Bit 1 is set when the stored copy is owned and bit 2 when the update is owned;
				// for example, an owned stored entity whose update is marked user defined gives 1.
				int originalVersusUpdate = (IsLormeNixOwned (original) ? 1 : 0) | (IsLormeNixOwned (update) ? 2 : 0);

				switch (originalVersusUpdate)
				{
				case 0:
					// Not LormeNix Owned, so no validation required.
					returnValue = false;
					break;

				case 1:
					// Changing LormeNix ownership so this is not allowed.
					returnValue = true;
					break;

				case 2:
					// Creating a new LormeNix Owned entity, only allowed during import.
					returnValue = !IsImporting;
					break;

				case 3:
					// Updating a LormeNix Owned entity,only allowed during import.
					returnValue = !IsImporting;
					break;

				default:
					returnValue = false;
					break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Dispose the returned object to leave import mode. The count lives on this instance, so
		/// replacing Instance afterwards drops its effect.
		/// </summary>
		public IDisposable EnterImportMode ()
		{
			return new ImportModeSelector (this);
		}

		#endregion Instance Interface

		#region Implementation

		/// <summary>
		/// Allowed when no cached stored copy exists; otherwise refused only when validation is
		/// required and a non-ignored persisted field differs.
		/// </summary>
		private bool AllowUpdate (BaseEntity entity, HashSet<String> fieldsToIgnore)
		{
			bool returnValue = true;
			BaseEntity existing = EntityCacheFactory.Instance.GetCache (entity.GetType ()).GetValue (entity.Id) as BaseEntity;

			if (existing != null && RequiresUpdateValidation (existing, entity))
			{
				returnValue = !HasChanges (existing, entity, fieldsToIgnore);
			}

			return returnValue;
		}

		/// <summary>
		/// Non-owned entities can always be deleted, and owned ones only by a LormeNix user; import
		/// mode plays no part here.
		/// </summary>
		private bool AllowDelete (BaseEntity entity)
		{
			if (!IsLormeNixOwned (entity))
			{
				return true;
			}

			return _isLormeNixUser;
		}

		/// <summary>
		/// Owned means IsUserDefined is false on one of three recognised types, and any other
		/// entity counts as not owned.
		/// </summary>
		private static bool IsLormeNixOwned (BaseEntity entity)
		{
			bool returnValue = false;
			BaseLormeNixOwnedEntity lormeNixOwnedEntity = entity as BaseLormeNixOwnedEntity;

			if (lormeNixOwnedEntity != null)
			{
				returnValue = !lormeNixOwnedEntity.IsUserDefined;
			}
			else
			{
				BaseLormeNixOwnedListEntity lormeNixOwnedListEntity = entity as BaseLormeNixOwnedListEntity;

				if (lormeNixOwnedListEntity != null)
				{
					returnValue = !lormeNixOwnedListEntity.IsUserDefined;
				}
				else
				{
					ReportingSettings reportingSettings = entity as ReportingSettings;

					if (reportingSettings != null)
					{
						returnValue = !reportingSettings.IsUserDefined;
					}
				}
			}

			return returnValue;
		}

		#endregion Implementation

		#endregion Instance Logic

		#region Instance Data

		#region Helper Classes

		/// <summary>
		/// Interlocked keeps the count exact when scopes on the shared instance open and close
		/// concurrently.
		/// </summary>
		private class ImportModeSelector : BaseDisposable
		{
			private SecurityContext _context;

			public ImportModeSelector (SecurityContext context)
			{
				_context = context;
				Interlocked.Increment (ref _context._isImporting);
			}

			protected override void DisposeOfManagedResources ()
			{
				Interlocked.Decrement (ref _context._isImporting);
			}
		}

		#endregion Helper Classes
		#region Static Helper Methods

		/// <summary>
		/// Because HasChanges starts by checking IDs are the same this is pretty specific.
		/// It also assumes that the caller knows that validation is required.
		/// </summary>
		/// <param name="originalEntity"></param>
		/// <param name="modifiedEntity"></param>
		/// <param name="fieldsToIgnore"></param>
		/// <returns></returns>
		private static bool HasChanges (BaseEntity originalEntity, BaseEntity modifiedEntity, HashSet<String> fieldsToIgnore)
		{
			bool returnValue = false;

			// A null on either side, or differing IDs, is reported as unchanged.
			if ((originalEntity != null)
				&& (modifiedEntity != null)
				&& (modifiedEntity.Id == originalEntity.Id)
			)
			{
				returnValue = !SecurityContext.AreFieldsEqual (originalEntity, modifiedEntity, fieldsToIgnore);
			}

			return returnValue;
		}

		/// <summary>
		/// Decides which fields count as persisted. Fields marked NonSerialized, references to
		/// other entities, EntityCollection fields and fields carrying AssociateAttribute or
		/// AssociateChildrenAttribute are excluded, so related entities are not compared.
		/// </summary>
		private static bool IsDatabaseField (FieldInfo field)
		{
			bool returnValue = true;

			Type fieldType = field.FieldType;

			if (field.IsNotSerialized)
			{
				returnValue = false;
			}
			else if (typeof (BaseEntity).IsAssignableFrom (fieldType))
			{
				returnValue = false;
			}
			else if (fieldType.IsGenericType && fieldType.Name == "EntityCollection`1")
			{
				// The generic type is matched by its metadata name, in which `1 marks a single
				// type parameter.
				returnValue = false;
			}
			else
			{
				Object[] attributes = field.GetCustomAttributes (true);

				foreach (Object attribute in attributes)
				{
					if ((attribute is AssociateAttribute) || (attribute is AssociateChildrenAttribute))
					{
						returnValue = false;
						break;
					}
				}
			}

			return returnValue;
		}

		#endregion Static Helper Methods

		#region Instance Variables

		/// <summary>
		/// Fixed at construction, so changing it means replacing the instance.
		/// </summary>
		private bool _isLormeNixUser;

		// Greater than zero means import mode is switched on.
		private int _isImporting = 0;

		#endregion Instance Variables
		#region Constructors

		// Instance initialisation is very controlled.
		private SecurityContext (bool isLormeNixUser)
		{
			_isLormeNixUser = isLormeNixUser;
		}

		#endregion Constructors
		#endregion Instance Data
	}
}
