/*
 * Reads model images either by model id or by file path, each for an ImageUsages kind.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities
{
	public interface IImageReader
	{
		IEnumerable<IModelImage> ReadImages(Guid modelId, ImageUsages imageType);
		IEnumerable<IModelImage> ReadImages(string fullpath, ImageUsages imageType);
	}
}
