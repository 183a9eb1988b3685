/*
 * Configures a tracking-point trigger that also names a user-defined field. Every field passed in
 * is kept in a master list, and UserDefinedFields shows only those whose level matches the
 * trigger's Level. The object listens to its own PropertyChanged, so each change of Level filters
 * the list again and selects its first entry. The constructors fill the master list before the
 * first filtering and only then apply any field passed in.
 */
#region
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Utilities.Collections;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class DisplayClearTrackingPointTrigger : DisplayTrackingPointTrigger
	{
		private UserDefinedField _userDefinedField;
		/// <summary>
		/// Filled once in the constructors and never changed afterwards; the filtered collection is
		/// always rebuilt from it.
		/// </summary>
		private readonly List<UserDefinedField> _allUserDefinedFields = new List<UserDefinedField>();

		public DisplayClearTrackingPointTrigger(
			IEnumerable<BusinessObjectType> levels, IEnumerable<TrackingPointDefinitionGroup> clonedGroups,
			IEnumerable<UserDefinedField> userDefinedFields)
			: base(levels, clonedGroups)
		{
			PropertyChanged += DisplayClearTrackingPointTrigger_PropertyChanged;
			// Must come before the populate call, or the first filtering would run on an empty
			// list.
			_allUserDefinedFields.AddRange(userDefinedFields);
			PopulateUserDefinedFieldsCollection();
		}

		public DisplayClearTrackingPointTrigger(
			IEnumerable<BusinessObjectType> levels, IEnumerable<TrackingPointDefinitionGroup> clonedGroups,
			BusinessObjectType level, TrackingPointDefinitionGroup group, TrackingPointDefinitionGroup subGroup,
			TrackingPointDefinition trackingPoint, IEnumerable<UserDefinedField> userDefinedFields,
			UserDefinedField userDefinedField)
			: base(levels, clonedGroups, level, group, subGroup, trackingPoint)
		{
			PropertyChanged += DisplayClearTrackingPointTrigger_PropertyChanged;
			_allUserDefinedFields.AddRange(userDefinedFields);
			PopulateUserDefinedFieldsCollection();
			// Set after populate, so the given field replaces the first-entry default; it goes
			// straight to the field, so no change event fires.
			_userDefinedField = userDefinedField;
		}

		public DisplayClearTrackingPointTrigger(
			IEnumerable<BusinessObjectType> levels, IEnumerable<TrackingPointDefinitionGroup> clonedGroups,
			BusinessObjectType level, IEnumerable<UserDefinedField> userDefinedFields, UserDefinedField userDefinedField)
			: this(levels, clonedGroups, level, null, null, null, userDefinedFields, userDefinedField)
		{
		}

		public EnhancedObservableCollection<UserDefinedField> UserDefinedFields { get; } =
			new EnhancedObservableCollection<UserDefinedField>();

		public UserDefinedField UserDefinedField
		{
			get => _userDefinedField;
			set => Set(ref _userDefinedField, value);
		}

		private void DisplayClearTrackingPointTrigger_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Compared as a plain string, so only a change raised with exactly the name "Level"
			// filters the list again.
			if (e.PropertyName == "Level")
			{
				PopulateUserDefinedFieldsCollection();
			}
		}

		private void PopulateUserDefinedFieldsCollection()
		{
			// With no level chosen, no fields are offered.
			if (!Level.HasValue)
			{
				UserDefinedFields.Clear();
			}
			else
			{
				switch (Level.Value)
				{
					case BusinessObjectType.Company:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.CompanyProfile));
						break;
					case BusinessObjectType.Quote:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Quote));
						break;
					case BusinessObjectType.PreColMat:
						// PreColMat maps to the Order field level, not to a level of the same
						// name.
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Order));
						break;
					case BusinessObjectType.Collection:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Collection));
						break;
					case BusinessObjectType.Job:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Job));
						break;
					case BusinessObjectType.Wip:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Wip));
						break;
					case BusinessObjectType.Invoice:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.Invoice));
						break;
					case BusinessObjectType.SalesOrder:
						UserDefinedFields.Reset(_allUserDefinedFields.Where(x => x.BusinessObjectType == UserDefinedFieldLevel.SalesOrder));
						break;
					default:
						// Levels without a matching field level offer no fields.
						UserDefinedFields.Clear();
						break;
				}
			}
			// Each refilter drops the previous choice and selects the first match, or null when
			// the list is empty.
			UserDefinedField = UserDefinedFields.FirstOrDefault();
		}
	}
}
