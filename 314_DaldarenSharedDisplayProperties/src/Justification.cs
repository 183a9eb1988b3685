using System;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A post's justification on its location point in the property grid: the sides of its outline
    /// that the picture offers, and its horizontal and vertical positions (the post properties'
    /// justification enumerations).
    /// </summary>
    [Serializable]
    public class Justification : ObjectJustification.Justification
    {
        [Flags]
        public enum Locations
        {
            Left = 1,
            Right = 2,
            Top = 4,
            Bottom = 8
        }

        public Justification(Locations sides, Point[] outline, string imageName, string imageNamespace)
            : base(outline, imageName, imageNamespace, true)
        {
            Sides = sides;
        }

        public Locations Sides { get; }
    }
}
