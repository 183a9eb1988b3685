/*
 * Read-only shape of a component: left and right pitches, heel heights and overhangs that may be
 * absent, plus a span, ply count and type name that are always present.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    public interface IComponentAttributes
    {
        double? LeftBottomPitch { get; }

        double? LeftHeelHeight { get; }

        double? LeftOverhang { get; }

        double? LeftTopPitch { get; }

        byte Ply { get; }

        double? RightHeelHeight { get; }

        double? RightOverhang { get; }

        double Span { get; }

        string TypeName { get; }
    }
}
