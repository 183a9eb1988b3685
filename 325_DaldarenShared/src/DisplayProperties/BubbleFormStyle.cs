using System;
using System.Drawing;
using Daldaren.Geometry;
using LormeNix.DisplayProperties;

// A command step's modal dialog shown as a bubble: a user control of its own made with the
// arguments given, in a coloured frame pointing at a point of the drawing (part 020's views show
// it; written from that caller, no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    public class BubbleFormStyle : PropertyGridStyleBase
    {
        public BubbleFormStyle(string captionText, Type userControlType, params object[] userControlArgs)
            : base(captionText)
        {
            UserControlType = userControlType;
            UserControlArgs = userControlArgs ?? new object[0];
        }

        /// <summary>The user control the bubble shows (made with UserControlArgs).</summary>
        public Type UserControlType { get; }

        /// <summary>The arguments the user control is made with.</summary>
        public object[] UserControlArgs { get; }

        /// <summary>The colour of the bubble's frame.</summary>
        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        /// <summary>The colour behind the user control.</summary>
        public Color BackgroundColor { get; set; } = SystemColors.Info;

        /// <summary>The drawing's point the bubble points at (world coordinates).</summary>
        public FPoint TetherPoint { get; set; }

        /// <summary>Whether the bubble is placed at the tether point (else at the view's corner).</summary>
        public bool Tethered { get; set; }
    }
}
