using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Utilities;
using Daldaren.Engineering;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.SuiteHelpers.Facilities;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class BeamProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback, IPropertiesTemplate, ISettingDependency
    {
        #region Members

        private static readonly float DEF_WIDTH = Units.TolInchHalfInchToInternal + Units.TolQuarterInchToInternal;
        private static readonly float DEF_DEPTH = Units.TolThreeHalfInchToInternal;

        private CustomMemberBracingProperties _customMemberBracingProperties;

        private BeamProperties.BeamJustification materialSectionJustification;

        private bool createCappingPlate;
        private bool offsetIncludesCappingPlate;

        private TrussEdgeDefinition cappingPlateJustification;

        private LinearSectionTemplateSelection linearTemplate;

        private ISolidDeflectionProperties _deflectionProperties;

        private VerticalEndCut leftVerticalEndCut;
        private VerticalEndCut rightVerticalEndCut;

        private BeamProperties.BeamMaterialType beamOrientation;


        private BeamProperties.ElevationReferenceStyles elevationReferenceStyle;
        private float elevationOffset;

        private bool link;

        private DesignMaterialSelection genericMaterial;
        private bool hideGenericLabel;
        private bool allowLengthOverride;
        private float lengthOverride;
        private Guid? _boisePlyToPlyMaterialListId;
        private Lormenix.Design.PreferredFastener preferredFastener;
        private FastenerManufacturer preferredFastenerManufacturer;
        private DesignableEntityStatus setForDesignState;

        private Lormenix.Design.ServiceLevel serviceLevel;
        private AreaUsageCategory usageCategory;
        private AppliedCeilings appliedCeiling;
        private LabelTemplate _labelTemplate;
        private BeamBuildType materialType;
        private bool _isGrounded;
        private bool _applyAutoCurtainWall;
        private FabricatedType _fabricationType;
        private BeamLocation _beamLocationType;
        private float _extendLength;

        // Stores the ply-to-ply lamination properties of the beam.
        private PlyToPlyLaminationProperties _beamPlyToPlyLaminationProperties;

        private Guid schemeID = Guid.NewGuid();
        private NonDesignMaterialSelection cappingPlateMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Beam, RootOrganization.Id);
        private EntityMaterialType cappingPlateType = EntityMaterialType.Triangular;
        private DesignMaterialSelection material2 = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Beam, RootOrganization.Id); 
        private bool _isStructural = true;
        private BeamMethod _beamMethodType = BeamMethod.PointSelection;

        [NonSerialized] private static bool _useMultipleTemplatesFromLabeling;
        /// <summary>
        /// The default height of a capping plate whose height has not been specified.
        /// </summary>
        public static float DefaultCappingPlateHeight = UnitsFactory.DefaultInstance.DistanceToInternal(35, Units.LengthUnits.MM);
        
        /// <summary>
        /// Version of file format associated with this BeamProperties instance. (See <see cref="SerializedVersion"/> for version descriptions.)
        /// Older versions of files will be upgraded in <see cref="BeamProperties.OnDeserialization(object)"/>.
        /// </summary>
        private int FileSerializedVersion;

        private ProductSpecificationCollection additionalProducts;
        private string schemeUsed;

        private BeamProperties.BeamJustification BeamEdge_justification;

        private float _cappingHeight;

        [NonSerialized]
        public System.Runtime.Serialization.SerializationInfo fixup_only_info = null;

        #endregion Members

        /// <summary>
        /// Default constructor for the <see cref="BeamProperties" /> class.
        /// </summary>
        public BeamProperties()
        {
            InitializeDefaultValues();
            FileSerializedVersion = (int)SerializedVersion.Current;
        }


        /// <summary>
        /// The copy constructor copies the schemed settings first, then the per-beam fields (end
        /// cuts, length override, elevation offset, design state) and the scheme id. Bracing and
        /// lamination are copied into new objects so that editing the copy does not change src.
        /// Deflection properties are copied only when src has them; otherwise they stay null.
        /// </summary>
        public BeamProperties(BeamProperties src)
        {
            // The fields below are assigned after this call and overwrite the matching "retained"
            // fields it has already copied, using the same source.
            UpdateSchemedProperties(src);

            hideGenericLabel = src.hideGenericLabel;
            leftVerticalEndCut = src.leftVerticalEndCut;
            rightVerticalEndCut = src.rightVerticalEndCut;
            lengthOverride = src.lengthOverride;
            allowLengthOverride = src.allowLengthOverride;
            elevationOffset = src.elevationOffset;
            // src must not be null; the first member access would throw.
            SetForDesignState = src.SetForDesignState;

            schemeID = src.schemeID;

            IsGrounded = src.IsGrounded;
            FabricationType = src.FabricationType;
            IsStructural = src.IsStructural;
            ApplyAutoCurtainWall = src.ApplyAutoCurtainWall;
            BeamLocationType = src.BeamLocationType;
            BeamMethodType = src.BeamMethodType;
            ExtendLength = src.ExtendLength;

            CustomMemberBracingProperties = new CustomMemberBracingProperties(src.CustomMemberBracingProperties);
            BeamPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties(src.BeamPlyToPlyLaminationProperties);

            if (src._deflectionProperties != null)
            {
                _deflectionProperties = src._deflectionProperties.GetCopy();
            }

            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Updates this instance of <see cref="BeamProperties"/> with the properties of the provided instance. The specified object must not be null.
        /// </summary>
        /// <param name="src">An instance of <see cref="BeamProperties"/> whose properties will apply to this instance.</param>
        public void UpdateSchemedProperties(BeamProperties src)
        {

            BeamEdge_justification = src.BeamEdge_justification;
            _cappingHeight = src._cappingHeight;
            BeamType = src.BeamType;

            beamOrientation = src.beamOrientation;
            materialType = src.materialType;
            serviceLevel = src.serviceLevel;

            // CappingPlate Properties
            cappingPlateMaterial = src.cappingPlateMaterial;
            cappingPlateType = src.cappingPlateType;
            createCappingPlate = src.createCappingPlate;
            offsetIncludesCappingPlate = src.offsetIncludesCappingPlate;
            cappingPlateJustification = src.cappingPlateJustification;
            

            _boisePlyToPlyMaterialListId = src._boisePlyToPlyMaterialListId;
            preferredFastener = src.preferredFastener;
            preferredFastenerManufacturer = src.preferredFastenerManufacturer;

            usageCategory = src.usageCategory;
            appliedCeiling = src.appliedCeiling;
            _labelTemplate = src._labelTemplate;
            schemeUsed = src.schemeUsed;

            // Retained Fields
            materialSectionJustification = src.materialSectionJustification;
            _isGrounded = src._isGrounded;
            _fabricationType = src._fabricationType;
            _isStructural = src._isStructural;
            _applyAutoCurtainWall = src._applyAutoCurtainWall;
             _beamLocationType = src._beamLocationType;
            _beamMethodType = src._beamMethodType; 
            _extendLength = src._extendLength;


            // A null linearTemplate or material2 in src keeps this instance's own value instead of
            // clearing it. The same holds for genericMaterial.
            if (src.linearTemplate != null)
                linearTemplate = new LinearSectionTemplateSelection(src.linearTemplate);

            if (src.material2 != null)
                material2 = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Beam, src.material2);

            if (src.genericMaterial != null)
            {
                // The generic material is rebuilt from its width, depth, weight and ply count.
                // This needs a non-null SelectedInstanceMaterial that can be cast to
                // IUserDefinedMaterial; any other material throws InvalidCastException.
                IMaterial selectedInstanceMaterial = src.genericMaterial.SelectedInstanceMaterial;
                float actualDepth = selectedInstanceMaterial.ActualDepth;
                float actualWidth = selectedInstanceMaterial.ActualWidth;
                float productWeight = ((IMaterialWeight)(IUserDefinedMaterial)selectedInstanceMaterial).ProductWeight;
                int selectedMaterialPly = src.genericMaterial.SelectedMaterialPly;
                genericMaterial = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Beam, actualWidth, actualDepth, productWeight, selectedMaterialPly);
            }

            elevationReferenceStyle = src.elevationReferenceStyle;
            link = src.link;
            // The collection is rebuilt from src's items rather than shared with src.
            additionalProducts = ProductSpecificationCollection.New((IEnumerable<ProductSpecification>)src.additionalProducts);

        }

        /// <summary>
        /// Overwrites this beam's lamination settings with the job values. IsUnique is cleared so
        /// the beam follows the job settings; facilityAccessor is not used.
        /// </summary>
        public void SetPlyToPlyLaminationPropertiesFromJobProps(PlyToPlyLaminationProperties plyToPlyLaminationJobProps, IFacilityAccessor facilityAccessor)
        {
            BeamPlyToPlyLaminationProperties.CopyPlyToPlyPropsFrom(plyToPlyLaminationJobProps);
            BeamPlyToPlyLaminationProperties.IsUnique = false;
        }

        /// <summary>
        /// Override Equals() method
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            // Only the exact type BeamProperties is equal; a subclass instance never equals a base
            // instance.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            BeamProperties bObj = obj as BeamProperties;
            if (bObj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, bObj))
            {
                return true;
            }

            // ensure that the following (non-pointer) members always match between the current instance and src instance; otherwise, return false.
            if (AllowLengthOverride != bObj.AllowLengthOverride ||
                AppliedCeiling != bObj.AppliedCeiling ||
                BeamDepth != bObj.BeamDepth ||
                BeamWidth != bObj.BeamWidth ||
                BeamEdgeJustification != bObj.BeamEdgeJustification ||
                BeamType != bObj.BeamType ||
                LeftVerticalEndCut != bObj.LeftVerticalEndCut ||
                MaterialType != bObj.MaterialType ||
                OffsetIncludesCappingPlate != bObj.OffsetIncludesCappingPlate ||
                Plies != bObj.Plies ||
                RightVerticalEndCut != bObj.RightVerticalEndCut ||
                SchemeUsed != bObj.SchemeUsed ||
                ServiceLevel != bObj.ServiceLevel ||
                UsageCategory != bObj.UsageCategory ||
                UseMultipleTemplatesFromLabeling != bObj.UseMultipleTemplatesFromLabeling ||
                FabricationType != bObj.FabricationType ||
                IsStructural != bObj.IsStructural ||
                ApplyAutoCurtainWall != bObj.ApplyAutoCurtainWall ||
                BeamLocationType != bObj.BeamLocationType)
            {
                return false;
            }

            // ensure that the following pointer members always match between the current instance and src instance; otherwise, return false.

            // compare instance material to class member Material
            if (Material != null && !Material.SameContents(bObj.Material))
            {
                return false;
            }
            if (bObj.Material != null && !bObj.Material.SameContents(Material))
            {
                return false;
            }

            if (AdditionalProducts != null && !AdditionalProducts.SameContents(bObj.AdditionalProducts))
            {
                return false;
            }
            if (bObj.AdditionalProducts != null && !bObj.AdditionalProducts.SameContents(AdditionalProducts))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// GetHashCode() method
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Built only from values that Equals compares directly, so equal instances share a hash code.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + AllowLengthOverride.GetHashCode();
                hash = hash * 23 + OffsetIncludesCappingPlate.GetHashCode();
                hash = hash * 23 + LeftVerticalEndCut.GetHashCode();
                hash = hash * 23 + RightVerticalEndCut.GetHashCode();
                hash = hash * 23 + MaterialType.GetHashCode();
                hash = hash * 23 + (SchemeUsed != null ? SchemeUsed.GetHashCode() : 0);
                return hash;
            }
        }

        #region Configuration Properties

        /// <summary>
        /// Gets/sets the alignment of the beam's material section that is inset into the beam's material envelope along a purlin line.
        /// </summary>
        public ObjectJustification.LateralPosition MaterialSectionJustification
        {
            get
            {
                // Any stored value other than Right or Center reads as Left. The setter maps any
                // value other than Left or Right to Center.
                return ((materialSectionJustification == BeamJustification.Right) ? ObjectJustification.LateralPosition.Right : ((materialSectionJustification == BeamJustification.Center) ? ObjectJustification.LateralPosition.Center : ObjectJustification.LateralPosition.Left));
            }
            set
            {
                materialSectionJustification = ((value == ObjectJustification.LateralPosition.Left) ? BeamJustification.Left : ((value == ObjectJustification.LateralPosition.Right) ? BeamJustification.Right : BeamJustification.Center));
            }
        }

        /// <summary>
        /// Gets/sets the (unique) GUID identifying the scheme.
        /// </summary>
        public Guid SchemeID
        { 
            get
            {
                return schemeID;
            }
            set
            {
                schemeID = value;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the beam's capping plate will be composed of separate material.
        /// </summary>
        public bool CreateMaterialCappingPlate
        {
            get
            {
                // A material capping plate exists only for the Rectangular type. The Triangular
                // type is only a plate shape, with no separate material.
                return (CreateCappingPlate && CappingPlateType == EntityMaterialType.Rectangular);
            }
        }

        /// <summary>
        /// Gets/sets the beam's capping plate's material selection.
        /// </summary>
        public NonDesignMaterialSelection CappingPlateMaterial
        {
            get { return cappingPlateMaterial; }
            set { cappingPlateMaterial = value; }
        }

        /// <summary>
        /// Gets/sets the type of beam's capping plate to be defined.
        /// </summary>
        public EntityMaterialType CappingPlateType
        {
            get { return cappingPlateType; }
            set { cappingPlateType = value; }
        }

        /// <summary>
        /// Gets/sets a boolean indicating whether to create a capping plate of the specified height on top of the beam.
        /// </summary>
        public bool CreateCappingPlate
        {
            get { return createCappingPlate; }
            set { createCappingPlate = value; }
        }

        /// <summary>
        /// Gets the height of the capping plate if material is to be added above the width of the beam; otherwise 0.
        /// </summary>
        public float RaisedCappingPlateHeight
        {
            get
            {
                if (HasRaisedCappingPlate == false)
                {
                    return 0;
                }
                else
                {
                    return CappingHeight;
                }
            }
        }

        /// <summary>
        /// Gets a Boolean indicating whether there is a capping plate that is being added above the beam.
        /// </summary>
        public bool HasRaisedCappingPlate
        {
            get
            {
                // A plate is raised only when all of these hold: a plate exists, the offset does
                // not already include it, the beam is flush (BeamType Bottom), and the
                // JoistManager configuration is active.
                return CreateCappingPlate && !OffsetIncludesCappingPlate && BeamType == ObjectJustification.MedialPosition.Bottom && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JoistManager);                
            }
        }

        /// <summary>
        /// Gets/sets a boolean indicating whether the capping plate is included with the beam's above/below offset.
        /// </summary>
        public bool OffsetIncludesCappingPlate
        {
            get { return offsetIncludesCappingPlate; }
            set { offsetIncludesCappingPlate = value; }
        }

        /// <summary>
        /// Gets/sets the justification of capping plate to the beam's edge, if applicable.
        /// </summary>
        public TrussEdgeDefinition CappingPlateJustification
        {
            get { return cappingPlateJustification; }
            set { cappingPlateJustification = value; }
        }

        /// <summary>
        /// Gets/sets the <see cref="LinearSectionTemplateSelection"/> instance defining the beam's section when the beam is a custom beam.
        /// </summary>
        public LinearSectionTemplateSelection LinearTemplate
        {
            get { return linearTemplate; }
            set { linearTemplate = value; }
        }

        /// <summary>
        /// Gets/sets the <see cref="ISolidDeflectionProperties"/> instance defining deflection limits for loads on this beam object, if applicable.
        /// </summary>
        public ISolidDeflectionProperties DeflectionProperties
        {
            get { return _deflectionProperties; }
            set { _deflectionProperties = value; }
        }

        #endregion Configuration Properties

        #region Plate Producer Properties

        /// <summary>
        /// Gets/sets the vertical end cut of the beam's right end.
        /// </summary>
        public VerticalEndCut RightVerticalEndCut
        {
            get { return rightVerticalEndCut; }
            set { rightVerticalEndCut = value; }
        }

        /// <summary>
        /// Gets/sets the vertical end cut of the beam's left end.
        /// </summary>
        public VerticalEndCut LeftVerticalEndCut
        {
            get { return leftVerticalEndCut; }
            set { leftVerticalEndCut = value; }
        }

        /// <summary>
        /// Gets/sets whether beam will be modeled as flush or dropped.  This is a legacy wrapper property for the <see cref="BeamOrientation" /> property.
        /// </summary>
        public ObjectJustification.MedialPosition BeamType
        {
            // Dropped maps to Top and every other orientation maps to Bottom. The setter maps Top
            // to Dropped and every other value to Flush.
            get { return (beamOrientation == BeamMaterialType.Dropped) ? ObjectJustification.MedialPosition.Top : ObjectJustification.MedialPosition.Bottom; }
            set { beamOrientation = (value == ObjectJustification.MedialPosition.Top ? BeamMaterialType.Dropped : BeamMaterialType.Flush); }
        }

        /// <summary>
        /// Gets/sets whether beam will be modeled as flush or dropped.
        /// </summary>
        public BeamProperties.BeamMaterialType BeamOrientation
        {
            get { return beamOrientation; }
            set { beamOrientation = value; }
        }

        /// <summary>
        /// Gets the beam's material width.
        /// </summary>
        /// <param name="fullWidth">A boolean indicating whether the width is to be multiplied by the number of beam plies to define the beam's entire body's width.</param>
        /// <returns>The beam's material width.</returns>
        private float GetBeamWidth(bool fullWidth)
        {
            // A custom beam takes its size from the section template, and a missing template gives
            // 0. For other beams, an incomplete selection also gives 0.
            if (MaterialType == BeamBuildType.CustomBeam)
            {
                if (LinearTemplate != null)
                    return LinearTemplate.SelectedTemplate.OverallWidth;
                return 0;
            }

            if (Material != null && Material.SelectedInventoryConsiderList != null && Material.SelectedInstanceMaterial != null)
            {
                float beamMaterialWidth = Material.SelectedInstanceMaterial.ActualWidth;
                if (fullWidth == false)
                    return beamMaterialWidth;
                else
                    return (beamMaterialWidth * Material.SelectedMaterialPly);
            }
            return 0;
        }

        /// <summary>
        /// Gets the width of the material forming the beam, not including the beam ply.
        /// </summary>
        public float BeamMaterialWidth
        {
            get
            {
                bool fullWidth = false;
                return GetBeamWidth(fullWidth);
            }
        }

        /// <summary>
        /// Gets the width of the beam, from face to face, including all plies.
        /// </summary>
        public float BeamWidth
        {
            get
            {
                bool fullWidth = true;
                return GetBeamWidth(fullWidth);
            }
        }

        /// <summary>
        /// Gets the height of the beam, not including any height added to the top of the beam by 
        /// <see cref="CreateCappingPlate"/> and <see cref="RaisedCappingPlateHeight"/>.
        /// </summary>
        public float BeamDepth
        {
            get
            {
                if (MaterialType == BeamBuildType.CustomBeam)
                {
                    if (LinearTemplate != null)
                        return LinearTemplate.SelectedTemplate.OverallHeight;
                    return 0;
                }

                // ActualDepth is a float, so the null check always passes and only the selection
                // checks matter.
                if (Material != null && Material.SelectedInventoryConsiderList != null && Material.SelectedInstanceMaterial != null && Material.SelectedInstanceMaterial.ActualDepth != null)
                {
                    return Material.SelectedInstanceMaterial.ActualDepth;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="ElevationReferenceStyles"/> value defining how the beam's elevation is referenced.
        /// </summary>
        public BeamProperties.ElevationReferenceStyles ElevationReferenceStyle
        {
            get { return elevationReferenceStyle; }
            set { elevationReferenceStyle = value; }
        }

        /// <summary>
        /// Gets/sets the plus or minus offset used to elevate the beam.
        /// </summary>
        public float ElevationOffset
        {
            get { return elevationOffset; }
            set { elevationOffset = value; }
        }

        /// <summary>
        /// Gets/sets a boolean defining whether the beam is linked.
        /// </summary>
        public bool Link
        {
            get { return link; }
            set { link = value; }
        }

        #endregion Plate Producer Properties

        #region Serializable Properties

        private float DEF_WEIGHT
        {
            // The default generic weight is 15 lbf/ft converted to internal units.
            get { return UnitsFactory.DefaultInstance.ForcePerUnitLengthToInternal(15, Daldaren.Shared.Units.ForcePerUnitLengthUnits.lb_ft); }
        }

        public DesignMaterialSelection CoreMaterial
        {
            get
            {
                return Material;
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="DesignMaterialSelection"/> instance defining the beam's material.  When the beam is generic or a custom beam, only generic
        /// selections are accepted; otherwise only non-generic selections are accepted.  Use
        /// <see cref="MaterialType"/> to determine if the beam material is generic or a specific instance from a material catalog.
        /// </summary>
        public DesignMaterialSelection Material
        {
            get
            {
                // Generic and custom beams use genericMaterial, while catalog beams use material2.
                // Both fields are kept, so switching MaterialType back restores the earlier
                // selection.
                if (IsGenericOrCustomBeam)
                {
                    // If the stored selection is null or not generic, the getter replaces it with
                    // a default generic section (DEF_WIDTH by DEF_DEPTH, DEF_WEIGHT, 1 ply). That
                    // means a read can change state.
                    if (!EnsureMaterialGeneric(genericMaterial))
                        genericMaterial = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Beam, DEF_WIDTH, DEF_DEPTH, DEF_WEIGHT, 1);
                    return genericMaterial;
                }
                return material2;
            }
            set
            {
                if (IsGenericOrCustomBeam)
                {
                    // A value of the wrong kind for the current MaterialType is ignored without
                    // any error: generic beams accept only generic selections, and catalog beams
                    // accept only non-generic ones.
                    if (EnsureMaterialGeneric(value))
                        genericMaterial = value;
                    return;
                }
                
                if (!EnsureMaterialGeneric(value))
                    material2 = value;
            }
        }

        /// <summary>
        /// Gets the name of the selected material presented on design schematics and labels, formatted per the <see cref="DesignMaterialSelection.BuildDisplayName()"/> method.
        /// </summary>
        /// <returns>A string containing the name to display</returns>
        public string BuildMaterialName()
        {
            if (MaterialType == BeamBuildType.CustomBeam)
            {
                // A custom beam with no LinearTemplate throws NullReferenceException here.
                return LinearTemplate.ToString();
            }
            return Material.BuildDisplayName();
        }

        /// <summary>
        /// Sets the generic material selection.  The selection is assigned only when the <see cref="EnsureMaterialGeneric"/> method returns <b>true</b>,
        /// in which case the beam becomes generic.
        /// </summary>
        public DesignMaterialSelection GenericMaterial
        {
            set
            {
                // A generic selection also switches MaterialType to Generic, even on a custom
                // beam. A non-generic value is ignored.
                if (EnsureMaterialGeneric(value))
                {
                    materialType = BeamBuildType.Generic;
                    genericMaterial = value;
                }
            }
        }

        private bool EnsureMaterialGeneric(DesignMaterialSelection selection)
        {
            // A selection counts as generic only if its consider list and inventory material are
            // both present and the manufacturer is the generic one. Null or incomplete selections
            // count as not generic.
            return selection != null && selection.SelectedInventoryConsiderList != null && selection.SelectedInventoryMaterial != null && MaterialManufacturers.IsGeneric(selection.SelectedInventoryMaterial.Manufacturer);
        }

        public bool IsGenericMaterial
        {
            get { return (MaterialType == BeamBuildType.Generic); }
        }

        public bool IsGenericOrCustomBeam
        {
            get
            {
                return (MaterialType == BeamBuildType.Generic || MaterialType == BeamBuildType.CustomBeam);
            }
        }

        /// <summary>
        /// Gets/sets the type of material the beam represents, which determines how the values provided by <see cref="Material"/> are used.
        /// </summary>
        public BeamBuildType MaterialType
        {
            get { return materialType; }
            set { materialType = value; }
        }

        /// <summary>
        /// Gets/sets a boolean value determining whether the generic label should be hidden.  Only applicable if the beam is a generic instance.
        /// </summary>
        public bool HideGenericLabel
        {
            get { return hideGenericLabel; }
            set { hideGenericLabel = value; }
        }

        /// <summary>
        /// Gets the height of the capping plate, if there is one.
        /// </summary>
        public float CappingHeight
        {
            get
            {
                // A triangular plate with no height set (zero within tolerance) stores the default
                // of 35 mm on first read, so later reads of GenericCappingHeight return that
                // default too.
                if (CreateCappingPlate && CappingPlateType == EntityMaterialType.Triangular)
                {
                    // Use the default capping plate height when no height has been specified.
                    if (_cappingHeight.IsEqual(0, Daldaren.Shared.Units.ToleranceDistance))
                    {
                        _cappingHeight = DefaultCappingPlateHeight;
                    }

                    return _cappingHeight;
                }
                else if (CreateCappingPlate && CappingPlateType == EntityMaterialType.Rectangular)
                {
                    // A rectangular plate's height is the width of its material. This throws if
                    // CappingPlateMaterial or its instance material is null.
                    return CappingPlateMaterial.SelectedInstanceMaterial.ActualWidth;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets/sets the height of any added capping plate material.
        /// </summary>
        /// <remarks>
        /// The <see cref="CappingHeight"/> property will return the value set here, as well as the default capping plate size when only the capping plate shape is being defined.
        /// </remarks>
        public float GenericCappingHeight
        {
            get { return _cappingHeight; }
            set { _cappingHeight = value; }
        }

        /// <summary>
        /// Gets/sets the justification of the beam's edge, lateral to its length along the purlin line.
        /// </summary>
        public ObjectJustification.LateralPosition BeamEdgeJustification
        {
            get
            {
                return ((BeamEdge_justification == BeamJustification.Right) ? ObjectJustification.LateralPosition.Right : ((BeamEdge_justification == BeamProperties.BeamJustification.Center) ? ObjectJustification.LateralPosition.Center : ObjectJustification.LateralPosition.Left));
            }
            set
            {
                BeamEdge_justification = ((value == ObjectJustification.LateralPosition.Left) ? BeamProperties.BeamJustification.Left : ((value == ObjectJustification.LateralPosition.Right) ? BeamProperties.BeamJustification.Right : BeamProperties.BeamJustification.Center));
            }
        }

        /// <summary>
        /// Gets/sets the number of plies of the beam's material.
        /// </summary>
        public int Plies
        {
            get
            {
                return Material.SelectedMaterialPly;
            }
            set
            {
                // Builds a new selection with the new ply count and assigns it through Material.
                // If that value does not match the current kind, the setter rejects it and the ply
                // change is lost.
                Material = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Beam, Material, value);
            }
        }

        /// <summary>
        /// Gets/sets whether to allow the beam's length to be overridden.
        /// </summary>
        public bool AllowLengthOverride
        {
            get { return allowLengthOverride; }
            set { allowLengthOverride = value; }
        }

        /// <summary>
        /// Gets/sets the distance to set for the beam's length.
        /// </summary>
        public float LengthOverride
        {
            get { return lengthOverride; }
            set { lengthOverride = value; }
        }

        /// <summary>
        /// Gets/sets the boise ply to ply material list id if materials were generated from the calculated values.
        /// </summary>
        public Guid? BoisePlyToPlyMaterialListId
        {
            get { return _boisePlyToPlyMaterialListId; }
            set { _boisePlyToPlyMaterialListId = value; }
        }

        /// <summary>
        /// Gets/sets the preferred fastener setting for this member.
        /// </summary>
        public Lormenix.Design.PreferredFastener PreferredFastener
        {
            get { return preferredFastener; }
            set { preferredFastener = value; }
        }

        /// <summary>
        /// Gets/sets the preferred fastener manufacturer for this member.
        /// </summary>
        public FastenerManufacturer PreferredFastenerManufacturer
        {
            get { return preferredFastenerManufacturer; }
            set { preferredFastenerManufacturer = value; }
        }

        public Lormenix.Design.ServiceLevel ServiceLevel 
        { 
            get { return serviceLevel; } 
            set { serviceLevel = value; } 
        }

        public AreaUsageCategory UsageCategory 
        { 
            get { return usageCategory; } 
            set { usageCategory = value; } 
        }

        public AppliedCeilings AppliedCeiling 
        { 
            get { return appliedCeiling; } 
            set { appliedCeiling = value; } 
        }

        public DesignableEntityStatus SetForDesignState 
        { 
            get { return setForDesignState; } 
            set { setForDesignState = value; } 
        }
    
        
        /// <summary>
        /// Gets/sets the <see cref="LabelTemplate"/> member defining the label template to use for beams defined with this instance of the beam properties.
        /// </summary>
        public BeamProperties.LabelTemplate BeamLabelTemplate
        {
            get { return _labelTemplate; }
            set { _labelTemplate = value; }
        }

        /// <summary>
        /// Gets/sets a boolean indicating whether labeling should use multiple label templates for beams.
        /// </summary>
        public bool UseMultipleTemplatesFromLabeling
        {
            // This is backed by a static field, so setting it on one instance changes it for all
            // of them. The field is also never serialized.
            get { return _useMultipleTemplatesFromLabeling; }
            set { _useMultipleTemplatesFromLabeling = value; }
        }
            
        /// <summary>
        /// Gets/sets the <see cref="ProductSpecificationCollection"/> defining additional building components to be included in the beam's bill of materials.
        /// </summary>
        public ProductSpecificationCollection AdditionalProducts
        {
            get { return additionalProducts; }

            // Stores a new collection built from value, so later changes to the caller's
            // collection are not seen here.
            set { additionalProducts = ProductSpecificationCollection.New((IEnumerable<ProductSpecification>)value); }
        }

        /// <summary>
        /// Gets/sets the scheme that was currently used for BeamProperties.
        /// </summary>
        public string SchemeUsed
        {
            get { return schemeUsed; }
            set { schemeUsed = value; }
        }

        public bool IsGrounded { get { return _isGrounded; } set { _isGrounded = value; } }
        public bool ApplyAutoCurtainWall { get { return _applyAutoCurtainWall; } set { _applyAutoCurtainWall = value; } }
        public FabricatedType FabricationType { get { return _fabricationType; } set { _fabricationType = value; } }
        public bool IsStructural { get { return _isStructural; } set { _isStructural = value; } }

        /// <summary>
        /// Gets/sets the beam's location type
        /// </summary>
        public BeamLocation BeamLocationType { get { return _beamLocationType; } set { _beamLocationType = value; } }

        /// <summary>
        /// Gets/sets the beam's select method to Point Selection or Drop Point
        /// </summary>
        public BeamMethod BeamMethodType { get { return _beamMethodType; } set { _beamMethodType = value; } }

        /// <summary>
        /// Gets/sets the beam's extend length
        /// </summary>
        public float ExtendLength { get { return _extendLength; } set { _extendLength = value; } }

        /// <summary>
        /// Gets/sets the ply-to-ply lamination properties of the beam.
        /// </summary>
        public PlyToPlyLaminationProperties BeamPlyToPlyLaminationProperties
        {
            get
            {
                // Created on first read, so this getter never returns null.
                // CustomMemberBracingProperties follows the same rule.
                if (_beamPlyToPlyLaminationProperties == null)
                {
                    _beamPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();
                }
                    return _beamPlyToPlyLaminationProperties; 
            }
            set { _beamPlyToPlyLaminationProperties = value; }
        }

        #endregion Serializable Properties

		#region Extended Properties

        /// <summary>
        /// Gets/sets custom bracing information for members.
        /// </summary>
        public CustomMemberBracingProperties CustomMemberBracingProperties
        {
            get
            {
                if(_customMemberBracingProperties == null)
                {
                    _customMemberBracingProperties = new CustomMemberBracingProperties();
                }
                return _customMemberBracingProperties;
            }
            set { _customMemberBracingProperties = value; }
        }

		#endregion Extended Properties

        #region Initialization

        /// <summary>
        /// A method to initialize any static values for localizable or unique strings.  This method
        /// cannot be called prior to localization container initialization.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _cappingHeight = 0.00f;
            beamOrientation = BeamProperties.BeamMaterialType.Dropped;
            BeamEdge_justification = BeamProperties.BeamJustification.Right;
            rightVerticalEndCut = VerticalEndCut.Square;
            leftVerticalEndCut = VerticalEndCut.Square;
            elevationReferenceStyle = BeamProperties.ElevationReferenceStyles.ElevationOfStartObject;
            elevationOffset = 0.00F;
            link = true;
            serviceLevel = Lormenix.Design.ServiceLevel.Unlimited;
            usageCategory = AreaUsageCategory.Normal;
            appliedCeiling = AppliedCeilings.NoCeiling;
            _labelTemplate = LabelTemplate.Automatic;
            materialType = BeamBuildType.Material;

            _deflectionProperties = null;
            createCappingPlate = false;
            cappingPlateType = EntityMaterialType.Triangular;
            // Only JoistManager defaults to a capping plate outside the offset, which is what
            // makes HasRaisedCappingPlate possible there.
            offsetIncludesCappingPlate = !(ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JoistManager));
            cappingPlateJustification = TrussEdgeDefinition.Top;
            // This uses localized text, so it needs the localization container to be ready.
            schemeUsed = Strings.Text(Strings.ID.DefaultScheme);
            _isGrounded = false;
            _fabricationType = FabricatedType.Bulk;
            _isStructural = true;
            _applyAutoCurtainWall = false;

            _beamLocationType = BeamLocation.Lateral;

            CustomMemberBracingProperties = new CustomMemberBracingProperties();
            // float.MaxValue as the member length places no length limit on the default bracing.
            CustomMemberBracingProperties.MemberLength = float.MaxValue;

            _extendLength = 0;

            _beamMethodType = BeamMethod.PointSelection;

            BeamPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();

            _boisePlyToPlyMaterialListId = null;
            preferredFastener = Lormenix.Design.PreferredFastener.Default;

        }

        #endregion Initialization

        #region Enumerations

#pragma warning disable 612, 618
        [Obsolete]
        internal enum PlyEnum : int
        {
            One = 1,
            Two = 2,
            Three = 3,
            Four = 4,
            Five = 5
        }
#pragma warning restore 612, 618

        /// <summary>
        /// An enumeration defining the horizontal justification values for placing the beam relative to a purlin line.
        /// </summary>
        public enum BeamJustification
        {
            /// <summary>
            /// The beam is justified on the left of the associated purlin line.
            /// </summary>
            Left,
            /// <summary>
            /// The beam is justified along the purlin line.
            /// </summary>
            Center,
            /// <summary>
            /// The beam is justified on the right of the associated purlin line.
            /// </summary>
            Right,
        }

        /// <summary>
        /// An enumeration defining the label template used to render labels for beams.
        /// </summary>
        public enum LabelTemplate
        {
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateAutomatic)]
            Automatic = 0,
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateTypicalBeam)]
            TypicalBeam,
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateDroppedBeam)]
            DroppedBeam,
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateFlushBeam)]
            FlushBeam,
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateFloorBeam)]
            FloorBeam,
            [LocDisplayName((Strings.ID)Strings.ID.LabelTemplateFrameBeam)]
            FrameBeam,
        }

        /// <summary>
        /// Defines whether a beam is dropped or flush.
        /// </summary>
        public enum BeamMaterialType
        {
            /// <summary>
            /// The beam is dropped.
            /// </summary>
            Dropped = 0,

            /// <summary>
            /// The beam is flush.
            /// </summary>
            Flush = 1
        }

        /// <summary>
        /// An enumeration of the possible references used to elevate the beam, together with the beam's <see cref="ElevationOffset"/> value.
        /// </summary>
        public enum ElevationReferenceStyles
        {
            /// <summary>
            /// The elevation of the start object.
            /// </summary>
            [LocDisplayName(Strings.ID.ElevationReferenceElevationOfStartObject)]
            ElevationOfStartObject,

            /// <summary>
            /// A user specified object.
            /// </summary>
            [LocDisplayName(Strings.ID.ElevationReferenceUserSpecifiedObject)]
            UserSpecifiedObject,

            /// <summary>
            /// A user specified elevation.
            /// </summary>
            [LocDisplayName(Strings.ID.ElevationReferenceUserSpecifiedElevation)]
            UserSpecifiedElevation,

            /// <summary>
            /// The closest floor container.
            /// </summary>
            [LocDisplayName(Strings.ID.ElevationReferenceClosestFloorContainer)]
            ClosestFloorContainer,
        }

        /// <summary>
        /// The vertical end cut types of a beam end.
        /// </summary>
        public enum VerticalEndCut
        {
            /// <summary>
            /// The VEC type is undefined.
            /// </summary>
            Undefined = -1,

            /// <summary>
            /// The VEC type is square.
            /// </summary>
            Square = 0,

            /// <summary>
            /// The VEC type is double bevel.
            /// </summary>
            DoubleBevel = 1,

            /// <summary>
            /// The VEC type is single bevel.
            /// </summary>
            SingleBevel = 2,

            /// <summary>
            /// The VEC type is scruffy.
            /// </summary>
            Scruffy = 3,
        }

        private enum SerializedVersion
        {
            /// <summary>
            /// Current is 3 and is stamped on every new, copied or loaded instance. Add a higher
            /// value together with a matching "FileSerializedVersion &lt; n" block in
            /// OnDeserialization when the format changes.
            /// </summary>
            Current = 3,
        }


        #endregion Enumerations

        #region Serialization & Persistence

        /// <summary>
        /// The serializer calls this private constructor. SerializeHelper.DataIn fills the fields,
        /// and the raw info is kept in fixup_only_info so OnDeserialization can read legacy entries
        /// such as "generic" and "plies" that have no matching field.
        /// </summary>
        private BeamProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
            fixup_only_info = info;
        }

        /// <summary>
        /// Writes the serialized data of this instance.
        /// </summary> 
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Marks the instance as current format after a job load and returns false.
        /// </summary>
        public bool CleanUpAfterJobLoad()
        {
            FileSerializedVersion = (int)SerializedVersion.Current;
            return false;
        }

        /// <summary>
        /// Interns the material selections and upgrades data loaded from older file versions.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            // Interning swaps each loaded selection for the shared instance held by
            // DesignMaterialSelection / NonDesignMaterialSelection. It runs before the fixups, so
            // Plies below builds from the interned material.
            material2 = DesignMaterialSelection.Intern(MaterialApplicationCategory.Beam, material2);
            genericMaterial = DesignMaterialSelection.Intern(MaterialApplicationCategory.Beam, genericMaterial);
            cappingPlateMaterial = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.Beam, cappingPlateMaterial);

            // fixup_only_info is set only by the deserialization constructor, so the upgrade steps
            // below run only on a freshly loaded instance. It is cleared at the end so a second
            // callback on the same instance does not repeat them.
            if (fixup_only_info != null)
            {
                // Version 0 files held a boolean "generic" entry instead of a BeamBuildType. Map
                // true to Generic and false to Material; when the entry is absent, materialType
                // keeps whatever the serializer loaded.
                if (FileSerializedVersion < 1)
                {
                    if (fixup_only_info.Contains("generic"))
                    {
                        if (fixup_only_info.GetBoolean("generic"))
                        {
                            materialType = BeamBuildType.Generic;
                        }
                        else
                        {
                            materialType = BeamBuildType.Material;
                        }
                    }
                }
                // If a capping height was declared in an older version of the file, turn on the capping plate.
                if (FileSerializedVersion < 2)
                {
                    if (_cappingHeight > Units.ToleranceDistance)
                    {
                        createCappingPlate = true;
                        cappingPlateType = EntityMaterialType.Triangular;
                    }
                }
                // This runs for every loaded version, not just old ones. Going through the Plies
                // setter replaces the active Material with a new selection carrying that ply
                // count, so it must run after materialType is settled above, or the wrong
                // selection (generic or catalog) would receive the plies.
                if (fixup_only_info.Contains("plies"))
                {
                    Plies = (int)fixup_only_info.GetValue("plies", typeof(int));
                }
                // A grounded beam always ends up with SetForDesignState equal to Grounded after
                // load, whatever state was saved.
                if(IsGrounded)
                {
                    if (setForDesignState != DesignableEntityStatus.Grounded) 
                    {
                        SetForDesignState = DesignableEntityStatus.Grounded;
                    }
                    
                }
                fixup_only_info = null;
			}
            
            // Once loaded, the instance counts as current. A later save therefore writes version 3
            // and never runs these upgrades again.
            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        #endregion Serialization & Persistence

		#region IPropertiesTemplate Implementation

        string IPropertiesTemplate.ContainerName { get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PropertyBeamsSchemeContainerName); } }
        string IPropertiesTemplate.Name { get { return schemeUsed; } set { schemeUsed = value; } }

		#endregion IPropertiesTemplate Implementation

        #region ISettingDependency
        public IEnumerable<SettingDependencyData> GetSettingDependencies()
        {
            return System.Linq.Enumerable.Empty<SettingDependencyData>();
        }

        /// <summary>
        /// Always reports that this type holds consider lists; GetSettingDependencies always
        /// returns an empty set.
        /// </summary>
        public bool ContainConsiderLists => true;
        #endregion

    }
}
