using LormeNix.Pieces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// The members of the truss image (the counterpart of DrawAllPlates).
    /// </summary>
    public partial class TrussImageControl
    {
        /// <summary>
        /// A canvas of the members' polygons, outlined at the scale's stroke width: the selected
        /// member in the selection blue; sheathing in the see-through yellow (drawn after the
        /// framing, so the framing shows through it); the members of a field framed item that is
        /// coloured in light grey; turbo webs in sandy brown with their turbo ends drawn over them;
        /// metal web (posi) members in the grey of their style (full, near, far); the others in
        /// yellow. Plates are left to DrawAllPlates.
        /// </summary>
        protected Canvas DrawAllMembers(Transform transform, double scaleFactor, IEnumerable<IPolygonMember> polygonMembers, bool isColorInFieldFramedItem)
        {
            var membersCanvas = new Canvas();

            var members = polygonMembers
                .Where(x => x.Polygon != null && x.Polygon.Any())
                .Where(x => (x as IComponentMember)?.ComponentPieceType != ComponentPieceType.Plate)
                .OrderBy(x => IsSheathing(x) ? 1 : 0)
                .ToList();

            foreach (var member in members)
            {
                var componentMember = member as IComponentMember;
                bool isSheathing = IsSheathing(member);
                bool isSelected = componentMember != null && SelectedMember != null && Equals(componentMember, SelectedMember);
                bool isTurbo = componentMember != null && (componentMember.TurboLeftFlag > 0 || componentMember.TurboRightFlag > 0);

                Brush fill;
                if (isSelected)
                {
                    fill = isSheathing ? _trussImageSelectedSheathingMemberFillBrush : _trussImageSelectedMemberFillBrush;
                }
                else if (isSheathing)
                {
                    fill = _trussImageSheathingMemberFillBrush;
                }
                else if (isColorInFieldFramedItem)
                {
                    fill = _fieldFramedImageMemberFillBrush;
                }
                else if (isTurbo)
                {
                    fill = _turboWebMemberFillBrush;
                }
                else
                {
                    switch (componentMember?.PosiStyle)
                    {
                        case PosiStyle.FULL_POSI:
                            fill = _trussImageFullPosiMemberFillBrush;
                            break;
                        case PosiStyle.NEAR_POSI:
                            fill = _trussImageNearPosiMemberFillBrush;
                            break;
                        case PosiStyle.FAR_POSI:
                            fill = _trussImageFarPosiMemberFillBrush;
                            break;
                        default:
                            fill = _trussImageMemberFillBrush;
                            break;
                    }
                }

                var visMember = CreatePolygon(new PointCollection(member.Polygon.Select(x => new Point(x.X, x.Y))), fill, transform);
                visMember.Stroke = Brushes.Black;
                visMember.StrokeThickness = scaleFactor;
                membersCanvas.Children.Add(visMember);

                // The turbo ends need both ends' points: a member with fewer than four has none.
                if (isTurbo && member.NumPointsOnFirstEnd > 0 && member.Polygon.Count > member.NumPointsOnFirstEnd + 1)
                {
                    DrawTurboWebOverlay(transform, scaleFactor, membersCanvas, componentMember, member.Polygon);
                }
            }

            return membersCanvas;
        }

        private static bool IsSheathing(IPolygonMember member)
        {
            return (member as IComponentMember)?.ComponentPieceType == ComponentPieceType.Sheathing;
        }
    }
}
