/*
 * Shows the flush end detail settings of one truss type as a child entry inside a
 * DisplayRoofTrussFlushEndDetailSettings parent. Its category and display name are the truss
 * type's entity type name. Edits made through the base class are forwarded to the parent's
 * UpdateDisplayRoofTrussDetailSettings, keyed by that name. Without a parent, as after the
 * parameterless constructor, the update methods do nothing.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayTrussTypeFlushEndDetailSettings : DisplayFlushEndDetailSettingsBase
	{
		private DisplayRoofTrussFlushEndDetailSettings _parentDisplayProps;

		[Browsable(false)]
		public override Guid SettingsID => new Guid("{90626DA5-0DDF-437D-84EC-7040AA800224}");

		public DisplayTrussTypeFlushEndDetailSettings()
		{
		}

		public DisplayTrussTypeFlushEndDetailSettings(TrussTypeFlushEndDetailSettings settings, DisplayRoofTrussFlushEndDetailSettings dispMgr)
			: base(settings)
		{
			_parentDisplayProps = dispMgr;
			// Takes the parent's facility accessor and, only when that leaves a non-null accessor,
			// the parent's library settings accessor as well.
			RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
			if (FacilityAccessor != null)
			{
				LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
			}
		}

		[Browsable(false)]
		public override bool DisplayLegDownProps => false;

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				// Falls back to the base name when no contained settings are set.
				if (Properties != null)
				{
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				}
				return base.DisplayPropertyName;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.IDS_DisplayPropertyFlushEndDetailSetting);

		[Browsable(false)]
		public override string CategoryName => Properties.TrussTypeEndDetailIdentifier.EntityTypeName;

		[Browsable(false)]
		public override string DisplayMaterialsCategory => Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.IDS_DisplayCategoryMaterials);

		[Browsable(false)]
		public override string DisplayHelpText => Strings.Text(Strings.ID.IDS_DisplayPropMasterProfileControllingProfileHelpText);

		public override void UpdateLocalProperties()
		{
			if (_parentDisplayProps != null)
			{
				// Sends the whole contained settings object, so the parent replaces its container
				// for this type name with a copy built from them.
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, ContainedProperties);
			}
		}

		public override void UpdateLocalProperties(EndDetailSettingsBase settings)
		{
			if (_parentDisplayProps != null)
			{
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
			}
		}

		[Browsable(false)]
		public override DisplayPropertiesBase ParentDisplayProps => _parentDisplayProps;

		/// <summary>
		/// A direct cast, so this throws InvalidCastException if the contained object is not a
		/// TrussTypeFlushEndDetailSettings.
		/// </summary>
		[Browsable(false)]
		public TrussTypeFlushEndDetailSettings Properties => (TrussTypeFlushEndDetailSettings)_containedProperties;
	}
}
