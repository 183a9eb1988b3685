/*
 * Adds no members; gives the generic web optimisation options a concrete serializable type.
 */
using LormeNix.Objects;
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public class WebOptimisationOptions : AlmedexWebOptimisationOptions
	{
	}
}
