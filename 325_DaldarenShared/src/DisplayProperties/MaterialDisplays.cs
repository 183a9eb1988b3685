using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Marks the display properties of an object's settings (its scheme's settings).
    /// </summary>
    public interface BribeLioSettings
    {
    }

    /// <summary>
    /// Marks display properties whose settings are upgraded when a job of an older version opens.
    /// </summary>
    public interface IPropertiesRequiresUpgrade
    {
    }

    /// <summary>
    /// Display properties that schemed commands apply: their scheme's id and name.
    /// </summary>
    public interface IPropertiesUsedInSchemedCommands
    {
        Guid ID { get; }

        string SchemeName { get; set; }
    }

    /// <summary>
    /// Limits of labels that the user types.
    /// </summary>
    public static class DisplayLabelProperties
    {
        /// <summary>
        /// The longest label text kept (longer text is cut); no part gives the limit, this is the
        /// length of a short text field.
        /// </summary>
        public const int MaxLabelTextLength = 255;
    }

    /// <summary>
    /// The settings that an object is designed with, shown beside its own settings.
    /// </summary>
    public partial class DisplaySetForDesignProperties : DisplayPropertiesBase
    {
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Set For Design"; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "Set For Design"; }
        }
    }

    /// <summary>
    /// The additional products of an object in the property grid, under a category of their own;
    /// a change of the products is handed to the handler.
    /// </summary>
    public partial class DisplayAdditionalProducts : DisplayPropertiesBase
    {
        public delegate void ProductSpecificationsModifiedHandler(ProductSpecificationCollection updatedProductSelections);

        private readonly ProductSpecificationsModifiedHandler _modifiedHandler;

        public DisplayAdditionalProducts(ProductSpecificationCollection products, ProductSpecificationsModifiedHandler modifiedHandler,
            string categoryName, int categorySortHint, int sortHint)
        {
            Products = products ?? new ProductSpecificationCollection();
            _modifiedHandler = modifiedHandler;
            CategoryName = categoryName;
            CategorySortHint = categorySortHint;
            SortHint = sortHint;
        }

        [Browsable(false)]
        public ProductSpecificationCollection Products { get; private set; }

        [Browsable(false)]
        public string CategoryName { get; }

        [Browsable(false)]
        public int CategorySortHint { get; }

        [Browsable(false)]
        public int SortHint { get; }

        /// <summary>
        /// Takes the edited products and hands them to the handler.
        /// </summary>
        public void ModifyProducts(ProductSpecificationCollection products)
        {
            Products = products;
            _modifiedHandler?.Invoke(products);
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return CategoryName ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// A material selection in the property grid: the selection, picked as the facility offers it.
    /// </summary>
    public partial class MaterialPicker
    {
        public MaterialPicker(DesignMaterialSelection designMaterialSelection, IFacilityAccessor facilityAccessor)
        {
            DesignMaterialSelection = designMaterialSelection;
            FacilityAccessor = facilityAccessor;
        }

        public DesignMaterialSelection DesignMaterialSelection { get; }

        public IFacilityAccessor FacilityAccessor { get; }

        public override string ToString()
        {
            return DesignMaterialSelection?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// The plies of a material selection, picked from one to the most it takes.
    /// </summary>
    public partial class PlyPicker : StringPicker
    {
        private readonly DesignMaterialSelection _selection;

        public PlyPicker(DesignMaterialSelection selection, int maximumPly)
            : base(Enumerable.Range(1, Math.Max(1, maximumPly)).ToList(), (object)Math.Max(1, selection.SelectedMaterialPly))
        {
            _selection = selection;
        }

        public PlyPicker(PlyPicker source) : base(source)
        {
            _selection = source._selection;
        }

        /// <summary>
        /// The selection with the plies picked.
        /// </summary>
        public DesignMaterialSelection DesignMaterialSelection
        {
            get { return DesignMaterialSelection.NewInstance(_selection.ApplicationCategory, _selection, (int)CurrentData); }
        }
    }

    /// <summary>
    /// A material selection in the property grid, with its design results, narrow or wide.
    /// </summary>
    public partial class DisplayDesignMaterialSelection : DisplayPropertiesBase
    {
        public enum MaterialSelectionDisplayType
        {
            NarrowMaterialSelection,
            WideMaterialSelection,
            DesignMaterialSelection,
            // The kinds the post's grid shows (part 314): the materials alone, the design setting
            // and the advanced setting.
            Materials,
            DesignSetting,
            AdvancedSetting,
            // The beam's grids (part 307): a joist's material, a material with its species.
            Joist,
            MaterialWithSpecies,
            // The plane's fascia grids (part 313): a material by type and size, a board by its modeled thickness.
            TypeAndSize,
            ModeledThickness
        }

        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, IDesignStatusResults results,
            MaterialSelectionDisplayType displayType, IFacilityAccessor facilityAccessor)
        {
            ContainedSelection = selection;
            Results = results;
            DisplayType = displayType;
            RecursivelySetFacilityAccessor(facilityAccessor);
        }

        [Browsable(false)]
        public DesignMaterialSelection ContainedSelection { get; }

        [Browsable(false)]
        public IDesignStatusResults Results { get; }

        [Browsable(false)]
        public MaterialSelectionDisplayType DisplayType { get; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return ContainedSelection?.ToString() ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
