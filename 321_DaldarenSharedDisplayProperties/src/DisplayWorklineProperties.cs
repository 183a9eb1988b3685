/*
 * Shows a copy of a single workline's WorklineProperties in a property grid, with the Z values of
 * its start and end points as Distances. The contained SameElevation flag chooses the fields: one
 * Elev field when it is true, StartElev and EndElev when it is false. Each setter rebuilds the
 * affected Point3D with the old X and Y and a new Z. A level base height is kept apart from the
 * contained properties. It is set through the write-only LevelBaseH and added into TotalZOffset.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using LormeNix.AddIn.Resources;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	[DefaultProperty("Elev")]
	public class DisplayWorklineProperties : DisplayPropertiesBase
	{
		private WorklineProperties containedProperties;

		/// <summary>
		/// Defaults to 0 until LevelBaseH is set. It is not part of WorklineProperties, so
		/// GetBaseProperties does not carry it.
		/// </summary>
		private float levelBaseH;

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return this.ContainedProperties;
		}

		private WorklineProperties ContainedProperties
		{
			get
			{
				return this.containedProperties;
			}
			set
			{
				this.containedProperties = value;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
                return AddInStrings.Text(WorklineStrings.ID_LS_WORKLINELOCALIZATION);
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
                return AddInStrings.Text(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS);
			}
		}

		[Browsable(false)]
		private bool IsDifferentElevation
		{
			get
			{
				return !this.containedProperties.SameElevation;
			}
		}

		[Browsable(false)]
		private bool IsSameElevation
		{
			get
			{
				return this.containedProperties.SameElevation;
			}
		}

		/// <summary>
		/// Hidden from the grid itself. Its setter only stores the flag and does not align the two
		/// Z values. So after switching to Yes, Elev shows the end Z even if the start Z differs.
		/// </summary>
		[Browsable(false)]
		[SortHint((ushort)4)]
		[LocCategory(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_DEFAULT_SAME_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_DEFAULT_SAME_ELEVATION)]
		public YesNo SameElevation
		{
			get
			{
				return new YesNo(this.containedProperties.SameElevation);
			}
			set
			{
				this.containedProperties.SameElevation = value.Value;
			}
		}

		[SortHint((ushort)5)]
		[LocCategory(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_START_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_START_ELEVATION)]
		[DynamicBrowsable("IsDifferentElevation")]
		public Distance StartElev
		{
			get
			{
				return new Distance(this.containedProperties.StartPoint.Z);
			}
			set
			{
				// The whole point is replaced and not edited in place. The Distance is cast to
				// DisplayPropertiesTypeBase to read its raw Value as the new Z.
				this.containedProperties.StartPoint = new Point3D(this.containedProperties.StartPoint.X, this.containedProperties.StartPoint.Y, ((DisplayPropertiesTypeBase)value).Value);
			}
		}

		[SortHint((ushort)6)]
		[LocCategory(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS)]
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_END_ELEVATION)]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_END_ELEVATION)]
		[DynamicBrowsable("IsDifferentElevation")]
		public Distance EndElev
		{
			get
			{
				return new Distance(this.containedProperties.EndPoint.Z);
			}
			set
			{
				this.containedProperties.EndPoint = new Point3D(this.containedProperties.EndPoint.X, this.containedProperties.EndPoint.Y, ((DisplayPropertiesTypeBase)value).Value);
			}
		}

		/// <summary>
		/// This uses the same SortHint as EndElev. The two never show together, because their
		/// DynamicBrowsable conditions are opposite.
		/// </summary>
		[LocDisplayName(WorklineStrings.ID_LSDISPLAYNAME_STRING_ELEVATION_OFFSET)]
		[SortHint((ushort)6)]
		[LocCategory(WorklineStrings.ID_LSCATEGORY_STRING_SETTINGS)]
		[DynamicBrowsable("IsSameElevation")]
		[LocDescription(WorklineStrings.ID_LSDESCRIPTION_STRING_ELEVATION_OFFSET)]
		public Distance Elev
		{
			get
			{
				return new Distance(this.containedProperties.EndPoint.Z);
			}
			set
			{
				// Both points get the same Z and keep their X and Y. For example, Elev = 3 with
				// start (1,2,0) and end (4,5,7) gives start (1,2,3) and end (4,5,3).
				this.containedProperties.EndPoint = new Point3D(this.containedProperties.EndPoint.X, this.containedProperties.EndPoint.Y, ((DisplayPropertiesTypeBase)value).Value);
				this.containedProperties.StartPoint = new Point3D(this.containedProperties.StartPoint.X, this.containedProperties.StartPoint.Y, ((DisplayPropertiesTypeBase)value).Value);
			}
		}

		[LocCategory(Strings.ID.ID_LSCATEGORY_STRING_INFORMATION)]
		[Browsable(false)]
		[LocDisplayName(Strings.ID.ID_LSDISPLAYNAME_STRING_ABSOLUTE_LEVEL_ELEVATION)]
		[SortHint((ushort)7)]
		[LocDescription(Strings.ID.ID_LSDESCRIPTION_STRING_ABSOLUTE_LEVEL_ELEVATION)]
		public Distance LevelBaseHeight
		{
			get
			{
				return new Distance(this.levelBaseH);
			}
		}

		[Browsable(false)]
		[LocCategory(Strings.ID.ID_LSCATEGORY_STRING_INFORMATION)]
		[LocDisplayName(Strings.ID.ID_LSDISPLAYNAME_STRING_ABSOLUTE_ELEVATION)]
		[SortHint((ushort)8)]
		[LocDescription(Strings.ID.ID_LSDESCRIPTION_STRING_ABSOLUTE_ELEVATION)]
		public Distance TotalZOffset
		{
			get
			{
				// Takes the higher of the two Z values and adds the level base. For example, end Z
				// 2, start Z 5 and base 10 give 15.
				return new Distance(System.Math.Max(this.ContainedProperties.EndPoint.Z, this.ContainedProperties.StartPoint.Z) + this.levelBaseH);
			}
		}

		/// <summary>
		/// Write-only. The stored value is read back through LevelBaseHeight and TotalZOffset.
		/// </summary>
		[Browsable(false)]
		public float LevelBaseH
		{
			set
			{
				this.levelBaseH = value;
			}
		}

		public DisplayWorklineProperties()
		{
			this.ContainedProperties = new WorklineProperties();
		}

		public DisplayWorklineProperties(WorklineProperties p)
		{
			// Copies through WorklineProperties' copy constructor, which gives default values when
			// p is null.
			this.ContainedProperties = new WorklineProperties(p);
		}
	}
}
