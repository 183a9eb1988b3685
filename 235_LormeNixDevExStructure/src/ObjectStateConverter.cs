/*
 * Maps drawing states between the DevExpress ObjectState enum and the library's own state enum, in
 * both directions. The methods are extension methods, used by paint-argument wrappers such as the
 * indicator wrapper.
 */
using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
	internal static class ObjectStateConverter
	{
		internal static LormeNixDevExObjectState ConvertFromDevExpress(this ObjectState toConvert)
		{
			switch (toConvert)
			{
				case ObjectState.Normal:
					return LormeNixDevExObjectState.Normal;
				case ObjectState.Hot:
					return LormeNixDevExObjectState.Hot;
				case ObjectState.Pressed:
					return LormeNixDevExObjectState.Pressed;
				case ObjectState.Disabled:
					return LormeNixDevExObjectState.Disabled;
				case ObjectState.Selected:
					return LormeNixDevExObjectState.Selected;
			}
			// Any value that matches none of the five cases falls back to Normal instead of
			// throwing.
			return LormeNixDevExObjectState.Normal;
		}
		internal static ObjectState ConvertFromLormeNix(this LormeNixDevExObjectState toConvert)
		{
			switch (toConvert)
			{
				case LormeNixDevExObjectState.Normal:
					return ObjectState.Normal;
				case LormeNixDevExObjectState.Hot:
					return ObjectState.Hot;
				case LormeNixDevExObjectState.Pressed:
					return ObjectState.Pressed;
				case LormeNixDevExObjectState.Disabled:
					return ObjectState.Disabled;
				case LormeNixDevExObjectState.Selected:
					return ObjectState.Selected;
			}
			// The reverse direction uses the same fallback, so an unmatched library value becomes
			// ObjectState.Normal.
			return ObjectState.Normal;
		}
	}
}
