/*
 * Converts a 3D label adapter into a ModelLabelDto, copying flags and angles as they are and
 * converting body, position and the optional parts through their own ToDto extensions.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal static class Label3dAdapterExtensions
    {
        internal static ModelLabelDto ToDto(this ILabel3dAdapter label)
        {
            return new ModelLabelDto
            {
                Body = label.Body.ToDto(),
                Header = label.Header?.ToDto(),
                ShowArrow = label.ShowArrow,
                ArrowAngle = label.ArrowAngle,
                Border = label.Border?.ToDto(),
                Fill = label.Fill?.ToDto(),
                Position = label.Position.ToDto(),
                Is2dLabel = label.Is2dLabel,
                RotationAngle = label.RotationAngle,
                IsQrCode = label.IsQrCode,
                IsHotspot = label.IsHotspot,
            };
        }
    }
}
