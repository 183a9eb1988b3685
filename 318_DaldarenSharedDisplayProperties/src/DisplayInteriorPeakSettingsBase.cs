/*
 * Wraps an InteriorPeakSettings object so a property grid can show and edit its peak style. Each
 * instance holds its own copy of the settings: the constructors either create defaults or copy the
 * object passed in. DisplayInteriorPeakStyle reads PeakStyle into a picker. Writing it stores the
 * picked value back and then calls the virtual UpdateLocalProperties hook, so subclasses can pass
 * the change on. Subclasses supply the category name and sort hint, which the dynamic category
 * attribute on the peak-style property reads.
 */
using System;
using System.ComponentModel;
using LormeNix.EntityTypes;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	public abstract class DisplayInteriorPeakSettingsBase : CompositeDisplayProperties
	{
		/// <summary>
		/// Owned copy of the settings being edited. ContainedProperties and GetBaseProperties
		/// return it, and the peak-style setter changes it in place.
		/// </summary>
		private InteriorPeakSettings _containedProperties = null;

		#region Display properties

		#region DATA -----------------------

		/// <summary>
		/// Named by the DynamicCategorySortHint attribute on DisplayInteriorPeakStyle, so the
		/// subclass decides which grid category the peak style appears under.
		/// </summary>
		[Browsable(false)]
		public abstract string CategoryName { get; }

		/// <summary>
		/// Read by the same attribute to order that category among the others.
		/// </summary>
		[Browsable(false)]
		public abstract int CategorySortHint { get; set; }
		#endregion

		#region IDisplayProperties implementation

		/// <summary>
		/// Every instance returns the same fixed Guid, and this property is not virtual.
		/// </summary>
		[Browsable(false)]
		public Guid SettingsID
		{
			get
			{
				return new Guid (0xef306b86, 0x3d22, 0x42e3, 0x98,0xc4, 0x12, 0x9c, 0xde, 0xa, 0x75, 0x4e);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Called by the peak-style setter with ContainedProperties after the new style is stored.
		/// It is empty here, so the change stays only in the contained copy unless a subclass
		/// overrides it.
		/// </summary>
		public virtual void UpdateLocalProperties(PropertiesBase settings)
		{

		}

		#region Constructors

		/// <summary>
		/// Starts from default settings: bottom chord true and style None, as set by
		/// InteriorPeakSettings.InitializeDefaultValues.
		/// </summary>
		public DisplayInteriorPeakSettingsBase()
			: base()
		{
			_containedProperties = new InteriorPeakSettings();
		}

		public DisplayInteriorPeakSettingsBase(InteriorPeakSettings props)
			: this(props, true, new Point3D() )
		{
		}

		/// <summary>
		/// Copies props through the copy constructor, so grid edits never reach the caller's
		/// object. props must not be null, because the copy constructor reads its members.
		/// </summary>
		public DisplayInteriorPeakSettingsBase(InteriorPeakSettings props, bool inJobProperties, Point3D connectionPoint)
		{
			this._containedProperties = new InteriorPeakSettings(props);
		}


		#endregion

		#region PropertiesBase + CompositeDisplayProperties
		[Browsable(false)]
		public InteriorPeakSettings ContainedProperties
		{
			get { return _containedProperties; }
			// Replaces the reference without copying, so later edits change the object that was
			// assigned.
			set { _containedProperties = value; }
		}

		/// <summary>
		/// Only clears the composite collection, because this class adds no child display objects.
		/// </summary>
		private void SetCompositeProperties()
		{
			CompositeProperties.Clear();
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			// Builds the composite list lazily when it is empty, before the base class collects
			// descriptors.
			if (0 == CompositeProperties.Count)
			{
				SetCompositeProperties();
			}
			return base.GetProperties();
		}

		public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
		{
			if (0 == CompositeProperties.Count)
			{
				SetCompositeProperties();
			}
			return base.GetProperties(attributes);
		}

		#endregion PropertiesBase + CompositeDisplayProperties
		
		/// <summary>
		/// Displays visual effect of peak style on Top (Peaks) and Bottom (Valleys)
		/// </summary>
		#region Peak Style
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.dispAuxTrussBottomInteriorJointTypeName)]
		[LocDescription(Strings.ID.dispAuxTrussBottomInteriorJointTypeDescription)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.BuildingCode | LormeNix.Settings.Configuration.Engineer | LormeNix.Settings.Configuration.Fabricator | LormeNix.Settings.Configuration.Labeler | LormeNix.Settings.Configuration.HIP | LormeNix.Settings.Configuration.iGraphix | LormeNix.Settings.Configuration.LormeNixUser | LormeNix.Settings.Configuration.NonLormeNixUser)]
		[DynamicReadOnly("ReadOnlyInteriorPeakStyle")]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayInteriorPeakStyle
		{
			get
			{
				// A new picker is built on each read from the current PeakStyle.
				return new EnumPicker(ContainedProperties.PeakStyle);
			}
			set
			{
				// The picker is cast to StringPicker and its CurrentData to InteriorPeakStyle. The
				// style is stored before the hook runs, so the hook sees the new value.
				ContainedProperties.PeakStyle = (InteriorPeakStyle)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
				UpdateLocalProperties(ContainedProperties);
			}
		}
		/// <summary>
		/// Always false, so DynamicReadOnly never locks the peak style in this class.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyInteriorPeakStyle { get { return false; } }
		#endregion

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
                return Strings.Text(Strings.ID.TruststyleInteriorPeak);
			}
		}//DisplayPropertyName

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
                return Strings.Text(Strings.ID.TruststyleInteriorPeak);
			}
		} //DisplayPropertyTypeName

		/// <summary>
		/// Returns the live contained object, not a copy.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get
			{
				// Groups these settings under the roof truss detail default category.
				return DefaultSettingCategories.RoofTrussDetail;
			}
		}
	}//DisplayInteriorPeakSettingsBase
}
