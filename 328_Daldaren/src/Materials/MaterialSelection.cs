/*
 * Defines two abstract layers. MaterialSelection holds the selected consider list, inventory
 * material, flat flag, ply and spacing, and offers a substitution check, display-name building and
 * an ID-based array comparison. MaterialSelectionBase wraps a MaterialSelection, forwards its
 * values, and declares copy methods that each return a new selection with one value changed. It
 * can also rebuild a selection from legacy text: it scans the fresh consider lists that DataMap
 * returns for the selected list's facility and category. It matches by alternate ID, then by name,
 * then by width and depth within tolerance, and applies the result through Copy_SetSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using DefaultConstants = Daldaren.Shared.DefaultConstants;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Materials
{
    /// <summary>
    /// Base class for MaterialDesignSelection, PlyDesignSelection,SpacingDesignSelection and NonDesignSelection.
    /// </summary>
    [Serializable]
    public abstract class MaterialSelectionBase
    {
        #region Properties

        /// <summary>
        /// These properties forward to the wrapped MaterialSelection, so they throw
        /// NullReferenceException if it is null.
        /// </summary>
        public MaterialApplicationCategory ApplicationCategory
        {
            get
            {
                return MaterialSelection.AppCat;
            }
        }

        public string MaterialSelectionName
        {
            get
            {
                return MaterialSelection.DisplayName;
            }
        }

        public string SelectedMaterialName
        {
            get
            {
                return MaterialSelection.SelectedMaterialName;
            }
        }

        public ConsiderList SelectedInventoryConsiderList
        {
            get
            {
                return MaterialSelection.SelectedInventoryConsiderList;
            }
        }

        public IInventoryMaterial SelectedInventoryMaterial
        {
            get
            {
                return MaterialSelection.SelectedInventoryMaterial;
            }
        }

        public IMaterial SelectedInstanceMaterial
        {
            get
            {
                return MaterialSelection.SelectedMaterial;
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so any compiled use of this property fails to build.
        /// </summary>
        [Obsolete("Use SelectedInventoryMaterial or SelectedInstanceMaterial instead.", true)]
        public IMaterial SelectedMaterial
        {
            get
            {
                return MaterialSelection.SelectedMaterial;
            }
        }

        public int SelectedMaterialPly
        {
            get
            {
                return MaterialSelection.SelectedPly;
            }
        }

        public bool SelectedMaterialIsFlat
        {
            get
            {
                return MaterialSelection.SelectedIsFlat;
            }
        }

        public float SelectedMaterialSpacing
        {
            get
            {
                return MaterialSelection.SelectedSpacing;
            }
        }

        public abstract MaterialSelection MaterialSelection { get; }

        /// <summary>
        /// Needs a selected consider list, because its facility ID picks the data set. The category
        /// is validated before lookup, unlike MaterialSelection.ConsiderLists.
        /// </summary>
        public ConsiderList[] ConsiderLists
        {
            get
            {
                return DataMap.GetConsiderLists(SelectedInventoryConsiderList.FacilityId).
                    GetConsiderLists((MatCatHelper.ValidateApplicationCategory(ApplicationCategory)));
            }
        }

        internal bool RequiresSubstitution
        {
            get
            {
                return MaterialSelection.RequiresSubstitution();
            }
        }

        #endregion Properties

        #region Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        /// <summary>
        /// These setters change the wrapped selection in place, unlike the Copy_ methods, which
        /// return new objects.
        /// </summary>
        internal ConsiderList InternalInventoryConsiderList
        {
            set
            {
                this.MaterialSelection.InternalInventoryConsiderList = value;
            }
        }

        internal IInventoryMaterial InternalInventoryMaterial
        {
            set
            {
                MaterialSelection.InternalInventoryMaterial = value;
            }
        }

        internal float InternalMaterialSpacing
        {
            set
            {
                this.MaterialSelection.InternalMaterialSpacing = value;
            }
        }

        internal int InternalMaterialPly
        {
            set
            {
                this.MaterialSelection.InternalMaterialPly = value;
            }
        }

        /// <summary>
        /// Each Copy_ method returns a new selection with the given change and leaves this one
        /// unchanged.
        /// </summary>
        public abstract MaterialSelectionBase Copy_SetSelected(ConsiderList considerList, IInventoryMaterial material, bool isFlat);

        public abstract MaterialSelectionBase Copy_SetSelected(ConsiderList considerList);
        public abstract MaterialSelectionBase Copy_SetSelected(IInventoryMaterial material, bool isFlat);

        public abstract MaterialSelectionBase Copy_SetSelectedMaterial(IMaterial selectedMaterialArg);
        public abstract MaterialSelectionBase Copy_SetDisplayName(string newName);
        public abstract MaterialSelectionBase Copy_SetPlies(int newPlies);
        public abstract MaterialSelectionBase Copy_SetSpacing(float newSpacing);
        public abstract MaterialSelectionBase Copy_SetFlat(bool newFlat);

        public abstract MaterialSelectionBase Copy();
        public abstract bool SameContents(MaterialSelectionBase m);

        /// <summary>
        /// An empty hook by default, which subclasses may override.
        /// </summary>
        protected virtual void SingleSelectedMaterialHasChanged()
        {
        }

        /// <summary>
        /// Returns false and gives back this instance when nothing matches. Needs a selected
        /// consider list for its facility ID.
        /// </summary>
        public bool Copy_RepopulateFromLegacyData(string clName, string matName, string matID, float widthMatch, float depthMatch, out MaterialSelectionBase copy)
        {
            return MaterialSelectionBase.GetRepopulateInfo(this, clName, matName, matID, widthMatch, depthMatch, SelectedInventoryConsiderList.FacilityId, out copy);
        }

        [Obsolete("Use version returning bool and out copy argument instead.", false)]
        public MaterialSelectionBase Copy_RepopulateFromLegacyData(string clName, string matName, string matID, float widthMatch, float depthMatch)
        {
            // Width and depth are ignored here. The call goes to the overload that matches by
            // alternate ID and requires a matching consider-list name.
            return this.Copy_RepopulateFromLegacyData(clName, matName, matID, true);
        }

        public MaterialSelectionBase Copy_RepopulateFromLegacyData(string clName, string matName, string matID, bool matchConsiderList)
        {
            return GetRepopulateInfo(this, clName, matName, matID, matchConsiderList, SelectedInventoryConsiderList.FacilityId);
        }

        /// <summary>The same, matching the consider list too (as part 204's imported openings ask).</summary>
        public MaterialSelectionBase Copy_RepopulateFromLegacyData(string clName, string matName, string matID)
        {
            return this.Copy_RepopulateFromLegacyData(clName, matName, matID, true);
        }

        /// <summary>
        /// For example, material "Stud", flat, in list "Std" gives "Stud [&lt;localized flat
        /// text&gt;] [Std]". A list with no material gives " [Std]" with a leading space, and
        /// neither gives an empty string.
        /// </summary>
        public string BuildDisplayName()
        {
            string result = string.Empty;

            if (SelectedInventoryMaterial != null)
            {
                result += SelectedMaterialName;

                if (SelectedMaterialIsFlat)
                {
                    result += " [" + Strings.Text(Strings.ID.PropertyGrid_Flat) + "]";
                }
            }

            if (SelectedInventoryConsiderList != null)
            {
                result += " [" + SelectedInventoryConsiderList.DisplayName + "]";
            }

            return result;
        }

        #endregion Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        private static MaterialSelectionBase GetRepopulateInfo(MaterialSelectionBase src, string clName, string matName, string matID, bool matchConsiderList, Guid facilityId)
        {
            // If any of the three text arguments is null, the source selection itself is returned
            // unchanged.
            MaterialSelectionBase copy = src;
            if (clName != null && matName != null && matID != null)
            {
                ConsiderList considerList = null;
                InventoryMaterial material = null;
                bool isTJ = false;
                // IDs starting with "TJ" (case-insensitive) get a second pass with "TJ" removed,
                // for example "TJ230" becomes "230".
                if (matID.ToUpper().StartsWith("TJ"))
                {
                    isTJ = true;
                }
                foreach (ConsiderList cl in DataMap.GetConsiderLists(facilityId).GetConsiderLists(src.ApplicationCategory))
                {
                    if (cl.IsFresh)
                    {
                        foreach (InventoryMaterial im in cl.AllMaterials)
                        {
                            // Any ID match records the material. The list is recorded, and the
                            // search stops, only if list names need not match or this list's name
                            // equals clName. Otherwise the search goes on, so a later ID match can
                            // replace the material.
                            if (im.AlternateID == matID)
                            {
                                material = im;
                                if ((!matchConsiderList) || (cl.DisplayName.Equals(clName)))
                                {
                                    considerList = cl;
                                    break;
                                }
                            }
                        }
                    }
                    if (material != null && considerList != null)
                    {
                        break;
                    }
                }

                // The stripped-ID pass runs only when the first pass found no material at all.
                if (material == null && isTJ)
                {
                    foreach (ConsiderList cl in DataMap.GetConsiderLists(facilityId).GetConsiderLists(src.ApplicationCategory))
                    {
                        if (cl.IsFresh)
                        {
                            foreach (InventoryMaterial im in cl.AllMaterials)
                            {
                                if (im.AlternateID == matID.Replace("TJ", ""))
                                {
                                    material = im;
                                    if ((!matchConsiderList) || (cl.DisplayName.Equals(clName)))
                                    {
                                        considerList = cl;
                                        break;
                                    }
                                }
                            }
                        }
                        if (material != null && considerList != null)
                        {
                            break;
                        }
                    }
                }


                // The consider list is applied before the material, and each step produces a new
                // copy. The material is always set as not flat, and either step is skipped if its
                // item was not found.
                if (considerList != null)
                {
                    copy = copy.Copy_SetSelected(considerList);
                }
                if (material != null)
                {
                    copy = copy.Copy_SetSelected(material, false);
                }
                if (considerList == null && material == null)
                {
                    // Used only when nothing matched. For example, "Stud" and "Walls" give the
                    // name "Stud (Walls)".
                    copy = copy.Copy_SetDisplayName(matName + " (" + clName + ")");
                }
            }
            return copy;
        }

        /// <summary>
        /// Strings match when they have equal length and each position is identical, or both
        /// characters there are one of ®, ™ or the Unicode replacement character. So "Brand®"
        /// matches "Brand™", but "Brand®" does not match "BrandX". Null arguments throw.
        /// </summary>
        private static bool NameMatch(string matNameA, string matNameB)
        {
            if (matNameA.Length != matNameB.Length)
            {
                return false;
            }
            for (int i = 0; i < matNameA.Length; i++)
            {
                if (matNameA[i] != matNameB[i])
                {
                    char cA = matNameA[i];
                    switch (cA)
                    {
                        case '®':
                        case '™':
                        case '\uFFFD':
                            break;
                        default:
                            return false;
                    }
                    char cB = matNameB[i];
                    switch (cB)
                    {
                        case '®':
                        case '™':
                        case '\uFFFD':
                            break;
                        default:
                            return false;
                    }
                }
            }
            return true;
        }

        private static bool GetRepopulateInfo(MaterialSelectionBase src, string clName, string matName, string matID, float widthMatch, float depthMatch, Guid facilityId, out MaterialSelectionBase copy)
        {
            bool nameMatch = false;
            copy = src;
            ConsiderList considerList = null;
            InventoryMaterial material = null;
            foreach (ConsiderList cl in DataMap.GetConsiderLists(facilityId).GetConsiderLists(src.ApplicationCategory))
            {
                if (cl.IsFresh)
                {
                    foreach (InventoryMaterial im in cl.AllMaterials)
                    {
                        // A material matches by alternate ID when matID is non-empty, or by
                        // NameMatch when matName is non-empty. Each match overwrites the recorded
                        // list and material.
                        if ((!string.IsNullOrEmpty(matID) && im.AlternateID == matID) || (!(string.IsNullOrEmpty(matName)) && NameMatch(im.Name, matName)))
                        {
                            nameMatch = true;
                            considerList = cl;
                            material = im;
                            // Stops at the first match inside a list whose name equals clName, or
                            // at the first match at all when clName is blank. Otherwise the last
                            // match found anywhere is kept.
                            if (string.IsNullOrWhiteSpace(clName) || cl.DisplayName.Equals(clName))
                            {
                                break;
                            }
                        }
                    }
                    if (nameMatch && (string.IsNullOrWhiteSpace(clName) || cl.DisplayName.Equals(clName)))
                    {
                        break;
                    }
                }
            }
            if (!nameMatch)
            {
                // The size fallback runs only if both dimensions are positive. Each must be within
                // Units.ToleranceDistance of the material's actual width or depth.
                if (widthMatch > 0 && depthMatch > 0)
                {
                    if (!string.IsNullOrWhiteSpace(clName))
                    {
                        foreach (ConsiderList cl in DataMap.GetConsiderLists(facilityId).GetConsiderLists(src.ApplicationCategory))
                        {
                            // Only the first fresh list named clName is searched. The break below
                            // ends the loop after that list whether or not a size matched.
                            if (cl.IsFresh && cl.DisplayName.Equals(clName))
                            {
                                foreach (InventoryMaterial im in cl.AllMaterials)
                                {
                                    if (System.Math.Abs(im.ActualWidth - widthMatch) <= Units.ToleranceDistance &&
                                        System.Math.Abs(im.ActualDepth - depthMatch) <= Units.ToleranceDistance)
                                    {
                                        nameMatch = true;
                                        considerList = cl;
                                        material = im;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    if (!nameMatch)
                    {
                        // Then any fresh list is searched, and the first size match in list order
                        // wins.
                        foreach (ConsiderList cl in DataMap.GetConsiderLists(facilityId).GetConsiderLists(src.ApplicationCategory))
                        {
                            if (cl.IsFresh)
                            {
                                foreach (InventoryMaterial im in cl.AllMaterials)
                                {
                                    if (System.Math.Abs(im.ActualWidth - widthMatch) <= Units.ToleranceDistance &&
                                        System.Math.Abs(im.ActualDepth - depthMatch) <= Units.ToleranceDistance)
                                    {
                                        nameMatch = true;
                                        considerList = cl;
                                        material = im;
                                        break;
                                    }
                                }
                                if (nameMatch)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!nameMatch)
                {
                    // On failure, copy is still the unchanged source.
                    return false;
                }
            }
            // On success the list and then the material are applied, with the material set as not
            // flat.
            copy = copy.Copy_SetSelected(considerList);
            copy = copy.Copy_SetSelected(material, false);
            return true;
        }

        /// <summary>
        /// First sets the material's rotation to what the category's auto-rotation rule requires.
        /// If the material is flat, it then creates a new instance with the opposite rotation.
        /// Returns true only when an unneeded rotation was removed. For example, an auto-rotated
        /// category, an unrotated material and flat gives rotated then unrotated, and returns
        /// false.
        /// </summary>
        protected static bool FindCorrectlyRotatedIMaterial(ref IMaterial selectedMaterial, bool currentlyFlat, MaterialApplicationCategory category)
        {
            bool result = false;
            bool isCurrentMaterialRotated = selectedMaterial.IsRotated;
            bool requiresAutoRotation = MatCatHelper.IsAutoRotated(selectedMaterial.InventoryMaterial.MaterialType, category);
            if (requiresAutoRotation && !isCurrentMaterialRotated)
            {
                selectedMaterial = selectedMaterial.MakeCopy(true);
                result = false;
            }
            else if (!requiresAutoRotation && isCurrentMaterialRotated)
            {
                selectedMaterial = selectedMaterial.MakeCopy(false);
                result = true;
            }

            if (currentlyFlat)
            {
                if (!selectedMaterial.IsRotated)
                {
                    selectedMaterial = MaterialsFactory.CreateMaterialInstance(selectedMaterial.InventoryMaterial, true);
                }
                else
                {
                    selectedMaterial = MaterialsFactory.CreateMaterialInstance(selectedMaterial.InventoryMaterial, false);
                }
            }
            return result;
        }

    }

    /// <summary>
    /// Contains appCat, displayName, inventoryConsiderList, inventoryMaterial, materialStatus, specific implementations
    /// also contain statuses, selected to (instance) Material, isFlat and spacing/ply information.
    /// </summary>
    [Serializable]
    public abstract class MaterialSelection
    {
        /// <summary>
        /// Excluded from serialization. On construction it starts true.
        /// </summary>
        [NonSerialized]
        private bool allowAutoSub = true;

        #region Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        /// <summary>
        /// True unless a consider list is selected, the selected material is an InventoryMaterial,
        /// and that list has a material with the same ID. A null list or a null material gives
        /// true.
        /// </summary>
        internal bool RequiresSubstitution()
        {
            bool substituteRequired = true;
            InventoryMaterial currentMat = SelectedInventoryMaterial as InventoryMaterial;
            if (this.SelectedInventoryConsiderList != null &&
                null != currentMat &&
                SelectedInventoryConsiderList.AllMaterials.Any(mat => mat.ID == currentMat.ID))
                substituteRequired = false;
            return substituteRequired;
        }
        internal bool AllowAutoSubstitution
        {
            get
            {
                return allowAutoSub;
            }
            set
            {
                this.allowAutoSub = value;
            }
        }

        public string BuildDisplayName()
        {
            string result = string.Empty;

            if (SelectedInventoryMaterial != null)
            {
                result += SelectedMaterialName;

                if (this.SelectedIsFlat)
                {
                    result += " [" + Strings.Text(Strings.ID.PropertyGrid_Flat) + "]";
                }
            }

            if (SelectedInventoryConsiderList != null)
            {
                result += " [" + SelectedInventoryConsiderList.DisplayName + "]";
            }

            return result;
        }

        /// <summary>
        /// Convenience property that returns the consider lists for the application category of the selection.
        /// </summary>
        public ConsiderList[] ConsiderLists
        {
            get
            {
                // Unlike MaterialSelectionBase.ConsiderLists, the category is passed through
                // without validation. A null selected list throws.
                return DataMap.GetConsiderLists(this.SelectedInventoryConsiderList.FacilityId).GetConsiderLists(this.AppCat);
            }
        }

        /// <summary>
        /// Returns Name of SelectedInventoryMaterial or Empty string if SelectedInventoryMaterial is null.
        /// </summary>
        public string SelectedMaterialName
        {
            get
            {
                // A selected material that is not an InventoryMaterial is treated like null and
                // gives an empty name.
                InventoryMaterial mat = this.SelectedInventoryMaterial as InventoryMaterial;
                if (mat == null)
                {
                    return string.Empty;
                }
                else
                {
                    return mat.Name;
                }
            }
        }

        #endregion Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        #region Abstract Properties

        /// <summary>
        /// Returns the MaterialApplicationCategory for this MaterialSelection.
        /// </summary>
        public abstract MaterialApplicationCategory AppCat { get; }

        /// <summary>
        /// Returns (untranslated) DisplayName set in constructor. Could add spacing, ply or material name to better qualify the name.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Returns the selected ConsiderList This value can be null.
        /// </summary>
        public abstract ConsiderList SelectedInventoryConsiderList { get; }

        /// <summary>
        /// Returns the selected InventoryMaterial. This value can be null.
        /// </summary>
        public abstract IInventoryMaterial SelectedInventoryMaterial { get; }

        /// <summary>
        /// Returns the selected instance Material. This value can be null.
        /// </summary>
        public abstract IMaterial SelectedMaterial { get; }

        /// <summary>
        /// Returns Flat boolean value.
        /// </summary>
        public abstract bool SelectedIsFlat { get; }

        /// <summary>
        /// Returns the selected ply either spacing or count depending on DesignSelection implementation.
        /// </summary>
        public abstract byte SelectedPly { get; }

        /// <summary>
        /// Returns the selected spacing either spacing or count depending on DesignSelection implementation.
        /// </summary>
        public abstract float SelectedSpacing { get; }

        #endregion Abstract Properties

        #region Abstract Methods

        /// <summary>
        /// Returns a copy of this MaterialSelection.
        /// </summary>
        public abstract MaterialSelection Copy();

        /// <summary>
        /// Returns true if the MaterialSelection is the same contents as this MaterialSelection.
        /// </summary>
        public abstract bool SameContents(MaterialSelection selection);

        public abstract DesignMaterialCollection GetDesignMaterials();

        #endregion Abstract Methods

        #region Abstract Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        /// <summary>
        /// These internal members change the selection in place, and subclasses may ignore some of
        /// them.
        /// </summary>
        internal abstract void InternalInventoryResetDisplayName();
        internal abstract ConsiderList InternalInventoryConsiderList { set; }
        internal abstract IInventoryMaterial InternalInventoryMaterial { set; }
        internal abstract float InternalMaterialSpacing { set; }
        internal abstract int InternalMaterialPly { set; }
        internal abstract void InternalSetConsideredMaterials(IEnumerable<IInventoryMaterial> consideredMaterials, IEnumerable<IInventoryMaterial> flatMaterials);

        #endregion Abstract Internal Methods ( Intended only for use by OptiCut.X.MFC and QueryFrame)

        /// <summary>
        /// Both null counts as equal, and one null as not equal. Otherwise the arrays are compared
        /// by ID in order, so [A,B] against [B,A] returns false.
        /// </summary>
        protected static bool SameContents(IInventoryMaterial[] array1, IInventoryMaterial[] array2)
        {
            if (array1 == null && array2 == null)
            {
                return true;
            }
            if (array1 == null || array2 == null)
            {
                return false;
            }
            if (array1.Length != array2.Length)
            {
                return false;
            }
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i].ID != array2[i].ID)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
