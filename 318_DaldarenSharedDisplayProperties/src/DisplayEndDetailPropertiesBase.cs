using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Materials.Interfaces;
using Daldaren.Shared.Settings;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessEntities.Settings;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.Settings;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using MD = LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Derived classes choose whether leg-down settings apply (DisplayLegDownProps), give a
    /// settings GUID and expose the wrapped object as IRoofTrussDetailProperty.
    /// </summary>
    [Serializable]
    public abstract class DisplayEndDetailPropertiesBase : DisplayCustomizableDetailProperties, IDisplayRoofTrussDetailProperty,
        IRoofEndDetailData, IDisplayLegDownDetailProperty, IDisplayDescriptiveEndTrussDetailProperty
    {
        [Browsable(false)]
        public abstract IRoofTrussDetailProperty ContainedDetailProperties { get; }

        /// <summary>
        /// Choices for the linked-entity picker; it starts empty and SetLegDownInfo swaps in the
        /// caller's collection by reference.
        /// </summary>
        private StringPickerNodeCollection potentialLegDownLinks = new StringPickerNodeCollection();
        /// <summary>
        /// Kept in internal units as passed to SetLegDownInfo and converted to suite units only
        /// when LegDownVerticalOffset is read.
        /// </summary>
        private float legDownEntityOffset = 0f;

        /// <summary>
        /// Null means no dynamic material block; when set, it is added as a composite property set
        /// and receives the facility accessor.
        /// </summary>
        private DisplayMemberMaterialProperties memberMaterialDisplayProperties = null;

        private bool trimBCToEVForLegdown = false;
        private bool hideAdditionalLegDownEndVerticalPlies = false;

        /// <summary>
        /// Category and sort hint used only by the DisplayEndMemberMaterial attribute, separate
        /// from the leg-down category.
        /// </summary>
        private LocalizedStrings.Strings.ID materialsCategoryName = LocalizedStrings.Strings.ID.TTC_SMALL_MEMBER;
        private int materialsCategorySortHint = 2;

        /// <summary>
        /// Skips Initialize, so the choice list stays empty until the DisplayLegDownLinkedObject
        /// getter seeds it.
        /// </summary>
        public DisplayEndDetailPropertiesBase()
        {
        }

        public DisplayEndDetailPropertiesBase(CustomizableDetailProperties properties)
            :base(properties)
        {
            Initialize();
        }

        public DisplayEndDetailPropertiesBase(CustomizableDetailProperties properties, LocalizedStrings.Strings.ID variablesCategoryName, int variablesSortHint)
            :base(properties, variablesCategoryName, variablesSortHint)
        {
            Initialize();
        }

        /// <summary>
        /// Ensures there is at least a "(None)" choice, and a selection, before the grid reads the
        /// picker.
        /// </summary>
        private void Initialize()
        {
            if (this.PotentialLegDownLinks.Count == 0)
            {
                // The entry text comes from the LinkType.None enum name in parentheses; its
                // payload carries an empty Guid so it links to nothing.
                StringPickerNode newNoneEntity = new StringPickerNode(string.Format("({0})", LinkType.None), new LegDownLinkedNode(Guid.Empty, LinkType.None));
                this.PotentialLegDownLinks.Add(newNoneEntity);
                // An existing selection with a payload is kept; only a missing selection or one
                // with no payload is replaced by the new None entry.
                if (this.ContainedProperties.LegDownLinkedStringPickerNode == null || this.ContainedProperties.LegDownLinkedStringPickerNode.data == null)
                {
                    this.ContainedProperties.LegDownLinkedStringPickerNode = newNoneEntity;
                }
            }
        }

        /// <summary>
        /// Passes the accessor on to the nested material properties, so they resolve materials
        /// against the same facility as this object.
        /// </summary>
        protected override void OnFacilitySet()
        {
            base.OnFacilitySet();

            if (this.MemberMaterialDisplayProperties != null)
            {
                this.MemberMaterialDisplayProperties.RecursivelySetFacilityAccessor(this.FacilityAccessor);
            }
        }

        /// <summary>
        /// Adds the material properties as a composite only while the composite list is empty, so
        /// repeated calls do not add them again.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            if (this.CompositeProperties.Count == 0)
            {
                if (this.MemberMaterialDisplayProperties != null)
                {
                    this.CompositeProperties.Add(this.MemberMaterialDisplayProperties);
                }
            }
            return base.GetProperties();
        }

        /// <summary>
        /// Same lazy composite setup as the parameterless overload, for attribute-filtered queries.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (this.CompositeProperties.Count == 0)
            {
                if (this.MemberMaterialDisplayProperties != null)
                {
                    this.CompositeProperties.Add(this.MemberMaterialDisplayProperties);
                }
            }
            return base.GetProperties(attributes);
        }

        /// <summary>
        /// The material goes straight into the wrapped properties, while the links, offset and trim
        /// flag stay on this display object.
        /// </summary>
        public void SetLegDownInfo(StringPickerNodeCollection potentialLegDownLinkedEntities, float legDownEntityOffset, bool trimBottomChordToEndVertical, LormeNix.ModeledTruss.ITrussMemberMaterial designMaterial)
        {
            this.PotentialLegDownLinks = potentialLegDownLinkedEntities;
            this.legDownEntityOffset = legDownEntityOffset;
            this.trimBCToEVForLegdown = trimBottomChordToEndVertical;
            this.ContainedProperties.SelectedEndMemberMaterial = designMaterial;
        }

        /// <summary>
        /// Gates most leg-down flags below and the leg-down values reported through
        /// IRoofEndDetailData.
        /// </summary>
        [Browsable(false)]
        public abstract bool DisplayLegDownProps { get; }

        public abstract Guid SettingsID { get; }

        [Browsable(false)]
        public virtual bool DisplayAllLegDownProps => true;

        /// <summary>
        /// The linked-entity picker appears only in edit mode and only when there is a real choice
        /// besides the lone None entry.
        /// </summary>
        [Browsable(false)]
        public bool DisplayLinkedEntityProps => this.DisplayLegDownProps && this.InEditMode && !this.IsPotentialLinkOnlyTypeNone;

        /// <summary>
        /// Needs the wrapped properties to opt in and both leg-down display flags to be true.
        /// </summary>
        [Browsable(false)]
        public bool DisplayAdditionalVerticalStyleProp =>
            ContainedProperties.UsesAdditionalVerticalStyleProp && this.DisplayLegDownProps && this.DisplayAllLegDownProps;

        [Browsable(false)]
        public bool DisplayLegDownBCAdjustmentProp =>
            ContainedProperties.UsesLegDownBCAdjustmentProp && this.DisplayLegDownProps && this.DisplayAllLegDownProps;

        [Browsable(false)]
        public virtual bool DisplayOverlapDistanceProp => ContainedProperties.UsesOverlapDistanceProp;        

        /// <summary>
        /// Also gates LegDownAdditionalVerticalOffset, so outside edit mode that value is reported
        /// as zero.
        /// </summary>
        [Browsable(false)]
        public bool DisplayLegDownLinkOffsetProp => this.DisplayLegDownProps && this.InEditMode && ContainedProperties.UsesLegDownLinkOffsetProp;

        /// <summary>
        /// True only for exactly one entry whose payload is a LegDownLinkedNode of LinkType.None.
        /// For example, [(None)] gives true; [(None), A] and an empty list give false.
        /// </summary>
        private bool IsPotentialLinkOnlyTypeNone
        {
            get
            {
                bool retval = false;

                if (this.PotentialLegDownLinks.Count == 1)
                {
                    var linkedEntity = this.PotentialLegDownLinks.GetItem(0);
                    if (linkedEntity != null)
                    {
                        LegDownLinkedNode ldln = linkedEntity.data as LegDownLinkedNode;
                        if (ldln != null)
                        {
                            if (ldln.LinkType == LinkType.None)
                            {
                                retval = true;
                            }
                        }
                    }
                }

                return retval;
            }
        }

        /// <summary>
        /// Null when nothing is selected or when the selection's payload is not a
        /// LegDownLinkedNode.
        /// </summary>
        [Browsable(false)]
        public LegDownLinkedNode LegDownLinkedNode
        {
            get
            {
                if (this.ContainedProperties.LegDownLinkedStringPickerNode == null)
                {
                    return null;
                }
                return this.ContainedProperties.LegDownLinkedStringPickerNode.data as LegDownLinkedNode;
            }
        }

        [Browsable(false)]
        public StringPickerNodeCollection PotentialLegDownLinks
        {
            get => this.potentialLegDownLinks;
            set => this.potentialLegDownLinks = value;
        }

        [Browsable(false)]
        public LocalizedStrings.Strings.ID MaterialsCategoryName
        {
            get => this.materialsCategoryName;
            set => this.materialsCategoryName = value;
        }

        [Browsable(false)]
        public int MaterialsCategorySortHint
        {
            get => this.materialsCategorySortHint;
            set => this.materialsCategorySortHint = value;
        }

        /// <summary>
        /// After this, LegDownLinkedNode returns null and the picker shows no selection until one
        /// is chosen again.
        /// </summary>
        [Browsable(false)]
        public void ClearLegDown()
        {
            this.ContainedProperties.LegDownLinkedStringPickerNode = null;
        }

        /// <summary>
        /// Casts the shared base field; it yields null if that field holds some other properties
        /// type.
        /// </summary>
        [Browsable(false)]
        private EndDetailPropertiesBase ContainedProperties  {
            get => this.containedProperties as EndDetailPropertiesBase;
            set => this.containedProperties = value;
        }

        [Browsable(false)]
        public DisplayMemberMaterialProperties MemberMaterialDisplayProperties
        {
            get => this.memberMaterialDisplayProperties;
            set => this.memberMaterialDisplayProperties = value;
        }

        /// <summary>
        /// Dynamic materials are used when material display properties exist or when the MICROTRUSS
        /// configuration is active.
        /// </summary>
        protected virtual bool ShouldDisplayDynamicMemberMaterials =>
            (this.MemberMaterialDisplayProperties != null)
            || ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.MICROTRUSS);

        /// <summary>
        /// The single end-member-material picker is the fallback: it is shown only without dynamic
        /// materials, when viewed as properties, and outside the ATLAS configuration.
        /// </summary>
        [Browsable(false)]
        public virtual bool ShouldDisplayEndMemberMaterial =>
            !this.ShouldDisplayDynamicMemberMaterials && this.ViewedAsProperties && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ATLAS);

        [Browsable(false)]
        public bool TrimBCToEVForLegdown => this.trimBCToEVForLegdown;

        [Browsable(false)]
        public bool ShouldDisplayLegDownEndVerticalPlies => this.DisplayLegDownProps && this.DisplayAllLegDownProps;

        /// <summary>
        /// Unlike the primary ply count, this depends on the hide flag rather than
        /// DisplayAllLegDownProps.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayAdditionalLegDownEndVerticalPlies => this.DisplayLegDownProps && !this.HideAdditionalLegDownEndVerticalPlies;

        [Browsable(false)]
        public bool HideAdditionalLegDownEndVerticalPlies
        {
            get => this.hideAdditionalLegDownEndVerticalPlies;
            set => this.hideAdditionalLegDownEndVerticalPlies = value;
        }

        #region Non-Browsing Helper Properties
        /// <summary>
        /// RefreshProperties.All makes the grid re-query every property after a change, so the
        /// visibility flags are evaluated again.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(1)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_LEGDOWNVERTICAL_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_LEGDOWNVERTICAL_DESC)]
        [DynamicBrowsable(nameof(ShouldDisplayLegDownEndVerticalPlies))]
        public EnumPicker DisplayLegDownEndVerticalPlies
        {
            // The getter wraps the current enum value; the setter casts the picker's CurrentData
            // back to the enum.
            get => new EnumPicker(this.ContainedProperties.LegDownEndVerticalPlies);
            set => this.ContainedProperties.LegDownEndVerticalPlies =
                (EndVerticalPlyCount)(value.CurrentData);
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(2)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_ADDITIONALLEGDOWNVERTICAL_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_ADDITIONALLEGDOWNVERTICAL_DESC)]
        [DynamicBrowsable(nameof(ShouldDisplayAdditionalLegDownEndVerticalPlies))]
        public EnumPicker DisplayAdditionalLegDownEndVerticalPlies
        {
            get => new EnumPicker(this.ContainedProperties.AdditionalLegDownEndVerticalPlies);
            set => this.ContainedProperties.AdditionalLegDownEndVerticalPlies = (AdditionalEndVerticalPlyCount)(value.CurrentData);
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(3)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_LEGDOWNBCADJ_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_LEGDOWNBCADJ_DESC)]
        [DynamicBrowsable(nameof(DisplayLegDownBCAdjustmentProp))]
        public Distance DisplayLegDownBCAdjustment
        {
            // The grid value is limited from -10 to 10 inches, converted to internal units; the
            // setter stores Value unchanged.
            get => new Distance(this.ContainedProperties.LegDownBCAdjustment,
                UnitsFactory.DefaultInstance.DistanceToInternal(-10f, LengthUnits.Inches),
                UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches));
            set => this.ContainedProperties.LegDownBCAdjustment = value.Value;
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(4)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_ADDITIONALVERTICALSTYLE_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_ADDITIONALVERTICALSTYLE_DESC)]
        [DynamicBrowsable(nameof(DisplayAdditionalVerticalStyleProp))]
        public EnumPicker DisplayAdditionalVerticalStyle
        {
            get => new EnumPicker(this.ContainedProperties.AdditionalVerticalStyle);
            set => this.ContainedProperties.AdditionalVerticalStyle = (AdditionalVerticalStyleType)(value.CurrentData);
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(5)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_OVERLAPDISTANCE_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_OVERLAPDISTANCE_DESC)]
        [DynamicBrowsable(nameof(DisplayOverlapDistanceProp))]
        public Distance DisplayOverlapDistance
        {
            // Limited from 0.5 to 10 inches in internal units.
            get => new Distance(this.ContainedProperties.OverlapDistance,
                UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, LengthUnits.Inches),
                UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches));
            set => ContainedProperties.OverlapDistance = value.Value;
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(6)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_LEGDOWNLINKOFFSET_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_LEGDOWNLINKOFFSET_DESC)]
        [DynamicBrowsable(nameof(DisplayLegDownLinkOffsetProp))]
        public Distance DisplayLegDownLinkOffset
        {
            // Same -10 to 10 inch range as the bottom-chord adjustment.
            get => new Distance(this.ContainedProperties.LegDownLinkOffset,
                UnitsFactory.DefaultInstance.DistanceToInternal(-10f, LengthUnits.Inches),
                UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches));
            set => ContainedProperties.LegDownLinkOffset = value.Value;
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint))]
        [SortHint(7)]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTD_LEGDOWNLINKEDENTITY_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTD_LEGDOWNLINKEDENTITY_DESC)]
        [DynamicBrowsable(nameof(DisplayLinkedEntityProps))]
        public StringPicker DisplayLegDownLinkedObject
        {
            // An empty list is seeded with a None entry and shown selected, but that selection is
            // not written to the wrapped properties.
            get
            {
                if (this.PotentialLegDownLinks.Count == 0)
                {
                    StringPickerNode newNoneEntity = new StringPickerNode(string.Format("({0})", LinkType.None), new LegDownLinkedNode(Guid.Empty, LinkType.None));
                    this.PotentialLegDownLinks.Add(newNoneEntity);
                    return new StringPicker(this.PotentialLegDownLinks, newNoneEntity);
                }

                // Moves a None entry to the front so it heads the list, for example [A, (None), B]
                // becomes [(None), A, B].
                foreach (StringPickerNode entity in this.PotentialLegDownLinks)
                {
                    if ((entity.data as LegDownLinkedNode).LinkType == LinkType.None)
                    {
                        int idx = this.PotentialLegDownLinks.IndexOf(entity);
                        if (idx != 0)
                        {
                            this.PotentialLegDownLinks.RemoveAt(idx);
                            this.potentialLegDownLinks.Insert(0, entity);
                            // The collection has just been changed, so the loop must stop before
                            // the enumerator advances again.
                            break;
                        }
                    }
                }

                // The selection comes from the wrapped properties and may be null.
                return new StringPicker(this.PotentialLegDownLinks, this.ContainedProperties.LegDownLinkedStringPickerNode);
            }
            // A CurrentData value that is not a StringPickerNode stores null, which clears the
            // link.
            set => this.ContainedProperties.LegDownLinkedStringPickerNode = value.CurrentData as StringPickerNode;
        }
        
        [SortHint(8)]
        [DynamicCategorySortHint(nameof(MaterialsCategoryName), nameof(MaterialsCategorySortHint))]
        [LocDisplayName(LocalizedStrings.Strings.ID.TTM_END_MEMBER_MATERIAL_DISPLAY_NAME)]
        [LocDescription(LocalizedStrings.Strings.ID.TTM_END_MEMBER_MATERIAL_DESC)]
        [DynamicBrowsable(nameof(ShouldDisplayEndMemberMaterial))]
        public DisplayNonDesignMaterial DisplayEndMemberMaterial
        {
            // The wrapper gets the facility accessor so it can resolve the material; the setter
            // keeps only MaterialSelection.
            get => new DisplayNonDesignMaterial(this.ContainedProperties.EndMemberMaterial, this.FacilityAccessor);
            set => ContainedProperties.EndMemberMaterial = value.MaterialSelection;
        }

        #endregion Non-Browsing Helper Properties

        #region IRoofEndDetailData Members

        /// <summary>
        /// Reports zero plies when this detail type does not display leg-down settings.
        /// </summary>
        int IRoofEndDetailData.AdditionalLegDownEndVerticalPlies
        {
            get
            {
                if (!DisplayLegDownProps)
                {
                    return 0;
                }
                return (int)ContainedProperties.AdditionalLegDownEndVerticalPlies;
            }
        }

        bool IRoofEndDetailData.IsLegDown
        {
            get
            {
                return ContainedProperties.IsLegDown;
            }
        }

        /// <summary>
        /// Gated by DisplayLegDownLinkOffsetProp, so it is zero unless leg-down applies, the mode
        /// is edit, and the wrapped properties use the offset.
        /// </summary>
        float IRoofEndDetailData.LegDownAdditionalVerticalOffset
        {
            get
            {
                if (!DisplayLegDownLinkOffsetProp)
                {
                    return 0;
                }
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.LegDownLinkOffset);
            }
        }

        int IRoofEndDetailData.LegDownEndVerticalPlies
        {
            get
            {
                if (!DisplayLegDownProps)
                {
                    return 0;
                }
                return (int)ContainedProperties.LegDownEndVerticalPlies;
            }
        }

        float IRoofEndDetailData.LegDownBCAdjustment
        {
            get
            {
                if (!DisplayLegDownProps)
                {
                    return 0;
                }
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.LegDownBCAdjustment);
            }
        }

        /// <summary>
        /// Gated by IsLegDown on the wrapped properties rather than by a display flag, and uses the
        /// offset set through SetLegDownInfo.
        /// </summary>
        float IRoofEndDetailData.LegDownVerticalOffset
        {
            get
            {
                if (!ContainedProperties.IsLegDown)
                {
                    return 0;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(this.legDownEntityOffset);
            }
        }
        /// <summary>
        /// Any style other than None maps to BothSidesOfHalfTruss; None maps to FullTruss.
        /// </summary>
        LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType IRoofEndDetailData.AdditionalVerticalStyle
        {
            get
            {
                if (ContainedProperties.AdditionalVerticalStyle != AdditionalVerticalStyleType.None)
                {
                    return LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.BothSidesOfHalfTruss;
                }
                return LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.FullTruss;
            }
        }

        /// <summary>
        /// Not gated, so the overlap distance is always converted to suite units and reported.
        /// </summary>
        float IRoofEndDetailData.OverlapDistance
        {
            get
            {
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OverlapDistance);
            }
        }

        #endregion

        /// <summary>
        /// Always reads 0, and the setter discards the value.
        /// </summary>
        [Browsable(false)]
        public ushort CategoryHint
        {
            get => 0;
            set { ; }
        }
    };
}
