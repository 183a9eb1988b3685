using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using LormeNix.Foundation.Utilities;

namespace Daldaren.Materials
{
    /// <summary>
    /// The pooled, unchangeable selection of a material chosen without a design (a
    /// NonDesignSelection); each change makes a new instance, as DesignMaterialSelection does
    /// for designed materials.
    /// </summary>
    [Serializable]
    [FlyweightApproved]
    public sealed class NonDesignMaterialSelection : MaterialSelectionBase, IPersist, ISerializable
    {
        private class NonDesignMaterialSelectionComparer : IEqualityComparer<NonDesignMaterialSelection>
        {
            bool IEqualityComparer<NonDesignMaterialSelection>.Equals(NonDesignMaterialSelection x, NonDesignMaterialSelection y)
            {
                return x.SameContents(y);
            }

            int IEqualityComparer<NonDesignMaterialSelection>.GetHashCode(NonDesignMaterialSelection obj)
            {
                int hash = obj._selection.AppCat.GetHashCode();
                if (obj.SelectedInventoryMaterial != null)
                    hash ^= obj.SelectedInventoryMaterial.ID.GetHashCode();
                if (obj.SelectedInventoryConsiderList != null)
                    hash ^= obj.SelectedInventoryConsiderList.ID.GetHashCode();
                return hash;
            }
        }

        private static readonly FlyweightPool<NonDesignMaterialSelection> pooledReferences = new FlyweightPool<NonDesignMaterialSelection>(new NonDesignMaterialSelectionComparer(), false);

        private NonDesignSelection _selection;

        private NonDesignMaterialSelection(NonDesignSelection selection)
        {
            _selection = selection;
        }

        /// <summary>
        /// The facility's default selection of the category.
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(MaterialApplicationCategory category, Guid facilityId)
        {
            category = MatCatHelper.ValidateApplicationCategory(category);
            return Intern(new NonDesignMaterialSelection(new NonDesignSelection(category, facilityId)));
        }

        /// <summary>
        /// The selection's material under the category (a plane's decking keeps the one copied).
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(MaterialApplicationCategory category, NonDesignMaterialSelection selection)
        {
            category = MatCatHelper.ValidateApplicationCategory(category);
            return Intern(new NonDesignMaterialSelection(new NonDesignSelection(category, selection._selection)));
        }

