/*
 * Wraps a bar-items StateAppearances, created either empty or from a wrapped appearance object. It
 * exposes the per-state appearances and setters that apply to all states at once. Enum arguments
 * are mapped to their DevExpress counterparts by converter classes before each call. Every
 * appearance getter returns a new wrapper around the object the underlying set gives back.
 */
using System.Drawing;
using DevExpress.XtraBars;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExStateAppearances
	{
		/// <summary>
		/// Protected internal, so subclasses and the rest of the assembly can reach the wrapped set
		/// directly.
		/// </summary>
		protected internal StateAppearances _appearances;

		public LormeNixDevExStateAppearances()
		{
			_appearances = new StateAppearances();
		}

		public LormeNixDevExStateAppearances(LormeNixDevExAppearanceObject obj)
		{
			_appearances = new StateAppearances(obj.WrappedAppearanceObject);
		}

		public LormeNixDevExAppearanceObject Disabled { get { return new LormeNixDevExAppearanceObject(_appearances.Disabled); } }
		public LormeNixDevExAppearanceObject Hovered { get { return new LormeNixDevExAppearanceObject(_appearances.Hovered); } }
		public LormeNixDevExAppearanceObject Normal { get { return new LormeNixDevExAppearanceObject(_appearances.Normal); } }
		public LormeNixDevExAppearanceObject Pressed { get { return new LormeNixDevExAppearanceObject(_appearances.Pressed); } }

		public Font SetFont(Font font) 
		{
			return _appearances.SetFont(font);
		}

		public void SetWordWrap(LormeNixDevExWordWrap wrapMode)
		{
            _appearances.SetWordWrap(WordWrapEnumConverter.ConvertFromLormeNix(wrapMode));
		}

		public void SetVAlignment(LormeNixDevExVertAlignment align)
		{
           _appearances.SetVAlignment(LormeNixDevExVertAlignmentConverter.ConvertFromLormeNix(align));
		}

		/// <summary>
		/// Maps the object state through its converter, then wraps the matching appearance.
		/// </summary>
		public LormeNixDevExAppearanceObject GetAppearance(LormeNixDevExObjectState state)
		{
            return new LormeNixDevExAppearanceObject(_appearances.GetAppearance(ObjectStateConverter.ConvertFromLormeNix(state)));
		}

		public LormeNixDevExAppearanceObject GetApperance(LormeNixDevExBarLinkState state)
		{
			// Like GetAppearance, but keyed by a bar link state, which is mapped through its own
			// converter.
			return new LormeNixDevExAppearanceObject(_appearances.GetAppearance(LormeNixDevExBarLinkStateConverter.ConvertFromLormeNix(state)));
		}
	}
}
