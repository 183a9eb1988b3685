// Stand-in for DevExpress.XtraBars.StateAppearances (DevExpress.XtraBars.v22.1): the appearances of an element in its states: normal, hovered, pressed and disabled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    public class StateAppearances
    {
        public StateAppearances()
        {
        }

        public StateAppearances(AppearanceObject normal)
        {
            Normal.Combine(normal);
        }

        public AppearanceObject Normal { get; } = new AppearanceObject();

        public AppearanceObject Hovered { get; } = new AppearanceObject();

        public AppearanceObject Pressed { get; } = new AppearanceObject();

        public AppearanceObject Disabled { get; } = new AppearanceObject();

        private IEnumerable<AppearanceObject> All => new[] { Normal, Hovered, Pressed, Disabled };

        /// <summary>Sets the font of every state; returns it.</summary>
        public Font SetFont(Font font)
        {
            foreach (AppearanceObject appearance in All)
                appearance.Font = font;
            return font;
        }

        public void SetWordWrap(WordWrap wrap)
        {
            foreach (AppearanceObject appearance in All)
                appearance.TextOptions.WordWrap = wrap;
        }

        public void SetVAlignment(VertAlignment alignment)
        {
            foreach (AppearanceObject appearance in All)
                appearance.TextOptions.VAlignment = alignment;
        }

        public AppearanceObject GetAppearance(ObjectState state)
        {
            if (state.HasFlag(ObjectState.Disabled))
                return Disabled;
            if (state.HasFlag(ObjectState.Pressed))
                return Pressed;
            if (state.HasFlag(ObjectState.Hot))
                return Hovered;
            return Normal;
        }

        public AppearanceObject GetAppearance(BarLinkState state)
        {
            if (state.HasFlag(BarLinkState.Disabled))
                return Disabled;
            if (state.HasFlag(BarLinkState.Pressed) || state.HasFlag(BarLinkState.DropDownPressed))
                return Pressed;
            if (state.HasFlag(BarLinkState.Highlighted) || state.HasFlag(BarLinkState.DropDownHighlighted))
                return Hovered;
            return Normal;
        }
    }
}
