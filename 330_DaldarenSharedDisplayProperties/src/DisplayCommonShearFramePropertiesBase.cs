using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid's base for a framed shear assembly's settings: holds the settings shown and
    /// answers the rules that decide which rows show (brace or shear panel, let-in bracing,
    /// primary sheathing chosen).
    /// </summary>
    public class DisplayCommonShearFramePropertiesBase : DisplayPropertiesBase
    {
        public DisplayCommonShearFramePropertiesBase()
        {
        }

        public DisplayCommonShearFramePropertiesBase(CommonShearFrameProperties propsToDisplay)
        {
            ContainedProps = propsToDisplay;
        }

        /// <summary>
        /// The settings the grid edits.
        /// </summary>
        [Browsable(false)]
        public PropertiesBase ContainedProps { get; set; }

        private CommonShearFrameProperties Frame
        {
            get { return (CommonShearFrameProperties)ContainedProps; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.IDS_CATEGORY_SHEAR_WALL); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.IDS_CATEGORY_SHEAR_WALL); }
        }

        [Browsable(false)]
        public bool IsBracePanel => Frame.PanelType == ShearAssemblyType.Framed_Brace;

        [Browsable(false)]
        public bool IsShearPanel => Frame.PanelType == ShearAssemblyType.Framed_Shear;

        [Browsable(false)]
        public bool IsBracingMethodNotLIB => Frame.BracingMethod != BracingMethods.LIB;

        /// <summary>
        /// The primary side's rows show while a primary sheathing is chosen and the bracing is not
        /// let in.
        /// </summary>
        [Browsable(false)]
        public bool BrowsablePrimarySheathingProperties => !Frame.Primary_SheathingMaterialNone && IsBracingMethodNotLIB;

        /// <summary>
        /// The picker of a material, at the grid's facility.
        /// </summary>
        protected DisplayNonDesignMaterial GetMaterialPicker(NonDesignMaterialSelection selection)
        {
            return new DisplayNonDesignMaterial(selection, MaterialPickerOptions.DisplayValidationResult, FacilityAccessor);
        }
    }
}
