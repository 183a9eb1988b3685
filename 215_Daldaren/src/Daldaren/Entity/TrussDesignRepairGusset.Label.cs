using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// The repair gusset's label in its truss's elevation, as part 215's drawing utility draws it
// (TrussDesignDrawingUtility.DrawRepairLabels): its text set from its name, then drawn at the middle
// of its outline in the repair label masks (those of the repair scab's label). Written from that
// caller.
namespace Daldaren.Entity
{
    public partial class TrussDesignRepairGusset
    {
        /// <summary>The text the gusset's label shows.</summary>
        public string LabelText { get; private set; }

        public void UpdateLabelText(string text)
        {
            LabelText = text ?? string.Empty;
        }

        /// <summary>
        /// Draws the label's text at the middle of the outline (nothing without one), in the member
        /// label font of the truss's job; the label's group and place come back.
        /// </summary>
        public void DrawGussetLabel(GroupPrimitive gp, ViewType viewType, PolygonN poly, DrawingBufferArgs args, out GroupPrimitive labelGroupPrimitive, out FPoint labelLocation)
        {
            labelGroupPrimitive = null;
            labelLocation = null;
            if (poly == null || poly.NumPoints == 0)
            {
                return;
            }
            FPoint[] points = poly.Points;
            labelLocation = new FPoint((points.Min(p => p.X) + points.Max(p => p.X)) / 2f, (points.Min(p => p.Y) + points.Max(p => p.Y)) / 2f);
            Mask mask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.RepairLabel);
            OptiFont font = ((ParentTrussProfile?.ContainingJob?.CreatePropertiesFromType(typeof(DisplayTrussElevationMemberLabelSettings)) as ILabelSettings)?.Font) ?? OptiFont.DefaultFont;
            labelGroupPrimitive = new GroupPrimitive(ID);
            labelGroupPrimitive.Primitives.Add(new TextString(mask, font.Size, labelLocation, LabelText ?? EntityName, 0f, FontStyle.Regular,
                TextJustificationStyles.Center, true, TextVerticalJustificationStyles.Center, font.Name) { ColorMask = mask });
            labelGroupPrimitive.SetMaskFromPrimitives();
            gp.Primitives.Add(labelGroupPrimitive);
        }
    }
}
