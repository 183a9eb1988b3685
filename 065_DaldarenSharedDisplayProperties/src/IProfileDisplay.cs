/*
 * Contract for picture-backed pickers: option texts, selected index, option images, base images,
 * resource path and a base-image index.
 */
namespace Daldaren.Shared.DisplayProperties
{

    using System;
	using System.Collections.Generic;

	public interface IProfileDisplay
	{
        List<String> DisplayStrings { get; }
        int Selected { get; set; }
        List<String> Images { get; }
        List<String> BaseImages { get; set; }
        string ResourcePath { get;}
        int BaseImageIndexTopZ { get; set; }
	}
}