        /// <summary>
        /// The selection as it is (a beam's capping plate takes the one the grid shows).
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection)
        {
            return NewInstance(selection, selection.SelectedMaterialIsFlat);
        }

        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection, bool isFlat)
        {
            return NewInstance(selection, selection.SelectedInventoryConsiderList, selection.SelectedInventoryMaterial, isFlat);
        }

        /// <summary>The selection with the inventory list and material given, as flat as it was.</summary>
        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection, ConsiderList considerList, IInventoryMaterial material)
        {
            return NewInstance(selection, considerList, material, selection.SelectedMaterialIsFlat);
        }

        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection, ConsiderList considerList, IInventoryMaterial material, bool isFlat)
        {
            return Intern(new NonDesignMaterialSelection(new NonDesignSelection(selection._selection, considerList, material, isFlat)));
        }

        /// <summary>
        /// The pooled instance with the same contents.
        /// </summary>
        /// <summary>
        /// The selection with the material chosen in its consider list (part 204's openings and
        /// junctions replace a member's material so); a material that is not an inventory
        /// material leaves the selection's own.
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(MaterialSelectionBase selection, IMaterial material)
        {
            // A designed selection (a portal's or seam blocking's, which callers pass as the base)
            // gives way to its category's selection at its facility, with its own list and material.
            NonDesignMaterialSelection nonDesign = selection as NonDesignMaterialSelection
                ?? NewInstance(selection.ApplicationCategory, selection.SelectedInventoryConsiderList.FacilityId);
            return NewInstance(nonDesign, selection.SelectedInventoryConsiderList, material as IInventoryMaterial ?? selection.SelectedInventoryMaterial);
        }

        /// <summary>
        /// The selection with the list given and the material chosen from it, as the material
        /// stands (part 204's junction templates cycle a member through a list's materials so).
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection, ConsiderList considerList, IMaterial material)
        {
            return NewInstance(selection, considerList, material.InventoryMaterial, material.IsRotated);
        }

        /// <summary>
        /// The selection with the ply count given: a selection without a design has one ply (as
        /// Copy_SetPlies says), so it is the same selection (part 204's side blocks and opening
        /// supports ask for theirs so).
        /// </summary>
        public static NonDesignMaterialSelection NewInstance(NonDesignMaterialSelection selection, int plies)
        {
            return (NonDesignMaterialSelection)selection.Copy_SetPlies(plies);
        }

        public static NonDesignMaterialSelection Intern(NonDesignMaterialSelection src)
        {
            if (src == null) return null;
            return pooledReferences.Intern(src);
        }

        /// <summary>
        /// The pooled instance of a selection of the category; a selection of another category
        /// gives way to the category's default at the same facility.
        /// </summary>
        public static NonDesignMaterialSelection Intern(MaterialApplicationCategory category, NonDesignMaterialSelection src)
        {
            if (src == null) return null;
            if (src.ApplicationCategory != category)
                return NewInstance(category, src.SelectedInventoryConsiderList.FacilityId);
            return Intern(src);
        }

        /// <summary>
        /// Points each pooled selection at the current consider list and material of the same
        /// ids, after the materials were read again.
        /// </summary>
        internal static void RefreshMaterials()
        {
            foreach (NonDesignMaterialSelection p in pooledReferences)
            {
                ConsiderList current = p.SelectedInventoryConsiderList;
                if (current == null)
                    continue;
                ConsiderList list = DataMap.GetConsiderLists(current.FacilityId).GetConsiderList(current.ApplicationCategory, current.ID);
                if (list == null)
                    continue;
                IInventoryMaterial mat = p.SelectedInventoryMaterial == null ? null : list.FindLicensedInventoryMaterial(p.SelectedInventoryMaterial.ID);
                p._selection = new NonDesignSelection(p._selection, list, mat ?? p.SelectedInventoryMaterial, p.SelectedMaterialIsFlat);
            }
        }

        public NonDesignSelection NonDesignSelection
        {
            get { return _selection; }
        }

        public override MaterialSelection MaterialSelection
        {
            get { return _selection; }
        }

        public override MaterialSelectionBase Copy_SetSelected(ConsiderList considerList, IInventoryMaterial material, bool isFlat)
        {
            return NewInstance(this, considerList, material, isFlat);
        }

        public override MaterialSelectionBase Copy_SetSelected(ConsiderList considerList)
        {
            return NewInstance(this, considerList, SelectedInventoryMaterial, SelectedMaterialIsFlat);
        }

        public override MaterialSelectionBase Copy_SetSelected(IInventoryMaterial material, bool isFlat)
        {
            return NewInstance(this, SelectedInventoryConsiderList, material, isFlat);
        }

        public override MaterialSelectionBase Copy_SetSelectedMaterial(IMaterial selectedMaterialArg)
        {
            return NewInstance(this, SelectedInventoryConsiderList, selectedMaterialArg.InventoryMaterial, selectedMaterialArg.IsRotated);
        }

        public override MaterialSelectionBase Copy_SetDisplayName(string newName)
        {
            return Intern(new NonDesignMaterialSelection(new NonDesignSelection(_selection, newName)));
        }

        /// <summary>
        /// A selection without a design has one ply: the copy is the same selection.
        /// </summary>
        public override MaterialSelectionBase Copy_SetPlies(int newPlies)
        {
            return this;
        }

        /// <summary>
        /// A selection without a design has the default spacing: the copy is the same selection.
        /// </summary>
        public override MaterialSelectionBase Copy_SetSpacing(float newSpacing)
        {
            return this;
        }

        public override MaterialSelectionBase Copy_SetFlat(bool newFlat)
        {
            return NewInstance(this, newFlat);
        }

        public override MaterialSelectionBase Copy()
        {
            return Intern(new NonDesignMaterialSelection((NonDesignSelection)_selection.Copy()));
        }

        public override bool SameContents(MaterialSelectionBase m)
        {
            NonDesignMaterialSelection selection = m as NonDesignMaterialSelection;
            if (selection == null)
                return false;
            if (ReferenceEquals(this, selection))
                return true;
            return _selection.SameContents(selection._selection);
        }

        #region Persistence
        private NonDesignMaterialSelection(SerializationInfo info, StreamingContext context)
        {
            _selection = (NonDesignSelection)info.GetValue("_selection", typeof(NonDesignSelection));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_selection", _selection);
        }
        #endregion Persistence
    }
}
