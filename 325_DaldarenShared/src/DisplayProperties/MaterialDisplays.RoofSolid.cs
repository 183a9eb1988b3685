using System;
using System.Linq;
using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplaySetForDesignProperties
    {
        public DisplaySetForDesignProperties()
        {
        }

        /// <summary>
        /// A copy for another display of the same settings.
        /// </summary>
        public DisplaySetForDesignProperties(DisplaySetForDesignProperties source)
        {
            RecursivelySetFacilityAccessor(source.FacilityAccessor);
            ContainedProps = source.ContainedProps;
        }
    }

    public partial class DisplayAdditionalProducts
    {
        /// <summary>
        /// The products under the display's own category, first in their order.
        /// </summary>
        public DisplayAdditionalProducts(ProductSpecificationCollection products, ProductSpecificationsModifiedHandler modifiedHandler)
            : this(products, modifiedHandler, null, 0, 0)
        {
        }
    }

    public partial class MaterialPicker
    {
        /// <summary>
        /// A selection picked from the materials the filter lets through.
        /// </summary>
        public MaterialPicker(DesignMaterialSelection designMaterialSelection, IFacilityAccessor facilityAccessor, MaterialSelectionFilterBase filter)
            : this(designMaterialSelection, facilityAccessor)
        {
            Filter = filter;
        }

        public MaterialSelectionFilterBase Filter { get; }
    }

    public partial class PlyPicker
    {
        /// <summary>
        /// The plies of a selection, picked from one to the most that its design may use (at
        /// least its own).
        /// </summary>
        public PlyPicker(DesignMaterialSelection selection)
            : this(selection, MostPlies(selection))
        {
        }

        private static int MostPlies(DesignMaterialSelection selection)
        {
            PlyFlag plies = selection.SpacingDesignSelection == null ? PlyFlag.Empty : selection.SpacingDesignSelection.SelectedPlies;
            int most = new[] { PlyFlag.One, PlyFlag.Two, PlyFlag.Three, PlyFlag.Four, PlyFlag.Five }
                .Select((flag, index) => (plies & flag) == flag ? index + 1 : 0).Max();
            return Math.Max(most, selection.SelectedMaterialPly);
        }
    }

    public partial class DisplayDesignMaterialSelection
    {
        /// <summary>
        /// How the selection is edited: in a dialog while a command runs, or in the dialog that
        /// configures it.
        /// </summary>
        public enum FormType
        {
            EditInDialog,
            ConfigureDialog,
            // A selection picked in the grid (part 331's step floor packer).
            Selection
        }

        /// <summary>
        /// A selection edited in a dialog of the given kind and style, offering the materials the
        /// filter lets through.
        /// </summary>
        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, IDesignStatusResults results, FormType formType,
            MaterialSelectionStyle style, IFacilityAccessor facilityAccessor, MaterialSelectionFilterBase filter)
            : this(selection, results, MaterialSelectionDisplayType.DesignMaterialSelection, facilityAccessor)
        {
            Form = formType;
            Style = style;
            Filter = filter;
        }

        /// <summary>
        /// A selection edited in a dialog of the given kind and style, offering every material.
        /// </summary>
        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, IDesignStatusResults results, FormType formType,
            MaterialSelectionStyle style, IFacilityAccessor facilityAccessor)
            : this(selection, results, formType, style, facilityAccessor, null)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public FormType Form { get; }

        [System.ComponentModel.Browsable(false)]
        public MaterialSelectionStyle Style { get; }

        [System.ComponentModel.Browsable(false)]
        public MaterialSelectionFilterBase Filter { get; }
    }

    /// <summary>
    /// The look of the material selection dialog: as at run time (in a command) or as when
    /// settings are configured.
    /// </summary>
    public class MaterialSelectionStyle
    {
        public enum FormStyle
        {
            Configure,
            Runtime,
            // Picking a material like an existing one (part 331's step floor packer).
            SelectLike
        }

        public MaterialSelectionStyle()
            : this(FormStyle.Configure)
        {
        }

        public MaterialSelectionStyle(FormStyle style)
        {
            Style = style;
        }

        public FormStyle Style { get; }
    }
}
