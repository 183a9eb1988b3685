using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.API.Materials;
using LormeNix.IDesignModel;
using Lormenix.Design;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    #region SpacingDesignSelection

    /// <summary>
    /// State necessary to design one material across a collection of spacings.
    /// </summary>
    /// <remarks>
    /// Implements ISerializable so that it controls which data is persisted.
    /// </remarks>
    [Serializable]
    public class SpacingDesignSelection : MaterialSelection, IPersist, ISerializable, IDeserializationCallback
    {
        #region Private data

        /// <summary>
        /// The material application catagory.
        /// </summary>
        private MaterialApplicationCategory _appCat;
        /// <summary>
        /// Display name for selected material
        /// </summary>
        private string _displayName;
        /// <summary>
        /// Consider list to design to.
        /// </summary>
        private ConsiderList _considerList;
        /// <summary>
        /// Material to design.
        /// </summary>
        private InventoryMaterial _material;
        /// <summary>
        /// Number of plies to design.
        /// </summary>
        private byte _ply;
        /// <summary>
        /// Frame (chord) spacing to design.
        /// </summary>
        private float _spacing;
        /// <summary>
        /// The selected plies for designing.
        /// </summary>
        /// <remarks>
        /// This will be used to match designs when considering with these designs from another pool.
        /// </remarks>
        private PlyFlag _selectedPlies;
        /// <summary>
        /// The selected spacings for designing.
        /// </summary>
        /// <remarks>
        /// This will be used to match designs when considering with these designs from another pool.
        /// </remarks>
        private float[] _selectedSpacings;

        private IInventoryMaterial[] consideredMaterials;
        private IInventoryMaterial[] flatMaterials;
        private bool _overrideDesign;

        [NonSerialized]
        private SpacingDesignStates legacyDesignStates;
        [NonSerialized]
        private bool legacySelectedMaterialIsFlat;

        /// <summary>
        /// Version of serialization.
        /// </summary>
        /// <remarks>
        /// Must be incremented when more data is added to the class in order to be compatible
        /// backwards with a persisted class.
        /// </remarks>
        private const byte _version = 2;
        #endregion

        #region Implementation of IMaterialSelection

        #region Inherited properties

        /// <summary>
        /// The material application catagory.
        /// </summary>
        public override MaterialApplicationCategory AppCat
        {
            get
            {
                return _appCat;
            }
        }
        /// <summary>
        /// Display name for selected material
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The name is built lazily. Copy constructors set it to empty, and
                // InternalInventoryResetDisplayName sets it to null, so either forces a rebuild on
                // next read.
                if ((_displayName == null) || (_displayName == String.Empty))
                {
                    _displayName = BuildDisplayName();
                }
                return _displayName;
            }
        }
        /// <summary>
        /// List of inventory materials to design to.
        /// </summary>
        public override ConsiderList SelectedInventoryConsiderList
        {
            get
            {
                return _considerList;
            }
        }
        /// <summary>
        /// Material to design.
        /// </summary>
        /// <remarks>This is needed by the ReClad framework.</remarks>
        internal InventoryMaterial Material
        {
            get
            {
                return _material;
            }
        }
        /// <summary>
        /// The inventory material for ReClad.
        /// </summary>
        public override IInventoryMaterial SelectedInventoryMaterial
        {
            get
            {
                return _material;
            }
        }
        /// <summary>
        /// True if the selected material is a 'flat'.
        /// </summary>
        public override bool SelectedIsFlat
        {
            get
            {
                // Flatness is judged by material ID membership in FlatMaterials, not by object
                // identity. This throws if _material is null.
                return FlatMaterials.Any(m => m.ID == _material.ID);
            }
        }
        /// <summary>
        /// Selected material
        /// </summary>
        public override IMaterial SelectedMaterial
        {
            get
            {
                // Dimensions are swapped only when the flat choice differs from the category's
                // automatic rotation. A flat material that is auto-rotated anyway keeps its stored
                // orientation.
                var materialShouldBeFlat = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
                var shouldSwapDims = SelectedIsFlat != materialShouldBeFlat;
                return MaterialsFactory.CreateMaterialInstance(_material, shouldSwapDims);
            }
        }
        /// <summary>
        /// Selected ply.
        /// </summary>
        public override byte SelectedPly
        {
            get
            {
                return _ply;
            }
        }
        /// <summary>
        /// Selected spacing.
        /// </summary>
        public override float SelectedSpacing
        {
            get
            {
                return _spacing;
            }
        }
        /// <summary>
        /// The selected plies for designing.
        /// </summary>
        /// <remarks>
        /// This will be used to match designs when considering with these designs from another pool.
        /// </remarks>
        public PlyFlag SelectedPlies { get { return _selectedPlies; } }
        /// <summary>
        /// The selected spacings for designing.
        /// </summary>
        /// <remarks>
        /// This will be used to match designs when considering with these designs from another pool.
        /// </remarks>
        public float[] SelectedSpacings { get { return _selectedSpacings; } }
        /// <summary>
        /// Gets the materials that this material set considers to be possible options.
        /// </summary>
        public IEnumerable<IInventoryMaterial> ConsideredMaterials
        {
            get
            {
                // A fresh empty array is returned rather than null, so callers may enumerate
                // without checking.
                if (consideredMaterials == null)
                    return new IInventoryMaterial[] { };
                return consideredMaterials;
            }
        }

        /// <summary>
        /// The list of materials that should be considered as flat material when auto-designing.
        /// </summary>
        public IEnumerable<IInventoryMaterial> FlatMaterials
        {
            get
            {
                if (flatMaterials == null)
                    return new IInventoryMaterial[] { };
                return flatMaterials;
            }
        }

        /// <summary>
        /// Override designs.
        /// </summary>
        public bool OverrideDesign { get { return _overrideDesign; } }
        #endregion

        #endregion

        #region Utilities

        /// <summary>
        /// Default wood inventory.
        /// </summary>
        internal SpacingDesignSelection(MaterialApplicationCategory appCat, Guid facilityId)
        {
            this._appCat = appCat;
            // The first licensed material of the facility's default consider list becomes the
            // selection. When the list is missing or empty, the facility default material is used
            // instead.
            this._considerList = DataMap.GetConsiderLists(facilityId).GetDefault(appCat);
            if (((_considerList != null) && (_considerList.InternalLicensedMaterials.Length != 0)))
                this._material = _considerList.InternalLicensedMaterials[0];
            else
                this._material = DefaultMaterials.GetDefaultMaterial(appCat, facilityId);
            this._ply = 1;
            this._spacing = DefaultConstants.Materials.DefaultSpacing;
            this._selectedPlies = PlyFlag.One;
            this._selectedSpacings = new float[] { _spacing };
            if (_considerList != null)
                consideredMaterials = _considerList.InternalLicensedMaterials.ToArray();
            else
                consideredMaterials = new IInventoryMaterial[0];

            // No material starts as flat.
            flatMaterials = new IInventoryMaterial[0];
        }

        /// <summary>
        /// Default joist inventory based on porpos joist.
        /// </summary>
        internal SpacingDesignSelection(MaterialApplicationCategory appCat, string materialName, float width, float depth, float weight, int plies)
        {
            this._appCat = appCat;
            this._considerList = Daldaren.Materials.ConsiderLists.GetGenericList(appCat);            
            MaterialApplicationCategoryCollection materialAppCats = new MaterialApplicationCategoryCollection();
            materialAppCats.Add(appCat);

            // A user-defined rectangle with a new ID is created on each call and added to the
            // generic consider list for the category, so repeated calls add repeated entries.
            var newMat = new InventoryUserDefinedRectangleMaterial(Guid.NewGuid(),
                         materialName, width, depth, MaterialManufacturers.GenericManufacturer, false, "altID",
                         Repository.UnknownDataSource, false, new ProductTags(), false);
            newMat.ProductWeight = weight;

            this._considerList.AddMaterial(newMat);
            this._material = newMat;
            this._ply = (byte)plies;
            this._spacing = DefaultConstants.Materials.DefaultSpacing;

            //SI-6956
            switch (plies)
            {
                case 2:
                    this._selectedPlies = PlyFlag.Two;
                    break;
                case 3:
                    this._selectedPlies = PlyFlag.Three;
                    break;
                case 4:
                    this._selectedPlies = PlyFlag.Four;
                    break;
                case 5:
                    this._selectedPlies = PlyFlag.Five;
                    break;
                default:
                    this._selectedPlies = PlyFlag.One;
                    break;
            }
            this._selectedSpacings = new float[] { _spacing };
            consideredMaterials = _considerList.InternalLicensedMaterials.ToArray();
            flatMaterials = new IInventoryMaterial[0];
        }
        /// <summary>
        /// Default joist inventory based on porpos joist.
        /// </summary>
        internal SpacingDesignSelection(MaterialApplicationCategory appCat, float width, float depth, float weight, int plies)
            : this(appCat, string.Format("{0} x {1} Generic Material", UnitsFactory.DefaultInstance.InternalToDisplayString(width, Units.Type.Distance, true), UnitsFactory.DefaultInstance.InternalToDisplayString(depth, Units.Type.Distance, true)), width, depth, weight, plies)
        { }

        /// <summary>
        /// Full set of properties, including a display name for the material design selection group.
        /// </summary>
        internal SpacingDesignSelection(MaterialApplicationCategory appCat, string displayName, ConsiderList considerList, InventoryMaterial material,
                   byte ply, float spacing, PlyFlag selectedPlies, float[] selectedSpacings, IEnumerable<IInventoryMaterial> considered, IEnumerable<IInventoryMaterial> flat, bool overrideDesign)
        {
            this._appCat = appCat;
            this._displayName = displayName;
            this._considerList = considerList;
            this._material = material;
            this._ply = ply;
            this._spacing = spacing;
            this._selectedPlies = selectedPlies;
            this._selectedSpacings = selectedSpacings;
            this._overrideDesign = overrideDesign;

            // The considered and flat collections are copied into new arrays here, but the
            // selected spacings array is shared with the caller.
            InternalSetConsideredMaterials(considered, flat);
        }
        #endregion

        #region IMaterialSelection Methods
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection)
        {
            this._appCat = selection._appCat;
            // The name is cleared so it is rebuilt from the copied state on first access.
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, ConsiderList considerList, IInventoryMaterial material, bool isFlat)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = considerList;
            this._material = (InventoryMaterial)material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
            // This must run after the material and the flat list are set, because it reads
            // SelectedIsFlat against the new material and edits the copied flat list.
            UpdateSelectedMaterialOrientation(isFlat);

        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, ConsiderList considerList)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, IInventoryMaterial material, bool isFlat)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = (InventoryMaterial)material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
            UpdateSelectedMaterialOrientation(isFlat);
        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, bool isFlat)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
            UpdateSelectedMaterialOrientation(isFlat);
        }
        /// <summary>
        /// Adds the selected material to the flat list, or removes it, so that SelectedIsFlat
        /// equals isFlat. When they already agree, nothing changes.
        /// </summary>
        internal void UpdateSelectedMaterialOrientation(bool isFlat)
        {
            //SI-4979, keeps flats and non-flat materials in the flat materials array in sync with the current selected material
            if (isFlat && !SelectedIsFlat)
            {
                flatMaterials = FlatMaterials.Concat(new[] { SelectedInventoryMaterial }).ToArray();
            }
            else if (!isFlat && SelectedIsFlat)
            {
                //SI-5034, a user can add a different material to a post/sill/sheet in joist/sheet mode.  BuilderAccess will display the flat materials as wide, so it is possible that the user would adjust the wide flat value to be a non-wide value.  
                //This was setting the flat property on the new material selection to false, which was causing the flat material that was perviously on the post/sill/sheet to be reset back to its default value
                //Changed so that selections are no longer allowed to reflect upon other selections because this wasn't actually fixing the other selection being created.  It was just preventing it from being reset.  SI-5278
                flatMaterials = FlatMaterials.Where(m => m.ID != SelectedInventoryMaterial.ID).ToArray();
            }
        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, byte ply)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }
        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, float spacing)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }

        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        public SpacingDesignSelection(SpacingDesignSelection selection, string displayName)
        {
            this._appCat = selection._appCat;
            this._displayName = displayName;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._selectedPlies = selection._selectedPlies;
            this._selectedSpacings = selection._selectedSpacings;
            this._overrideDesign = selection._overrideDesign;

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }

        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        /// <remarks>
        /// This new constructor lets us create a design for a specified set of plies and spacings.
        /// </remarks>
        public SpacingDesignSelection(SpacingDesignSelection selection,
            PlyFlag selectedPlies, float[] selectedSpacings)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._overrideDesign = selection._overrideDesign;

            // Plies are merged as a union of flags. Spacings are appended in order, skipping exact
            // float duplicates only, unlike the tolerance-based checks elsewhere.
            _selectedPlies = selection._selectedPlies | selectedPlies;

            var spacing = new List<float>();
            spacing.AddRange(selection._selectedSpacings);
            foreach (var item in selectedSpacings)
            {
                if (spacing.Contains(item) == false)
                    spacing.Add(item);
            }
            _selectedSpacings = spacing.ToArray();

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
            
        }

        /// <summary>
        /// Initializes the instance to the specified state with default properties.
        /// </summary>
        /// <remarks>
        /// This new constructor lets us create a design for a specified set of plies and spacings.
        /// </remarks>
        public SpacingDesignSelection(SpacingDesignSelection selection,
            PlyFlag selectedPlies, float[] selectedSpacings, bool overrideDesign)
        {
            this._appCat = selection._appCat;
            this._displayName = string.Empty;
            this._considerList = selection._considerList;
            this._material = selection._material;
            this._ply = selection._ply;
            this._spacing = selection._spacing;
            this._overrideDesign = overrideDesign;

            _selectedPlies = selection._selectedPlies | selectedPlies;

            var spacing = new List<float>();
            spacing.AddRange(selection._selectedSpacings);
            foreach (var item in selectedSpacings)
            {
                if (spacing.Contains(item) == false)
                    spacing.Add(item);
            }
            _selectedSpacings = spacing.ToArray();

            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
        }

        /// <summary>
        /// Determine if this material selection is identical to the passed in material selection.
        /// </summary>
        /// <param name="materialSelection">The material selection that is used to compare with this object's contents.</param>
        /// <returns>True if both material selections are contain the same material, ply, and spacing; otherwise false.</returns>
        public override bool SameContents(MaterialSelection materialSelection)
        {
            return SameContents(materialSelection as SpacingDesignSelection);
        }

        /// <summary>
        /// Determine if this material selection is identical to the passed in material selection.
        /// </summary>
        /// <param name="selection">The material selection that is used to compare with this object's contents.</param>
        /// <returns>True if both material selections are contain the same material, ply, and spacing; otherwise false.</returns>
        public bool SameContents(SpacingDesignSelection selection)
        {
            if (selection == null)
            {
                return false;
            }

            if (this == selection)
            {
                return true;
            }

            // The consider list and material match when they are the same reference or have equal
            // IDs. Spacing is compared within the distance tolerance, while selected spacings must
            // match exactly, in the same order.
            if (_appCat == selection._appCat) // application category
                if (_considerList == selection._considerList || (_considerList != null && selection._considerList != null && _considerList.ID == selection._considerList.ID)) // consider list
                    if (_material == selection._material || (_material != null && selection._material != null && _material.ID == selection._material.ID)) // inventory material
                        if (_ply == selection._ply                                                              // ply
                            && (Math.Abs(_spacing - selection._spacing) <= Units.ToleranceDistance)             // spacing
                            && _selectedPlies == selection._selectedPlies
                            && (_selectedSpacings == null ? 0 : _selectedSpacings.Length) == (selection._selectedSpacings == null ? 0 : selection._selectedSpacings.Length)
                            && _overrideDesign == selection._overrideDesign
                            && MaterialSelection.SameContents(consideredMaterials, selection.consideredMaterials)
                            && MaterialSelection.SameContents(flatMaterials, selection.flatMaterials)
                            )
                        {
                            for (int i = 0; _selectedSpacings != null && i < _selectedSpacings.Length; i++)
                            {
                                if (_selectedSpacings[i] != selection._selectedSpacings[i])
                                {
                                    return false;
                                }
                            }

                                    return true;
                        }
            return false;
        }

        /// <summary>
        /// Gets the materials for this instance.
        /// </summary>
        /// <returns>The materials for this instance.</returns>
        public override DesignMaterialCollection GetDesignMaterials()
        {
            DesignMaterialCollection collection = new DesignMaterialCollection();

            // Each material is expanded over every considered spacing and every enabled ply, so
            // the entry count is materials × spacings × plies.
            foreach (IDesignMaterial item in ConstructDesignConsiderList<IDesignMaterial>(DesignMaterial.NewInstance))
            {
                collection.Add(item);
            }

            return collection;
        }
        /// <summary>
        /// This function is for use with the ReClad pool framework.
        /// </summary>
        internal override void InternalSetConsideredMaterials(IEnumerable<IInventoryMaterial> considered, IEnumerable<IInventoryMaterial> flat)
        {
            consideredMaterials = considered.ToArray();
            flatMaterials = flat.ToArray();
        }
        /// <summary>
        /// Helper method for ConstructConsiderList.
        /// </summary>
        /// <typeparam name="T">IReClad product or its children.</typeparam>
        /// <param name="list">The list to add the product to.</param>
        /// <param name="productCreator">The delegate that creates te current product.</param>
        /// <param name="material">The material to add.</param>
        /// <param name="isFlat">True if this 'material' is actually an override that is a flat.</param>
        private void AddMaterialToDesignConsiderList<T>(List<T> list, CreateConsiderListEntry<T> productCreator, IMaterial material, bool isFlat, IEnumerable<float> consideredSpacings)
        {
            foreach (var thisSpacing in consideredSpacings)
            {
                // A ply is included when its flag is set or when it equals the current single ply.
                // For example, flags One|Three with _ply 2 produce plies 1, 2 and 3.
                if ((_selectedPlies & PlyFlag.One) == PlyFlag.One || this._ply == 1)
                    list.Add(productCreator(material, isFlat, 1, thisSpacing));
                if ((_selectedPlies & PlyFlag.Two) == PlyFlag.Two || this._ply == 2)
                    list.Add(productCreator(material, isFlat, 2, thisSpacing));
                if ((_selectedPlies & PlyFlag.Three) == PlyFlag.Three || this._ply == 3)
                    list.Add(productCreator(material, isFlat, 3, thisSpacing));
                if ((_selectedPlies & PlyFlag.Four) == PlyFlag.Four || this._ply == 4)
                    list.Add(productCreator(material, isFlat, 4, thisSpacing));
                if ((_selectedPlies & PlyFlag.Five) == PlyFlag.Five || this._ply == 5)//SI-6956
                    list.Add(productCreator(material, isFlat, 5, thisSpacing));
            }
        }

        /// <summary>
        /// Selected spacings come first, then the current spacing when no selected spacing lies
        /// within tolerance of it. With neither selected spacings nor a positive current spacing,
        /// the default spacing is used.
        /// </summary>
        private IEnumerable<float> SpacingsForDesignConsideration()
        {
            if (_selectedSpacings != null && _selectedSpacings.Length > 0)
            {
                foreach (var spacing in _selectedSpacings)
                    yield return spacing;

                // design against both the selected material's spacing and all selected spacings
                if (_selectedSpacings.Any(s => Math.Abs(_spacing - s) < Units.ToleranceDistance) == false)
                    yield return _spacing;
            }
            else if (_spacing > Units.ToleranceDistance)
            {
                yield return _spacing;
            }
            else
            {
                yield return DefaultConstants.Materials.DefaultSpacing;
            }
        }

        /// <summary>
        /// Expand this design selection into a collection of products of a given type.
        /// </summary>
        /// <typeparam name="T">A Framing Model product.</typeparam>
        /// <param name="productCreator">An object that produces instances of the productType.</param>
        /// <returns>A list of framing model materials.</returns>
        public IList<T> ConstructDesignConsiderList<T>(CreateConsiderListEntry<T> productCreator)
        {
            // Create and initialize return value.
            List<T> returnValue = new List<T>();

            if (_considerList != null)
            {
                // This is a lazy iterator. It is enumerated again for every material, so it
                // reflects field values at the time each material is expanded.
                var consideredSpacings = SpacingsForDesignConsideration();

                // The selected material is added first when it is not among the considered
                // materials, so it is always designed even when the consider list leaves it out.
                if (_material != null && !ConsideredMaterials.Any(mat => mat.ID == _material.ID))
                {
                    var materialShouldBeFlat = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
                    var shouldSwapDims = SelectedIsFlat != materialShouldBeFlat;
                    var mat = MaterialsFactory.CreateMaterialInstance(_material, shouldSwapDims);
                    AddMaterialToDesignConsiderList(returnValue, productCreator, mat, this.SelectedIsFlat, consideredSpacings);
                }

                foreach (InventoryMaterial mat in ConsideredMaterials)
                {
                    // A considered material is used only if it is the selection itself or is still
                    // in the current consider list, so stale entries are skipped.
                    if (mat == _material || (_considerList != null && _considerList.Contains(mat)))
                    {
                        var materialShouldBeFlat = MatCatHelper.IsAutoRotated(mat.MaterialType, _appCat);
                        var isFlat = FlatMaterials.Any(m => m.ID == mat.ID);
                        // The swap decision and isFlat both follow this material's own
                        // membership in the flat list.
                        var shouldSwapDims = isFlat != materialShouldBeFlat;
                        var inventoryMat = MaterialsFactory.CreateMaterialInstance(mat, shouldSwapDims);
                        AddMaterialToDesignConsiderList(returnValue, productCreator, inventoryMat, isFlat, consideredSpacings);
                    }
                }
            }

            return returnValue;
        }
        #region data accessors
        #endregion
        /// <summary>
        /// Returns the design selection as it was a frame or strongback.
        /// </summary>
        public void GetSelectedMaterialSize(out float width, out float depth)
        {
            if (_material == null)
            {
                // With no material, both dimensions are zero.
                width = depth = 0;
            }
            else
            {
                // A flat member lies on its side: its depth becomes the width, and its width times
                // the ply count becomes the depth. For example, 1.5 × 3.5 with 2 plies laid flat
                // gives 3.5 wide by 3 deep.
                if (SelectedIsFlat)
                {
                    width = _material.ActualDepth;
                    depth = _material.ActualWidth * this._ply;
                }
                else
                {
                    width = _material.ActualWidth * this._ply;
                    depth = _material.ActualDepth;
                }
            }

        }
        /// <summary>
        /// Creates a new MaterialSelection that is the same state as the current MaterialSelection.
        /// </summary>
        /// <returns>The new MaterialSelection.</returns>
        public override MaterialSelection Copy()
        {
            return new SpacingDesignSelection(_appCat, _displayName, _considerList, _material, _ply, _spacing,
                                              _selectedPlies, _selectedSpacings, ConsideredMaterials, FlatMaterials, _overrideDesign);
        }
        #endregion

        #region ReClad overrides
        /// <summary>
        /// Invokes display name reset - necessary for ReClad framework.
        /// </summary>
        internal override void InternalInventoryResetDisplayName()
        {
            this._displayName = null;
        }
        /// <summary>
        /// Sets the considered list - necessary for ReClad framework.
        /// </summary>
        internal override ConsiderList InternalInventoryConsiderList
        {
            set
            {
                this._considerList = value;
            }
        }
        /// <summary>
        /// Sets the material - necessary for ReClad framework.
        /// </summary>
        internal override IInventoryMaterial InternalInventoryMaterial
        {
            set
            {
                this._material = (InventoryMaterial)value;
            }
        }
        /// <summary>
        /// Sets the spacing - necessary for ReClad framework.
        /// </summary>
        internal override float InternalMaterialSpacing
        {
            set
            {
                this._spacing = value;
            }
        }
        /// <summary>
        /// Sets the ply - necessary for ReClad framework.
        /// </summary>
        internal override int InternalMaterialPly
        {
            set
            {
                this._ply = (byte)value;
            }
        }

        #endregion


        #region Note!  When changed material selection stuff.  Change is reflected in State classes in this file!

        /// <summary>
        /// Convert to MaterialDesignSelection.
        /// </summary>
        /// <returns></returns>
        public MaterialDesignSelection ToMaterialDesignSelection()
        {
            return new MaterialDesignSelection(_appCat, _displayName, _considerList, _material,
                                               ConsideredMaterials, FlatMaterials, _overrideDesign,
                                               _spacing);
        }

        /// <summary>
        /// Convert to PlyDesignSelection.
        /// </summary>
        /// <returns></returns>
        public PlyDesignSelection ToPlyDesignSelection()
        {
            return new PlyDesignSelection(_appCat, _displayName, _considerList, _material, _ply, _selectedPlies,
                                          ConsideredMaterials, FlatMaterials, _overrideDesign, _spacing);

        }

        #endregion

        #region old constructors for older serialized data
        /// <summary>
        /// Persistence constructor.
        /// </summary>
        /// <param name="info">Serialization information object.</param>
        /// <param name="context">The streaming context.</param>
        private SpacingDesignSelection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
            // Spacing is kept from the file only for floor joists, roof joists and roof joist
            // ceilings; every other category is reset to the default spacing after loading.
            if (_appCat != MaterialApplicationCategory.FloorMembers_Joist &&
                _appCat != MaterialApplicationCategory.RoofMembers_Joist && _appCat != MaterialApplicationCategory.RoofMembers_Joist_Ceiling)
                _spacing = DefaultConstants.Materials.DefaultSpacing;

            SpacingDesignStates state;
            // Older files stored per-material design states instead of considered and flat arrays.
            // They are kept here and turned into the arrays in OnDeserialization, once the object
            // graph is complete.
            if(info.TryGetValue("_spacingDesignStates", out state))
            {
                legacyDesignStates = state;
            }
            bool flag;
            // The flat flag of the selected material is kept for the same reason. Newer data
            // derives it from membership in the flat materials list instead.
            if(info.TryGetValue("_isFlat", out flag))
            {
                legacySelectedMaterialIsFlat = flag;
            }
        }

        /// <summary>
        /// Serialization method.
        /// </summary>
        /// <param name="info">The serialization information object.</param>
        /// <param name="context">The serialization context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //SI-5874
            //Reverting the fix back to 15.1 harm release logic, 
            //Post and sill app cats should be returned to harm for compatibility
            var oldAppCat = _appCat;
            // The category is swapped for its legacy-safe value only while writing, then restored.
            // Anything that throws between the swap and the restore would leave the instance
            // holding the legacy category.
            _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);

            SerializeHelper.DataOut(this, info, context);

            //SI-5874 : Revert to old app cat
            _appCat = oldAppCat;

            // The legacy states and the flat flag are written only when persisting to a file, so
            // that older readers of saved files still find the keys they expect.
            if(SerializeHelper.CurrentPersistType == SerializeHelper.PersistType.File)
            {
                var legacyState = ToLegacySpacingDesignStates();
                info.AddValue("_spacingDesignStates", legacyState);
                info.AddValue("_isFlat", SelectedIsFlat);
            }
        }

        /// <summary>
        /// Builds the older per-material structure: one state per considered material, each with a
        /// group for every distinct selected spacing. Every ply is marked NotDesigned, because
        /// design results are not carried in this form.
        /// </summary>
        private SpacingDesignStates ToLegacySpacingDesignStates()
        {
            var materialStates = new List<SpacingDesignState>();

            var spacings = new List<float>();
            // Spacings within the distance tolerance of one already kept are dropped. For example,
            // 16 and 16.0001 give one group if the tolerance is larger than 0.0001.
            foreach (var selectedSpacing in SelectedSpacings ?? new float[0])
            {
                if(spacings.Any(spc=>Math.Abs(selectedSpacing - spc) < Units.ToleranceDistance) == false)
                spacings.Add(selectedSpacing);
            }

            foreach(InventoryMaterial material in ConsideredMaterials)
            {
                var spacingsGroups = new List<SpacingStatusGroup>();
                foreach (var spacing in spacings)
                {
                    var plies = new List<PlyStatusPair>();
                    if ((SelectedPlies & PlyFlag.One) == PlyFlag.One || this.SelectedPly == 1)
                        plies.Add(new PlyStatusPair(1, MaterialDesignStatus.Undesigned));
                    if ((SelectedPlies & PlyFlag.Two) == PlyFlag.Two || this.SelectedPly == 2)
                        plies.Add(new PlyStatusPair(2, MaterialDesignStatus.Undesigned));
                    if ((SelectedPlies & PlyFlag.Three) == PlyFlag.Three || this.SelectedPly == 3)
                        plies.Add(new PlyStatusPair(3, MaterialDesignStatus.Undesigned));
                    if ((SelectedPlies & PlyFlag.Four) == PlyFlag.Four || this.SelectedPly == 4)
                        plies.Add(new PlyStatusPair(4, MaterialDesignStatus.Undesigned));
                    if ((SelectedPlies & PlyFlag.Five) == PlyFlag.Five || this.SelectedPly == 5)
                        plies.Add(new PlyStatusPair(5, MaterialDesignStatus.Undesigned));
                    spacingsGroups.Add(new SpacingStatusGroup(spacing, plies.ToArray()));
                }
                var isFlat = FlatMaterials.Any(m => m.ID == material.ID);
                materialStates.Add(new SpacingDesignState(this._appCat, material, isFlat, spacingsGroups.ToArray()));
            }

            return new SpacingDesignStates(materialStates.ToArray());
        }

        /// <summary>
        /// Restores the state carried over from older serialized data.
        /// </summary>
        /// <remarks>
        /// Implemented for IDeserializationCallback - do not remove.
        /// </remarks>
        public void OnDeserialization(object sender)
        {

            // Legacy states, when present, replace the considered and flat arrays that DataIn
            // read. The field is cleared afterwards so it is never applied a second time.
            CleanupDesignStates(legacyDesignStates);
            legacyDesignStates = null;

            // The selected material is added to the flat list only when the old flag says it was
            // flat and the list does not yet contain it.
            if(legacySelectedMaterialIsFlat && !SelectedIsFlat)
            {
                UpdateSelectedMaterialOrientation(legacySelectedMaterialIsFlat);
                legacySelectedMaterialIsFlat = false;
            }

            // Files written without selected spacings get the single current spacing, but only for
            // joist categories with a positive spacing. Otherwise the array stays null or empty,
            // and SpacingsForDesignConsideration falls back to the single spacing or the default.
            if (_selectedSpacings == null || _selectedSpacings.Length == 0)
            {
                if (_spacing > Units.ToleranceDistance)
                {
                if (_appCat == MaterialApplicationCategory.FloorMembers_Joist ||
                    _appCat == MaterialApplicationCategory.RoofMembers_Joist  || _appCat == MaterialApplicationCategory.RoofMembers_Joist_Ceiling)
                    _selectedSpacings = new float[] { _spacing };
                }
            }
        }

        /// <summary>
        /// A null argument means the data carried no legacy states, so the arrays read from the
        /// data are left unchanged.
        /// </summary>
        private void CleanupDesignStates(SpacingDesignStates designStates)
        {
            if (designStates == null)
                return;

            var materials = new InventoryMaterials();
            var flats = new InventoryMaterials();

            foreach(var state in designStates)
            {
                materials.Add(state.Material);
                if(state.IsFlat)
                    flats.Add(state.Material);
            }

            InternalSetConsideredMaterials(materials, flats);
        }


        #endregion

    }
    #endregion

}
