/*
 * Wraps a private copy of WorklineProgramSettings and shows its default workline elevations as
 * localized, sortable grid properties. Its private bool properties decide which fields appear: one
 * DefaultElev field when DefaultSameElevation is set, otherwise separate DefaultStartElev and
 * DefaultEndElev fields. Every setter writes into the contained copy.
 * WorklineProgramSettings.Update reads that copy back through ContainedProps, and
 * GetBaseProperties returns the same object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Serialization;
using System.Drawing.Design;
using Daldaren.Geometry;
using LormeNix.Settings;
using LormeNix.AddIn.Resources;
using System.Runtime.InteropServices;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayWorklineProgramSettings : DisplayPropertiesBase, IProgramSettings, ICommonProgramSettings, IDisplayProperties, IUserSettings, ISettingStorageIdentification
	{
		/// <summary>
		/// Private copy made by the constructors, so edits in the grid never touch the settings
		/// object that was passed in.
		/// </summary>
		private WorklineProgramSettings containedProps;

		[Browsable(false)]
		public WorklineProgramSettings ContainedProps
		{
			get
			{
				return this.containedProps;
			}
		}

		/// <summary>
		/// DynamicBrowsable names this property and IsSameDefaultElevation only by string, so a
		/// rename must also be made in those attributes.
		/// </summary>
		[Browsable(false)]
		private bool IsDifferentDefaultElevation
		{
			get
			{
				return !this.IsSameDefaultElevation;
			}
		}

		[Browsable(false)]
		private bool IsSameDefaultElevation
		{
			get
			{
				return this.ContainedProps.DefaultSameElevation;
			}
		}

		/// <summary>
		/// RefreshProperties.All makes the grid query all properties again after a change, so the
		/// elevation fields can appear or hide as the flag flips.
		/// </summary>
		[SortHint((ushort)4)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		[CategorySortHint(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS, 80)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_DEFAULT_SAME_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_DEFAULT_SAME_ELEVATION)]
		public YesNo DefaultSameElevation
		{
			get
			{
                return new YesNo(this.ContainedProps.DefaultSameElevation);
			}
			set
			{
                // Only a change from No to Yes copies end onto start, so DefaultElev, which reads
                // end, stands for both. For example, with start 2 and end 5, choosing Yes sets
                // start to 5. Choosing Yes when it is already Yes, or choosing No, leaves both
                // values as they are.
                if (value.Value && value.Value != this.ContainedProps.DefaultSameElevation)
				{
					this.DefaultStartElev = this.DefaultEndElev;
				}
                this.ContainedProps.DefaultSameElevation = value.Value;
			}
		}

		[SortHint((ushort)5)]
		[CategorySortHint(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS, 80)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_START_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_START_ELEVATION)]
		[DynamicBrowsable("IsDifferentDefaultElevation")]
		public Distance DefaultStartElev
		{
			get
			{
				// The value is stored as a float, and the setter narrows it back with a (float)
				// cast.
				return (Distance)this.ContainedProps.DefaultStartElevation;
			}
			set
			{
				this.ContainedProps.DefaultStartElevation = (float)value;
			}
		}

		[DynamicBrowsable("IsDifferentDefaultElevation")]
		[SortHint((ushort)6)]
		[CategorySortHint(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS, 80)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_END_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_END_ELEVATION)]
		public Distance DefaultEndElev
		{
			get
			{
				return (Distance)this.ContainedProps.DefaultEndElevation;
			}
			set
			{
				this.ContainedProps.DefaultEndElevation = (float)value;
			}
		}

		[CategorySortHint(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS, 80)]
		[SortHint((ushort)7)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_ELEVATION_OFFSET)]
		[DynamicBrowsable("IsSameDefaultElevation")]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_ELEVATION_OFFSET)]
		public Distance DefaultElev
		{
			// Reads only the end value. It matches start once the flag was turned on through
			// DefaultSameElevation or this setter ran.
			get
			{
				return this.DefaultEndElev;
			}
			set
			{
				// Both stored values get the same number, so switching the flag off later shows
				// equal start and end values.
				this.DefaultStartElev = value;
				this.DefaultEndElev = value;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
                return AddInStrings.Text(WorklineStrings.ID_LS_WORKLINELOCALIZATION_CATEGORY);
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
                return AddInStrings.Text(WorklineStrings.ID_LS_WORKLINELOCALIZATION_CATEGORY);
			}
		}

		[Browsable(false)]
		public Guid SettingsID
		{
			get
			{
				// Builds a new Guid from the same constant on each call, so the storage identity
				// never changes.
				return new Guid("42C560AB-F1F0-481C-BB31-0E89DC19505A");
			}
		}

		public DisplayWorklineProgramSettings()
		{
			this.containedProps = new WorklineProgramSettings();
		}

		public DisplayWorklineProgramSettings(WorklineProgramSettings settings)
		{
			// Copies the given settings field by field through WorklineProgramSettings' copy
			// constructor. That copy reads fields of the argument, so it must not be null.
			this.containedProps = new WorklineProgramSettings(settings);
		}

		public override System.Drawing.Image GetDisplayImage()
		{
			// The icon is looked up by archive name, owning type and file name.
			return ImageArchiveCustom.GetImage("Properties.Images", typeof(WorklineProperties), "worklines.inputWorkline.ico");
		}

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			// Returns the live contained copy, not a new one, so changes made by the caller show
			// up in this wrapper.
			return this.containedProps;
		}
	}
}
