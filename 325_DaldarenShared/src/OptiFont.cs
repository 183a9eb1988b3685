using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// A font of drawn text: its name and its height in internal (world) units.
    /// </summary>
    [Serializable]
    public class OptiFont
    {
        public OptiFont(string name, float size)
        {
            Name = name;
            Size = size;
        }

        public OptiFont(OptiFont font) : this(font.Name, font.Size)
        {
        }

        /// <summary>
        /// The font text is drawn in when nothing chooses one: Arial, six inches high, as the
        /// labels' default font (LabelSettingsBase.GetDefaultFont).
        /// </summary>
        public static OptiFont DefaultFont
        {
            get { return Intern(new OptiFont(DrawingPrimitives.TextString.DefaultFontName, Units.TolSixInchToInternal)); }
        }

        public string Name { get; }

        public float Size { get; }

        private static readonly System.Collections.Generic.Dictionary<string, OptiFont> Interned = new System.Collections.Generic.Dictionary<string, OptiFont>();

        /// <summary>
        /// One shared instance per name and size: the first font of them that was interned.
        /// </summary>
        public static OptiFont Intern(OptiFont font)
        {
            if (font == null)
                return null;
            lock (Interned)
            {
                OptiFont shared;
                if (!Interned.TryGetValue(font.ToString(), out shared))
                    Interned.Add(font.ToString(), shared = font);
                return shared;
            }
        }

        public override string ToString()
        {
            return Name + ", " + Size;
        }
    }
}
