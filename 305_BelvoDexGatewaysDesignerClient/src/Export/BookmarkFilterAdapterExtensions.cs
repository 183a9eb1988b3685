/*
 * Converts a bookmark filter adapter into a ModelBookmarkFilterDto, copying Name and Data and
 * always setting the type to Scene, whatever the adapter holds.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;
using System;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal static class BookmarkFilterAdapterExtensions
    {
        internal static ModelBookmarkFilterDto ToDto(this IBookmarkFilterAdapter filter)
        {
            return new ModelBookmarkFilterDto
            {
                Name = filter.Name,
                Data = filter.Data,
                Type = ModelBookmarkFilterType.Scene
            };
        }
    }
}
