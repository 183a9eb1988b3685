/*
 * Declares two small enums: a pressure direction that is neutral, positive or negative, and a side
 * that is left or right.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Interfaces.Analog.Utilities;

namespace LormeNix.Loading
{
	public enum PressureDirection
	{
		Neutral = 0,
		Positive = 1,
		Negative = 2
	}

	[Serializable]
	public enum SideEnum
	{
		_LEFT = 1,
		_RIGHT = 2
	}
}
