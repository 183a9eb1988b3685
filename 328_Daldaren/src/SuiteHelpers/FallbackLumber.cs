/*
 * Wraps an inventory material in a lumber material object, so code that works with the suite's
 * material interfaces can use it. The constructor first fills identity and flag properties with
 * fixed defaults. It then tests the input against a chain of inventory types, and the first match
 * copies names and dimensions, converting distances to suite units through the default units
 * instance. Any other input keeps its name but gets zero dimensions. Every property is a plain
 * settable auto-property, so callers may change values after construction.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// Each interface member is an auto-property with no checks. The values come only from the
    /// constructor's mapping or from later assignments.
    /// </summary>
    internal sealed class FallbackLumber : ILumber, IWoodMaterial, IMemberMaterial, IMaterial, IMaterialProduct,
        IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasDesignDimensions, IHasSpecies,
        IRectangular, IHasTreatment, IHasGrade, IHasDensity, IHasCondition, IHasMaxLength,
        IHasSize, IHasSeries, IHasDesignUsage
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Grade { get; set; }
        public string Species { get; set; }
        public string SpeciesLongName { get; set; }
        public string Treatment { get; set; }
        public float NominalWidth { get; set; }
        public float NominalDepth { get; set; }
        public float Width { get; set; }
        public float Depth { get; set; }
        public float DesignWidth { get; set; }
        public float DesignDepth { get; set; }
        public float ManufactureWidth { get; set; }
        public float ManufactureDepth { get; set; }
        public float Density { get; set; }
        public string Condition { get; set; }
        public float MaxLength { get; set; }
        public string Size { get; set; }
        public string Series { get; set; }
        public DesignUsage DesignUsage { get; set; }
        public bool CanBeRotated { get; set; }
        public bool IsComposite { get; set; }
        public bool IsObsolete { get; set; }
        public Guid MaterialCategoriesId { get; set; }
        public MaterialClassType MaterialClassType { get; set; }
        public MaterialKey Key { get; set; }
        public MaterialKey MaterialKey { get; set; }
        public string OriginalName { get; set; }
        public string Alias { get; set; }
        public object Image { get; set; }
        public bool IsUserdefined { get; set; }
        /// <summary>
        /// The constructor sets this to a new empty list, so it starts out non-null with no
        /// parents.
        /// </summary>
        public System.Collections.Generic.IList<IMaterial> ParentMaterials { get; set; }

        /// <summary>
        /// There is no separate underlying material, so the object returns itself.
        /// </summary>
        public IMaterial BaseMaterial()
        {
            return this;
        }

        /// <summary>
        /// inventoryMaterial must not be null, because its ID is read on the first line and a null
        /// argument throws NullReferenceException.
        /// </summary>
        public FallbackLumber(Daldaren.Materials.IInventoryMaterial inventoryMaterial)
        {
            Id = inventoryMaterial.ID;
            Name = inventoryMaterial.Name ?? string.Empty;
            // Description and OriginalName both copy Name. A null name becomes an empty string in
            // all three properties.
            Description = inventoryMaterial.Name ?? string.Empty;
            OriginalName = inventoryMaterial.Name ?? string.Empty;
            Alias = string.Empty;
            // Both keys stay null for every input type, so code that reads Key or MaterialKey must
            // handle null.
            Key = null;
            MaterialKey = null;
            Image = null;
            IsUserdefined = false;
            IsComposite = false;
            IsObsolete = false;
            MaterialCategoriesId = Guid.Empty;
            MaterialClassType = default(MaterialClassType);
            ParentMaterials = new System.Collections.Generic.List<IMaterial>();
            Condition = string.Empty;
            Size = string.Empty;
            Series = string.Empty;
            DesignUsage = default(DesignUsage);
            // This is true for every input type, and no branch below changes it.
            CanBeRotated = true;
            Density = 0f;
            // MaxLength stays 0 unless the sheet branch below sets it.
            MaxLength = 0f;
            // One units instance is fetched here and shared by whichever branch runs.
            Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
            // The order of the type checks matters. If an object implements several of these
            // interfaces, the first matching branch sets the fields and returns, so later branches
            // never see it. The fallback at the end runs only when no branch matches.
            var lumber = inventoryMaterial as Daldaren.Materials.IInventoryDimensionLumber;
            if (lumber != null)
            {
                Grade = lumber.Grade ?? string.Empty;
                Species = lumber.SpeciesShort ?? string.Empty;
                SpeciesLongName = lumber.SpeciesLong ?? string.Empty;
                Treatment = lumber.Treatment ?? string.Empty;
                // Nominal sizes come from the source's nominal values. Width, DesignWidth and
                // ManufactureWidth all come from ActualWidth, so the three always match, and the
                // same holds for the depths.
                NominalWidth = units.DistanceToSuite(lumber.NominalWidth);
                NominalDepth = units.DistanceToSuite(lumber.NominalDepth);
                Width = units.DistanceToSuite(lumber.ActualWidth);
                Depth = units.DistanceToSuite(lumber.ActualDepth);
                DesignWidth = units.DistanceToSuite(lumber.ActualWidth);
                DesignDepth = units.DistanceToSuite(lumber.ActualDepth);
                ManufactureWidth = units.DistanceToSuite(lumber.ActualWidth);
                ManufactureDepth = units.DistanceToSuite(lumber.ActualDepth);
                return;
            }

            var oddSize = inventoryMaterial as Daldaren.Materials.IInventoryOddSizeMaterial;
            if (oddSize != null)
            {
                Grade = oddSize.Grade ?? string.Empty;
                // Species and SpeciesLongName hold the grade string here, because no species value
                // is read from this type.
                Species = oddSize.Grade ?? string.Empty;
                SpeciesLongName = oddSize.Grade ?? string.Empty;
                Treatment = string.Empty;
                NominalWidth = units.DistanceToSuite(oddSize.NominalWidth);
                NominalDepth = units.DistanceToSuite(oddSize.NominalDepth);
                Width = units.DistanceToSuite(oddSize.ActualWidth);
                Depth = units.DistanceToSuite(oddSize.ActualDepth);
                DesignWidth = units.DistanceToSuite(oddSize.ActualWidth);
                DesignDepth = units.DistanceToSuite(oddSize.ActualDepth);
                ManufactureWidth = units.DistanceToSuite(oddSize.ActualWidth);
                ManufactureDepth = units.DistanceToSuite(oddSize.ActualDepth);
                return;
            }

            // User-defined materials are mapped in the same way as odd-size ones: grade goes into
            // all three text fields, and nominal and actual sizes are converted separately.
            var userDefined = inventoryMaterial as Daldaren.Materials.IInventoryUserDefinedMaterial;
            if (userDefined != null)
            {
                Grade = userDefined.Grade ?? string.Empty;
                Species = userDefined.Grade ?? string.Empty;
                SpeciesLongName = userDefined.Grade ?? string.Empty;
                Treatment = string.Empty;
                NominalWidth = units.DistanceToSuite(userDefined.NominalWidth);
                NominalDepth = units.DistanceToSuite(userDefined.NominalDepth);
                Width = units.DistanceToSuite(userDefined.ActualWidth);
                Depth = units.DistanceToSuite(userDefined.ActualDepth);
                DesignWidth = units.DistanceToSuite(userDefined.ActualWidth);
                DesignDepth = units.DistanceToSuite(userDefined.ActualDepth);
                ManufactureWidth = units.DistanceToSuite(userDefined.ActualWidth);
                ManufactureDepth = units.DistanceToSuite(userDefined.ActualDepth);
                return;
            }

            var sheet = inventoryMaterial as Daldaren.Materials.IInventorySheetMaterial;
            if (sheet != null)
            {
                Grade = sheet.Name ?? string.Empty;
                // Species is the Type value converted to text, while Grade and SpeciesLongName
                // take the sheet's name.
                Species = sheet.Type.ToString();
                SpeciesLongName = sheet.Name ?? string.Empty;
                Treatment = string.Empty;
                Width = units.DistanceToSuite(sheet.ActualWidth);
                Depth = units.DistanceToSuite(sheet.ActualDepth);
                // The nominal, design and manufacture sizes copy the converted actual size rather
                // than converting again. For example, if ActualWidth converts to 1.5, all four
                // width properties are 1.5.
                NominalWidth = Width;
                NominalDepth = Depth;
                DesignWidth = Width;
                DesignDepth = Depth;
                ManufactureWidth = Width;
                ManufactureDepth = Depth;
                // This is the only branch that sets MaxLength. It converts the sheet's Length.
                MaxLength = units.DistanceToSuite(sheet.Length);
                return;
            }

            var rectangularEwp = inventoryMaterial as Daldaren.Materials.IInventoryRectangularEWP;
            if (rectangularEwp != null)
            {
                // Grade and Series both take the source's Series value, and Species takes its
                // name.
                Grade = rectangularEwp.Series ?? string.Empty;
                Species = rectangularEwp.Name ?? string.Empty;
                SpeciesLongName = rectangularEwp.Name ?? string.Empty;
                Treatment = string.Empty;
                Series = rectangularEwp.Series ?? string.Empty;
                Width = units.DistanceToSuite(rectangularEwp.ActualWidth);
                Depth = units.DistanceToSuite(rectangularEwp.ActualDepth);
                NominalWidth = Width;
                NominalDepth = Depth;
                DesignWidth = Width;
                DesignDepth = Depth;
                ManufactureWidth = Width;
                ManufactureDepth = Depth;
                return;
            }

            // Joist products use the same mapping as rectangular products: Series goes into Grade
            // and Series, and the converted actual sizes go into every size property.
            var joistEwp = inventoryMaterial as Daldaren.Materials.IInventoryJoistEWP;
            if (joistEwp != null)
            {
                Grade = joistEwp.Series ?? string.Empty;
                Species = joistEwp.Name ?? string.Empty;
                SpeciesLongName = joistEwp.Name ?? string.Empty;
                Treatment = string.Empty;
                Series = joistEwp.Series ?? string.Empty;
                Width = units.DistanceToSuite(joistEwp.ActualWidth);
                Depth = units.DistanceToSuite(joistEwp.ActualDepth);
                NominalWidth = Width;
                NominalDepth = Depth;
                DesignWidth = Width;
                DesignDepth = Depth;
                ManufactureWidth = Width;
                ManufactureDepth = Depth;
                return;
            }

            // This is the fallback for types that match no branch. Name has already had null
            // replaced by an empty string, so these three strings are never null. Every dimension
            // is zero, so later code sees a member with no size.
            Grade = Name;
            Species = Name;
            SpeciesLongName = Name;
            Treatment = string.Empty;
            NominalWidth = 0f;
            NominalDepth = 0f;
            Width = 0f;
            Depth = 0f;
            DesignWidth = 0f;
            DesignDepth = 0f;
            ManufactureWidth = 0f;
            ManufactureDepth = 0f;
        }
    }
}
