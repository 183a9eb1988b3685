/*
 * Display object for one truss type's heel detail settings, created by
 * DisplayRoofTrussHeelDetailSettings for each of its containers. It uses the truss type's entity
 * type name as its display name and grid category. It forwards edits to its parent, which replaces
 * the container carrying that same name. An instance built with the default constructor has no
 * parent, so its edits go nowhere beyond its own contained settings.
 */
using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayTrussTypeHeelDetailSettings : DisplayHeelDetailSettingsBase
	{
		/// <summary>
		/// Set only by the two-argument constructor and null otherwise. Both UpdateLocalProperties
		/// overloads skip forwarding when it is null.
		/// </summary>
		private DisplayRoofTrussHeelDetailSettings _parentDisplayProps = null;

#region IDisplayProperties implementation
		[System.ComponentModel.Browsable(false)]
		public override Guid SettingsID
		{
			get
			{
				// Every instance returns the same fixed Guid.
				return new Guid(0x49b15168, 0xee96, 0x437c, 0xa9, 0x9b, 0x3a, 0x18, 0x7c, 0xb1, 0xcd, 0x16);
			}
		}
#endregion

		public DisplayTrussTypeHeelDetailSettings()
			: base()
		{	
		}

		public DisplayTrussTypeHeelDetailSettings(TrussTypeHeelDetailSettings settings, DisplayRoofTrussHeelDetailSettings dispMgr)
			: base(settings)
		{
			_parentDisplayProps = dispMgr;
			// dispMgr must not be null. The library accessor is copied only if taking the parent's
			// facility accessor left this object with one.
			this.RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
			if (null != this.FacilityAccessor)
			{
				this.LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				// Falls back to the base name when there are no contained settings.
				if (null != this.Properties)
				{
					return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				}
				return base.DisplayPropertyName;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.TruststyleHeel);
			}
		}

		/// <summary>
		/// Displays the docking-header for this group of entity properties - if the grid is separated into
		/// groups. Otherwise, this string is displayed in the line above the grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string CategoryName
		{
			get
			{
				// Reads Properties directly, so contained settings must exist.
				return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName; //aligns them with the BuildingCode Tools property editor
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayMaterialsCategory
		{
			get
			{
				// Aligns the categories in this editor to be in line with the BuildingCode Tools editor
				return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.PropertyEditorSelectableMatlSuffix);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayHelpText
		{
			get
			{
				return Strings.Text(Strings.ID.DispTTHeelDetailHelpText);
			}
		}

		public override void UpdateLocalProperties()
		{
			if (null != _parentDisplayProps)
			{
				// Sends the whole contained settings object. The parent matches it to a container
				// by the entity type name.
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, this.ContainedProperties);
			}
		}

		public override void UpdateLocalProperties(EndDetailSettingsBase settings)
		{
			if (null != _parentDisplayProps)
			{
				// Same forwarding, but it sends the settings passed in rather than the contained
				// ones.
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override LormeNix.DisplayProperties.DisplayPropertiesBase ParentDisplayProps
		{
			get
			{
				return _parentDisplayProps;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TrussTypeHeelDetailSettings Properties
		{
			get
			{
				// Explicit cast of the base's contained settings, which throws if they are of
				// another type.
				return(TrussTypeHeelDetailSettings)this._containedProperties;
			}
		}
	}
}
