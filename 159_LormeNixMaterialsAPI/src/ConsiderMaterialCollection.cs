/*
 * Wraps a consider group and resolves its material list into consider materials on first use,
 * going through the data handle's material categories. It then steps through that list to find the
 * next larger or previous smaller size for a given current material. Sizes are compared on
 * nullable width and depth within a tolerance, and each candidate must also pass the fixity check
 * against the current material. Both searches start at the current material's position and walk
 * the list in its stored order. A collection built from only a name has no group and starts with
 * an empty list, so nothing is ever resolved for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;

using LormeNix.Materials.Common.Truss;

namespace LormeNix.Materials.API
{
    public class ConsiderMaterialCollection
    {
        /// <summary>
        /// Source of the material categories used to resolve the group's entries; the name-only
        /// constructor leaves it null.
        /// </summary>
        private readonly DataHandle _dataHandle;

        private readonly ConsiderGroupHandle _considerGroup;

        public ConsiderGroupHandle Internal { get { return _considerGroup; } }

        private readonly Guid _id;

        public Guid Id { get { return _id; } }

        private readonly string _name;

        public string Name { get { return _name; } }

        /// <summary>
        /// Null until ConsiderMaterials is first read on a group-backed collection; IndexOf and the
        /// size searches read this field directly, but only after touching the property so that the
        /// list is built.
        /// </summary>
        private List<ConsiderMaterialHandle> _considerMaterials;

        public IEnumerable<ConsiderMaterialHandle> ConsiderMaterials
        {
            get
            {
                if (_considerMaterials == null)
                {
                    _considerMaterials = new List<ConsiderMaterialHandle>();
                    foreach (var mat in _considerGroup.MaterialList)
                    {
                        // Entries whose category key or entity ID does not resolve are skipped, so
                        // the list can be shorter than the group's MaterialList.
                        var platecat = _dataHandle.MaterialCategoryCollection.Find(mat.MaterialCategoryKey);
                        if (platecat != null)
                        {
                            var plate = platecat.FindMaterial(mat.EntityID);
                            if (plate != null)
                            {
                                // Each resolved material is turned into a consider material tied
                                // to this group's Id.
                                _considerMaterials.Add(plate.CreateConsiderMaterial(_considerGroup.Id, _dataHandle));
                            }
                        }
                    }
                }

                return _considerMaterials;
            }
        }

        public ConsiderMaterialCollection(string name)
        {
            _considerGroup = null;
            _id = Guid.NewGuid();
            _name = name;
            // Starting with an empty list instead of null keeps the lazy getter from reading the
            // null group and data handle.
            _considerMaterials = new List<ConsiderMaterialHandle>();
        }

        public ConsiderMaterialCollection(DataHandle dataHandle, ConsiderGroupHandle considerGroup)
        {
            _dataHandle = dataHandle;
            _considerGroup = considerGroup;
          
            _id = _considerGroup.Id;
            _name = _considerGroup.Name;

            // Deferred; the getter resolves the materials on first access.
            _considerMaterials = null;
        }

        public int IndexOf(ConsiderMaterialHandle material)
        {
            int index = -1;
            // Reading the property forces the lazy build, so the field used on the next line is
            // populated.
            if (!ConsiderMaterials.Any())
            {
                return index;
            }
            // Uses the list's default equality and gives -1 when the material is not in the list.
            index = _considerMaterials.IndexOf(material);
            return index;
        }

        public ConsiderMaterialHandle GetPreviousSize(ConsiderMaterialHandle currentMaterial, Fixity fixity, float tolerance)
        {
            ConsiderMaterialHandle nextMat = null;
            // On an empty list this returns null, whereas a failed search below returns the
            // current material.
            if (!ConsiderMaterials.Any())
            {
                return nextMat;
            }

            int currIndex = IndexOf(currentMaterial);
            int listEnd = _considerMaterials.Count;		// past end of list
            // If the current material is not in the list, the backward walk starts from the last
            // entry.
            for (int index = (currIndex < 0) ? listEnd - 1 : currIndex - 1; index >= 0; index--)
            {
                // start on the next material
                ConsiderMaterialHandle testMat = _considerMaterials[index];
                // if the material is a different size and if the fixity is met.
                if (!IsSameSizeOrLarger(testMat, currentMaterial, tolerance) && IsWithinFixity(testMat, fixity, currentMaterial, tolerance))
                {        // then this material is the next suitable material
                    // A candidate qualifies when its width or depth is smaller than the current
                    // one's by more than the tolerance. For example, with tolerance 0.01, current
                    // 1.5 x 5.5 and candidate 1.5 x 3.5, the depth differs by 2, so the candidate
                    // is not same-or-larger.
                    nextMat = testMat;
                    // go to the end of the same size
                    while (index > 0)
                    {        // don't go past the start
                        // Keeps walking back while entries match the found size within tolerance
                        // and still pass fixity, so the earliest entry of that same-size run is
                        // returned.
                        index--;
                        ConsiderMaterialHandle sameSizeMat = _considerMaterials[index];
                        if (!IsSameSize(sameSizeMat, nextMat, tolerance) || !IsWithinFixity(sameSizeMat, fixity, currentMaterial, tolerance))
                        {
                            break;      // not the same size or fixity doesn't meet so quit looking
                        }
                        nextMat = sameSizeMat;
                    }
                    break;
                }
            }

            // Falling through without a match leaves the caller on the current material.
            return nextMat == null ? currentMaterial : nextMat;
        }

        public ConsiderMaterialHandle GetNextSize(ConsiderMaterialHandle currentMaterial, Fixity fixity, float tolerance)
        {
            ConsiderMaterialHandle nextMat = null;
            if (!ConsiderMaterials.Any())
            {
                return nextMat;
            }

            int currIndex = IndexOf(currentMaterial);
            int listEnd = _considerMaterials.Count;		// past end of list
            // If the current material is not in the list, the forward walk starts from the first
            // entry.
            for (int index = (currIndex < 0) ? 0 : currIndex + 1; index < listEnd; index++)
            {
                // start on the next material
                ConsiderMaterialHandle testMat = _considerMaterials[index];
                // if the material is a different size and if the fixity is met.
                if (!IsSameSizeOrSmaller(testMat, currentMaterial, tolerance) && IsWithinFixity(testMat, fixity, currentMaterial, tolerance))
                {        // then this material is the next suitable material
                    // Unlike GetPreviousSize, the first qualifying entry is returned without
                    // moving through a run of same-size entries.
                    nextMat = testMat;
                    break;
                }
            }

            return nextMat == null ? currentMaterial : nextMat;
        }

        /// <summary>
        /// Test if two materials are the same size or larger.
        /// </summary>
        public static bool IsSameSizeOrLarger(ConsiderMaterialHandle a, ConsiderMaterialHandle b, float tolerance)
        {
            // A missing dimension counts as 0, on both sides.
            float aWidth = a.ComparisonWidth.HasValue ? a.ComparisonWidth.Value : 0f;
            float aDepth = a.ComparisonDepth.HasValue ? a.ComparisonDepth.Value : 0f;

            float bWidth = b.ComparisonWidth.HasValue ? b.ComparisonWidth.Value : 0f;
            float bDepth = b.ComparisonDepth.HasValue ? b.ComparisonDepth.Value : 0f;

            // Both dimensions must hold. With tolerance 0.1, a = 3.5 x 9.25 and b = 3.5 x 7.25
            // give true, while a = 3.4 x 9.25 gives false because the width is smaller by more
            // than 0.1.
            return ((Math.Abs(aWidth - bWidth) <= tolerance) || (aWidth > bWidth)) &&
                ((Math.Abs(aDepth - bDepth) <= tolerance) || (aDepth > bDepth));
        }

        /// <summary>
        /// Test if two materials are the same size or smaller.
        /// </summary>
        public static bool IsSameSizeOrSmaller(ConsiderMaterialHandle a, ConsiderMaterialHandle b, float tolerance)
        {
            float aWidth = a.ComparisonWidth.HasValue ? a.ComparisonWidth.Value : 0f;
            float aDepth = a.ComparisonDepth.HasValue ? a.ComparisonDepth.Value : 0f;

            float Width = b.ComparisonWidth.HasValue ? b.ComparisonWidth.Value : 0f;
            float Depth = b.ComparisonDepth.HasValue ? b.ComparisonDepth.Value : 0f;

            // Mirror of IsSameSizeOrLarger: each dimension must be within tolerance or strictly
            // smaller.
            return ((Math.Abs(aWidth - Width) <= tolerance) || (aWidth < Width)) &&
                ((Math.Abs(aDepth - Depth) <= tolerance) || (aDepth < Depth));
        }

        /// <summary>
        /// Test if two materials are the same size.
        /// </summary>
        public static bool IsSameSize(ConsiderMaterialHandle a, ConsiderMaterialHandle b, float tolerance)
        {
            float aWidth = a.ComparisonWidth.HasValue ? a.ComparisonWidth.Value : 0f;
            float aDepth = a.ComparisonDepth.HasValue ? a.ComparisonDepth.Value : 0f;

            float bWidth = b.ComparisonWidth.HasValue ? b.ComparisonWidth.Value : 0f;
            float bDepth = b.ComparisonDepth.HasValue ? b.ComparisonDepth.Value : 0f;

            // Equality within tolerance on both width and depth; missing values compare as 0.
            return (Math.Abs(aWidth - bWidth) <= tolerance)
              && (Math.Abs(aDepth - bDepth) <= tolerance);
        }

        /// <summary>
        /// Test if material is within fixity constraint.
        /// </summary>
        internal static bool IsWithinFixity(ConsiderMaterialHandle nextMat, Fixity fixity,
                  ConsiderMaterialHandle testMat, float tolerance)
        {
            // The first argument is the candidate and the second is the reference it is checked
            // against. A candidate missing either dimension passes every constraint, including the
            // attribute checks further down.
            if (!nextMat.ComparisonDepth.HasValue || !nextMat.ComparisonWidth.HasValue)
            {
                return true;
            }

            float testDepth = testMat.ComparisonDepth.HasValue ? testMat.ComparisonDepth.Value : 0f;
            float testWidth = testMat.ComparisonWidth.HasValue ? testMat.ComparisonWidth.Value : 0f;

            float width = nextMat.ComparisonWidth.Value;
            float depth = nextMat.ComparisonDepth.Value;

            // test fixity
            if (fixity.IsFixDepth && Math.Abs(depth - testDepth) > tolerance)
                return false;
            // Fix constraints compare the candidate's dimensions with the reference's; a missing
            // reference dimension counts as 0.
            if (fixity.IsFixThickness && Math.Abs(width - testWidth) > tolerance)
                return false;

            // Min and max bounds use the candidate's own size with tolerance slack. For example,
            // MaxDepth 9.25 with tolerance 0.05 accepts depth 9.28 and rejects 9.5.
            if (fixity.IsMaxDepth && depth > (fixity.MaxDepth + tolerance))
                return false;
            if (fixity.IsMaxThickness && width > (fixity.MaxThickness + tolerance))
                return false;

            if (fixity.IsMinDepth && depth < (fixity.MinDepth - tolerance))
                return false;
            if (fixity.IsMinThickness && width < (fixity.MinThickness - tolerance))
                return false;
            if (testMat != null)
            {
                // Attribute constraints apply only when both materials carry the attribute.
                // String.Compare here is case- and culture-sensitive, and any non-zero result
                // means the values differ.
                if (fixity.IsFixCondition && nextMat.HasCondition && testMat.HasCondition &&
                  String.Compare(nextMat.Condition, testMat.Condition) != 0)
                    return false;
                if (fixity.IsFixTreatment && nextMat.HasTreatment && testMat.HasTreatment &&
                  String.Compare(nextMat.Treatment, testMat.Treatment) != 0)
                    return false;
                if (fixity.IsFixSpecies && nextMat.HasSpecies && testMat.HasSpecies &&
                  String.Compare(nextMat.Species, testMat.Species) != 0)
                    return false;
                if (fixity.IsFixGrade && nextMat.HasGrade && testMat.HasGrade &&
                  String.Compare(nextMat.Grade, testMat.Grade) != 0)
                    return false;
            }
            // Every enabled constraint was met or did not apply.
            return true;
        }
    }
}
