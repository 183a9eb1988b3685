/*
 * Converts a bookmark adapter into a ModelBookmarkDto. The name and label flag are copied, the
 * camera is built from the orthographic flag and the position and target points, and each filter
 * goes through the filter extension.
 */
using System.Linq;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal static class BookmarkAdapterExtensions
    {
        internal static ModelBookmarkDto ToDto(this IBookmarkAdapter bookmark)
        {
            return new ModelBookmarkDto
            {
                Camera = new ModelBookmarkCameraDto
                {
                    Mode = bookmark.IsOrthographic ? ModelBookmarkCameraMode.Orthographic : ModelBookmarkCameraMode.Perspective,
                    Position = bookmark.CameraPosition.ToDto(),
                    Target = bookmark.CameraTarget.ToDto()
                },
                Name = bookmark.Name,
                ShowLabels = bookmark.ShowLabels,
                Filters = bookmark.Filters.Select(f => f.ToDto()).ToList()
            };
        }
    }
}
