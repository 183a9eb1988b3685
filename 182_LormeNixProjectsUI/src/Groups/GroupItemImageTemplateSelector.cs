using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Represents a custom DataTemplateSelector for selecting the image template based on the type of group item.
    /// </summary>
    public class GroupItemImageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the data template for banding pack image cells.
        /// </summary>
        public DataTemplate BandingPackImageCellTemplate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the data template for service image cells.
        /// </summary>
        public DataTemplate ServiceImageCellTemplate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the data template for package image cells.
        /// </summary>
        public DataTemplate PackageImageCellTemplate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the data template for item image cells.
        /// </summary>
        public DataTemplate ItemImageCellTemplate
        {
            get; set;
        }

        /// <summary>
        /// Selects the data template based on the type of the group item.
        /// </summary>
        /// <param name="item">The data item for which to select the template.</param>
        /// <param name="container">The container element that the data item belongs to.</param>
        /// <returns>The selected data template based on the item type.</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // Cells that are not editable grid cell data get no template, so the image column
            // stays empty for them.
            if (!(item is EditGridCellData element))
            {
                return null;
            }
            // Only rows bound to a group item model get an image; any other row type also falls
            // back to no template.
            if (!(element.RowData.Row is GroupItemModel model))
            {
                return null;
            }
            // Order matters: a banding pack is checked before the item type, so a banding pack
            // always shows the banding pack image even if it is also a service or a package.
            if (model.IsBandingPack)
            {
                return BandingPackImageCellTemplate;
            }
            else if (model.ItemType == ItemAndPieceType.Service)
            {
                return ServiceImageCellTemplate;
            }
            else if (model.IsPackage)
            {
                return PackageImageCellTemplate;
            }
            else
            {
                // Anything that is not a banding pack, service or package gets the plain item
                // image.
                return ItemImageCellTemplate;
            }
        }
    }
}
