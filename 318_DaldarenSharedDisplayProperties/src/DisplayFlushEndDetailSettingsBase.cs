/*
 * Wraps a FlushEndDetailSettings model for a property grid and exposes one editable offset
 * distance under a category whose name and order are set per instance. Edits to the distance are
 * written into the contained model and then passed to UpdateLocalProperties, which derived classes
 * override to push the change up to a parent. The contained object lives in the inherited
 * _containedProperties field, so GetBaseProperties and the casts in derived classes all see the
 * same instance.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using static Daldaren.Shared.Units;
using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public abstract class DisplayFlushEndDetailSettingsBase : DisplayEndDetailSettingsBase
	{
		private int _categorySortHint;

		[Browsable(false)]
		public FlushEndDetailSettings ContainedProperties
		{
			get
			{
				// Uses an as cast, so this returns null if the inherited field holds an object
				// that is not a FlushEndDetailSettings.
				return _containedProperties as FlushEndDetailSettings;
			}
			set
			{
				_containedProperties = value;
			}
		}

		public DisplayFlushEndDetailSettingsBase()
		{
			ContainedProperties = new FlushEndDetailSettings();
		}

		public DisplayFlushEndDetailSettingsBase(DisplayFlushEndDetailSettingsBase dispProps)
		{
			ContainedProperties = new FlushEndDetailSettings(dispProps.ContainedProperties);
			RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		public DisplayFlushEndDetailSettingsBase(TrussTypeFlushEndDetailSettings props)
		{
			// Stores a TrussTypeFlushEndDetailSettings copy, which still passes the getter's cast
			// because that type derives from FlushEndDetailSettings.
			ContainedProperties = new TrussTypeFlushEndDetailSettings(props);
		}

		[Browsable(false)]
		public override string CategoryName => Strings.Text(Strings.ID.IDS_DisplayPropertyFlushEndDetailSetting);

		[Browsable(false)]
		public override int CategorySortHint
		{
			get
			{
				return _categorySortHint;
			}
			set
			{
				_categorySortHint = value;
			}
		}

		[Browsable(false)]
		public string VerticalEndDetailDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.IDS_DisplayPropEndVerticalOffset, CategorySortHint);

		[Browsable(false)]
		public string OffsetDistanceDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.IDS_DisplayPropOffsetDistance, CategorySortHint);

		/// <summary>
		/// These attributes refer to CategoryName, CategorySortHint and OffsetDistanceDisplayName
		/// by string, so renaming those properties breaks the link.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
		[SortHint(1)]
		[DynamicDisplayName("OffsetDistanceDisplayName")]
		[LocDescription(Strings.ID.IDS_DisplayPropOffsetDistanceDescription)]
		public Distance DisplayOffsetDistance
		{
			get
			{
				// Wraps the raw float together with 0 and a 10-inch value, converted to internal
				// units by the default units factory.
				return new Distance(ContainedProperties.OffsetDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches));
			}
			set
			{
				ContainedProperties.OffsetDistance = value.Value;
				// Runs after the model is changed, so an override that forwards
				// ContainedProperties to a parent sends the new offset.
				UpdateLocalProperties(ContainedProperties);
			}
		}

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName => Strings.Text(Strings.ID.IDS_DisplayPropertyFlushEndDetailSetting);

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.IDS_DisplayPropertyFlushEndDetailSetting);

		public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.RoofTrussDetail;

		[Browsable(false)]
		public override bool Browsable
		{
			get
			{
				return base.Browsable;
			}
			set
			{
				base.Browsable = value;
			}
		}

		[Browsable(false)]
		public override Guid SettingsID => new Guid("{4BB6B6E5-C8E3-42EA-B659-8DB9607E6036}");
	}
}
