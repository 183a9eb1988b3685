/*
 * Holds one chosen inventory material with its consider list, a snapshot of considered materials,
 * and the subset of those marked flat. The selected material counts as flat when its ID is in the
 * flat array, and its instance rotation is that flat flag XOR the category's auto-rotation rule.
 * Changes produce new instances: the copy constructor re-snapshots both arrays and then adds the
 * selected material to, or removes it from, the flat array to match the requested orientation. Ply
 * is fixed at one. Serialization writes a legacy-safe category and then restores the live one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using DefaultConstants = Daldaren.Shared.DefaultConstants;

namespace Daldaren.Materials
{
    [Serializable]
    public class MaterialDesignSelection : MaterialSelection, IPersist, ISerializable
    {
        MaterialApplicationCategory _appCat;
        string _displayName;
        ConsiderList _considerList;
        InventoryMaterial _material;
        /// <summary>
        /// Considered and flat materials are kept as separate arrays, and flat membership is tested
        /// by ID, not by reference.
        /// </summary>
        IInventoryMaterial[] consideredMaterials;
        IInventoryMaterial[] flatMaterials;
        float spacing;
        bool _overrideDesign;

        public override MaterialApplicationCategory AppCat
        {
            get
            {
                return _appCat;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Built lazily on first read, and again after InternalInventoryResetDisplayName
                // sets the field to null or the copy constructor sets it to empty.
                if (_displayName == null || _displayName == string.Empty)
                {
                    _displayName = BuildDisplayName();
                }

                return _displayName;
            }
        }

        public override ConsiderList SelectedInventoryConsiderList
        {
            get
            {
                return _considerList;
            }
        }

        public override IInventoryMaterial SelectedInventoryMaterial
        {
            get
            {
                return _material;
            }
        }

        internal InventoryMaterial Material
        {
            get
            {
                return _material;
            }
        }

        public IEnumerable<IInventoryMaterial> ConsideredMaterials
        {
            get
            {
                // A null array is reported as an empty sequence, so callers can enumerate without
                // a null check.
                if (consideredMaterials == null)
                {
                    return new IInventoryMaterial[0];
                }

                return consideredMaterials;
            }
        }

        public IEnumerable<IInventoryMaterial> FlatMaterials
        {
            get
            {
                if (flatMaterials == null)
                {
                    return new IInventoryMaterial[0];
                }

                return flatMaterials;
            }
        }

        public override bool SelectedIsFlat
        {
            get
            {
                // Matches by ID, so a flat entry that is a different object with the same ID still
                // counts. With an empty flat list the result is false.
                return FlatMaterials.Any(m => m.ID == _material.ID);
            }
        }

        public override byte SelectedPly
        {
            get
            {
                // This selection type has a fixed ply count of one.
                return (byte)1;
            }
        }

        public override float SelectedSpacing
        {
            get
            {
                return spacing;
            }
        }

        public override IMaterial SelectedMaterial
        {
            get
            {
                // Rotation is flat XOR auto-rotated. For example, flat with an auto-rotated
                // category gives an unrotated instance, and flat with a non-rotated category gives
                // a rotated one.
                bool hasAutoRotated = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
                return MaterialsFactory.CreateMaterialInstance(_material, SelectedIsFlat != hasAutoRotated);
            }
        }

        public bool OverrideDesign
        {
            get
            {
                return _overrideDesign;
            }
        }

        /// <summary>
        /// The 'as' cast leaves _material null when the argument is not an InventoryMaterial. Both
        /// sequences are copied into new arrays, so the caller's collections are not shared.
        /// </summary>
        internal MaterialDesignSelection(MaterialApplicationCategory appCat, string displayName,
            ConsiderList considerList, IInventoryMaterial material,
            IEnumerable<IInventoryMaterial> considered, IEnumerable<IInventoryMaterial> flat,
            bool overrideDesign, float spacing)
        {
            _appCat = appCat;
            _displayName = displayName;
            _considerList = considerList;
            _material = material as InventoryMaterial;
            _overrideDesign = overrideDesign;
            this.spacing = spacing;
            InternalSetConsideredMaterials(considered, flat);
        }

        /// <summary>
        /// The display name is cleared so it is rebuilt for the new material. The arrays must be
        /// copied before UpdateSelectedMaterialOrientation runs, because that method reads
        /// SelectedIsFlat, which depends on both flatMaterials and _material. The direct cast
        /// throws for a material that is not an InventoryMaterial.
        /// </summary>
        public MaterialDesignSelection(MaterialDesignSelection selection, ConsiderList considerList,
            IInventoryMaterial material, bool isFlat)
        {
            _appCat = selection._appCat;
            _displayName = string.Empty;
            _considerList = considerList;
            _material = (InventoryMaterial)material;
            _overrideDesign = selection._overrideDesign;
            spacing = selection.spacing;
            InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
            UpdateSelectedMaterialOrientation(isFlat);
        }

        /// <summary>
        /// Keeps this instance's category and spacing and replaces everything else with the
        /// arguments.
        /// </summary>
        internal MaterialDesignSelection Copy(string displayName, ConsiderList considerList,
            InventoryMaterial material, bool overrideDesign, InventoryMaterials considered,InventoryMaterials flats)
        {
            return new MaterialDesignSelection(_appCat, displayName, considerList, material,considered.ToArray(),flats.ToArray(), overrideDesign, spacing);
        }

        public override bool SameContents(MaterialSelection materialSelection)
        {
            // A selection of any other subtype casts to null, so the comparison returns false.
            return this.SameContents(materialSelection as MaterialDesignSelection);
        }

        public bool SameContents(MaterialDesignSelection selection)
        {
            if (selection == null)
            {
                return false;
            }

            if (this == selection)
            {
                return true;
            }

            // The consider list and the material are equal if they are the same reference or have
            // the same ID. Spacing uses exact float equality. The arrays are compared element by
            // element in order, so the same materials in a different order do not match.
            if (_appCat == selection._appCat
            && (_considerList == selection._considerList || (_considerList != null && selection._considerList != null && _considerList.ID == selection._considerList.ID))
            && (_material == selection._material || (_material != null && selection._material != null && _material.ID == selection._material.ID))
            && _overrideDesign == selection._overrideDesign
            && spacing == selection.spacing
            && MaterialSelection.SameContents(consideredMaterials, selection.consideredMaterials)
            && MaterialSelection.SameContents(flatMaterials, selection.flatMaterials)
            )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each considered material gets ply 1 and the default spacing, not this selection's
        /// spacing field.
        /// </summary>
        public override DesignMaterialCollection GetDesignMaterials()
        {
            DesignMaterialCollection result = new DesignMaterialCollection();

            foreach (IInventoryMaterial im in ConsideredMaterials)
            {
                bool hasAutoRotated = MatCatHelper.IsAutoRotated(im.MaterialType, _appCat);
                bool isFlat = FlatMaterials.Any(mat => mat.ID == im.ID);
                // Rotation and the flat flag both follow each material's own flat state.
                IDesignMaterial dm = DesignMaterial.NewInstance(MaterialsFactory.CreateMaterialInstance(im, isFlat != hasAutoRotated), isFlat, 1, DefaultConstants.Materials.DefaultSpacing);
                result.Add(dm);
            }

            return result;
        }

        internal override void InternalSetConsideredMaterials(IEnumerable<IInventoryMaterial> considered, IEnumerable<IInventoryMaterial> flat)
        {
            // ToArray takes a snapshot of each sequence. A null sequence makes LINQ throw
            // ArgumentNullException.
            consideredMaterials = considered.ToArray();
            flatMaterials = flat.ToArray();
        }

        public override MaterialSelection Copy()
        {
            // The constructor copies the arrays again, so the copy does not share them with this
            // instance.
            return new MaterialDesignSelection(_appCat, _displayName, _considerList, _material, ConsideredMaterials, FlatMaterials, _overrideDesign, spacing);
        }

        internal override void InternalInventoryResetDisplayName()
        {
            // Setting null, rather than empty, also makes the next DisplayName read rebuild the
            // name.
            _displayName = null;
        }

        internal override ConsiderList InternalInventoryConsiderList
        {
            set
            {
                _considerList = value;
            }
        }

        internal override IInventoryMaterial InternalInventoryMaterial
        {
            set
            {
                _material = (InventoryMaterial)value;
            }
        }

        /// <summary>
        /// The assigned value is discarded. Here spacing changes only through a constructor or
        /// ToSpacingDesignSelection.
        /// </summary>
        internal override float InternalMaterialSpacing
        {
            set
            {
            }
        }

        /// <summary>
        /// The assigned value is discarded, and SelectedPly stays 1.
        /// </summary>
        internal override int InternalMaterialPly
        {
            set
            {
            }
        }

        public SpacingDesignSelection ToSpacingDesignSelection()
        {
            // A zero spacing is replaced with the default on this instance too, not just in the
            // result. The single ply entry then equals that spacing.
            if (this.spacing == 0) this.spacing = DefaultConstants.Materials.DefaultSpacing;
            PlyFlag plyDesignFlag = PlyFlag.One;

            float[] plys = { spacing };

            return new SpacingDesignSelection(_appCat, _displayName, _considerList, _material, 1, spacing, plyDesignFlag, plys, ConsideredMaterials, FlatMaterials, _overrideDesign);
        }

        #region Persistence

        private MaterialDesignSelection(SerializationInfo info, StreamingContext context)
        {
            // Fields are filled by SerializeHelper.DataIn rather than by the normal constructors.
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            MaterialApplicationCategory appCat = this._appCat;
            // The legacy-safe category is swapped in only while DataOut writes, then the live
            // value is put back.
            _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);
            SerializeHelper.DataOut(this, info, context);
            _appCat = appCat;

        }

        #endregion Persistence

        /// <summary>
        /// Adds the selected material to the end of the flat array when asked for flat and it is
        /// not already there. Removes every entry with its ID when asked for not flat. Otherwise
        /// the array is left as it is.
        /// </summary>
        private void UpdateSelectedMaterialOrientation(bool isFlat)
        {
            if (isFlat && !SelectedIsFlat)
            {
                flatMaterials = FlatMaterials.Concat(new IInventoryMaterial[] { SelectedInventoryMaterial }).ToArray();
            }
            else if (!isFlat && SelectedIsFlat)
            {
                flatMaterials = FlatMaterials.Where(m => m.ID != SelectedInventoryMaterial.ID).ToArray();
            }
        }
    }
}
