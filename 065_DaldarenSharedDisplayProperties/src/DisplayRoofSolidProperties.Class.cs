/*
 * Presents a working copy of a roof solid member's properties in a property grid. Each stored
 * value is turned into a picker or display object, and that object's setter writes the edit back
 * into the copy. The constructors take the copy first and then build a list of composite child
 * views: set-for-design if present, then additional products, custom bracing, ply-to-ply
 * lamination and open joist. Those child views take their visibility and read-only callbacks from
 * boolean members of this class. Many attributes name those boolean members by string, so what the
 * grid shows follows caller-set state such as InEditMode, IsInputGrid and AttachedPlaneType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.BuildingCode;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.Properties.OpenJoist;
using Daldaren.TrussEditorDataAccessFacade;
using Lormenix.Design;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Abstract base. A derived class must supply CategoryDataDisplayName and SchemedDisplayType,
    /// and may override virtual rules such as IsRooflineEntity, UseSchemeInput and the two end-cut
    /// read-only flags, all of which return false here.
    /// </summary>
    [Serializable]
    public abstract class DisplayRoofSolidProperties : CompositeDisplayProperties
    {
        /// <summary>
        /// Holds the result of CreateCopy on the source properties; every getter below reads this
        /// object and every setter writes it, rather than the object passed to the constructor.
        /// </summary>
        private RoofSolidProperties containedProperties;
        /// <summary>
        /// Design status results passed on to the advanced material selection view; the copy
        /// constructor shares this reference with the source instance.
        /// </summary>
        protected IDesignStatusResults results;
        private float topHeight;
        /// <summary>
        /// Shown read-only by DrawnLength; nothing in this class computes it, so the caller must
        /// assign ActualLength.
        /// </summary>
        private float actualLength;
        /// <summary>
        /// True when the view is hosted in an input grid. That hides the vertical end cuts, the
        /// lower bearing and the length override values, and shows the AllowLengthOverride flag
        /// instead.
        /// </summary>
        private bool isInputGrid;
        /// <summary>
        /// In edit mode the truss beam flag becomes read-only, the upper and intermediate bearings
        /// become browsable, and the lower bearing may be locked by IsLowerBearingReadOnly.
        /// </summary>
        private bool inEditMode;
        /// <summary>
        /// Set by the caller and read by name through the DynamicReadOnly attribute of
        /// DisplayLeftVerticalEndCut; it starts false.
        /// </summary>
        private bool isLeftVerticalEndCutReadOnly;
        private bool isRightVerticalEndCutReadOnly;
        /// <summary>
        /// Set by the caller; by default only Roof makes the overhang details visible, and Ceiling
        /// or any other value hides them.
        /// </summary>
        private PlaneType attachedPlaneType;
        private DisplaySetForDesignProperties setForDesignProperties;
        private DisplayPropertiesBase setForSolidDeflection;
        /// <summary>
        /// Scheme names offered by DisplaySchemes. It must be non-null before that getter runs,
        /// because the getter copies it with the List constructor, which throws on a null
        /// collection.
        /// </summary>
        private List<string> possibleSchemes;

        #region Constructors

        /// <summary>
        /// Leaves containedProperties null and adds no composite children. A derived class using
        /// this constructor must assign ContainedProperties before any member that reads it is
        /// used.
        /// </summary>
        protected DisplayRoofSolidProperties()
        {
        }

        /// <summary>
        /// The copy is taken before SetCompositeProperties because the child views are built over
        /// sub-objects of ContainedProperties. setForDesignProperties is still null here, so only
        /// the fixed children are added.
        /// </summary>
        protected DisplayRoofSolidProperties(RoofSolidProperties props, IDesignStatusResults results)
        {
            containedProperties = props.CreateCopy();
            this.results = results;
            SetCompositeProperties();
        }

        /// <summary>
        /// Copies the source's contained properties and its set-for-design view, but shares its
        /// results. The set-for-design copy is made before SetCompositeProperties, so that call can
        /// register it as a composite child.
        /// </summary>
        protected DisplayRoofSolidProperties(DisplayRoofSolidProperties dispProps)
        {
            containedProperties = dispProps.containedProperties.CreateCopy();
            results = dispProps.results;
            setForDesignProperties = dispProps.setForDesignProperties != null ? new DisplaySetForDesignProperties(dispProps.setForDesignProperties) : null;
            SetCompositeProperties();
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public abstract Strings.ID CategoryDataDisplayName { get; }

        [Browsable(false)]
        public abstract Type SchemedDisplayType { get; }

        [Browsable(false)]
        public RoofSolidProperties ContainedProperties
        {
            get { return containedProperties; }
            protected set { containedProperties = value; }
        }
        
        [Browsable(false)]
        public float TopHeight
        {
            get { return topHeight; }
            set { topHeight = value; }
        }

        [Browsable(false)]
        public float ActualLength
        {
            get { return actualLength; }
            set { actualLength = value; }
        }

        [Browsable(false)]
        public bool IsInputGrid
        {
            get { return isInputGrid; }
            set { isInputGrid = value; }
        }

        /// <summary>
        /// Shown only inside the input grid, while LengthOverridePropsBrowsable shows the override
        /// value only outside it. The flag and the value it unlocks are therefore edited in
        /// different views.
        /// </summary>
        [Browsable(false)]
        public virtual bool AllowLengthOverrideVisible
        {
            get { return (IsInputGrid); }
        }

        [Browsable(false)]
        public bool InEditMode
        {
            get { return inEditMode; }
            set { inEditMode = value; }
        }

        [Browsable(false)]
        public virtual bool IsLeftEndCutReadOnly
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool IsRightEndCutReadOnly
        {
            get { return false; }
        }

        [Browsable(false)]
        public bool IsLeftVerticalEndCutReadOnly
        {
            get { return isLeftVerticalEndCutReadOnly; }
            set { isLeftVerticalEndCutReadOnly = value; }
        }

        [Browsable(false)]
        public bool IsRightVerticalEndCutReadOnly
        {
            get { return isRightVerticalEndCutReadOnly; }
            set { isRightVerticalEndCutReadOnly = value; }
        }

        /// <summary>
        /// Example: IsInputGrid false with ViewedAsProperties true gives true. Either an input grid
        /// or a non-properties view hides both vertical end cuts.
        /// </summary>
        [Browsable(false)]
        public virtual bool VerticalEndCutsBrowsable
        {
            get { return (!IsInputGrid && ViewedAsProperties); }
        }

        [Browsable(false)]
        public virtual bool IsLowerBearingReadOnly
        {
            // Locks the lower bearing only in edit mode, and only when the stored bearing is
            // neither BeveledPlate nor Connector. For example, in edit mode with BirdsMouth stored
            // it is read-only; with BeveledPlate stored it stays editable and DisplayLowerBearing
            // narrows the choices. Outside edit mode it is never locked.
            get
            {
                return (InEditMode && ContainedProperties.LowerBearingDetail != RoofSolidProperties.LowerBearing.BeveledPlate
                    && ContainedProperties.LowerBearingDetail != RoofSolidProperties.LowerBearing.Connector);
            }
        }

        [Browsable(false)]
        public PlaneType AttachedPlaneType
        {
            get { return attachedPlaneType; }
            set { attachedPlaneType = value; }
        }

        [Browsable(false)]
        public bool IsPlaneTypeRoof
        {
            get { return (AttachedPlaneType == PlaneType.Roof); }
        }

        [Browsable(false)]
        public bool IsPlaneTypeCeiling
        {
            get { return (AttachedPlaneType == PlaneType.Ceiling); }
        }

        [Browsable(false)]
        public virtual bool IsOverhangDetailsVisible
        {
            get { return IsPlaneTypeRoof; }
        }

        [Browsable(false)]
        public bool IsLowerOverhangDetailEnabled
        {
            get { return ContainedProperties.LowerOverhangDetailEnabled; }
        }

        /// <summary>
        /// Hidden when the lower bearing is Flush, even on a roof plane.
        /// IsLowerOverhangDetailEnabled separately decides whether a shown value can be edited.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLowerOverhangDetailVisible
        {
            get { return (IsOverhangDetailsVisible && ContainedProperties.LowerBearingDetail != RoofSolidProperties.LowerBearing.Flush); }
        }

        [Browsable(false)]
        public bool IsUpperOverhangDetailEnabled
        {
            get { return ContainedProperties.UpperOverhangDetailEnabled; }
        }

        /// <summary>
        /// Same rule as the lower overhang, keyed on the upper bearing: a Flush upper bearing hides
        /// the upper overhang detail.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsUpperOverhangDetailVisible
        {
            get { return (IsOverhangDetailsVisible && ContainedProperties.UpperBearingDetail != RoofSolidProperties.UpperBearing.Flush); }
        }

        /// <summary>
        /// True only outside the input grid and only once AllowLengthOverride is on. It gates both
        /// LengthOverride and DrawnLength.
        /// </summary>
        [Browsable(false)]
        public virtual bool LengthOverridePropsBrowsable
        {
            get { return (!IsInputGrid && ContainedProperties.AllowLengthOverride); }
        }

        [Browsable(false)]
        public virtual bool IsUpperBearingBrowsable
        {
            get { return (InEditMode && (!IsRooflineEntity)); }
        }

        [Browsable(false)]
        public virtual bool TraceMode
        {
            get { return SecurityChecker.IsSystemTrace; }
        }

        [Browsable(false)]
        public virtual bool IsIntermediateBearingBrowsable
        {
            get { return (InEditMode && (!IsRooflineEntity)); }
        }

        /// <summary>
        /// Example: an input grid always hides it. Otherwise a roofline entity shows it only when
        /// ViewedAsProperties is false, and any other entity always shows it.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLowerBearingBrowsable
        {
            get { return (!IsInputGrid && (!IsRooflineEntity || !ViewedAsProperties)); }
        }

        [Browsable(false)]
        public virtual bool IsJustificationBrowseable
        {
            get { return !IsRooflineEntity; }
        }

        [Browsable(false)]
        public virtual bool IsRooflineEntity
        {
            get { return false; }
        }

        /// <summary>
        /// Open joists hide both end cut selectors. A derived class can override each side
        /// separately.
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowLeftEndCut
        {
            get { return !ContainedProperties.OpenJoistProperties.IsOpenJoist; }
        }

        [Browsable(false)]
        public virtual bool ShowRightEndCut
        {
            get { return !ContainedProperties.OpenJoistProperties.IsOpenJoist; }
        }

        /// <summary>
        /// Shows the ply picker when the advanced material selector is hidden, or when the program
        /// setting for individual material properties is on.
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowPly
        {
            get { return !DisplayAdvancedMaterialIsBrowsable || ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties; }
        }

        /// <summary>
        /// Needs a non-generic material whose analysis info applies. For Asia-Pacific members it
        /// also needs the member to be a truss beam.
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowAnalysisMaterial
        {
            get { return !ContainedProperties.IsGenericMaterial && ContainedProperties.IsMemberAnalysisInfoApplicable && (!ContainedProperties.IsAsiaPacific || ContainedProperties.IsTrussBeam); }
        }

        /// <summary>
        /// Reduces to: Asia-Pacific and not a truss beam, or advanced selector shown with
        /// individual material properties on, or open joist. For example, a non-Asia-Pacific member
        /// with the advanced selector shown but that setting off hides the simple picker, unless it
        /// is an open joist.
        /// </summary>
        [Browsable(false)]
        public virtual bool DisplaySimpleMaterialIsBrowsable
        {
            get { return !((!ContainedProperties.IsAsiaPacific || ContainedProperties.IsTrussBeam) && (!DisplayAdvancedMaterialIsBrowsable || !ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties)) || ContainedProperties.OpenJoistProperties.IsOpenJoist; }
        }

        /// <summary>
        /// Depends on ShowAnalysisMaterial, so the advanced selector and the analysis material view
        /// are never browsable together. Generic materials and open joists also hide it.
        /// </summary>
        [Browsable(false)]
        public virtual bool DisplayAdvancedMaterialIsBrowsable
        {
            get { return !ContainedProperties.IsGenericMaterial && !ShowAnalysisMaterial && !ContainedProperties.OpenJoistProperties.IsOpenJoist; }
        }

        [Browsable(false)]
        public DisplaySetForDesignProperties SetForDesignProperties
        {
            get { return setForDesignProperties; }
            // Goes through SetCompositeProperties, so the previous set-for-design view leaves the
            // composite list and the new one is appended. Assigning null only removes the old
            // view.
            set { setForDesignProperties = SetCompositeProperties(setForDesignProperties, value); }
        }

        [Browsable(false)]
        public DisplayPropertiesBase SetForSolidDeflection
        {
            get { return setForSolidDeflection; }
            // Same replacement as SetForDesignProperties. This setter is the only place the
            // solid-deflection view enters the composite list.
            set { setForSolidDeflection = SetCompositeProperties(setForSolidDeflection, value); }
        }

        [Browsable(false)]
        protected virtual bool UseSchemeInput
        {
            get { return false; }
        }

        [Browsable(false)]
        public List<string> PossibleSchemes
        {
            get { return possibleSchemes; }
            set { possibleSchemes = value; }
        }

        /// <summary>
        /// Named by string in the DynamicBrowsable attribute of DisplaySchemes and referenced
        /// nowhere else here, so renaming it must be matched in that attribute.
        /// </summary>
        private bool ShouldDisplaySchemeInput
        {
            get { return ViewedAsProperties && UseSchemeInput; }
        }

        [Browsable(false)]
        public bool IsBoiseMaterial
        {
            // This is false if there is no material, inventory material or manufacturer. Its callers
            // reach it only after the IsIJoist test in DesignPlyToPlyConnectionsIsVisible.
            get { return ContainedProperties.Material?.SelectedInventoryMaterial?.Manufacturer?.ID == MaterialManufacturers.BoiseID; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps at most one child view per DisplayPropertyTypeName. Every entry whose type name
        /// equals the current view's is removed before the new view is appended. The new view is
        /// returned so the caller can store it in its backing field.
        /// </summary>
        protected T SetCompositeProperties<T>(T currentDisplayProperties, T newDisplayProperties)
            where T : IDisplayProperties
        {
            if (currentDisplayProperties != null)
            {
                // The matches are collected into a list first because Where is evaluated lazily.
                // Removing directly would change CompositeProperties while its own query is still
                // being enumerated.
                var toRemove = new List<IDisplayProperties>(CompositeProperties.Where(properties =>
                    properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName));
                foreach (IDisplayProperties p in toRemove)
                {
                    CompositeProperties.Remove(p);
                }
            }
            if (newDisplayProperties != null)
            {
                CompositeProperties.Add(newDisplayProperties);
            }
            return newDisplayProperties;
        }

        /// <summary>
        /// Builds the child views in a fixed order: set-for-design if present, additional products,
        /// custom bracing, ply-to-ply lamination, then open joist. It reads ContainedProperties, so
        /// it must run after that is assigned.
        /// </summary>
        protected void SetCompositeProperties()
        {
            if (SetForDesignProperties != null)
            {
                // Passing the same view as both old and new removes any entry already registered
                // under its type name and appends it once. This keeps the copy constructor from
                // leaving two set-for-design children.
                SetCompositeProperties(SetForDesignProperties, SetForDesignProperties);
            }

            // Writes the updated product selections into the working copy before raising
            // PropertyValueChanged, so any subscriber sees the stored value. With no subscriber,
            // only the store happens.
            DisplayAdditionalProducts.ProductSpecificationsModifiedHandler updateHandler = delegate(ProductSpecificationCollection updatedProductSelections)
            {
                ContainedProperties.AdditionalProducts = updatedProductSelections;

                if (PropertyValueChanged != null)
                    PropertyValueChanged(this);
            };

            var memberProdConnDispProps = new DisplayAdditionalProducts(ContainedProperties.AdditionalProducts, updateHandler);
            CompositeProperties.Add(memberProdConnDispProps);

            CompositeProperties.Add(GetDisplayCustomMemberBracingPropertiesComposite());
            //Display Ply To Ply Lamination Specific Properties
            CompositeProperties.Add(GetRoofSolidPlyToPlyLaminationPropertiesComposite());
            CompositeProperties.Add(GetDisplayOpenJoistPropertiesComposite());
        }

        /// <summary>
        /// Builds an include filter over a list holding one manufacturer ID. It is rebuilt on every
        /// call, so each material view gets its own filter instance.
        /// </summary>
        private MaterialManufacturerSelectionFilter GetStandardJoistMaterialFilter()
        {
            var manChoices = new List<Guid>
                {
                    MaterialManufacturers.BarretteID
                };
            return new MaterialManufacturerSelectionFilter(manChoices, MaterialSelectionFilterBase.MaterialFilterOption.Include);
        }
        #endregion

        /// <summary>
        /// Shown only when the view is a properties view and the derived class opts in through
        /// UseSchemeInput.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_SCHEME),
        DynamicBrowsable("ShouldDisplaySchemeInput"),
        SortHint(0),
        LocDescription(Strings.ID.STRING_DESCRIPTION_SCHEME),
        CategorySortHint(Strings.ID.STRING_CATEGORY_SCHEME, 0),
        RefreshProperties(RefreshProperties.All)]
        public StringPicker DisplaySchemes
        {
            get
            {
                // Works on a copy so that inserting the current scheme does not alter
                // PossibleSchemes. Example: PossibleSchemes {"A","B"} with SchemeUsed "C" yields
                // {"C","A","B"} with "C" selected; with SchemeUsed "B" the list stays {"A","B"}.
                List<string> allSchemes = new List<string>(possibleSchemes);
                if (!allSchemes.Contains(containedProperties.SchemeUsed))
                {
                    allSchemes.Insert(0, containedProperties.SchemeUsed);
                }

                return new StringPicker(allSchemes, containedProperties.SchemeUsed);
            }
            set
            {
                // Stores whatever the picker holds; a value that is not a string becomes null
                // through the as cast.
                containedProperties.SchemeUsed = value.CurrentData as string;
            }
        }

        /// <summary>
        /// Read-only while InEditMode is true. Whether it is browsable follows the named
        /// configuration setting.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_ISTRUSSBEAM),
        DynamicBrowsableConfig(LormeNix.Settings.Configuration.UI_FEATURE_LUMBER_OR_BEAMS_METAL_CONN_AVAILABLE),
        LocDescription(Strings.ID.STRING_MEMBER_BY_PLY_PROPERTIES_T_B_DESCRIPTION),
        SortHint(100),
        DynamicReadOnly("InEditMode"),
        DynamicCategorySortHint("CategoryDataDisplayName", 1),
        RefreshProperties(RefreshProperties.Repaint)]
        public YesNo DisplayTrussBeam
        {
            get { return new YesNo(containedProperties.IsTrussBeam); }
            // Remembers one material per truss-beam state, so toggling back restores it. Example:
            // with IsTrussBeam true and material M1, choosing No saves M1 in the truss-beam slot;
            // if no non-truss-beam material was saved yet, M1 stays. Choosing Yes later saves the
            // current material in the non-truss-beam slot and restores M1.
            set
            {
                if (containedProperties.IsTrussBeam)
                {
                    // The save must come before IsTrussBeam changes, because the old flag decides
                    // which slot receives the outgoing material.
                    savedTrussBeamMaterial = containedProperties.Material;
                }
                else
                {
                    savedNonTrussBeamMaterial = containedProperties.Material;
                }

                containedProperties.IsTrussBeam = value.Value;

                // The slots are static, so a material saved while editing one member can be
                // restored onto another member of any derived type.
                DesignMaterialSelection savedMaterial = (ContainedProperties.IsTrussBeam) ? savedTrussBeamMaterial : savedNonTrussBeamMaterial;
                if (savedMaterial != null)
                {
                    ContainedProperties.Material = savedMaterial;
                }
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_ADVANCED_MATERIALS),
        DynamicBrowsable("DisplayAdvancedMaterialIsBrowsable"),
        LocDescription(Strings.ID.STRING_DESCRIPTION_ADVANCED_MATERIALS),
        SortHint(110),
        DynamicCategorySortHint("CategoryDataDisplayName", 1),
        RefreshProperties(RefreshProperties.Repaint)]
        public DisplayDesignMaterialSelection DisplayAdvancedMaterial
        {
            get
            {
                MaterialSelectionStyle styleContainer;
                DisplayDesignMaterialSelection.FormType type;

                // Edit mode and roofline entities open the selection in an edit dialog with the
                // runtime style. Every other case uses a configure dialog with the default style.
                if (InEditMode || IsRooflineEntity)
                {
                    type = DisplayDesignMaterialSelection.FormType.EditInDialog;
                    styleContainer = new MaterialSelectionStyle(MaterialSelectionStyle.FormStyle.Runtime);
                }
                else
                {
                    type = DisplayDesignMaterialSelection.FormType.ConfigureDialog;
                    styleContainer = new MaterialSelectionStyle();
                }

                MaterialSelectionFilterBase filter;
                // The filter is chosen only by the open-joist flag. DisplaySimpleMaterial makes
                // the same choice, so both pickers receive the same kind of filter for a given
                // member.
                if (!ContainedProperties.OpenJoistProperties.IsOpenJoist)
                {
                    filter = OpenJoistHelper.GetOpenJoistMaterialFitler();
                }
                else
                {
                    filter = GetStandardJoistMaterialFilter();
                }

                return new DisplayDesignMaterialSelection(containedProperties.Material, results, type, styleContainer, FacilityAccessor, filter);
            }
            set
            {
                // The material is assigned before the bracing update, because
                // UpdateBracingSelectionForMaterial is handed the new material's instance
                // material.
                containedProperties.Material = DesignMaterialSelection.Intern(value.ContainedSelection.ApplicationCategory, value.ContainedSelection);
                CustomMemberBracingUtilities.UpdateBracingSelectionForMaterial(ContainedProperties.Material.SelectedInstanceMaterial, ContainedProperties.CustomMemberBracingProperties);
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_MATERIALS),
        DynamicBrowsable("DisplaySimpleMaterialIsBrowsable"),
        LocDescription(Strings.ID.STRING_MEMBER_PROPERTIES_MATERIAL_DESCRIPTION),
        SortHint(120),
        DynamicCategorySortHint("CategoryDataDisplayName", 1),
        RefreshProperties(RefreshProperties.Repaint)]
        public MaterialPicker DisplaySimpleMaterial
        {
            get
            {
                MaterialSelectionFilterBase filter;
                if (!ContainedProperties.OpenJoistProperties.IsOpenJoist)
                {
                    filter = OpenJoistHelper.GetOpenJoistMaterialFitler();
                }
                else
                {
                    filter = GetStandardJoistMaterialFilter();
                }
                return new MaterialPicker(containedProperties.Material, FacilityAccessor, filter);
            }
            set
            {
                containedProperties.Material = value.DesignMaterialSelection;
                CustomMemberBracingUtilities.UpdateBracingSelectionForMaterial(ContainedProperties.Material.SelectedInstanceMaterial, ContainedProperties.CustomMemberBracingProperties);
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_MATERIALS),
        DynamicBrowsable("ShowAnalysisMaterial"),
        LocDescription(Strings.ID.STRING_MEMBER_PROPERTIES_MATERIAL_DESCRIPTION),
        SortHint(130),
        DynamicCategorySortHint("CategoryDataDisplayName", 1),
        RefreshProperties(RefreshProperties.Repaint)]
        public DisplayAnalysisMaterialSelection DisplayAnalysisMaterial
        {
            get
            {
                // Built fresh from the current analysis info and material on every read. Edits
                // come back through the setter as a new view object.
                return new DisplayAnalysisMaterialSelection(UnitsFactory.DefaultInstance, ContainedProperties.AnalysisInfo,
                                                            ContainedProperties.Material, FacilityAccessor);
            }
            set
            {
                // When the edited selection is not a DesignMaterialSelection, the as cast passes
                // null to NewInstance. The analysis info is reassigned from the edited view on the
                // next line.
                ContainedProperties.Material = DesignMaterialSelection.NewInstance(value.MaterialSelection.ApplicationCategory,
                                                                                    value.MaterialSelection as DesignMaterialSelection);
                ContainedProperties.AnalysisInfo = MaterialAnalysisInfo.New(value.AnalysisInfo);
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_PLY),
        DynamicBrowsable("ShowPly"),
        LocDescription(Strings.ID.STRING_DESCRIPTION_PLY),
        SortHint(150),
        DynamicCategorySortHint("CategoryDataDisplayName", 1),
        RefreshProperties(RefreshProperties.Repaint)]
        public PlyPicker DisplayPly
        {
            get
            {
                return new PlyPicker(containedProperties.Material);
            }
            set
            {
                containedProperties.Material = value.DesignMaterialSelection;
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_HORIZONTALJUSTIFICATION),
        DynamicBrowsable("IsJustificationBrowseable"),
        DefaultValue(InputDirection.Positive),
        LocDescription(Strings.ID.STRING_DESCRIPTION_HORIZONTALJUSTIFICATION),
        SortHint(300),
        DynamicCategorySortHint("CategoryDataDisplayName", 1)]
        public TrussEdgeJustification DisplayHorizontalJustification
        {
            // The stored justification is passed as its integer value, and the setter stores the
            // picker's Value back unchanged.
            get { return new TrussEdgeJustification((int)containedProperties.HorizontalJustification); }
            set { containedProperties.HorizontalJustification = value.Value; }
        }

        #region General - Top 

        /// <summary>
        /// Getter only, so the grid shows the upper bearing with no setter here to change it. It is
        /// browsable only in edit mode and never for roofline entities.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_UPPER),
        DynamicBrowsable("IsUpperBearingBrowsable"),
        LocDescription(Strings.ID.STRING_RIDGE_PROPERTIES_O_UPPER_BEARING),
        CategorySortHint(Strings.ID.STRING_CATEGORY_ATTRIBUTES, 2),
        MergableProperty(true),
        SortHint(1)]
        public EnumPicker DisplayUpperBearing
        {
            get
            {
                return new EnumPicker(containedProperties.UpperBearingDetail);
            }
        }

        /// <summary>
        /// Same arrangement as the upper bearing: display only, visible only in edit mode for
        /// non-roofline entities.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_INTERMEDIATEBEARING),
        DynamicBrowsable("IsIntermediateBearingBrowsable"),
        LocDescription(Strings.ID.STRING_RIDGE_PROPERTIES_O_INTERMEDIATE_BEARING),
        CategorySortHint(Strings.ID.STRING_CATEGORY_ATTRIBUTES, 2),
        MergableProperty(true),
        SortHint(2)]
        public EnumPicker DisplayIntermediateBearing
        {
            get
            {
                return new EnumPicker(containedProperties.IntermediateBearingDetail);
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_LOWER),
        DynamicReadOnly("IsLowerBearingReadOnly"),
        DynamicBrowsable("IsLowerBearingBrowsable"),
        LocDescription(Strings.ID.STRING_DESCRIPTION_LOWERBEARING),
        CategorySortHint(Strings.ID.STRING_CATEGORY_ATTRIBUTES, 2),
        MergableProperty(true),
        SortHint(3)]
        public EnumPicker DisplayLowerBearing
        {
            get
            {
                EnumPicker picker = new EnumPicker(containedProperties.LowerBearingDetail);

                // The list is narrowed only when the bearing is editable. A locked picker keeps
                // the full list, so a stored Connector or other value still displays.
                if (!IsLowerBearingReadOnly)
                {
                    // Walks backwards so RemoveAt does not shift the indexes still to be visited.
                    // Example: with four entries, removing index 3 leaves indexes 0 to 2 where
                    // they were for the next steps.
                    for (int i = picker.Contents.Count - 1; i >= 0; i--)
                    {
                        bool remove = true;

                        RoofSolidProperties.LowerBearing lowerBearing = (RoofSolidProperties.LowerBearing)picker.Contents[i].data;
                        switch (lowerBearing)
                        {
                            // Only BirdsMouth (the normal seat cut) and BeveledPlate are offered. Every other bearing is
                            // removed.
                            case RoofSolidProperties.LowerBearing.BirdsMouth:
                            case RoofSolidProperties.LowerBearing.BeveledPlate:
                                remove = false;
                                break;
                        }

                        if (remove)
                        {
                            picker.RemoveAt(i);
                        }
                    }

                    // If the stored bearing was one of the removed ones, CurrentIndex is -1.
                    // Select the first remaining item instead, which makes the picker show BirdsMouth
                    // or BeveledPlate even though the stored value is unchanged until set.
                    if (picker.CurrentIndex == -1)
                    {
                        picker.CurrentIndex = 0;
                    }
                }

                return picker;
            }
            set
            {
                // CurrentData is cast straight back to the enum, so the picker must hold
                // LowerBearing values.
                containedProperties.LowerBearingDetail = (RoofSolidProperties.LowerBearing)value.CurrentData;
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_UPPER),
        CategorySortHint(Strings.ID.STRING_CATEGORY_END_CUTS, 11),
        DynamicReadOnly("IsRightEndCutReadOnly"),
        DynamicBrowsable("ShowRightEndCut"),
        LocDescription(Strings.ID.STRING_MEMBER_BY_PLY_PROPERTIES_O_RIGHT_END_CUT),
        SortHint(1)]
        public RightEndCutDisplay DisplayRightEndCut
        {
            get
            {
                // The right end cut view also receives the left end cut, a fixed 0, and a flag
                // that is true when the selected instance material is not an IShapeMaterial.
                // LeftEndCutDisplay gets the same inputs with the two cuts swapped and no 0.
                return new RightEndCutDisplay((int)containedProperties.RightEndCut, (int)containedProperties.LeftEndCut, 0,
                                              !(containedProperties.Material.SelectedInstanceMaterial is IShapeMaterial));
            }
            // Selected is cast straight to EndCut, so the view's selection numbering must match
            // the enum values that the getter passed in as ints.
            set { containedProperties.RightEndCut = (RoofSolidProperties.EndCut)value.Selected; }
        }

        /// <summary>
        /// Read-only follows the caller-set IsRightVerticalEndCutReadOnly. It is browsable only
        /// outside the input grid and in a properties view.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_RIGHTVERTICALENDCUT),
        CategorySortHint(Strings.ID.STRING_CATEGORY_END_CUTS, 11),
        DynamicReadOnly("IsRightVerticalEndCutReadOnly"),
        DynamicBrowsable("VerticalEndCutsBrowsable"),
        LocDescription(Strings.ID.STRING_MEMBER_BY_PLY_PROPERTIES_O_RIGHT_VERTICAL_END_CUT),
        SortHint(2)]
        public TrussEndCutControl DisplayRightVerticalEndCut
        {
            get
            {
                return new TrussEndCutControl((int)ContainedProperties.RightVerticalEndCut);
            }
            set
            {
                // Converts the control's current edge enum value back to VerticalEndCut. The
                // getter builds the control from the stored cut as an int, so both sides must
                // share the enum's numbering.
                ContainedProperties.RightVerticalEndCut = (RoofSolidProperties.VerticalEndCut)value.CurrentEdge.EnumValue;
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_LOWER),
        CategorySortHint(Strings.ID.STRING_CATEGORY_END_CUTS, 11),
        DynamicReadOnly("IsLeftEndCutReadOnly"),
        DynamicBrowsable("ShowLeftEndCut"),
        LocDescription(Strings.ID.STRING_MEMBER_BY_PLY_PROPERTIES_O_LEFT_END_CUT),
        SortHint(3)]
        public LeftEndCutDisplay DisplayLeftEndCut
        {
            get
            {
                return new LeftEndCutDisplay((int)containedProperties.LeftEndCut, (int)containedProperties.RightEndCut,
                                             !(containedProperties.Material.SelectedInstanceMaterial is IShapeMaterial));
            }
            set { containedProperties.LeftEndCut = (RoofSolidProperties.EndCut)value.Selected; }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_LEFTVERTICALENDCUT),
        CategorySortHint(Strings.ID.STRING_CATEGORY_END_CUTS, 11),
        DynamicReadOnly("IsLeftVerticalEndCutReadOnly"),
        DynamicBrowsable("VerticalEndCutsBrowsable"),
        LocDescription(Strings.ID.STRING_MEMBER_BY_PLY_PROPERTIES_O_RIGHT_VERTICAL_END_CUT),
        SortHint(4)]
        public TrussEndCutControl DisplayLeftVerticalEndCut
        {
            get
            {
                return new TrussEndCutControl((int)ContainedProperties.LeftVerticalEndCut);
            }
            set
            {
                ContainedProperties.LeftVerticalEndCut = (RoofSolidProperties.VerticalEndCut)value.CurrentEdge.EnumValue;
            }
        }
        #endregion

        #region General - Bottom - Overhangs

        /// <summary>
        /// DynamicReadOnly names the property with a leading "!", so the value is read-only when
        /// IsUpperOverhangDetailEnabled is false. It is shown only on roof planes whose upper
        /// bearing is not Flush.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_UPPER),
        DynamicReadOnly("!IsUpperOverhangDetailEnabled"),
        DynamicBrowsable("IsUpperOverhangDetailVisible"),
        LocDescription(Strings.ID.STRING_TOPCHORDPROFILE_COMBO_TT_UPPER),
        CategorySortHint(Strings.ID.STRING_ROOF_PROPERTIES_OVERHANGS, 3),
        SortHint(1)]
        public virtual UpperOverhangDisplay DisplayUpperOverhangDetail
        {
            get
            {
                return new UpperOverhangDisplay((int)containedProperties.UpperOverhangDetail, false, containedProperties.UpperOverhangDetail);
            }
            set
            {
                // Selected is cast straight to UpperOverhang, so the view's numbering must match
                // the enum values that the getter passed in.
                containedProperties.UpperOverhangDetail = (RoofSolidProperties.UpperOverhang)value.Selected;
            }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_LOWER),
        DynamicReadOnly("!IsLowerOverhangDetailEnabled"),
        DynamicBrowsable("IsLowerOverhangDetailVisible"),
        LocDescription(Strings.ID.STRING_TOPCHORDPROFILE_COMBO_TT_LOWER),
        CategorySortHint(Strings.ID.STRING_ROOF_PROPERTIES_OVERHANGS, 3),
        SortHint(2)]
        public virtual LowerOverhangDisplay DisplayLowerOverhangDetail
        {
            get
            {
                return new LowerOverhangDisplay((int)containedProperties.LowerOverhangDetail, false, containedProperties.LowerOverhangDetail);
            }
            set
            {
                // Same cast rule as the upper overhang, against LowerOverhang.
                containedProperties.LowerOverhangDetail = (RoofSolidProperties.LowerOverhang)value.Selected;
            }
        }

        #endregion
        #region Advanced section

        /// <summary>
        /// Appears only in the input grid, while the value it unlocks appears only outside it.
        /// Setting it changes LengthOverridePropsBrowsable for the property view.
        /// </summary>
        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_ALLOW_LENGTH_OVERRIDE),
            DynamicBrowsable("AllowLengthOverrideVisible"),
            SortHint(10),
            CategorySortHint(Strings.ID.STRING_ADVANCED_PROPERTIES, 1000)]
        public YesNo AllowLengthOverride
        {
            get { return new YesNo(containedProperties.AllowLengthOverride); }
            set { ContainedProperties.AllowLengthOverride = value.Value; }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_LENGTH_OVERRIDE),
            DynamicBrowsable("LengthOverridePropsBrowsable"),
            SortHint(20),
            CategorySortHint(Strings.ID.STRING_ADVANCED_PROPERTIES, 1000)]
        public Distance LengthOverride
        {
            // Wraps the stored override in a Distance; the setter stores the edited Value back
            // into the working copy.
            get { return new Distance(containedProperties.LengthOverride); }
            set { ContainedProperties.LengthOverride = value.Value; }
        }

        [LocDisplayName(Strings.ID.STRING_DISPLAYNAME_DRAWN_RIDGE_LENGTH),
        DynamicBrowsable("LengthOverridePropsBrowsable"),
        SortHint(30),
        CategorySortHint(Strings.ID.STRING_ADVANCED_PROPERTIES, 1000)]
        public Distance DrawnLength
        {
            // Read-only: it has no setter, and its value comes from ActualLength, which the caller
            // sets.
            get { return new Distance(ActualLength); }
        }

        #endregion

        public override PropertiesBase GetBaseProperties()
        {
            // Returns the working copy, so the caller receives every edit made through this view.
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return this.DisplayPropertyTypeName; }
        }

        #region Custom Code

        /// <summary>
        /// Static, so one saved truss-beam material and one saved non-truss-beam material are
        /// shared by all instances. DisplayTrussBeam is the only code here that reads or writes
        /// them.
        /// </summary>
        [NonSerialized]
        private static DesignMaterialSelection savedTrussBeamMaterial = null;
        [NonSerialized]
        private static DesignMaterialSelection savedNonTrussBeamMaterial = null;

        #endregion

        #region Custom Member Bracing
        /// <summary>
        /// Wires each visibility and read-only query of the bracing view to a method below. The
        /// answers then come from this object's current material and bracing settings whenever the
        /// view invokes them.
        /// </summary>
        DisplayCustomMemberBracingProperties GetDisplayCustomMemberBracingPropertiesComposite()
        {
            DisplayCustomMemberBracingProperties displayCustomMemberBracingProperties;
            displayCustomMemberBracingProperties = new DisplayCustomMemberBracingProperties(ContainedProperties.CustomMemberBracingProperties);
            displayCustomMemberBracingProperties.UseCustomBracingDynamicBrowsable += new DisplayCustomMemberBracingProperties.DynamicStateHandler(UseCustomBracingVisible);
            displayCustomMemberBracingProperties.TopBracingReadOnly += new DisplayCustomMemberBracingProperties.DynamicStateHandler(TopBracingReadOnly);
            displayCustomMemberBracingProperties.BottomBracingReadOnly += new DisplayCustomMemberBracingProperties.DynamicStateHandler(BottomBracingReadOnly);

            displayCustomMemberBracingProperties.TopBracingDynamicBrowsable += new DisplayCustomMemberBracingProperties.DynamicStateHandler(TopBracingVisible);
            displayCustomMemberBracingProperties.BottomBracingDynamicBrowsable += new DisplayCustomMemberBracingProperties.DynamicStateHandler(BottomBracingVisible);

            displayCustomMemberBracingProperties.TopBracingLengthDynamicBrowsable += new DisplayCustomMemberBracingProperties.DynamicStateHandler(TopBracingLengthVisible);
            displayCustomMemberBracingProperties.BottomBracingLengthDynamicBrowsable += new DisplayCustomMemberBracingProperties.DynamicStateHandler(BottomBracingLengthVisible);

            displayCustomMemberBracingProperties.CategorySortHint = (ushort)MemberCategoryOrders.DisplayCustomMemberBracingProperties;
            displayCustomMemberBracingProperties.BaseSortHint = (ushort)MemberSortHintValues.DisplayCustomMemberBracingProperties;
            return displayCustomMemberBracingProperties;
        }

        /// <summary>
        /// Custom bracing is offered for any material that is not generic. With no material,
        /// IsGeneric is false, so it is offered.
        /// </summary>
        public virtual bool UseCustomBracingVisible()
        {
            return !IsGeneric;
        }
        public bool TopBracingVisible()
        {
            return ShowBracingProps;
        }
        public bool BottomBracingVisible()
        {
            return ShowBracingProps;
        }
        /// <summary>
        /// Both are false when there is no material, so a member without one is treated as neither
        /// generic nor an I-joist.
        /// </summary>
        bool IsGeneric => ContainedProperties.Material != null && MaterialManufacturers.IsGeneric(ContainedProperties.Material.SelectedInventoryMaterial.Manufacturer);
        bool IsIJoist => ContainedProperties.Material != null && ContainedProperties.Material.SelectedInstanceMaterial is IJoistEWP;

        /// <summary>
        /// Example: a non-generic material with UseCustomBracing off hides the top and bottom
        /// bracing and their lengths. Turning it on shows both selections, and each length appears
        /// only when its own selection is Custom.
        /// </summary>
        bool ShowBracingProps
        {
            get
            {
                return UseCustomBracingVisible() && ContainedProperties.CustomMemberBracingProperties.UseCustomBracing;
            }
        }
        /// <summary>
        /// An I-joist material locks both bracing selections but does not hide them; visibility is
        /// decided separately by ShowBracingProps.
        /// </summary>
        public bool TopBracingReadOnly()
        {
            return IsIJoist;
        }
        public bool BottomBracingReadOnly()
        {
            return IsIJoist;
        }
        public bool TopBracingLengthVisible()
        {
            return ShowBracingProps && ContainedProperties.CustomMemberBracingProperties.TopBracingSelection == CustomBracingOptions.Custom;
        }
        public bool BottomBracingLengthVisible()
        {
            return ShowBracingProps && ContainedProperties.CustomMemberBracingProperties.BottomBracingSelection == CustomBracingOptions.Custom;
        }
        #endregion

        #region Ply To Ply Lamination

        /// <summary>
        /// DesignPlyToPlyConnectionsIsVisible is attached to two events, so the design-connections
        /// flag and the unique property are shown or hidden together.
        /// </summary>
        DisplayPlyToPlyLaminationProperties GetRoofSolidPlyToPlyLaminationPropertiesComposite()
        {
            DisplayPlyToPlyLaminationProperties displayPlyToPlyLaminationProperties;
            displayPlyToPlyLaminationProperties = new DisplayPlyToPlyLaminationProperties(ContainedProperties.RoofSolidPlyToPlyLaminationProperties);

            displayPlyToPlyLaminationProperties.DesignPlyToPlyConnectionsIsVisible += new DisplayPlyToPlyLaminationProperties.DynamicBrowsableHandler(DesignPlyToPlyConnectionsIsVisible);
            displayPlyToPlyLaminationProperties.PlyToPlyConnectorsListIsVisible += new DisplayPlyToPlyLaminationProperties.DynamicBrowsableHandler(PlyToPlyConnectorsListIsVisible);
            displayPlyToPlyLaminationProperties.PlyToPlyFastenerIsVisible += new DisplayPlyToPlyLaminationProperties.DynamicBrowsableHandler(PlyToPlyFastenerIsVisible);
            displayPlyToPlyLaminationProperties.UniquePropertyIsVisible += new DisplayPlyToPlyLaminationProperties.DynamicBrowsableHandler(DesignPlyToPlyConnectionsIsVisible);
            
            displayPlyToPlyLaminationProperties.CategorySortHint = (ushort)MemberCategoryOrders.RoofSolidPlyToPlyLaminationProperties;
            displayPlyToPlyLaminationProperties.DisplayNameIndent = 0;
            return displayPlyToPlyLaminationProperties;
        }

        /// <summary>
        /// Example: an I-joist hides the ply-to-ply design options whatever its manufacturer. A
        /// non-I-joist shows them unless the manufacturer check is true.
        /// </summary>
        public bool DesignPlyToPlyConnectionsIsVisible()
        {
            return !IsIJoist && !IsBoiseMaterial;
        }

        public bool PlyToPlyConnectorsListIsVisible()
        {
            // Always false, so the connectors list is never shown by this class.
            return false;
        }

        /// <summary>
        /// The fastener appears only when design connections are visible and the stored
        /// DesignPlyToPlyConnections flag is on. Turning that flag off hides the fastener again.
        /// </summary>
        public bool PlyToPlyFastenerIsVisible()
        {
            return DesignPlyToPlyConnectionsIsVisible() && ContainedProperties.RoofSolidPlyToPlyLaminationProperties.DesignPlyToPlyConnections;
        }

        #endregion

        #region OpenJoist Composite Properties

        /// <summary>
        /// The lambda reads JoistTypeIsReadOnly each time it is invoked, so later assignments to
        /// that property take effect without rebuilding the view.
        /// </summary>
        DisplayOpenJoistProperties GetDisplayOpenJoistPropertiesComposite()
        {
            DisplayOpenJoistProperties displayOpenJoist = new DisplayOpenJoistProperties(ContainedProperties.OpenJoistProperties);
            displayOpenJoist.JoistTypeIsReadOnly += new DisplayOpenJoistProperties.DynamicReadOnlyHandler(() => { return JoistTypeIsReadOnly; });
            displayOpenJoist.CategoryName = Strings.ID.STRING_CATEGORY_OPEN_JOIST;
            displayOpenJoist.CategorySortHint = (ushort)MemberCategoryOrders.DisplayOpenJoistProperties;
            return displayOpenJoist;
        }

        /// <summary>
        /// Starts false. Only the setter below changes it, so callers or derived classes decide
        /// when the joist type is locked.
        /// </summary>
        private bool _joistTypeIsReadonly;
        public bool JoistTypeIsReadOnly
        {
            get
            {
                return _joistTypeIsReadonly;
            }
            set
            {
                _joistTypeIsReadonly = value;
            }
        }

        #endregion
    }
}
