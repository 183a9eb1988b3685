/*
 * Wraps one SpacingDesignSelection and routes every new instance through Intern, which aligns its
 * application category and then passes it to a static FlyweightPool that compares by contents. The
 * factory and Copy_ methods leave the current selection untouched: each builds a new
 * SpacingDesignSelection from it with one value changed, or from plain dimensions, and interns the
 * result. RefreshMaterials is the one path that replaces the wrapped selection on instances
 * already in the pool, rebuilding each one from the consider lists currently held in DataMap.
 * Serialization writes and reads just the wrapped selection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;

namespace Daldaren.Materials
{
    [Serializable]
    [FlyweightApproved]
    public sealed class DesignMaterialSelection : MaterialSelectionBase, IPersist, ISerializable, ISpecializedUndoRedoMemento
    {
		/// <summary>
		/// Pool comparer: equality is SameContents, and the hash combines the IDs of the selected
		/// inventory material and consider list with XOR. A missing part counts as 0, so a
		/// selection with neither hashes to 0.
		/// </summary>
		private class DesignMaterialSelectionFlyweightpoolComparer : IEqualityComparer<DesignMaterialSelection>
		{
			bool IEqualityComparer<DesignMaterialSelection>.Equals(DesignMaterialSelection x, DesignMaterialSelection y)
			{
				return x.SameContents(y);
			}

			int IEqualityComparer<DesignMaterialSelection>.GetHashCode(DesignMaterialSelection obj)
			{
				return (obj.SelectedInventoryMaterial == null ? 0 : obj.SelectedInventoryMaterial.ID.GetHashCode()) ^ (obj.SelectedInventoryConsiderList == null ? 0 : obj.SelectedInventoryConsiderList.ID.GetHashCode());
			}
		}

		/// <summary>
		/// Shared by every factory through Intern and enumerated by RefreshMaterials.
		/// </summary>
		private static readonly FlyweightPool<DesignMaterialSelection> pooledReferences = new FlyweightPool<DesignMaterialSelection>(new DesignMaterialSelectionFlyweightpoolComparer(), false);

		/// <summary>
		/// Builds a generic selection from dimensions, weight and ply count rather than from an
		/// inventory material; the overload taking a name does the same with an explicit display
		/// name.
		/// </summary>
		public static DesignMaterialSelection NewGenericInstance(MaterialApplicationCategory category, float width, float depth, float weight, int plies)
        {
            return Intern(category, new DesignMaterialSelection(new SpacingDesignSelection(category, width, depth, weight, plies)));
        }

        public static DesignMaterialSelection NewGenericDesignAccessoryInstance(MaterialApplicationCategory category, IShapeMaterial material)
        {
            // Width is ActualWidth less WebThickness, kept whole for filler blocks and halved for
            // every other category; for example 3.5 and 0.5 give 3.0 for filler blocks and 1.5
            // otherwise.
            float width = (material.ActualWidth - material.WebThickness) / (category == MaterialApplicationCategory.ReinforcementAccessories_FillerBlocks ? 1 : 2);
            // Depth removes both flanges: ActualDepth 11.875 with FlangeDepth 1.5 gives 8.875.
            float depth = material.ActualDepth - 2 * material.FlangeDepth;

            // Accessory selections get no weight and a single ply.
            float weight = 0f;
            int plies = 1;
            // The name is the localized category text followed by the product name in parentheses.
            string displayName = Strings.Text(MatCatHelper.Calc_FindDisplayID(category)) + " (" + material.ProductName + ")";

            return Intern(category, new DesignMaterialSelection(new SpacingDesignSelection(category, displayName, width, depth, weight, plies)));
        }




        public static DesignMaterialSelection NewGenericInstance(MaterialApplicationCategory category, string name, float width, float depth, float weight, int plies)
        {
            return Intern(category, new DesignMaterialSelection(new SpacingDesignSelection(category, name, width, depth, weight, plies)));
        }

        /// <summary>
        /// Reuses the source's SpacingDesignSelection reference unchanged. Any switch to the new
        /// category happens in Intern, which rebuilds the selection when the categories differ.
        /// </summary>
        public static DesignMaterialSelection NewInstanceSubstituteCategory(MaterialApplicationCategory category, DesignMaterialSelection selection)
        {
            return Intern(category, new DesignMaterialSelection(selection.SpacingDesignSelection));
        }

        /// <summary>
        /// Creates the default selection for a category at a facility; the constructor validates
        /// the category first.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, System.Guid facilityId)
        {
            return Intern(category, new DesignMaterialSelection(category, facilityId));
        }

        /// <summary>
        /// Wraps the given SpacingDesignSelection without copying it.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, SpacingDesignSelection spacingDesignSelection)
        {
            return Intern(category, new DesignMaterialSelection(spacingDesignSelection));
        }

        // hoopdie doo, this seems to be a COPY-constructor.  We can SHARE the same spacingDesignSelection object as we
        // are IMMUTABLE and no one can alter either the source (selection) or the destination items.  ever.
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, DesignMaterialSelection selection)
        {
            return Intern(category, new DesignMaterialSelection(selection.SpacingDesignSelection));
        }

        /// <summary>
        /// Replaces the selected material with material.InventoryMaterial, using material.IsRotated
        /// as the flat flag.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, DesignMaterialSelection selection, IMaterial material)
        {
            return Intern(category, new DesignMaterialSelection(selection, material));
        }

        /// <summary>
        /// As above, but also switches to the given consider list.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, DesignMaterialSelection selection, ConsiderList considerList, IMaterial material)
        {
            return Intern(category, new DesignMaterialSelection(selection, considerList, material));
        }

        /// <summary>
        /// The ply count is narrowed to byte, so outside an overflow-checked context it wraps
        /// modulo 256; 300 becomes 44.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, DesignMaterialSelection selection, int ply)
        {
            return Intern(category, new DesignMaterialSelection(new SpacingDesignSelection(selection.SpacingDesignSelection, (byte)ply)));
        }

        /// <summary>
        /// Converts a non-design selection. A default design selection is built for the category at
        /// the facility of the source's consider list, then the source's selected instance material
        /// is applied to it. Only the final result is interned, not the intermediate selection.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, NonDesignMaterialSelection selection)
        {
            DesignMaterialSelection selectionNew = new DesignMaterialSelection(category, selection.SelectedInventoryConsiderList.FacilityId);
            return NewInstance(category, selectionNew, selection.SelectedInstanceMaterial);
        }

        /// <summary>
        /// Only the facility is taken from the source; the consider list and material come from the
        /// arguments.
        /// </summary>
        public static DesignMaterialSelection NewInstance(MaterialApplicationCategory category, NonDesignMaterialSelection selection, ConsiderList considerList, IMaterial material)
        {
            DesignMaterialSelection selectionNew = new DesignMaterialSelection(category, selection.SelectedInventoryConsiderList.FacilityId);
            return NewInstance(category, selectionNew, considerList, material);
        }

        /// <summary>
        /// Re-resolves each pooled selection against the current consider lists. It replaces the
        /// wrapped SpacingDesignSelection in place, so every holder of that pooled reference sees
        /// the refreshed data.
        /// </summary>
        internal static void RefreshMaterials()
        {
            foreach (DesignMaterialSelection p in pooledReferences)
            {
                // The list is looked up again by the facility, category and ID of the list the
                // selection already holds.
                ConsiderList list = DataMap.GetConsiderLists(p.SelectedInventoryConsiderList.FacilityId).GetConsiderList(p.SelectedInventoryConsiderList.ApplicationCategory, p.SelectedInventoryConsiderList.ID);
                // If the list is no longer found, the selection is left as it is.
                if (list != null)
                {
                    if (p.MaterialSelection != null && p.MaterialSelection.SelectedInventoryMaterial != null)
                    {
                        // A selected material is kept only if the refreshed list still offers a
                        // licensed material with the same ID; otherwise nothing changes for this
                        // selection.
                        IInventoryMaterial mat = list.FindLicensedInventoryMaterial(p.MaterialSelection.SelectedInventoryMaterial.ID);
                        if (mat != null)
                        {
                            // The flat flag is carried over from the current selection.
                            p._spacingDesignSelection = new SpacingDesignSelection(p._spacingDesignSelection, list, mat, p.MaterialSelection.SelectedIsFlat);
                        }
                    }
                    else
                    {
                        // With no selected material, only the consider list is swapped in.
                        p._spacingDesignSelection = new SpacingDesignSelection(p._spacingDesignSelection, list);
                    }
                }
            }
        }

        /// <summary>
        /// Brings src into line with category, then returns whatever the pool's Intern gives back
        /// for it; a null src gives null.
        /// </summary>
        public static DesignMaterialSelection Intern(MaterialApplicationCategory category, DesignMaterialSelection src)
        {
            if (src == null) return null;

            // A selection with no wrapped SpacingDesignSelection is replaced by the category's
            // default at the same facility.
            if (src._spacingDesignSelection == null)
				src = new DesignMaterialSelection(category, src.SelectedInventoryConsiderList.FacilityId);
			// On a category mismatch, a default selection for the target category supplies the
			// display name, consider list, ply and spacing choices, considered and flat materials,
			// and override flag. Only the source's Material and SelectedPly are kept.
			if (src.ApplicationCategory != category)
            {
                // this will cause issues since material selection only stores the actual material, and we can't serialize the application category.
                DesignMaterialSelection makeItSing = new DesignMaterialSelection(category, src.SelectedInventoryConsiderList.FacilityId);
                makeItSing._spacingDesignSelection = new SpacingDesignSelection(category, makeItSing._spacingDesignSelection.DisplayName, makeItSing._spacingDesignSelection.SelectedInventoryConsiderList, src._spacingDesignSelection.Material, src._spacingDesignSelection.SelectedPly, makeItSing._spacingDesignSelection.SelectedSpacing, makeItSing._spacingDesignSelection.SelectedPlies, makeItSing._spacingDesignSelection.SelectedSpacings, makeItSing._spacingDesignSelection.ConsideredMaterials, makeItSing._spacingDesignSelection.FlatMaterials, makeItSing._spacingDesignSelection.OverrideDesign);
                // The copying constructor gives the interned instance its own copy of the rebuilt
                // SpacingDesignSelection.
                src = new DesignMaterialSelection(makeItSing);
            }
            return pooledReferences.Intern(src);
        }

        /// <summary>
        /// The only instance state; every property and copy method reads through it.
        /// </summary>
        private SpacingDesignSelection _spacingDesignSelection;

        private DesignMaterialSelection()
        {
        }
        /// <summary>
        /// The default SpacingDesignSelection is built for the validated category, not for the
        /// argument.
        /// </summary>
        private DesignMaterialSelection(MaterialApplicationCategory category, System.Guid facilityId)
        {
            category = MatCatHelper.ValidateApplicationCategory(category);
            _spacingDesignSelection = new SpacingDesignSelection(category, facilityId);
        }
        /// <summary>
        /// Shares the given SpacingDesignSelection reference.
        /// </summary>
        private DesignMaterialSelection(SpacingDesignSelection selection)
        {
            _spacingDesignSelection = selection;
        }
        /// <summary>
        /// Unlike the constructor above, this copies the wrapped selection through
        /// SpacingDesignSelection's copy constructor; Copy and Intern's category rebuild use it.
        /// </summary>
        private DesignMaterialSelection(DesignMaterialSelection selection)
        {
            _spacingDesignSelection = new SpacingDesignSelection(selection.SpacingDesignSelection);
        }
        /// <summary>
        /// material.IsRotated fills the flat argument of the rebuilt selection.
        /// </summary>
        private DesignMaterialSelection(DesignMaterialSelection selection, IMaterial material)
        {
            _spacingDesignSelection = new SpacingDesignSelection(selection.SpacingDesignSelection, material.InventoryMaterial, material.IsRotated);
        }
        private DesignMaterialSelection(DesignMaterialSelection selection, ConsiderList considerList, IMaterial material)
        {
            _spacingDesignSelection = new SpacingDesignSelection(selection.SpacingDesignSelection, considerList, material.InventoryMaterial, material.IsRotated);
        }

        /// <summary>
        /// Returns "empty selection" when the selection, its consider list or its material is
        /// missing. Otherwise it returns a line such as CL:Main M:2x4 (Flat) P:2, where the flat
        /// marker is blank for a selection that is not flat.
        /// </summary>
        private string DisplayStringShort()
        {
            if (_spacingDesignSelection == null || _spacingDesignSelection.SelectedInventoryConsiderList == null || _spacingDesignSelection.SelectedInventoryMaterial == null)
                return "empty selection";
            return string.Format("CL:{0} M:{1} {2} P:{3}", _spacingDesignSelection.SelectedInventoryConsiderList.DisplayName, _spacingDesignSelection.SelectedMaterialName, _spacingDesignSelection.SelectedIsFlat ? "(Flat)" : "", _spacingDesignSelection.SelectedPly);
        }
        public SpacingDesignSelection SpacingDesignSelection
        {
            get { return _spacingDesignSelection; }
        }
        /// <summary>
        /// Exposes the wrapped SpacingDesignSelection as the base MaterialSelection.
        /// </summary>
        public override MaterialSelection MaterialSelection
        {
            get { return this.SpacingDesignSelection; }
        }
        public DesignMaterialCollection GetDesignMaterials()
        {
            return this.SpacingDesignSelection.GetDesignMaterials();
        }
        public IList<T> ConstructDesignConsiderList<T>(CreateConsiderListEntry<T> productCreator)
        {
            return this.SpacingDesignSelection.ConstructDesignConsiderList(productCreator);
        }
        public bool OverrideDesign
        {
            get { return this.SpacingDesignSelection.OverrideDesign; }
        }

        // Serialization support
        private DesignMaterialSelection(SerializationInfo info, StreamingContext cx)
        {
            SerializationInfoEnumerator fields = info.GetEnumerator();
            while (fields.MoveNext())
            {
                SerializationEntry currentField = fields.Current;
                _spacingDesignSelection = (SpacingDesignSelection)currentField.Value;
                break;
            }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext cx)
        {
            info.AddValue("_spacingDesignSelection", this._spacingDesignSelection);
        }

        #region ISpecializedUndoRedoMemento Members

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
        }

        #endregion


        protected override void SingleSelectedMaterialHasChanged()
        {

        }

        public override string ToString()
        {
            return DisplayStringShort();
        }

        /// <summary>
        /// The Copy_SetSelected overloads pass the new selection's own AppCat to NewInstance. The
        /// Copy_Set methods further down pass this selection's ApplicationCategory instead.
        /// </summary>
        public override MaterialSelectionBase Copy_SetSelected(ConsiderList considerList, IInventoryMaterial material, bool isFlat)
        {
            SpacingDesignSelection newSel = new SpacingDesignSelection(SpacingDesignSelection, considerList, material, isFlat);
            return NewInstance(newSel.AppCat, newSel);
        }

        public override MaterialSelectionBase Copy_SetSelected(ConsiderList considerList)
        {
            SpacingDesignSelection newSel = new SpacingDesignSelection(SpacingDesignSelection, considerList);
            return NewInstance(newSel.AppCat, newSel);
        }

        public override MaterialSelectionBase Copy_SetSelected(IInventoryMaterial material, bool isFlat)
        {
            SpacingDesignSelection newSel = new SpacingDesignSelection(SpacingDesignSelection, material, isFlat);
            return NewInstance(newSel.AppCat, newSel);
        }

        public DesignMaterialSelection Copy_SetSelectedPly(byte ply)
        {
            SpacingDesignSelection newSel = new SpacingDesignSelection(SpacingDesignSelection, ply);
            return NewInstance(newSel.AppCat, newSel);
        }

        public DesignMaterialSelection Copy_SetSelectedSpacing(float spacing)
        {
            SpacingDesignSelection newSel = new SpacingDesignSelection(SpacingDesignSelection, spacing);
            return NewInstance(newSel.AppCat, newSel);
        }

        /// <summary>
        /// Returns false for null or any other selection type and true for the same reference;
        /// otherwise the wrapped selections decide.
        /// </summary>
        public override bool SameContents(MaterialSelectionBase ms)
        {
            DesignMaterialSelection selection = ms as DesignMaterialSelection;

            if (selection == null)
                return false;

            if (ReferenceEquals(this, selection))
                return true;

            return SpacingDesignSelection.SameContents(selection.SpacingDesignSelection);
        }

        public override MaterialSelectionBase Copy_SetSelectedMaterial(IMaterial selectedMaterialArg)
        {
            return NewInstance(this.ApplicationCategory, this, selectedMaterialArg);
        }

        public override MaterialSelectionBase Copy_SetDisplayName(string displayName)
        {
            return NewInstance(this.ApplicationCategory, new SpacingDesignSelection(this.SpacingDesignSelection, displayName));
        }

        /// <summary>
        /// The int ply is cast to byte, with the same wrap-around as the ply overload of
        /// NewInstance.
        /// </summary>
        public override MaterialSelectionBase Copy_SetPlies(int ply)
        {
            return NewInstance(this.ApplicationCategory, new SpacingDesignSelection(this.SpacingDesignSelection, (byte)ply));
        }

        public override MaterialSelectionBase Copy_SetSpacing(float spacing)
        {
            return NewInstance(this.ApplicationCategory, new SpacingDesignSelection(this.SpacingDesignSelection, spacing));
        }

        public override MaterialSelectionBase Copy_SetFlat(bool isFlat)
        {
            return NewInstance(this.ApplicationCategory, new SpacingDesignSelection(this.SpacingDesignSelection, isFlat));
        }

        /// <summary>
        /// Unlike the NewInstance copy overload, this goes through the copying constructor, so the
        /// result holds its own SpacingDesignSelection before interning.
        /// </summary>
        public override MaterialSelectionBase Copy()
        {
            return Intern(this.ApplicationCategory, new DesignMaterialSelection(this));
        }

        /// <summary>
        /// Builds a new DesignMaterial on every read from the selected material, flat flag, ply and
        /// spacing.
        /// </summary>
        public IDesignMaterial SelectedDesignMaterial
        {
            get { return DesignMaterial.NewInstance(SpacingDesignSelection.SelectedMaterial, SpacingDesignSelection.SelectedIsFlat, SpacingDesignSelection.SelectedPly, SpacingDesignSelection.SelectedSpacing); }
        }

    }
}
