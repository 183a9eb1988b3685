/*
 * Builds the editable list of user-defined values shown for a project entity.
 * AssignUserDefinedValues finds the entity's cached copy, calculators and field level, refreshes
 * its values, adds values for the facility's fields, shows any broken rules, then rebuilds the
 * observable wrapper collection. Wrappers are resolved from the Unity container with the value,
 * facility id and current audit manager, so AuditManager has to be set before assigning for the
 * wrappers to receive it.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserDefinedFields;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using Unity;
using Unity.Resolution;
using ComponentItem = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem;
using Structure = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;

#endregion

namespace LormeNix.Projects.UI.Shared
{
	public class UserDefinedValuesHelper
	{
		/// <summary>
		/// Supplies UserDefinedValueWrapper instances, each resolved with per-value constructor
		/// overrides.
		/// </summary>
		private readonly IUnityContainer _container;
		private readonly UserDefinedValueManagerBC _udvmbc;
		/// <summary>
		/// The same collection instance is cleared and refilled in place, so bindings to it keep
		/// working.
		/// </summary>
		private readonly ObservableCollection<UserDefinedValueWrapper> _userDefinedValueWrappers = new ObservableCollection<UserDefinedValueWrapper>();
		/// <summary>
		/// Handed to each wrapper when it is created; changing it later doesn't reach wrappers
		/// already built.
		/// </summary>
		private AuditManager _auditManager;

		public UserDefinedValuesHelper(IUnityContainer container, UserDefinedValueManagerBC udvmbc)
		{
			_container = container;
			_udvmbc = udvmbc;
		}

		public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers
		{
			get { return _userDefinedValueWrappers; }
		}

		public AuditManager AuditManager
		{
			get => _auditManager;
			set => _auditManager = value;
		}

		/// <summary>
		/// Banding packs and component items nested under another component item are skipped,
		/// leaving the current wrappers untouched. The cached copy is taken before
		/// RefreshUserDefinedValues runs, and both it and the live entity are passed to
		/// AddNewUserDefinedValuesToParent.
		/// </summary>
		public void AssignUserDefinedValues(IUserDefinedValuesAccessible entity, Facility facility)
		{
			if (entity is BandingPack || (entity as ComponentItem)?.IsChildOfComponentItem == true)
				return;

			//fetching cached entity so it does not show modified state
			GetCachedEntityAndCalculator(entity, out var cachedEntity, out var calculators, out var userDefinedFieldLevel);

			//refresh all user defined values, in case there are some newly assigned
			_udvmbc.RefreshUserDefinedValues(entity);

			//add user defined values model list to Parent. Parent should be added already if this Parent is new.
			var brokenRules = _udvmbc.AddNewUserDefinedValuesToParent(facility.UserDefinedFieldCollection,
				userDefinedFieldLevel,
				entity,
				cachedEntity,
				facility.Id,
				calculators);
			// Broken rules are only reported; the wrappers are still rebuilt afterwards.
			if (brokenRules != null && brokenRules.Any())
			{
				MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
			}
			CreateUserDefinedValueWrappers(entity, facility.Id);
		}

		/// <summary>
		/// Cleanup runs on every wrapper before the list is emptied, so each wrapper's own teardown
		/// happens before it is dropped.
		/// </summary>
		public void ClearUserDefinedValueWrappers()
		{
			foreach (var wrapper in _userDefinedValueWrappers) wrapper.Cleanup();

			_userDefinedValueWrappers.Clear();
		}

		private void CreateUserDefinedValueWrappers(IUserDefinedValuesAccessible entity, Guid? facilityId)
		{
			// Clearing first makes repeated calls replace the list rather than append to it.
			ClearUserDefinedValueWrappers();
			foreach (var wrapper in CreateUserDefinedValueWrappers(entity.UserDefinedValues, facilityId)) _userDefinedValueWrappers.Add(wrapper);
		}

		/// <summary>
		/// Returns an empty list when the user lacks read permission for the facility; otherwise it
		/// returns one wrapper per value whose field isn't hidden for the system. For example, five
		/// values with two hidden fields give three wrappers. The list is built eagerly, so
		/// resolution happens here.
		/// </summary>
		private IEnumerable<UserDefinedValueWrapper> CreateUserDefinedValueWrappers(IEnumerable<UserDefinedValue> userDefinedValues, Guid? facilityId)
		{
			if (userDefinedValues == null) throw new ArgumentNullException("values");

			// Override names must match the wrapper constructor's parameter names, or Unity won't
			// apply them.
			return UserDefinedFieldPermission.UserHasReadPermissionForUserDefinedField(facilityId)
				? new List<UserDefinedValueWrapper>(userDefinedValues.Where(u => !u.UserDefinedField.IsHiddenForSystem)
					.Select(v => _container.Resolve<UserDefinedValueWrapper>(new ParameterOverride("value", v),
						new ParameterOverride("facilityId", facilityId),
						new ParameterOverride("auditManager", _auditManager))))
				: new List<UserDefinedValueWrapper>();
		}

		/// <summary>
		/// Returns cached entity, calculators and user defined field level
		/// </summary>
		private void GetCachedEntityAndCalculator(IUserDefinedValuesAccessible entity, out IUserDefinedValuesAccessible cachedEntity,
			out IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator> calculators, out UserDefinedFieldLevel userDefinedFieldLevel)
		{
			// Cases are tried top to bottom, so an entity matching more than one case takes the
			// first. Items and component items use the Item level, groups get their calculators
			// and level from GroupManagerBC, and structures, order transactions and projects map
			// to their own levels.
			switch (entity)
			{
				case ComponentItem componentItem:
					cachedEntity = EntityCacheFactory.Instance.GetCache<ComponentItem>().GetValue(componentItem.Id);
					calculators = new ProjectManagement.BusinessManagers.ProductItemStructures.DynamicPropertyCalculatorProvider().GetCalculators(componentItem, null);
					userDefinedFieldLevel = UserDefinedFieldLevel.Item;
					break;
				case Item item:
					cachedEntity = EntityCacheFactory.Instance.GetCache<Item>().GetValue(item.Id);
					calculators = new ProjectManagement.BusinessManagers.ProductItemStructures.DynamicPropertyCalculatorProvider().GetCalculators(item, null);
					userDefinedFieldLevel = UserDefinedFieldLevel.Item;
					break;
				case Group group:
					cachedEntity = EntityCacheFactory.Instance.GetCache<Group>().GetValue(group.Id);
					calculators = GroupManagerBC.GetUserDefinedFieldCalculators(group);
					userDefinedFieldLevel = GroupManagerBC.GetUserDefinedFieldLevel(group);
					break;
				case Structure structure:
					cachedEntity = EntityCacheFactory.Instance.GetCache<Structure>().GetValue(structure.Id);
					calculators = new ProjectManagement.BusinessManagers.ProductItemStructures.DynamicPropertyCalculatorProvider().GetCalculators(structure);
					userDefinedFieldLevel = UserDefinedFieldLevel.Structure;
					break;
				case OrderTransaction orderTransaction:
					cachedEntity = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(orderTransaction.Id);
					calculators = new ProjectManagement.BusinessManagers.ProductItemStructures.DynamicPropertyCalculatorProvider().GetCalculators(orderTransaction);
					userDefinedFieldLevel = UserDefinedFieldLevel.OrderTransaction;
					break;
				case Project project:
					cachedEntity = EntityCacheFactory.Instance.GetCache<Project>().GetValue(project.Id);
					calculators = new ProjectManagement.BusinessManagers.ProductItemStructures.DynamicPropertyCalculatorProvider().GetCalculators(project);
					userDefinedFieldLevel = UserDefinedFieldLevel.Project;
					break;
				// Any other entity gets no cached copy and no calculators but still the Project
				// level, so AddNewUserDefinedValuesToParent receives nulls for it.
				default:
					cachedEntity = null;
					calculators = null;
					userDefinedFieldLevel = UserDefinedFieldLevel.Project;
					break;
			}
		}
	}
}
