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

        public string Name { get; }

        public float Size { get; }

        public override string ToString()
        {
            return Name + ", " + Size;
        }
    }
}
