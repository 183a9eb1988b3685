/*
 * Supplies the name, sizes, grade and species written for a linear member's timber. The
 * constructor sets one of two modes. With a material selection, each descriptive property reads
 * the selected inventory material at call time. Otherwise the properties return the fixed values
 * passed in, and Material is null.
 */
using Daldaren.Materials;

namespace Member.MXFExport
{
    public class LinearMemberExportMaterialInfo
    {
        private readonly MaterialSelectionBase material;
        private readonly string name;
        private readonly float height;
        private readonly float thickness;
        private readonly string grade;
        private readonly string species;

        /// <summary>
        /// Null in fixed-value mode, which makes LinearExportArgsHelper skip flange reductions.
        /// </summary>
        public MaterialSelectionBase Material => material;

        public string Name
        {
            get
            {
                if (material != null)
                {
                    return material.SelectedInventoryMaterial.Name;
                }
                return name;
            }
        }

        public float Height
        {
            get
            {
                if (material != null)
                {
                    return material.SelectedInventoryMaterial.ActualDepth;
                }
                return height;
            }
        }

        public float Thickness
        {
            get
            {
                if (material != null)
                {
                    return material.SelectedInventoryMaterial.ActualWidth;
                }
                return thickness;
            }
        }

        /// <summary>
        /// User-defined materials and pure dimension lumber report their own grade, rectangular EWP
        /// reports "None", and any other inventory type reports "Unknown".
        /// </summary>
        public string Grade
        {
            get
            {
                if (material != null)
                {
                    if (material.SelectedInventoryMaterial is IInventoryUserDefinedMaterial iUD)
                    {
                        return iUD.Grade;
                    }

                    if (material.SelectedInventoryMaterial is IInventoryPureDimensionLumber iPDL)
                    {
                        return iPDL.Grade;
                    }

                    if (material.SelectedInventoryMaterial is IInventoryRectangularEWP btr)
                    {
                        return "None"; //Nothing for this format
                    }

                    return "Unknown";
                }
                return grade;
            }
        }

        /// <summary>
        /// Rectangular EWP reports its material category name; a user-defined material, which
        /// carries no species, and any type not matched report "Unknown".
        /// </summary>
        public string Species
        {
            get
            {
                if (material != null)
                {
                    // The user-defined check runs first, so a material matching both types reports
                    // "Unknown" rather than a short species name.
                    IInventoryPureDimensionLumber iPDL = material.SelectedInventoryMaterial as IInventoryPureDimensionLumber;

                    if (material.SelectedInventoryMaterial is IInventoryUserDefinedMaterial)
                    {
                        return "Unknown";
                    }

                    if (iPDL != null)
                    {
                        return iPDL.SpeciesShort;
                    }

                    if (material.SelectedInventoryMaterial is IInventoryRectangularEWP btr)
                    {
                        return btr.MaterialCategory.ToString();
                    }

                    return "Unknown";
                }
                return species;
            }
        }

        /// <summary>
        /// Material-backed mode; the fixed-value fields stay at their defaults.
        /// </summary>
        public LinearMemberExportMaterialInfo(MaterialSelectionBase material)
        {
            this.material = material;
        }

        /// <summary>
        /// Fixed-value mode; material stays null, so every getter returns these values.
        /// </summary>
        public LinearMemberExportMaterialInfo(string name, float height, float thickness, string grade, string species)
        {
            this.name = name;
            this.height = height;
            this.thickness = thickness;
            this.grade = grade;
            this.species = species;
        }
    }
}
