/*
 * Chooses the WPF data template that shows a piece's geometry, looking each template up by
 * resource key from the container element. The checks run in a fixed order and the first match
 * wins. Members or stock-length material get the lumber template, then sheathing, then plates or
 * any categorized material. A piece with no material category gets the manual composite template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Items
{
    public class MemberGeometryTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            var piece = item as Piece;
            // Non-piece items or a missing container get no template at all.
            if (piece == null || container == null)
            {
                return null;
            }
            var isStockLength = piece.Material != null && MaterialApi.Costs.IsStockLengthMaterial(piece.Material);

            var element = container as FrameworkElement;
            var member = piece.ComponentMember;
            if ((member != null && member.IsMembers) || isStockLength)
            {
                return element.FindResource("_lumberGeometryDataTemplate") as DataTemplate;
            }
            if (member != null && member.IsSheathing)
            {
                return element.FindResource("_sheathingGeometryDataTemplate") as DataTemplate;
            }
            if ((member != null && member.IsPlates) || (piece.MaterialCategoriesID.HasValue && !isStockLength))
            {
                return element.FindResource("_plateGeometryDataTemplate") as DataTemplate;
            }
            if (!piece.MaterialCategoriesID.HasValue)
            {
                return element.FindResource("_manualCompositeGeometryDataTemplate") as DataTemplate;
            }
            return element.FindResource("_unknownGeometryDataTemplate") as DataTemplate;
        }
    }
}
